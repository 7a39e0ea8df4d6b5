/*
 * Sets the main texture of the renderer's shared material to the entry matching Localizator's
 * current language, and falls back to the first entry when none matches. Refresh runs on enable
 * and on each language-change event.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
[ExecuteInEditMode, RequireComponent(typeof(MeshRenderer))]
public class LocalizeTexture : MonoBehaviour
{
	private MeshRenderer mMesh;

	[SerializeField]
	private List<LocalizedTexture> materials;
	/// <summary>
	/// The handler is added here and removed in OnDestroy rather than OnDisable, so the texture
	/// also follows language changes while the object is disabled.
	/// </summary>
	private void Awake()
	{
		// subscribe to localization event
		Localizator.OnLanguageChanged += Refresh;
	}

	private void OnDestroy()
	{
		Localizator.OnLanguageChanged -= Refresh;
	}
	
	private void OnEnable() {
        Refresh();
	}
	
	void Refresh()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so a
		// handler still subscribed to a destroyed component returns here.
		if (this == null)
		{
			return;
		}
		if (mMesh == null)
		{
			mMesh = GetComponent<MeshRenderer>();
		}
		
		if (mMesh != null && materials != null)
		{
			bool found = false;
			
			for (int i = 0; i < materials.Count; i++) 
			{
				if (materials[i].Language == Localizator.GetLanguage()) 
				{
					// This writes to sharedMaterial, so every renderer that uses this material
					// shows the same texture.
					mMesh.sharedMaterial.mainTexture = materials[i].Texture;
					found = true;
					break;
				}
			}
			
			if (!found && materials.Count > 0) 
			{
				mMesh.sharedMaterial.mainTexture = materials[0].Texture; 
            }
		}
	}
	
	[System.Serializable]
	public class LocalizedTexture {
		public SystemLanguage Language;
		public Texture2D Texture;
	}
}
}
