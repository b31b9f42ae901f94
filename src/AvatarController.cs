/*
 * Loads the active user's record when the scene starts, then shows the user's age, name and
 * star-based progress and loads each avatar layer image from persistentDataPath into the matching
 * child of VisorPerfil. If the stored UserID is 0, it first creates and saves a default record.
 * The tab handlers record LastButton and PreviousButton, and movePanel then slides the panel in or
 * out and fills the scroll list with unlocked prizes and menu images of the chosen kind. Each
 * change to name, age or an avatar piece is written back at once through DBManager.SaveUserInfo,
 * with piece paths stored relative to persistentDataPath. ActivePanel is the flag shared by
 * showPanel, hidePanel and movePanel.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class AvatarController : MonoBehaviour 
{

	/// <summary>
	/// Earned stars divided by available stars, as set by getProgress; it is copied into the
	/// progress bar once, in Start.
	/// </summary>
	public float progress = 0;
    /// <summary>
    /// The default of 6 reaches the database only when Start creates a new record; btnMinus keeps
    /// the value from going below 0.
    /// </summary>
    public int Age = 6;
    /// <summary>
    /// Fallback that getAvatarName uses when the stored name is null.
    /// </summary>
    public string Name = "Usuario";
    /// <summary>
    /// Index of the last menu button pressed: 0 means the panel is closed (btnFondo, hidePanel),
    /// and 1 to 5 choose the part type in getScrollAvatarComponents and the highlighted tab in
    /// selectiveButton.
    /// </summary>
    public int LastButton;
	/// <summary>
	/// Holds the value LastButton had before the latest press; movePanel compares the two, so
	/// pressing the same tab twice closes the panel.
	/// </summary>
	public int PreviousButton;
	/// <summary>
	/// True while the selection panel is shown; showPanel acts only when it is false, and hidePanel
	/// only when it is true.
	/// </summary>
	public bool ActivePanel;
    public bool ActiveButton;

    /// <summary>
    /// The user record loaded in Start; each edit in this class changes it and saves the whole
    /// record again.
    /// </summary>
    public UserInfo ActiveUser;
    /// <summary>
    /// Set to persistentDataPath in Start; it is prepended to stored relative paths, and
    /// updateAvatarData strips it off again.
    /// </summary>
    public string RutaLocal;
    /// <summary>
    /// Absolute paths of the seven avatar layers, built once in Start and passed to getAvatar;
    /// updateAvatarData does not rebuild them.
    /// </summary>
    public string RutaCuerpo = string.Empty;
    public string RutaCara = string.Empty;  
    public string RutaPelo = string.Empty;  
    public string RutaRopa = string.Empty;
    public string RutaAcc1 = string.Empty;
    public string RutaAcc2 = string.Empty;
    public string RutaAcc3 = string.Empty;
    /// <summary>
    /// The object that showPanel and hidePanel move with iTween, to Y 390 and Y -390.
    /// </summary>
    public GameObject objPanel;

    //Controlador
    public GameObject AVController;
    //Prefab componente
    public Transform AvatarComponent;
    public Transform Menu;
    public Transform BoxAge;
    public tk2dUITextInput BoxName;
    /// <summary>
    /// BoxName1 shows the stored name; while it is enabled, OnGUI watches BoxName2 for a changed,
    /// non-empty name to save.
    /// </summary>
    public tk2dTextMesh BoxName1;
    public tk2dTextMesh BoxName2;
    public Transform ProgressBar;
    /// <summary>
    /// Hidden while the panel is open and shown again by hidePanel.
    /// </summary>
    public Transform DatosPerfil; 
    public Transform PageableScroll;

    //Avatar 
    public Transform VisorPerfil;

    //Scroll Menu
    public ScrollMenu Scroll;

    /// <summary>
    /// Spawn position for each list item before it is parented to Scroll and placed by
    /// RepositionChildren.
    /// </summary>
    private float xPos = 200f;
    private float yPos = 300f;

    // Use this for initialization
    void Start () 
	{
		
        ActivePanel = false; 
        ActiveButton = false;

        // Must be set before any path is built here and before getScrollAvatarComponents or
        // updateAvatarData run.
        RutaLocal = Application.persistentDataPath;

        ActiveUser = new UserInfo();
        ActiveUser = DBManager.ReadUserInfo(GameState.Instance.ActiveUserID);

        // A UserID of 0 is taken to mean no stored user. The record is then filled with defaults
        // (body and face images; no hair, clothes or items) under the active ID and saved, so
        // later saves update that record.
        if(ActiveUser.UserID.CompareTo(0) == 0)
        {
            Debug.Log("No hay usuarios");
            ActiveUser.UserID    = GameState.Instance.ActiveUserID;
            ActiveUser.Name      = "Usuario1";
            ActiveUser.Age       = Age;
            ActiveUser.AvatarBody    = "/Perfil/pe_cuerpo_blanco.png";
            ActiveUser.AvatarFace    = "/Perfil/pe_cara_01.png";
            ActiveUser.AvatarClothes = string.Empty;
            ActiveUser.AvatarHair    = string.Empty;
            ActiveUser.AvatarItem1   = string.Empty;
            ActiveUser.AvatarItem2   = string.Empty;
            ActiveUser.AvatarItem3   = string.Empty;
            ActiveUser.Lefthanded    = false;

            DBManager.SaveUserInfo(ActiveUser);
        }

        // Stored values are relative and start with '/'. For example, "/Perfil/pe_cara_01.png"
        // becomes persistentDataPath + "/Perfil/pe_cara_01.png", while an empty value leaves just
        // persistentDataPath.
        RutaCuerpo = Application.persistentDataPath + ActiveUser.AvatarBody;
        RutaCara   = Application.persistentDataPath + ActiveUser.AvatarFace;
        RutaPelo   = Application.persistentDataPath + ActiveUser.AvatarHair;
        RutaRopa   = Application.persistentDataPath + ActiveUser.AvatarClothes;
        RutaAcc1   = Application.persistentDataPath + ActiveUser.AvatarItem1;
        RutaAcc2   = Application.persistentDataPath + ActiveUser.AvatarItem2;
        RutaAcc3   = Application.persistentDataPath + ActiveUser.AvatarItem3; 

        // These helpers also copy the stored values into the Age and Name fields, which btnPlus,
        // btnMinus and getAvatarName build on.
        getAvatarAge(ActiveUser.Age);
        getAvatarName(ActiveUser.Name);
        getProgress();

        // getProgress must run before this line so that progress already holds the computed
        // fraction.
        tk2dUIProgressBar objBar = ProgressBar.GetComponent<tk2dUIProgressBar>();
        objBar.Value = progress;

        // One coroutine per layer; each first argument must be the name of a child of VisorPerfil,
        // since getAvatar looks the layer up by it. The loads run side by side and can finish in
        // any order.
        StartCoroutine(getAvatar("Cuerpo",RutaCuerpo));
        StartCoroutine(getAvatar("Cara",RutaCara));
        StartCoroutine(getAvatar("Pelo",RutaPelo));
        StartCoroutine(getAvatar("Ropa",RutaRopa));
        StartCoroutine(getAvatar("Accesorio1",RutaAcc1));
        StartCoroutine(getAvatar("Accesorio2",RutaAcc2));
        StartCoroutine(getAvatar("Accesorio3",RutaAcc3));

        DatosPerfil.gameObject.SetActive(true);
	}
    
	// Update is called once per frame
	void Update () 
	{
	}

	/// <summary>
	/// Can run several times per frame. After a save, ActiveUser.Name equals BoxName2.text, so the
	/// same name is not saved again; an empty box is never saved, so the name cannot be cleared
	/// this way.
	/// </summary>
	void OnGUI()
	{
        //Verificar su el usuario a cambiado su nombre
        if(BoxName1.enabled)
        {
            if(BoxName2.text.CompareTo(ActiveUser.Name.ToString()) != 0)
            {
                if(BoxName2.text.CompareTo(string.Empty) != 0)
                {
                    Debug.Log("Almacenamos el nombre de usuario: " + BoxName2.text);
                    ActiveUser.Name = BoxName2.text;
                    DBManager.SaveUserInfo(ActiveUser);
                }
            }
        }
		// On Android, releasing the Escape key leaves the scene through gotoBack.
		if (Application.platform == RuntimePlatform.Android && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape){gotoBack();return;}

	}

    /// <summary>
    /// Strips RutaLocal so the stored value is relative again, matching what Start prepends. pType
    /// must contain a type name from TipoComponente. A value matching none changes no field but is
    /// still saved.
    /// </summary>
    public IEnumerator updateAvatarData(string pType, string pValue)
    {
        // Replace removes every occurrence. For example, persistentDataPath +
        // "/Perfil/pe_pelo_02.png" becomes "/Perfil/pe_pelo_02.png".
        pValue = pValue.Replace(RutaLocal,string.Empty);
        Debug.Log("updateAvatarData Tipo: " + pType + ", ruta: " + pValue);

        // The checks are separate substring tests, so "Accesorio2" sets only AvatarItem2 and
        // "Pelo" sets only AvatarHair.
        if(pType.Contains("Cuerpo"))
        {
            ActiveUser.AvatarBody = pValue;
        }
        if(pType.Contains("Cara"))
        {
            ActiveUser.AvatarFace = pValue;
        }
        if(pType.Contains("Pelo"))
        {
            ActiveUser.AvatarHair = pValue;
        }
        if(pType.Contains("Ropa"))
        {
            ActiveUser.AvatarClothes = pValue;
        }
        if(pType.Contains("Accesorio1"))
        {
            ActiveUser.AvatarItem1 = pValue;
        }
        if(pType.Contains("Accesorio2"))
        {
            ActiveUser.AvatarItem2= pValue;
        }
        if(pType.Contains("Accesorio3"))
        {
            ActiveUser.AvatarItem3 = pValue;
        }

        DBManager.SaveUserInfo(ActiveUser);

        // The save has already happened on the first step; this yield only makes the coroutine end
        // a frame later.
        yield return 0;
    }

    private void getAvatarAge(int pAge)
    {
        Transform    objAge = BoxAge.FindChild("Age");
        tk2dTextMesh btnAge = objAge.GetComponent<tk2dTextMesh>();
        btnAge.text = pAge.ToString();
        // Commit pushes the new text to the mesh; without it, the change would not appear.
        btnAge.Commit();
        Age = pAge;
    }

    private void getAvatarName(string pName)
    {
        Debug.Log(pName);
        // The log runs before this check, so a null name is logged as-is.
        if (pName == null) pName = Name;
        BoxName1.text = pName;
        BoxName1.Commit();
        Name = pName;
    }

    //Calcula el porcentaje de completado de juegos
    //y se lo asigna a la propiedad progress
    private void getProgress()
    {
        float totalStars = 0;
        float totalMaxStars = 0;
        // Earned stars come from CalculateStars; the maximum is the sum, over purchased workbooks,
        // of numMaxStarsWorkbook.
        totalStars = DBManager.CalculateStars();

        List<Workbook> listWB = new List<Workbook>();
        listWB = DBManager.getPurchasedWorkBooks();
        
        foreach (Workbook wb in listWB) {
            totalMaxStars += Utilities.numMaxStarsWorkbook(wb.WorkbokId);
        }
        
        // Example: 12 stars out of 40 possible gives 0.3. With no purchased workbooks there are no
        // stars to earn, so progress is 0.
        progress = totalMaxStars > 0 ? totalStars / totalMaxStars : 0;
    }
	
    //Obtener componentes del scroll
    IEnumerator getScrollAvatarComponents(int pButton)
    {
        string typeComponent = string.Empty;
        // Waits 0.4 s, the same duration the panel slides take in showPanel and hidePanel, before
        // rebuilding the list.
        yield return new WaitForSeconds(0.4f);
        // typeComponent is a file-name fragment. Button 0 gives "_", which matches any name
        // containing an underscore, and 5 gives "pe_acc", which matches all three accessory kinds.
        // Any other value leaves it empty, and Contains("") is true for every name.
        switch(pButton)
        {
            case 0: typeComponent = "_";            break;
            case 1: typeComponent = "pe_cuerpo";    break;
            case 2: typeComponent = "pe_cara";      break;
            case 3: typeComponent = "pe_pelo";      break;
            case 4: typeComponent = "pe_ropa";      break;
            case 5: typeComponent = "pe_acc";       break;
        }

        ScrollMenu TabMenu = Scroll.GetComponent<ScrollMenu>();    
        // Old items are removed first, so switching tabs does not stack one list on another.
        TabMenu.RemoveAllChildren();

        string perfilBase = "Perfil";
        DirectoryInfo dir = new DirectoryInfo(RutaLocal);
        // Only subfolders of RutaLocal whose names start with "P" are scanned below.
        DirectoryInfo[] info = dir.GetDirectories("P*");
       
	    //Boton quitar accesorio
	    if (pButton == 5) {		
		    Transform item = (Transform) Instantiate(AvatarComponent, new Vector3(xPos, yPos, -1), Quaternion.identity);
		    tk2dButton button = item.GetComponent<tk2dButton>();
            AvatarComponent itemAvatarComponent = item.GetComponent<AvatarComponent>();
            CreateAvatarComponent(itemAvatarComponent, "AccesorioVacio", string.Empty, string.Empty);	
            item.transform.parent = Scroll.transform; 
	    }

        //buscamos archivos desbloqueados por medio de una bandera en la BBDD
        List<Prize> UnlockedPrizes = new List<Prize>();
        // Each prize unlocked for the current user with this element type is listed if its Name
        // contains typeComponent.
        UnlockedPrizes =  DBManager.UnlockedPrizesForCurrentUser((int)tPrizeElementType.kPremioParamatrosUsuario);
        
        //recorremos la lista de componentes que tiene desbloqueado el usuario y los cargamos en el scroll
        foreach (Prize pz in UnlockedPrizes)
        {
            if(pz.Name.Contains(typeComponent))
            {
              Transform item = (Transform) Instantiate(AvatarComponent, new Vector3(xPos, yPos, -1), Quaternion.identity);
		      tk2dButton button = item.GetComponent<tk2dButton>();
		      AvatarComponent itemAvatarComponent = item.GetComponent<AvatarComponent>();
              // For Name "pe_pelo_03.png" and Path "/Perfil/pe_pelo_03.png", the folder becomes
              // RutaLocal + "/Perfil" and the menu image "pe_pelo_03_menu.png". The full image
              // path, after "_menu" is removed, is RutaLocal + "/Perfil/pe_pelo_03.png". Names
              // shorter than four characters make Insert throw.
              CreateAvatarComponent(itemAvatarComponent, TipoComponente(pz.Name),RutaLocal + pz.Path.Replace("/"+ pz.Name, string.Empty), pz.Name.Insert(pz.Name.Length - 4, "_menu"));      
		      item.transform.parent = Scroll.transform; 
            }

        }
        //recorremos las carpetas y cargamos en el scroll las imagenes de menu del tipo elegido
        foreach (DirectoryInfo f in info) 
        { 
            string rutaComponentes = RutaLocal + "/" + f.Name;
            DirectoryInfo carpeta = new DirectoryInfo(rutaComponentes);
            FileInfo[] infoF = carpeta.GetFiles("*.png"); 
            
            foreach (FileInfo f1 in infoF) 
            {
                // Names must contain the type fragment and "menu"; names with "-ipadhd" are left
                // out, so the HD copies that HDfilename loads are not listed.
                if (f1.Name.Contains(typeComponent) && f1.Name.Contains("menu") && !f1.Name.Contains("-ipadhd"))
                {
				    Transform item = (Transform) Instantiate(AvatarComponent, new Vector3(xPos, yPos, -1), Quaternion.identity);
				    tk2dButton button = item.GetComponent<tk2dButton>();
				    AvatarComponent itemAvatarComponent = item.GetComponent<AvatarComponent>();
                    // f1.Name is the menu image; CreateAvatarComponent removes "_menu" from it to
                    // get the full-size piece.
                    CreateAvatarComponent(itemAvatarComponent, TipoComponente(f1.Name), rutaComponentes, f1.Name);          
				    item.transform.parent = Scroll.transform; 
                }
            }
        }
        
        

        // Lays out the children once, after all items have been parented.
        TabMenu.RepositionChildren();      
        yield return 0;
    }    

    
    /// <summary>
    /// Later checks overwrite earlier ones, and an empty string is returned when nothing matches.
    /// For example, "pe_acc2_01_menu.png" gives "Accesorio2", while a name with "pe_acc" but no 1,
    /// 2 or 3 after it gives "".
    /// </summary>
    public string TipoComponente( string fileName)
    {
        string tipoComponente = string.Empty;
        if(fileName.Contains("pe_cuerpo"))
        {
            tipoComponente = "Cuerpo";
        }
        if(fileName.Contains("pe_cara"))
        {
            tipoComponente = "Cara";
        }
        if(fileName.Contains("pe_pelo"))
        {
            tipoComponente = "Pelo";
        }
        if(fileName.Contains("pe_ropa"))
        {
            tipoComponente = "Ropa";
        }
        if(fileName.Contains("pe_acc1"))
        {
            tipoComponente = "Accesorio1";
        }
        if(fileName.Contains("pe_acc2"))
        {
            tipoComponente = "Accesorio2";
        }
        if(fileName.Contains("pe_acc3"))
        {
            tipoComponente = "Accesorio3";
        }

        return tipoComponente;
    }

    private void CreateAvatarComponent (AvatarComponent itemAvatarComponent, string type, string path, string image)
    {
	    itemAvatarComponent.ComponentPath     = path + "/" + image.Replace("_menu",string.Empty);
        itemAvatarComponent.ComponentMenuPath = "file://" + path + "/" + image;
	    itemAvatarComponent.ComponentType     = type;
        Debug.Log("Tipo: " + itemAvatarComponent.ComponentType);
	    itemAvatarComponent.Controller        = AVController;
        itemAvatarComponent.VisorPerfil       = VisorPerfil;
        // Started on this controller, so the item's loading coroutine stops if this object is
        // disabled or destroyed.
        StartCoroutine(itemAvatarComponent.createAvatarComponent());
    }


    // Botones
    private void gotoBack()
    {
        // Loads the empty scene, adds the target scene additively, then asks Unity to release
        // assets that are no longer referenced.
        Application.LoadLevel("Empty_scene");
        Application.LoadLevelAdditive ("MainMenu_scene");
        Resources.UnloadUnusedAssets();				
    }
    private void gotoAvatarSelection()
    {
        Application.LoadLevel("Empty_scene");
        Application.LoadLevelAdditive ("AvatarSelection_scene");
        Resources.UnloadUnusedAssets();				
    }
    private void btnMinus()
    {

        // Age is held at 0 or above; at 0 the text is still rewritten and the record is saved
        // again.
        if(Age >0 )
        {
            Age-=1;    
        }
        Transform objAge = BoxAge.FindChild("Age");
        tk2dTextMesh btnAge = objAge.GetComponent<tk2dTextMesh>();
        btnAge.text = Age.ToString();
        btnAge.Commit();
        ActiveUser.Age = Age;
        DBManager.SaveUserInfo(ActiveUser);
    }

    private void btnPlus()
    {
        // Has no upper bound; each press saves the record.
        Age+=1;
        Transform objAge = BoxAge.FindChild("Age");
        tk2dTextMesh btnAge = objAge.GetComponent<tk2dTextMesh>();
        btnAge.text = Age.ToString();
        btnAge.Commit();
        ActiveUser.Age = Age;
        DBManager.SaveUserInfo(ActiveUser);
    }

    private void btnMenuPiel()
    {
        ActiveButton  = true;
        // PreviousButton must be set before LastButton changes, because movePanel compares the two
        // to decide between closing and switching. Tab 1 lists "pe_cuerpo" pieces.
        PreviousButton= LastButton;
        LastButton    = 1;
        movePanel();
        selectiveButton(LastButton);
    }

    private void btnMenuCara()
    {
        ActiveButton  = true;
        PreviousButton= LastButton;
        // Tab 2 lists "pe_cara" pieces.
        LastButton    = 2;
        movePanel();
        selectiveButton(LastButton);
    }

    private void btnMenuPelo()
    {
        ActiveButton  = true;
        PreviousButton= LastButton;
        // Tab 3 lists "pe_pelo" pieces.
        LastButton    = 3;
        movePanel();
        selectiveButton(LastButton);
    }

    private void btnMenuRopa()
    {
        ActiveButton  = true;
        PreviousButton= LastButton;
        // Tab 4 lists "pe_ropa" pieces.
        LastButton    = 4;
        movePanel();
        selectiveButton(LastButton);
    }

    private void btnMenuAccesorios()
    {
        ActiveButton  = true;
        PreviousButton= LastButton;
        // Tab 5 lists "pe_acc" pieces after the empty-accessory entry.
        LastButton= 5;
        movePanel();
        selectiveButton(LastButton);
    }

    private void btnFondo()
    {
        ActiveButton = true;
        PreviousButton = LastButton;
        LastButton = 0;
        // StartCoroutine runs hidePanel's ActivePanel check immediately, so the flag must be
        // cleared only afterwards; clearing it first would make hidePanel do nothing.
        StartCoroutine(hidePanel());
        ActivePanel = false;

    }
    
    //Se configuran los sprites dependiendo del boton oprimido
    public void selectiveButton(int pbutton)
    {
        // Each child is looked up by name under Menu/"Fondo", and all five must exist. The chosen
        // tab gets "pe_menu_opcion_sel" and the rest "pe_menu_opcion1". A value of 0 resets all
        // five, and values outside 0..5 change nothing.
        Transform objMenu = Menu.FindChild("Fondo");
        Transform objPiel = objMenu.FindChild ("OpPiel");
        tk2dSprite btnPiel = objPiel.GetComponent<tk2dSprite>();
        Transform objCara = objMenu.FindChild ("OpCara");
        tk2dSprite btnCara = objCara.GetComponent<tk2dSprite>();
        Transform objPelo = objMenu.FindChild ("OpPelo");
        tk2dSprite btnPelo = objPelo.GetComponent<tk2dSprite>();
        Transform objRopa = objMenu.FindChild ("OpRopa");
        tk2dSprite btnRopa= objRopa.GetComponent<tk2dSprite>();
        Transform objAcc  = objMenu.FindChild ("OpAccesorios");
        tk2dSprite btnAcc = objAcc.GetComponent<tk2dSprite>();
        
        switch(pbutton)
        {
            case 0: 
                btnPiel.SetSprite("pe_menu_opcion1");       
                btnCara.SetSprite("pe_menu_opcion1");
                btnPelo.SetSprite("pe_menu_opcion1");
                btnRopa.SetSprite("pe_menu_opcion1");
                btnAcc.SetSprite("pe_menu_opcion1");   
                break;
            case 1: 
                btnPiel.SetSprite("pe_menu_opcion_sel");       
                btnCara.SetSprite("pe_menu_opcion1");
                btnPelo.SetSprite("pe_menu_opcion1");
                btnRopa.SetSprite("pe_menu_opcion1");
                btnAcc.SetSprite("pe_menu_opcion1");   
                break;
            case 2: 
                btnPiel.SetSprite("pe_menu_opcion1");       
                btnCara.SetSprite("pe_menu_opcion_sel");
                btnPelo.SetSprite("pe_menu_opcion1");
                btnRopa.SetSprite("pe_menu_opcion1");
                btnAcc.SetSprite("pe_menu_opcion1");               
                break;
            case 3:
                btnPiel.SetSprite("pe_menu_opcion1");       
                btnCara.SetSprite("pe_menu_opcion1");
                btnPelo.SetSprite("pe_menu_opcion_sel");
                btnRopa.SetSprite("pe_menu_opcion1");
                btnAcc.SetSprite("pe_menu_opcion1"); 
                break;

            case 4: 
                btnPiel.SetSprite("pe_menu_opcion1");       
                btnCara.SetSprite("pe_menu_opcion1");
                btnPelo.SetSprite("pe_menu_opcion1");
                btnRopa.SetSprite("pe_menu_opcion_sel");
                btnAcc.SetSprite("pe_menu_opcion1");   
                break;

            case 5: 
                btnPiel.SetSprite("pe_menu_opcion1");       
                btnCara.SetSprite("pe_menu_opcion1");
                btnPelo.SetSprite("pe_menu_opcion1");
                btnRopa.SetSprite("pe_menu_opcion1");
                btnAcc.SetSprite("pe_menu_opcion_sel"); 
                break;
        }
    }


    public void movePanel()
    {
        // Closed panel: open it and fill it. Open panel on the same tab: close it. Open panel on a
        // different tab: refill it; showPanel then does nothing, because ActivePanel is already
        // true. For example, pressing tab 3 twice gives Previous 0 and Last 3 (open), then
        // Previous 3 and Last 3 (close).
        if(ActivePanel)
        {
            if(PreviousButton.CompareTo(LastButton) == 0)
            {
                StartCoroutine(hidePanel());
                ActivePanel = false;
            }
            else
            {
                showPanel();
                ActivePanel = true;
                StartCoroutine(this.getScrollAvatarComponents(LastButton));
            }
        }
        else
        {
            showPanel();
            ActivePanel = true;
            StartCoroutine(this.getScrollAvatarComponents(LastButton));
        }
                
    }

    public IEnumerator hidePanel()
    {
        if(ActivePanel)
        {
            // The check happens before the wait. After 0.4 s, the panel slides to Y -390, the
            // highlight and list are cleared, and LastButton returns to 0.
            yield return new WaitForSeconds(0.4f);
            DatosPerfil.gameObject.SetActive(true);
            iTween.MoveTo(objPanel, iTween.Hash("Y", -390 , "time", .4f));
            selectiveButton(0);
            LastButton = 0;
            ScrollMenu TabMenu = Scroll.GetComponent<ScrollMenu>();    
            TabMenu.RemoveAllChildren();
            ActivePanel = false;
        } 
    }

    public void showPanel()
    {
        if(!ActivePanel) 
        {
            // Profile data is hidden while the panel slides to Y 390 over 0.4 s.
            DatosPerfil.gameObject.SetActive(false);
            iTween.MoveTo(objPanel, iTween.Hash("Y", 390, "time", .4f));
            ActivePanel = true;
        }
    }

    //Creacion del avatar
    public IEnumerator getAvatar(string ComponenetType, string ComponentPath)
    {
		string RutaLocal = Application.persistentDataPath;
        float scaleWidth = 1;
        float scaleHeight = 1;
        // ComponenetType must name a child of VisorPerfil, or the GetComponent call on the result
        // fails.
        Transform objComponent = VisorPerfil.FindChild(ComponenetType);
        tk2dSprite ComponentSprite = objComponent.GetComponent<tk2dSprite>();

        // An empty stored piece leaves ComponentPath equal to RutaLocal, so the compare gives 0
        // and the layer is hidden.
        if(ComponentPath.CompareTo(RutaLocal)==1)
        {
            objComponent.gameObject.SetActive(true);
        }else
        {
            objComponent.gameObject.SetActive(false);
            yield break;
        }


        ComponentPath = "file://" + ComponentPath;
        // On the "2x" tk2d platform, the "-ipadhd" copy is loaded and drawn at half scale.
        if(tk2dSystem.CurrentPlatform.Equals("2x"))
        {
            ComponentPath = HDfilename(ComponentPath);	
            scaleWidth = 0.5f;
            scaleHeight = 0.5f;
		}

        WWW ComponentFile = new WWW(ComponentPath);
        
        yield return ComponentFile;    
        // An error is only logged; the layer stays active with its previous sprite.
        if (ComponentFile.error != null)
        {
			Debug.Log("URL ERROR*********" + ComponentFile.error);		
		}
		else
		{
            Texture2D newComponentTexture = ComponentFile.texture;
		    // A null texture disposes the request and exits before the UnloadUnusedAssets call at
		    // the end.
		    if(newComponentTexture == null)
		    {
				Debug.Log("imagen vacia");		
				ComponentFile.Dispose();
				yield break;
		    }
            tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
            newComponentTexture.filterMode = FilterMode.Point;
            // Builds a one-sprite collection from the whole texture, anchored at its centre and
            // sized for the tk2d camera; SetSprite then uses index 0, the only sprite.
            tk2dSpriteCollectionData spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(newComponentTexture, sz2, new Rect(0,0,newComponentTexture.width,newComponentTexture.height), new Vector2(newComponentTexture.width * 0.5f, newComponentTexture.height * 0.5f));
            ComponentSprite.SetSprite(spriteData, 0);
            ComponentSprite.scale = new Vector3(scaleWidth,scaleHeight,1);
        }
        
        // The request is released after its texture has been handed to the sprite collection.
        ComponentFile.Dispose();
        ComponentFile = null;
        Resources.UnloadUnusedAssets();
    }

    private string HDfilename(string FileName)
    {
        int fileLenght              = FileName.Length;
        string fileExtension        = FileName.Substring(fileLenght- 4, 4);
        string FileNameWithoutExt   = FileName.Substring(0, fileLenght-4);
        string hdSuffix             = "-ipadhd";

        return FileNameWithoutExt + hdSuffix + fileExtension;
    }

    public void recorreDir(string pRutaLocal)
    {
	    DirectoryInfo dir = new DirectoryInfo(pRutaLocal);
	    // Logs each file in each direct subfolder of pRutaLocal; it reads no deeper and changes
	    // nothing.
	    DirectoryInfo[] info = dir.GetDirectories();
        foreach (DirectoryInfo d in info) 
        { 
            Debug.Log("Directorio actual: " + d.Name); 
            string rutaComponentes = pRutaLocal + "/" + d.Name;
	        DirectoryInfo carpeta = new DirectoryInfo(rutaComponentes);
            FileInfo[] infoF = carpeta.GetFiles(); 
            
            foreach (FileInfo f1 in infoF) 
            {
		        Debug.Log("Elemento : " + f1.Name);    
                	
            }
        }      	
    }
}
