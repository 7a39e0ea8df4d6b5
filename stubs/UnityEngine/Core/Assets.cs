// Stands in for Unity's asset types: ScriptableObject, Sprite, Texture/Texture2D, Material, TextAsset,
// AudioClip, and the renderers (Renderer, MeshRenderer, SpriteRenderer). Art is a named placeholder.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		/// <summary>A new instance; Awake and OnEnable run at once, as in Unity.</summary>
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = Cloner.CreateInstance<ScriptableObject>(type);
			so.m_Name = "";
			AssetLoader.SendAssetMessages(so);
			return so;
		}
	}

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
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object { }

	public class Renderer : Component { }

	public class MeshRenderer : Renderer
	{
		public Material sharedMaterial;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}
}
