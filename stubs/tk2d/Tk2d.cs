// Stand-in for 2D Toolkit: sprites from a sprite collection of named definitions, and a text mesh
// that shows its text once committed. Nothing is drawn; the host's show prints the state.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dSpriteCollectionData
{
	public tk2dSpriteDefinition[] spriteDefinitions;

	public tk2dSpriteCollectionData(params string[] names)
	{
		spriteDefinitions = new tk2dSpriteDefinition[names.Length];
		for (int i = 0; i < names.Length; i++)
			spriteDefinitions[i] = new tk2dSpriteDefinition { name = names[i] };
	}
}

public class tk2dBaseSprite : Component
{
	public tk2dSpriteCollectionData Collection;
	public int spriteId;
	public Color color = new Color(1, 1, 1, 1);

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }

	/// <summary>The definition's index in the collection, -1 when it has none of that name.</summary>
	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < Collection.spriteDefinitions.Length; i++)
			if (Collection.spriteDefinitions[i].name == name)
				return i;
		return -1;
	}

	public string CurrentSpriteName
	{
		get { return spriteId >= 0 && spriteId < Collection.spriteDefinitions.Length ? Collection.spriteDefinitions[spriteId].name : "?"; }
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(100, 100);
}

public class tk2dTextMesh : Component
{
	public string text = string.Empty;
	public int maxChars = 16;
	public Color color = new Color(1, 1, 1, 1);
	/// <summary>What the mesh shows: the text at the last Commit, cut to maxChars.</summary>
	public string shown = string.Empty;

	public void Commit() { shown = text.Length > maxChars ? text.Substring(0, maxChars) : text; }
}
