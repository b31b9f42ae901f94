using UnityEngine;
using System.Collections;
using System.IO;

public class AvatarComponent : MonoBehaviour {
	//Ruta del componente en el servidor
	public string ComponentPath;	
	public string ComponentMenuPath;
	public string ComponentType;//Tipo de componente: Cabeza, pelo, etc
	//Colision del componente en el inventario
	public tk2dSprite AvComponentBox;
	//Componente
	public tk2dSprite AvComponent;
	
	public Transform VisorPerfil;//Perfil en el avatar
	
	//Avatar que albergara el componente
	public GameObject Controller;
	private AvatarController AC;
	
	/// <summary>
	/// Inicializacion de atributos
	/// </summary>
	void Start () {
		// Controller must carry an AvatarController, or addToAvatar has nothing to call.
		AC = Controller.GetComponent<AvatarController>();		
	}
	
	// Update is called once per frame
	void Update () {
			
	}
	
	/// <summary>
	/// Creación del componente del avatar
	/// </summary>
	/// <returns>
	/// The avatar component.
	/// </returns>
	public IEnumerator createAvatarComponent(){
		
		float scaleWidth = 1f;
		float scaleHeight = 1f;
	
		//Si estamos en modo HD
		if(tk2dSystem.CurrentPlatform.Equals("2x")){
			// The field itself is rewritten, so each call in HD mode adds the suffix once more.
			ComponentMenuPath = HDfilename(ComponentMenuPath);
			
			//Para la informacion del avatar cargamos la imagen en tamano nomral, y al seleccionarla cambiaremos al tamano definitivo
			scaleWidth = 0.5f;
			scaleHeight = 0.5f;
			
		}
	
		WWW componentFile = new WWW (ComponentMenuPath);
		yield return componentFile;
		//Extraemos la textura
		
		if(componentFile.error!=null){
			Debug.Log("URL ERROR*********"+ componentFile.error);
			// On a failed download the placeholder is shown and the scale is left unchanged.
			AvComponent.SetSprite("pe_acc_vacio_menu");
		}else{
		
		//Comprobamos que la textura exista
			Texture2D newComponentTexture = componentFile.texture;
			if(newComponentTexture == null){
				Debug.Log("Imagen del componente de avatar vacia");
			}
			
			//Creamos el nuevo sprite
			newComponentTexture.filterMode = FilterMode.Point;
			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
			tk2dSpriteCollectionData spriteData = tk2dRuntime.SpriteCollectionGenerator.
			   CreateFromTexture(
			   newComponentTexture,
			   sz2,
			   new Rect(0, 0, newComponentTexture.width, newComponentTexture.height),
			   new Vector2(newComponentTexture.width*0.5f, newComponentTexture.height*0.5f));
		
			Debug.Log(ComponentType);
			// The empty accessory always shows the placeholder, even after a successful download.
			if(ComponentType=="AccesorioVacio"){
				Debug.Log("Detectamos AccesorioVacio");
				AvComponent.SetSprite("pe_acc_vacio_menu");
			}else{			
				AvComponent.SetSprite(spriteData, 0);
			}
			
        	AvComponent.scale=new Vector3(scaleWidth, scaleHeight, 1f);
		
		}	

		//Liberamos la memoria para evitar errores en otros componentes					
		componentFile.Dispose();
		componentFile = null;
		Resources.UnloadUnusedAssets();
	}
	
	
	/// <summary>
	/// Añadimos la ruta del componente al avatar
	/// </summary>
	private void addToAvatar(){
		ScrollItem si = GetComponent<ScrollItem>();
		
		// Needs a ScrollItem on the same object; the part is applied only when its action is
		// enabled.
		if(si.actionEnabled){
			//Pintamos el componente en el avatar
			if(ComponentType.CompareTo("AccesorioVacio")==0){
				// The empty accessory clears all three accessory slots and saves an empty path for
				// each.
				StartCoroutine(AC.getAvatar("Accesorio1",Application.persistentDataPath));
				StartCoroutine(AC.getAvatar("Accesorio2",Application.persistentDataPath));
				StartCoroutine(AC.getAvatar("Accesorio3",Application.persistentDataPath));
				StartCoroutine(AC.updateAvatarData("Accesorio1",string.Empty));
				StartCoroutine(AC.updateAvatarData("Accesorio2",string.Empty));
				StartCoroutine(AC.updateAvatarData("Accesorio3",string.Empty));
			}else{
				StartCoroutine(AC.getAvatar(ComponentType,ComponentPath));
				StartCoroutine(AC.updateAvatarData(ComponentType,ComponentPath));
			}
		}else{
			Debug.Log("No añadimos el componente al avatar");
		}
	}
	
	/// <summary>
	/// Adaptacion del nombre del fichero para HD
	/// </summary>
	/// <returns>
	/// The fichero altas resoluciones.
	/// </returns>
	/// <param name='FileName'>
	/// File name.
	/// </param>
	private string HDfilename(string FileName){
		//Separamos el nombre del path		
		int size = FileName.Length;		
		// Assumes a four-character extension and throws if the name is shorter than four
		// characters; "items/hat.png" becomes "items/hat-ipadhd.png".
		string ext = FileName.Substring(size-4,4);
		string name = FileName.Substring(0,size-4);
		
		string sufix = "-ipadhd";
		return name + sufix + ext;		
	}
}
