/*
 * Shows the main menu. It reads the active user's record, builds absolute paths for each avatar
 * part and starts one coroutine per part that loads the saved image from persistent storage into a
 * child sprite of the avatar holder. Every frame, Update quits on Android when Escape is held.
 * Otherwise it spawns a random decorative animation, and FreeAnimation reopens that slot after 8
 * seconds. The goto methods load the empty scene and then add the target scene additively. Shop
 * and paint first play a sprite animation whose completion callback does the load.
 */
using UnityEngine;
using System.Collections;

public class mainMenuController : MonoBehaviour {
	
	public tk2dSpriteAnimator animSubrayado;
	
	public tk2dSpriteAnimator animPincel;
	
	/// <summary>
	/// Stays true while a decorative animation is on screen, so Update spawns a new one only after
	/// FreeAnimation clears it.
	/// </summary>
	private bool runningAnimation ;
	
	public tk2dSpineSkeleton trenAnim;
	
	public tk2dSpineSkeleton submarinoAnim;
	
	public tk2dSpineSkeleton pezAnim;
	
	public tk2dSpineSkeleton barcoAnim;
	
	public UserInfo ActiveUser;
	
	public tk2dSprite Avatar;

	public Transform cellophane_Avatar;
	
	public tk2dSprite spen;
	
	/// <summary>
	/// Clone spawned by Update, kept so the next cycle can destroy it before spawning another.
	/// </summary>
	private GameObject activeAnimation;

	//Avatar
	private string RutaCuerpo = string.Empty;
	/// <summary>
	/// These stay empty unless Start finds a user with a positive ID.
	/// </summary>
	private string RutaCara = string.Empty;
	private string RutaPelo = string.Empty;
	private string RutaRopa = string.Empty;
	private string RutaAcc1 = string.Empty;
	private string RutaAcc2 = string.Empty;
	private string RutaAcc3 = string.Empty;
	
	// Use this for initialization
	void Start () {
		runningAnimation = false;
		ActiveUser = new UserInfo ();
		
		ActiveUser = DBManager.ReadUserInfo (GameState.Instance.ActiveUserID);

		// Only a positive ID builds paths and loads parts; otherwise the avatar children keep
		// whatever the scene already shows.
		if (ActiveUser.UserID > 0) {

			//Crear las rutas absolutas del usuario para desplegar el avatar.
			RutaCuerpo = Application.persistentDataPath + ActiveUser.AvatarBody;
			RutaCara = Application.persistentDataPath + ActiveUser.AvatarFace;
			RutaPelo = Application.persistentDataPath + ActiveUser.AvatarHair;
			RutaRopa = Application.persistentDataPath + ActiveUser.AvatarClothes;
			RutaAcc1 = Application.persistentDataPath + ActiveUser.AvatarItem1;
			RutaAcc2 = Application.persistentDataPath + ActiveUser.AvatarItem2;
			RutaAcc3 = Application.persistentDataPath + ActiveUser.AvatarItem3;
			
			//Script que lee las imagenes guardadas y generadas en el Paint para el avatar del usuario y las refresca en la pantalla.
			StartCoroutine(getAvatar("Cuerpo",RutaCuerpo));
			// The seven coroutines run independently, and each one finds its part by child name
			// under cellophane_Avatar.
			StartCoroutine(getAvatar("Cara",RutaCara));
			StartCoroutine(getAvatar("Pelo",RutaPelo));
			StartCoroutine(getAvatar("Ropa",RutaRopa));
			StartCoroutine(getAvatar("Accesorio1",RutaAcc1));
			StartCoroutine(getAvatar("Accesorio2",RutaAcc2));
			StartCoroutine(getAvatar("Accesorio3",RutaAcc3));
			
			Avatar.gameObject.SetActive(false);
		}
	}

	public IEnumerator getAvatar(string ComponenetType, string ComponentPath)
	{
		//Activar o desactivar los componentes dependiendo de lo registrado en DB.
		string RutaLocal = Application.persistentDataPath;
		float scaleWidth = 0.45f;
		float scaleHeight = 0.45f;
		Transform objComponent = cellophane_Avatar.FindChild(ComponenetType);
		tk2dSprite ComponentSprite = objComponent.GetComponent<tk2dSprite>();

		// An empty database field leaves the path equal to persistentDataPath, so the comparison
		// gives 0 and the part is hidden with nothing loaded.
		if (ComponentPath.CompareTo(RutaLocal) > 0)
		{
			//si tiene valor en la DB mostraremos el componente.
			objComponent.gameObject.SetActive(true);
			
		}else{
			//si no tiene valor desaparece de pantalla.
			objComponent.gameObject.SetActive(false);
			yield break;
		}
		
		//Si es IPADHD Entra por aqui.
		ComponentPath = "file://" + ComponentPath;
		// On the "2x" platform the "-ipadhd" file is requested and the scale is halved from 0.45
		// to 0.225.
		if (tk2dSystem.CurrentPlatform.Equals("2x")) {
			
			ComponentPath = HDfilename(ComponentPath);
			
			scaleWidth = 0.225f;
			scaleHeight = 0.225f;
		}
		
		WWW ComponentFile = new WWW(ComponentPath);

		yield return ComponentFile;
		
		// On error only a log is written; the sprite keeps its previous image, and the handle is
		// still disposed below.
		if(ComponentFile.error != null)
		{
			Debug.Log("URL ERROR*********" + ComponentFile.error + "Tipo componente: : " + ComponenetType);
			
		}else{

			
			Texture2D newComponentTexture = ComponentFile.texture;
			if ( newComponentTexture == null)
			{
				Debug.Log("imagen vacia");
				ComponentFile.Dispose();
				// Dispose was already called just above, so the coroutine exits before the common
				// cleanup.
				yield break;
			}

			tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
	        // Builds a one-sprite collection covering the whole texture with its anchor at the
	        // centre, which is why index 0 is used next.
	        tk2dSpriteCollectionData spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture( newComponentTexture,
	                                                                sz2,
	                                                              new Rect( 0 , 0 , newComponentTexture.width ,newComponentTexture.height ),
	                                                              new Vector2( newComponentTexture.width *0.5f ,newComponentTexture.height * 0.5f));

	        ComponentSprite.SetSprite(spriteData,0);
			ComponentSprite.scale = new Vector3(scaleWidth,scaleHeight,1);
		}
		
		ComponentFile.Dispose ();
		ComponentFile = null;

		
		Resources.UnloadUnusedAssets ();
	}
	
	private string HDfilename(string FileName)
	{
		int FileLenght = FileName.Length;
		string Ext = FileName.Substring (FileLenght - 4, 4);
		string RootPath = FileName.Substring (0, FileLenght - 4);
		
		string HDSuffix = "-ipadhd";
		
		return RootPath + HDSuffix + Ext;
	}
	
	// Update is called once per frame
	void Update () {
		
		bool active = false;
		if (Application.platform == RuntimePlatform.Android)
		{
			active = true;
		}
		
		if (active && Input.GetKey(KeyCode.Escape))
		{
			exitApp();
			return;
		}
		
		if (!runningAnimation) {
			runningAnimation=true;
			// The upper bound is exclusive, so id is 1 to 4 and one of the four cases always runs.
			int id = Random.Range(1,5);
			Debug.Log("Activar animacion: " + id);
			
			//Borramos la ultima animacion
			Destroy(activeAnimation);
			
			//Seleccionamos una nueva animacion
			switch(id)
			{
				case 1: activeAnimation = (GameObject)Instantiate(trenAnim.gameObject);
						break;
				case 2: activeAnimation = (GameObject)Instantiate(barcoAnim.gameObject);
						break;
				case 3: activeAnimation = (GameObject)Instantiate(pezAnim.gameObject);
						break;
				case 4: activeAnimation = (GameObject)Instantiate(submarinoAnim.gameObject);
						break;
			}
			//Activamos la nueva animacion
			activeAnimation.gameObject.SetActive(true);
			//Ponemos la animacion a 0 despues de X segundos (para volver a poder ejecutar una nueva animacion)
			StartCoroutine(FreeAnimation());
			
		}
	}
	public void exitApp()
	{
		Application.Quit();
	}
	
	IEnumerator FreeAnimation()
	{
		// Eight seconds is the minimum time between decorative animations, counted from when one
		// spawns.
		yield return new WaitForSeconds(8);
		
		runningAnimation=false;
		
		yield return 0;
	}

	#region Metodos con animacion

	#region FinAnimaciones

	void FinSubrayado(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		// Loading the empty scene replaces the menu before the shop is added on top of it.
		Application.LoadLevel("Empty_scene");
		//Cargamos la tienda
		Application.LoadLevelAdditive ("Shop_scene");

		Resources.UnloadUnusedAssets ();
	}
	
	void FinPincel(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip) {
		Application.LoadLevel("Empty_scene");
		Application.LoadLevelAdditive ("Paint_scene");
		
		Resources.UnloadUnusedAssets ();
	}
	#endregion
	#endregion

	#region GOTO MENU

	void gotoMyWorkbooks() {

		Application.LoadLevel ("Empty_scene");
		Application.LoadLevelAdditive ("MyWorkbooks_scene");
		
		
		Resources.UnloadUnusedAssets ();
	}
	
	void gotoCredits() {
		Application.LoadLevel ("Empty_scene");
		Application.LoadLevelAdditive ("Credits_scene");
		
		Resources.UnloadUnusedAssets ();
	}

	void gotoShop() {
		animSubrayado.gameObject.SetActive(true);
		
		// Plain assignment replaces any earlier handler, so repeated taps do not stack scene
		// loads.
		animSubrayado.AnimationCompleted = FinSubrayado;

	}
	
	void gotoPaint() {
		
		
		animPincel.gameObject.SetActive(true);
		
		// The paint scene loads only when the brush clip finishes, through FinPincel.
		animPincel.AnimationCompleted = FinPincel;

	}
	void gotoPaintSpen() {
		Debug.Log ("Vamos al painter de SPEN");
		Application.LoadLevel("Empty_scene");
		Application.LoadLevelAdditive ("SpenPaint_secene");
		
		Resources.UnloadUnusedAssets ();
	}
	void gotoAvatar() {
		
		Application.LoadLevel("Empty_scene");
		Application.LoadLevelAdditive ("Avatar_scene");
		
		Resources.UnloadUnusedAssets ();
	}

	#endregion
}
