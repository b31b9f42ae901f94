/*
 * Loads the asset bundle named by sheetCode from the persistent data folder when the object
 * starts. It goes through Unity's cache with version 1 and keeps the bundle in sheeetBundle.
 */
using UnityEngine;
using System.Collections;

public class SheetLoader : MonoBehaviour
{
	public string sheetCode;
	private AssetBundle sheeetBundle;
	
	void Start ()
	{
		StartCoroutine(LoadBundle());
	}
	
	void Update ()
	{
	
	}
	
	IEnumerator LoadBundle() {
		// No separator is added after persistentDataPath, so sheetCode must supply one.
		string assetPath = "file://" + Application.persistentDataPath  + sheetCode + ".assetbundle";
        Debug.Log("Loading asset from  "+assetPath);
		
		WWW assetLoader = WWW.LoadFromCacheOrDownload(assetPath, 1);
		yield return assetLoader;
		this.sheeetBundle = assetLoader.assetBundle;
		// The WWW is disposed once the bundle reference has been taken.
		assetLoader.Dispose();
	}
}
