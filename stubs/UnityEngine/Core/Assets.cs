// Stands in for Unity's asset types: ScriptableObject, Sprite, Texture/Texture2D, Material, TextAsset,
// AudioClip, and the renderers (MeshRenderer, SpriteRenderer). Art is a named placeholder.

namespace UnityEngine
{
	public class ScriptableObject : Object { }

	public class Sprite : Object { }

	public class Texture : Object { }

	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
		public TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object { }

	public class MeshRenderer : Component
	{
		public Material sharedMaterial;
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
	}
}
