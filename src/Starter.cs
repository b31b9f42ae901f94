using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// On the first scene: on the first start installs the base content (profile parts and paint
/// backgrounds) from the streaming assets into persistent storage.
/// </summary>
public class Starter : MonoBehaviour {

	// The store this build is for; "Samsung" shows restore purchases in the shop.
	public static string intallationName = "GooglePlay";

	void Start () {
		StartCoroutine(installBaseContent("Perfil"));
		StartCoroutine(installBaseContent("Fondos"));
	}

	private IEnumerator installBaseContent(string folder) {
		if (Directory.Exists(Application.persistentDataPath + "/" + folder)) {
			yield break;
		}
		string fileName = folder + ".zip";
		WWW www = new WWW(Application.streamingAssetsPath + "/" + fileName);
		yield return www;

		if (www.error != null) {
			Debug.Log("*********ERROR AL COPIAR " + fileName + " ===> " + www.error);
			yield break;
		}
		string cachedZip = Application.persistentDataPath + "/" + fileName;
		File.WriteAllBytes(cachedZip, www.bytes);
		Debug.Log("*****DESCOMPRIMIMOS   " + cachedZip);
		Zipit.ExtractZipFile(cachedZip, string.Empty, Application.persistentDataPath);
	}
}
