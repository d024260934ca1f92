// Stand-in for 2D Toolkit's sprite collections: placeholder art, named sprite definitions with sizes and no pictures.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
	public Vector2 size;

	public tk2dSpriteDefinition(string name, Vector2 size)
	{
		this.name = name;
		this.size = size;
	}
}

public class tk2dSpriteCollectionData : Object
{
	public tk2dSpriteDefinition[] spriteDefinitions;

	public tk2dSpriteCollectionData(string name, params tk2dSpriteDefinition[] defs)
	{
		this.name = name;
		spriteDefinitions = defs ?? new tk2dSpriteDefinition[0];
	}

	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
			if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name)
				return i;
		return -1;
	}
}
