/*
 * Builds a platform's front face from a pool of tile sprites and sets up its colliders by platform
 * type. Once the platform scrolls far off the left of the screen, it clears its spawned children.
 * CreateForPool runs first: it sizes the tile pool, records the tile size that Setup relies on,
 * and leaves the object inactive. Setup then lays out the colliders and reassigns tile sprites for
 * each placement, showing at most the pooled tiles. ActivateFloater moves a floating platform's
 * solid collider between the Default and IgnorePlatform layers.
 */
using UnityEngine;

#pragma warning disable 0618

public class Platform : MonoBehaviour
{
		public GameObject frontSpriteObject;

		public BoxCollider normalCubeCollider;

		public BoxCollider aboveCubeCollider;

		public BoxCollider inCubeCollider;

		public BoxCollider lakeTriggerCollider;

		public Transform objectHolder;

		/// <summary>
		/// Width set by Setup. Update adds it to the x position to find the right edge.
		/// </summary>
		public float myWidth;

		/// <summary>
		/// False until Setup runs, so Update skips platforms that have not been laid out.
		/// </summary>
		private bool activated;
		
		public float myHeight { get; private set; }
		
		public PlatformType myType { get; private set; }
		
		private GameObject[] topTilePool;
		
		private GameObject[] frontTilePool;
		
		private Vector2 topSpriteSize;
		
		private Vector2 frontSpriteSize;
		
		public void CreateForPool(int width, int height)
		{
				activated = false;
				myType = PlatformType.Normal;

				//single block sprite size
				tk2dSprite frontSprite = frontSpriteObject.GetComponent<tk2dSprite>();

				float blockWidth = frontSprite.GetBounds().size.x;
				
				float blockHeight = frontSprite.GetBounds().size.y;
				
				frontSpriteSize = new Vector2(blockWidth, blockHeight);

				//amount of blocks horizontally & vertically
				int numBlocksHorizontal = Mathf.RoundToInt(width / blockWidth);
				
				int numBlocksVertical = Mathf.RoundToInt(height / blockHeight);
				
				// For example, width 300 and height 200 with 100-unit tiles give 3 by 2, so 6
				// tiles; index 4 lands at column 1, row 1.
				int numBlocks = numBlocksHorizontal * numBlocksVertical;
				
				frontTilePool = new GameObject[numBlocks];

				for (int i = 0; i < numBlocks; i++)
				{
						// index (x, y)
						int col = i % numBlocksHorizontal;
						int row = i / numBlocksHorizontal;

						// create / mod game object
						GameObject blockObject = null;

						// The first tile is the template itself and the rest are clones, so the
						// pool size is fixed here and Setup cannot add tiles.
						if (i == 0)
						{
							blockObject = frontSpriteObject;
						}
						else
						{
							blockObject = Instantiate(frontSpriteObject) as GameObject;
						}
						
						frontTilePool [i] = blockObject;
						
						blockObject.name = "FrontSprite" + row.ToString() + "_" + col.ToString();
						
						blockObject.transform.parent = frontSpriteObject.transform.parent;
						
						// Makes each tile 1% wider, so neighbours overlap slightly.
						blockObject.transform.localScale = new Vector3 (1.01f, 1, 1);
						
						Vector3 blockPosition = frontSpriteObject.transform.localPosition;
						
						blockPosition.x = (col + 0.5f) * blockWidth;
						
						// x centres the tile in its column. y counts rows down from the top:
						// height 200, tile height 100 and row 1 give 95.
						blockPosition.y = height - (row * blockHeight) - 5.0f;
						
						blockObject.transform.localPosition = blockPosition;
				}

				gameObject.SetActive (false);
		}

		public void Setup(int width, int height, PlatformType type, float count, string id)
		{
				myWidth = width;
				
				myHeight = height;
				
				myType = type;
				
				activated = true;
				
				name = "Platform #" + count + (myType == PlatformType.Floating ? " F" : string.Empty) + " (" + id + ") (w" + width + ", h" + height + ")";
		
				// The Gap and Lake branches copy this position and scale for their trigger, so
				// they must be set before the branching.
				normalCubeCollider.transform.localPosition = new Vector3(width * 0.5f, height * 0.5f, 0);
				
				normalCubeCollider.transform.localScale = new Vector3(width * 1, height, 50);
				
				// Floating platforms get a 100-unit-thick slab centred at y 150, a narrower box
				// 250 above it and another box below. The slab starts on IgnorePlatform until
				// ActivateFloater switches it.
				if (myType == PlatformType.Floating) 
				{
						normalCubeCollider.gameObject.SetActive (true);
				
						normalCubeCollider.isTrigger = false;
				
						normalCubeCollider.gameObject.layer = LayerMask.NameToLayer("IgnorePlatform");
						normalCubeCollider.transform.localPosition = new Vector3(width * 0.5f, 150, 0);
						normalCubeCollider.transform.localScale = new Vector3(width, 100, 50);
		
						aboveCubeCollider.gameObject.SetActive (true);
						aboveCubeCollider.transform.localPosition = new Vector3(width * 0.5f, 150 + 250, 0);
						aboveCubeCollider.transform.localScale = new Vector3(width-90, 200, 50);
		
						inCubeCollider.gameObject.SetActive (true);
						inCubeCollider.transform.localPosition = new Vector3(width * 0.5f, -height * 1, 0);
						inCubeCollider.transform.localScale = new Vector3(width, 100, 50);
		
						lakeTriggerCollider.gameObject.SetActive (false);
				}  
				else if (myType == PlatformType.Gap) 
				{
						normalCubeCollider.gameObject.SetActive (false);
						aboveCubeCollider.gameObject.SetActive (false);
						inCubeCollider.gameObject.SetActive (false);

						lakeTriggerCollider.gameObject.SetActive (true);
						lakeTriggerCollider.isTrigger = true;
						lakeTriggerCollider.transform.localPosition = normalCubeCollider.transform.localPosition;
						// The trigger is 90% of the platform's width and 140% of its height.
						lakeTriggerCollider.transform.localScale = new Vector3(normalCubeCollider.transform.localScale.x * 0.9f, normalCubeCollider.transform.localScale.y * 1.4f, 0);
				}
				else if (myType == PlatformType.Lake) 
				{
						normalCubeCollider.gameObject.SetActive (true);
						normalCubeCollider.gameObject.layer = LayerMask.NameToLayer("Default");
						normalCubeCollider.isTrigger = false;

						aboveCubeCollider.gameObject.SetActive (false);
						inCubeCollider.gameObject.SetActive (false);
						
						lakeTriggerCollider.gameObject.SetActive (true);
						lakeTriggerCollider.transform.localPosition = normalCubeCollider.transform.localPosition;
						lakeTriggerCollider.transform.localScale = new Vector3(normalCubeCollider.transform.localScale.x * 0.9f, normalCubeCollider.transform.localScale.y * 1.4f, 0);
				}
				else 
				{
						normalCubeCollider.gameObject.SetActive (true);
						normalCubeCollider.gameObject.layer = LayerMask.NameToLayer("Default");
						normalCubeCollider.isTrigger = false;
						
						aboveCubeCollider.gameObject.SetActive (false);
						inCubeCollider.gameObject.SetActive (false);
						lakeTriggerCollider.gameObject.SetActive (false);
				}		
				
				//amount of blocks horizontally & vertically
				int numBlocksHorizontal = Mathf.RoundToInt(width / frontSpriteSize.x);
				
				int numBlocksVertical = Mathf.RoundToInt(height / frontSpriteSize.y);
				
				int numBlocks = numBlocksHorizontal * numBlocksVertical;
				
				for (int i = 0; i < frontTilePool.Length; i++)
				{
						if (i < numBlocks)
						{
								frontTilePool[i].SetActive(true);

								// index (x, y)
								int col = i % numBlocksHorizontal;
								int row = i / numBlocksHorizontal;
								
								Vector3 blockPosition = frontSpriteObject.transform.localPosition;
								
								blockPosition.x = (col + 0.5f) * frontSpriteSize.x;
						
								blockPosition.y = height - (row * frontSpriteSize.y);
								
								frontTilePool[i].transform.localPosition = blockPosition;
								
								tk2dSprite blockSprite = frontTilePool[i].GetComponent<tk2dSprite>();

								tk2dSpriteCollectionData collection = DataModule.currentLevel.foregroundBlocksSpriteCollectionData;
								
								// Lakes put jelly only on the top row; lower lake rows fall
								// through to the middle-block sprites.
								if (myType == PlatformType.Lake && row == 0)
								{
										blockSprite.SetSprite(collection, "jelly_lake");
								}
								else if (myType == PlatformType.Gap)
								{
										// Gaps keep only the two edge columns and column 1,
										// snapping the edges to x 0 and to the full width. With
										// two columns, column 1 is the last one and gets the right
										// edge.
										if (col == 0)
										{
											blockSprite.SetSprite(collection, "hole_left");

											Vector3 leftEdgeBlockLp = blockPosition;

											leftEdgeBlockLp.x = 0;

											frontTilePool[i].transform.localPosition = leftEdgeBlockLp;
										}
										else if (col == numBlocksHorizontal - 1)
										{
											blockSprite.SetSprite(collection, "hole_right");

											Vector3 rightEdgeBlockLp = blockPosition;

											rightEdgeBlockLp.x = frontSpriteSize.x * numBlocksHorizontal;

											frontTilePool[i].transform.localPosition = rightEdgeBlockLp;
										}
										else if (col == 1)
										{
											blockSprite.SetSprite(collection, "hole_middle");
										}
										else 
										{
												frontTilePool[i].SetActive(false);
										}
								} 
								else if (myType == PlatformType.Floating)
								{
										if (col == 0)
										{
											blockSprite.SetSprite(collection, "skyblock-left");
										}
										else if (col == numBlocksHorizontal - 1)
										{
											blockSprite.SetSprite(collection, "skyblock-right");
										}
										else
										{
											// Middle sprites cycle by column, starting at 1. With
											// 3 variants, column 4 picks variant 2.
											int foregroundBlockType = col % DataModule.currentLevel.numForegroundFloatingMiddleBlocks + 1;

											blockSprite.SetSprite(collection, "skyblock-" + foregroundBlockType);			
										}
								} 
								else
								{
										int foregroundBlockType = col % DataModule.currentLevel.numForegroundMiddleBlocks + 1;
									
										blockSprite.SetSprite(collection, "middleblock_" + foregroundBlockType);			
								}
						}
						else
						{
								frontTilePool[i].SetActive(false);
						}
				}
		}
		
		private void Update()
		{
				if (activated == false)
				{
						return;
				}
				
				float xCorner = transform.position.x + myWidth;
				
				Vector3 screenPos = Camera.main.WorldToScreenPoint(new Vector3(xCorner, 0, 0));
				
				// Triggers once the right edge projects more than half a screen width past the
				// screen's left edge.
				if (screenPos.x < Screen.width * -0.5f)
				{
						ResetForPool();
				}	
		}

		public void ActivateFloater(bool active)
		{
			normalCubeCollider.gameObject.layer = LayerMask.NameToLayer(active ? "Default" : "IgnorePlatform");
		}

		public void ResetForPool()
		{
				// Without an object holder there are no spawned children to clear.
				if (objectHolder == null)
				{
						return;
				}

				// children
				for (int i = objectHolder.childCount; i > 0; i--)
				{
						// Destroys the children from the last to the first.
						GameObject child = objectHolder.GetChild(i - 1).gameObject;
						
						Destroy(child);
				}
		}
}
