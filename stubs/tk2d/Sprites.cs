// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite and its kinds, sprite collections, the runtime
// SpriteCollectionGenerator, tk2dSystem): no art exists here, so a named sprite is a blank placeholder
// of PlaceholderSize pixels and a sprite made from a texture takes the texture's rect size.
using System.Collections.Generic;
using UnityEngine;

public static class tk2dSystem {
	public static string CurrentPlatform = "1x";
}

public class tk2dSpriteCollectionSize {
	public static tk2dSpriteCollectionSize ForTk2dCamera() {
		return new tk2dSpriteCollectionSize();
	}
}

// Editor-side collection asset; the game only holds a reference to it.
public class tk2dSpriteCollection : MonoBehaviour {
}

public class tk2dSpriteDefinition {
	public string name;
	public Vector2 texelSize = new Vector2(1, 1);
	public Vector3[] untrimmedBoundsData;	// center, size

	public tk2dSpriteDefinition(string name, Vector2 size) {
		this.name = name;
		untrimmedBoundsData = new Vector3[] { Vector3.zero, new Vector3(size.x, size.y, 0) };
	}
}

public class tk2dSpriteCollectionData {
	// The scenes' art: every name is there (as a blank placeholder), added when first asked for.
	public static readonly tk2dSpriteCollectionData Atlas = new tk2dSpriteCollectionData();

	public List<tk2dSpriteDefinition> spriteDefinitions = new List<tk2dSpriteDefinition>();
	public Texture2D texture;
	public bool premultipliedAlpha;
	public Material material;
	public Material[] materials = new Material[1];

	public int GetSpriteIdByName(string name) {
		int id = spriteDefinitions.FindIndex(d => d.name == name);
		if (id < 0 && this == Atlas) {
			spriteDefinitions.Add(new tk2dSpriteDefinition(name, Vector2.zero));
			id = spriteDefinitions.Count - 1;
		}
		return id;
	}
}

namespace tk2dRuntime {
	public static class SpriteCollectionGenerator {
		// One sprite named after the texture, of the region's size.
		public static tk2dSpriteCollectionData CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor) {
			tk2dSpriteCollectionData data = new tk2dSpriteCollectionData();
			data.texture = texture;
			data.spriteDefinitions.Add(new tk2dSpriteDefinition(texture.name, new Vector2(region.width, region.height)));
			return data;
		}
	}
}

public class tk2dBaseSprite : MonoBehaviour, IBoundsSource {
	public Vector2 PlaceholderSize = new Vector2(64, 64);
	public Vector3 scale = new Vector3(1, 1, 1);
	public Color color = Color.white;
	string current = "";
	Texture2D tex;

	public string spriteName { get { return current; } }
	public Texture2D texture { get { return tex; } }
	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition(current, PlaceholderSize); } }

	// An unknown id (-1) leaves the sprite as it is.
	public int spriteId {
		set {
			if (value >= 0 && value < tk2dSpriteCollectionData.Atlas.spriteDefinitions.Count)
				SetSprite(tk2dSpriteCollectionData.Atlas.spriteDefinitions[value].name);
		}
	}

	public int GetSpriteIdByName(string name) {
		return tk2dSpriteCollectionData.Atlas.GetSpriteIdByName(name);
	}

	// Missing art: a blank placeholder of the current size.
	public void SetSprite(string name) {
		current = name;
		tex = null;
	}

	public void SetSprite(tk2dSpriteCollectionData data, int spriteId) {
		tk2dSpriteDefinition def = data.spriteDefinitions[spriteId];
		current = def.name;
		tex = data.texture;
		Vector3 size = def.untrimmedBoundsData[1];
		PlaceholderSize = new Vector2(size.x, size.y);
	}

	public Bounds GetBounds() {
		return new Bounds(Vector3.zero, new Vector3(Mathf.Abs(PlaceholderSize.x * scale.x), Mathf.Abs(PlaceholderSize.y * scale.y), 0));
	}

	public Bounds GetUntrimmedBounds() {
		return GetBounds();
	}

	public Bounds GetLocalBounds() {
		return GetBounds();
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

public class tk2dSlicedSprite : tk2dBaseSprite {
}

public class tk2dClippedSprite : tk2dBaseSprite {
	// Top right corner of the visible part, as fractions of the sprite (bottom left is 0,0).
	public Vector2 clipTopRight = new Vector2(1, 1);
}

public class tk2dAnimatedSprite : tk2dSprite {
}
