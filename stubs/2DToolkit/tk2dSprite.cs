// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dTiledSprite): which sprite of which collection is shown, with color, scale, flip and sorting.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public bool FlipX;
	public int SortingOrder;

	public void SetSprite(string name)
	{
		SetSprite(Collection, name);
	}

	public void SetSprite(int newSpriteId)
	{
		if (Collection == null || newSpriteId < 0 || newSpriteId >= Collection.spriteDefinitions.Length)
		{
			Debug.LogWarning("tk2dSprite " + name + ": no sprite with id " + newSpriteId + " in " + (Collection == null ? "no collection" : Collection.name));
			return;
		}
		spriteId = newSpriteId;
	}

	public void SetSprite(tk2dSpriteCollectionData newCollection, string name)
	{
		int id = newCollection == null ? -1 : newCollection.GetSpriteIdByName(name);
		if (id < 0)
		{
			Debug.LogWarning("tk2dSprite " + this.name + ": no sprite '" + name + "' in " + (newCollection == null ? "no collection" : newCollection.name));
			return;
		}
		Collection = newCollection;
		spriteId = id;
	}

	public tk2dSpriteDefinition GetCurrentSpriteDef()
	{
		if (Collection == null || spriteId < 0 || spriteId >= Collection.spriteDefinitions.Length)
			return null;
		return Collection.spriteDefinitions[spriteId];
	}

	// Local bounds of the sprite mesh: centred on 0, the definition's size times the sprite scale.
	public Bounds GetBounds()
	{
		tk2dSpriteDefinition def = GetCurrentSpriteDef();
		Vector2 size = def == null ? Vector2.zero : def.size;
		return new Bounds(Vector3.zero, new Vector3(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y), 0f));
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dTiledSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50, 50);
}
