using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class MultiSkyBox : MonoBehaviour
{
	public string[] SkyboxFileName;
	public GameObject userBg;
	public Texture2D[] textures;
	/// <summary>
	/// Starts at -1 so the first SetSkyBox call loads whatever index it is given.
	/// </summary>
	private int currentIndex = -1;
	
	public void SetSkyBox (int index)
	{
		if (currentIndex != index) 
		{
			
			// Index 5 selects the stored photo. If no path is stored, userBg is hidden and
			// currentIndex stays unchanged, so a later call with 5 tries again.
			if(index==5)
			{
				string fileTexture=getPrefPath("wallpaper_photo_asset",string.Empty);
				Debug.Log("fileTexture = "+fileTexture);
				if(fileTexture.Length!=0)
				{
					StartCoroutine(LoadImages(fileTexture,userBg));
                    userBg.renderer.enabled = true;
					currentIndex = index;
				}else
				{
                    userBg.renderer.enabled = false;
				}
			}
			else
			{
                StartCoroutine(LoadImageAssets(SkyboxFileName[index]));
                userBg.renderer.enabled = false;
				currentIndex = index;
			}
		}
	}
	
	
	IEnumerator LoadImageAssets (string pFile)
    	{
        		Debug.Log("# GET ASSET FILES #################");
		
        		// Builds a jar:file URL into the assets folder of the application archive found at
        		// Application.dataPath.
        		String assetFiles ="jar:file://"+Application.dataPath+"!/assets/"+pFile;
        		Debug.Log("--->assetFiles= "+assetFiles);
        		WWW www = new WWW (assetFiles);
        		yield return www;
        		if (www.size>0) {
            			Debug.Log("--->assetFileswww.size "+www.size);
            			// The same texture fills all six faces.
            			SkyboxManifest sm = new SkyboxManifest (www.texture, www.texture, www.texture, www.texture, www.texture, www.texture);
            			Material material = CreateSkyboxMaterial (sm);
            			SetSkybox(material);
        		}
    	}
	private 	string getPrefPath (string pNameParam, string pDefaultValue)
	{
		if (PlayerPrefs.HasKey (pNameParam))
			return "file://"+PlayerPrefs.GetString (pNameParam);
		return pDefaultValue;
	}
	IEnumerator LoadImages (string pFile, GameObject pObject)
	{
		Debug.Log("LoadImages() --->pFile= "+pFile);
		WWW www = new WWW (pFile);
		yield return www;
		if (www.size>0) {
			Debug.Log("LoadImages() image is OK!");
			if(pObject != null)
				pObject.renderer.material.SetTexture("_MainTex", www.texture);
		}
	}
	public static Material CreateSkyboxMaterial (SkyboxManifest manifest)
	{
		Material material = new Material (Shader.Find ("RenderFX/Skybox"));
		// The texture slots follow the manifest constructor's order: front, back, left, right, up,
		// down.
		material.SetTexture ("_FrontTex", manifest.textures [0]);
		material.SetTexture ("_BackTex", manifest.textures [1]);
		material.SetTexture ("_LeftTex", manifest.textures [2]);
		material.SetTexture ("_RightTex", manifest.textures [3]);
		material.SetTexture ("_UpTex", manifest.textures [4]);
		material.SetTexture ("_DownTex", manifest.textures [5]);
		return material;
	}
	
	void SetSkybox (Material material)
	{
		GameObject go = Camera.main.gameObject;
		Skybox sb = go.GetComponent<Skybox> ();
		if (sb == null)
			sb = go.AddComponent<Skybox> ();
		sb.material = material;
	}
}

public struct SkyboxManifest {
	
	
	public Texture2D[] textures;
	public SkyboxManifest (Texture2D front, Texture2D back, Texture2D left, Texture2D right, Texture2D up, Texture2D down)
	{
		textures = new Texture2D[6] {
			front, back, left, right, up, down
		};
	}
}
