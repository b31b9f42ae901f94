/*
 * Builds and drives a shop screen that lists purchasable content packs. Start begins a coroutine
 * that downloads a JSON catalog and walks it recursively into CatalogPack objects in allPacks. It
 * then re-applies the last selected tab. Each tab selection follows the same chain: filter
 * allPacks by area into filteredPacks, sort and pad them into groups of four slots, and rebuild
 * the scroll items, group separators and group selector buttons. The separator positions and
 * selector buttons are kept in two parallel lists so that a selector press can scroll to its
 * group. A detail sheet is tweened in and out over the list, and the scroll is hidden while the
 * sheet is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ShopController : MonoBehaviour
{
    public Transform ShopItem;
    public Camera viewCamera;
    public Transform GroupSeparator;
    public Transform GroupSelector;
    public Transform UpdatingMask;
    public ScrollMenu Scroll;
    public tk2dButton[] Tabs;
    public tk2dSlicedSprite GroupSelectorBar;
    public HealthBar updateCatalogBar;
    public PackDetail detailSheet;
    public tk2dButton restoreTransactions;

    /// <summary>
    /// Catalog endpoint; it is fetched once, by the coroutine that Start launches.
    /// </summary>
    private string urlCatalogo = "https://catalog.example/getPaquetesProduccionAndroid.json";
    /// <summary>
    /// Every pack parsed from the catalog that passed the installation check in accessData; it is
    /// rebuilt on each successful download.
    /// </summary>
    private List<CatalogPack> allPacks = new List<CatalogPack>();
    /// <summary>
    /// Packs for the current tab. After groupPacks, this list also holds blank CatalogPack entries
    /// (null PackId) that pad each group to a multiple of four slots.
    /// </summary>
    private List<CatalogPack> filteredPacks = new List<CatalogPack>();
    /// <summary>
    /// Group selector buttons created by the last updateItems; they are destroyed and replaced on
    /// the next rebuild.
    /// </summary>
    private List<Transform> currentGroups = new List<Transform>();
    /// <summary>
    /// Separator positions in the same order as currentGroups, so index i of one list matches index
    /// i of the other in ButtonGroupPressed.
    /// </summary>
    private List<Vector3> groupSeparatorsPositions = new List<Vector3>();
    private string[] activeAreas;
    /// <summary>
    /// One-based tab number; -1 means no tab has been chosen yet, and autoselectTab then falls
    /// through to tab 1.
    /// </summary>
    private int indexSelectedTab = -1;
    /// <summary>
    /// Animated value fed to the loading bar; Update raises it by 0.02 per frame and wraps it to 0
    /// after it passes 2.
    /// </summary>
    private float barProgress = 0.1f;

    /// <summary>
    /// Area names per tab, matched exactly and case-sensitively against the '|'-separated Areas of
    /// each pack. A pack whose areas appear in several arrays shows up in several tabs.
    /// </summary>
    private string[] areastTab1 = {"INFANTIL","VACACIONES","INGLES1"};
    private string[] areastTab2 = { "MATEMATICAS", "CIENCIAS", "LENGUA", "VACACIONES2"};
    private string[] areastTab3 = { "MATEMATICAS2", "CIENCIAS2", "LENGUA2", "VACACIONES3"};
    /// <summary>
    /// The fourth tab collects every holiday area from the other tabs; filterPacksByTab later
    /// regroups its packs by their subject area.
    /// </summary>
    private string[] areastTab4 = { "VACACIONES", "VACACIONES2","VACACIONES3"};
    private string[] areastTab5 = { "NOVEDADES"};

    /// <summary>
    /// Duration in seconds of the detail sheet move and rotate tweens; HideBackground also waits
    /// this long minus 0.1 s.
    /// </summary>
    private float animationDetailTime = 0.9f;

    /// <summary>
    /// Hands the pack and its list item to the detail sheet, hides the scroll list and its
    /// background, then tweens the sheet to (512, 350, -3) and an upright rotation.
    /// </summary>
    public void showPackDetails(CatalogPack pack, ShopItem shopItem){
        detailSheet.Pack = pack;
        detailSheet.item = shopItem;
        Scroll.gameObject.SetActive(false);
        Scroll.Background.gameObject.SetActive(false);
        iTween.MoveTo (detailSheet.gameObject, iTween.Hash ("x", 512, "y", 350, "z", -3, "easetype", iTween.EaseType.easeInSine, "time", animationDetailTime));
        iTween.RotateTo (detailSheet.gameObject, iTween.Hash ("z", 0, "easetype", iTween.EaseType.easeInSine, "time", animationDetailTime));
    }

    /// <summary>
    /// Sends the sheet off to (3512, 1350) while it rotates to -90 degrees, and brings the list
    /// back through HideBackground.
    /// </summary>
    public void hidePackDetails()
    {
        iTween.MoveTo (detailSheet.gameObject, iTween.Hash ("x", 3512, "y", 1350, "easetype", iTween.EaseType.easeInSine, "time", animationDetailTime));
        iTween.RotateTo (detailSheet.gameObject, iTween.Hash ("z", -90, "easetype", iTween.EaseType.easeInSine, "time", animationDetailTime));

        StartCoroutine (HideBackground());
    }

    /// <summary>
    /// Waits 0.8 s (0.9 - 0.1), so the list is shown again just before the 0.9 s exit tween of the
    /// sheet ends.
    /// </summary>
    public IEnumerator HideBackground()
    {
        yield return new WaitForSeconds (animationDetailTime - 0.1f);
        Scroll.gameObject.SetActive(true);
        Scroll.Background.gameObject.SetActive(true);
    }

    // Use this for initialization
    void Start ()
    {   
        Debug.Log ("Start");
        // The catalog fetch runs as a coroutine, so Start returns before any pack exists. The tabs
        // stay disabled until the download succeeds.
        Resources.UnloadUnusedAssets();
        StartCoroutine(updateCatalog());

        // The restore-purchases button is only kept for the installation name tested here; Update
        // and accessData branch on the same value.
        if(Starter.intallationName != "Samsung")
        {
            restoreTransactions.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // At 0.02 per frame, one cycle from 0 past 2 takes about 100 frames, after which the value
        // wraps to 0.
        barProgress += 0.02f;
        if (barProgress > 2f)
        {
            barProgress = 0f;
        }
        updateCatalogBar.SetBar (barProgress);

        // Android purchase polling runs every frame for every installation except the one tested
        // here.
        if(Starter.intallationName != "Samsung")
        {
            ShopManager.Instance.UpdateAndroidPurchases();
        }

    }       

    IEnumerator updateCatalog()
    {
        Debug.Log("Llamamos al servicio del catalogo");
        // Tabs are disabled and the loading bar is shown first, so the user cannot filter a
        // catalog that is only half loaded.
        setActiveTabs(false);
        updateCatalogBar.gameObject.SetActive(true);

        //Descargamos
        WWW request = new WWW(urlCatalogo);
        yield return request;

        //Comprobamos errores en descarga
        if(request.error != null)
        {
            Debug.Log("*********ERROR AL DESCARGAR ===============================> " + request.error.ToString());
            request.Dispose();
        }
        else
        {
            // accessData appends to allPacks, so the list is replaced just before the walk to
            // avoid duplicates on a repeat download.
            JSONObject j = new JSONObject(request.text, false);
            allPacks = new List<CatalogPack>();
            accessData(j, null, null);

            //Todos los paquetes se transforman en filtered
            filteredPacks = new List<CatalogPack>(allPacks);
            
            //Se simula un boton para presionarlo
            autoselectTab();
            
            request.Dispose();
            request = null;
            setActiveTabs(true);
            updateCatalogBar.gameObject.SetActive(false);
        }
        // Prices are requested on both branches; after a failed first download, allPacks is still
        // the empty list from its initializer.
        ShopManager.Instance.GetPrices(allPacks);
    }

    /// <summary>
    /// Setting the enabled flag of each tk2dButton component turns input on or off without hiding
    /// the tabs.
    /// </summary>
    private void setActiveTabs(bool activationValue)
    {
        foreach(tk2dButton btn in Tabs)
        {
            btn.enabled = activationValue;
        }
    }

    /// <summary>
    /// Recursive walk over the parsed JSON. Each OBJECT starts a new CatalogPack and recurses into
    /// its values with their key names. Each ARRAY passes the current pack and key down to its
    /// elements. Leaf values are written onto the pack by assignValue. A top-level array of objects
    /// therefore yields one pack per object, and every nested object also becomes a pack of its
    /// own.
    /// </summary>
    private void accessData(JSONObject obj, CatalogPack pack, string key){
        switch(obj.type){
        case JSONObject.Type.OBJECT:
            pack = new CatalogPack();
            for(int i = 0; i < obj.list.Count; i++){
                string k = obj.keys[i];
                JSONObject v = obj.list[i];
                // The key is passed down so that a leaf, or an array of leaves, knows which field
                // it belongs to.
                accessData(v, pack, k);
            }
            // For the installation tested here every pack is kept; for any other, packs whose
            // ProductIdentifier contains that same name are left out.
            if(Starter.intallationName == "Samsung")
            {
                allPacks.Add (pack);
            }else
            {
                // Si el productID no contiene Samsung lo añadimos
                if(!pack.ProductIdentifier.Contains("Samsung")){
                    allPacks.Add (pack);
                    Debug.Log("Aqui no ha de haber ningun samsung: " + pack.ProductIdentifier + " " + pack.Title);
                }
            }
            
            break;
        case JSONObject.Type.ARRAY:
            foreach(JSONObject packObj in obj.list){
                // Array elements reuse the enclosing pack and key, so for an array of strings
                // under one key each element overwrites the field and the last one wins.
                accessData(packObj, pack, key);
            }
            break;
        case JSONObject.Type.STRING:
            assignValue(obj, pack, key);
            break;
        case JSONObject.Type.NUMBER:
            assignValue(obj, pack, key);
            break;
        case JSONObject.Type.BOOL:
            assignValue(obj, pack, key);
            break;
        case JSONObject.Type.NULL:
            Debug.Log("NULL");
            break;
        default:
            Debug.Log("Another Type");
            break;
        }
    }

    /// <summary>
    /// Maps a JSON key onto a CatalogPack field. Keys not listed here are ignored. Strings are read
    /// from str and booleans from b.
    /// </summary>
    private void assignValue(JSONObject obj, CatalogPack pack, string key){
        switch (key){
        case "_id":
            pack.PackId = obj.str;
            break;
        case "areas":
            // Areas stays one raw string; filterPacksByTab splits it on '|', e.g.
            // "MATEMATICAS|VACACIONES2".
            pack.Areas = obj.str;
            break;
        case "description":
            pack.Description = obj.str;
            break;
        case "idsCuadernos":
            pack.IdsCuadernos = obj.str;
            break;
        case "imageUrl":
            pack.ImageUrl = obj.str;
            break;
        case "productIdentifier":
            pack.ProductIdentifier = obj.str;
            //Al acceder al productIdentifier se inicializa el producto en el ShopManager
            pack.Producto = ShopManager.Instance.newProduct(obj.str);
            break;
        case "publicationDate":
            // DateTime.Parse throws a FormatException on text it cannot read, and that exception
            // ends the catalog coroutine.
            pack.PublicationDate = DateTime.Parse(obj.str);
            break;
        case "title":
            pack.Title = obj.str;
            break;
        case "enTesting":
            pack.EnTesting = obj.b;
            break;
        }
    }

    //==============  DetectarTab seleccionado
     
    //Deseleccionar todas las tabs menos la que nos pasa
    private void deselectTabsExcept(int tabIndexPressed)
    {
        int i = 1;
        foreach(tk2dButton tabButton in Tabs){
            if(i != tabIndexPressed){
                tk2dSprite spriteTabButton = tabButton.GetComponent<tk2dSprite>();
                spriteTabButton.transform.position = new Vector3(spriteTabButton.transform.position.x,
                                                                 spriteTabButton.transform.position.y, 
                                                                 GroupSelectorBar.transform.position.z + 0.1f );

                int spriteIdDefault = (tabButton.buttonDownSprite.Length > 0)?
                    spriteTabButton.GetSpriteIdByName(tabButton.buttonDownSprite): 
                        -1;
                spriteTabButton.spriteId = spriteIdDefault;
            }
            i++;
        }
    }

    //Autoseleccionar la ultima tab seleccionada por el usuario
    private void autoselectTab()
    {
        Debug.Log ("INDICE DE TAB :" + indexSelectedTab);
        switch(indexSelectedTab)
        {
        case 1:
            selectTab1 ();
            break;
        case 2:
            selectTab2 ();
            break;
        case 3:
            selectTab3 ();
            break;
        case 4:
            selectTab4 ();
            break;
        case 5:
            selectTab5 ();
            break;
        default:
            selectTab1();
            break;
        }
    }
    //Al clickear una tab volvemos a filtrar y actualizar los contenidos
    public void selectTab1()
    {
        tk2dButton buttonTabPressed = Tabs[0];
        tk2dSprite spriteTabButton = buttonTabPressed.GetComponent<tk2dSprite>();
        
        spriteTabButton.transform.position = new Vector3(spriteTabButton.transform.position.x,
                                                         spriteTabButton.transform.position.y, 
                                                         GroupSelectorBar.transform.position.z - 0.01f );

        // An empty pressed-sprite name gives -1 instead of a lookup.
        int spriteIdPressed = (buttonTabPressed.buttonPressedSprite.Length > 0)?
            spriteTabButton.GetSpriteIdByName(buttonTabPressed.buttonPressedSprite): 
                -1;
        spriteTabButton.spriteId = spriteIdPressed;

        indexSelectedTab = 1;

        //Mientras llamamos a las otras funciones mantenemos el cursor
        deselectTabsExcept (1);
        // Old items are removed before updateItems adds new ones, or both sets would stay under
        // the scroll.
        Scroll.RemoveAllChildren();
        filterPacksByTab(1);
        updateItems();
    }

    public void selectTab2()
    {
        tk2dButton buttonTabPressed = Tabs[1];
        tk2dSprite spriteTabButton = buttonTabPressed.GetComponent<tk2dSprite>();
        spriteTabButton.transform.position = new Vector3(spriteTabButton.transform.position.x,
                                                         spriteTabButton.transform.position.y, 
                                                         GroupSelectorBar.transform.position.z - 0.01f );

        indexSelectedTab = 2;
        //Mientras llamamos a las otras funciones mantenemos el cursor
        deselectTabsExcept (2);
        Scroll.RemoveAllChildren();
        filterPacksByTab(2);
        updateItems();
    }

    public void selectTab3()
    {
        tk2dButton buttonTabPressed = Tabs[2];
        tk2dSprite spriteTabButton = buttonTabPressed.GetComponent<tk2dSprite>();
        
        spriteTabButton.transform.position = new Vector3(spriteTabButton.transform.position.x,
                                                         spriteTabButton.transform.position.y, 
                                                         GroupSelectorBar.transform.position.z - 0.01f );

        indexSelectedTab = 3;
        //Mientras llamamos a las otras funciones mantenemos el cursor
        deselectTabsExcept (3);
        Scroll.RemoveAllChildren();
        filterPacksByTab(3);
        updateItems();
    }

    public void selectTab4()
    {
        tk2dButton buttonTabPressed = Tabs[3];
        tk2dSprite spriteTabButton = buttonTabPressed.GetComponent<tk2dSprite>();
        
        spriteTabButton.transform.position = new Vector3(spriteTabButton.transform.position.x,
                                                         spriteTabButton.transform.position.y, 
                                                         GroupSelectorBar.transform.position.z - 0.01f );

        indexSelectedTab = 4;

        //Mientras llamamos a las otras funciones mantenemos el cursor
        deselectTabsExcept (4);
        Scroll.RemoveAllChildren();
        filterPacksByTab(4);
        updateItems();
    }

    public void selectTab5()
    {
        tk2dButton buttonTabPressed = Tabs[4];
        tk2dSprite spriteTabButton = buttonTabPressed.GetComponent<tk2dSprite>();
        
        spriteTabButton.transform.position = new Vector3(spriteTabButton.transform.position.x,
                                                         spriteTabButton.transform.position.y, 
                                                         GroupSelectorBar.transform.position.z - 0.01f );

        indexSelectedTab = 5;
        //Mientras llamamos a las otras funciones mantenemos el cursor
        deselectTabsExcept (5);
        Scroll.RemoveAllChildren();
        filterPacksByTab(5);
        updateItems();
    }

    //==============  Filtrar Packs
    public void filterPacksByTab(int tabIndex)
    {
        switch (tabIndex) {
            case 1:
                activeAreas = areastTab1;
                break;
            case 2:
                activeAreas = areastTab2;
                break;
            case 3:
                activeAreas = areastTab3;
                break;
            case 4:
                activeAreas = areastTab4;
                break;
            case 5:
                activeAreas = areastTab5;
                break;
            
        default:
                // With an unknown tab the method returns here, before grouping.
                filteredPacks = allPacks;
                return;
        }

        // Clearing is done in place. This list is the copy made after the download, so allPacks is
        // not affected.
        filteredPacks.Clear();
        foreach (CatalogPack pack in allPacks) 
        {
            //Determinamos si el pack forma parte de los actuales visibles o no dependiendo del area
            if (pack.Areas != null && pack.Areas != string.Empty)
            {
                // Areas of the pack are checked in their own order. The first one that matches any
                // active area decides the group, e.g. "CIENCIAS|MATEMATICAS" on tab 2 is grouped
                // under CIENCIAS.
                string [] areas = pack.Areas.Split('|');
                int areasLength = areas.GetLength(0);
                bool packAdded = false;
                foreach (string allowedArea in areas) {
                    foreach (string activeArea in activeAreas) {
                        if (allowedArea.Equals(activeArea)) {
                            //Miramos si está descargado y si lo está no lo incluimos
                            if(!isPackDownloaded(pack.PackId))
                            {
                                filteredPacks.Add(pack);
                                pack.GroupArea = allowedArea;
                                packAdded = true;
                            }
                            // When the matching pack is already downloaded, only the inner loop is
                            // left and packAdded stays false. The pack's later areas are still
                            // checked, and each new match queries the download state again.
                            break;
                        }
                    }
                    if (packAdded) {
                        break;
                    }
                }
            }
        }

        //Por ultimo si estamos en la tab de Vacaciones ajustamos el apartado que se mostra en cada paquete
        switch (tabIndex)
        {
            // On the holiday tab a pack is grouped under its first area that is not a holiday or
            // news area. For example, "VACACIONES2|LENGUA" becomes LENGUA, and a pack with only
            // holiday areas becomes VACACIONES.
            case 4:
            {
                foreach(CatalogPack pack in filteredPacks)
                {
                    string currentString= string.Empty;
                    string [] areas = pack.Areas.Split('|');
                    foreach(string area in areas){
                        if(area != "VACACIONES" && area != "VACACIONES2" && area != "VACACIONES3" && area != "NOVEDADES"){
                            pack.GroupArea = area;
                            currentString = area;
                            break;
                        }
                    }

                    if(currentString.Equals (string.Empty))
                    {
                        currentString = "VACACIONES";
                    }
                    pack.GroupArea = currentString;
                }
                break;
            }

        }

        groupPacks();
    }

    /// <summary>
    /// Sorts filteredPacks by GroupArea and inserts blank packs so that every group begins on an
    /// index divisible by 4. For example, with 5 packs in group A, 3 blanks are added and group B
    /// starts at index 8. List.Sort is not stable, so the order of packs within a group may differ
    /// from the catalog order.
    /// </summary>
    private void groupPacks()
    {
        filteredPacks.Sort(
            delegate(CatalogPack a, CatalogPack b){
                return string.Compare (a.GroupArea, b.GroupArea);
            }
        );

        // The loop reads a snapshot and writes into a new list, which then replaces filteredPacks.
        // An empty list is left as it is.
        List<CatalogPack> oldFilteredPacks = new List<CatalogPack>(filteredPacks);
        List<CatalogPack> newFilteredPacks = new List<CatalogPack>();

        if (filteredPacks.Count > 0)
        {
            string currentString= filteredPacks[0].GroupArea;
            int i = 0;
            foreach(CatalogPack pack in oldFilteredPacks)
            {
                if(!pack.GroupArea.Equals(currentString))
                {
                    // No blanks are added when the count is already a multiple of 4, e.g. after
                    // exactly 8 items.
                    if((newFilteredPacks.Count % 4) != 0){
                        int blanksNeeded = 4 - newFilteredPacks.Count % 4;
                        for(int j = 0; j < blanksNeeded; j++)
                        {
                            CatalogPack cp = new CatalogPack();
                            newFilteredPacks.Add(cp);
                        }
                    }
                    
                    currentString = pack.GroupArea;
                }
                newFilteredPacks.Add(pack);
                
            }

            filteredPacks = newFilteredPacks;
        }
    }

    //==============  Actualizar lo mostrado en display
    private void updateItems(){
        
        int i = 0;
        string currentGroupAreaName = string.Empty;
        List<int> groupsIndex = new List<int>();
        List<string> groupsNames = new List<string>();
        foreach(CatalogPack pack in filteredPacks)
        {
            Transform shopItemTransform = (Transform)Instantiate(this.ShopItem,
                                                                 new Vector3((300 * (i % 3)) + 50, 568 - 200 * (i / 3), -1),
                                                                 Quaternion.identity);       
            if(Scroll)
            {
                shopItemTransform.parent = Scroll.transform;
            }
            
            ShopItem shopItem = shopItemTransform.GetComponent<ShopItem>();
            // ParentController is set before the blank check because blank items are still created
            // and parented; they are only deactivated.
            shopItem.ParentController = this;
            //Si no es el separador de grupsItem
            if(pack.PackId != null)
            {
                if (shopItem != null)
                {
                    shopItem.Pack = pack;
                    StartCoroutine(shopItem.updateImage());
                }

                // The first real item of each group records i/4. Because groupPacks pads groups to
                // multiples of 4, a group starting at index 8 records 2.
                if(pack.GroupArea != currentGroupAreaName)
                {
                    currentGroupAreaName = pack.GroupArea;
                    groupsIndex.Add(i / 4);
                    groupsNames.Add(currentGroupAreaName);
                }
            }
            else
            {
                shopItem.enabled = false;
                shopItem.gameObject.SetActive (false);
            }
            
            i++;
        }
        // Separator positions are rebuilt in the same order as groupsNames, which is also the
        // order of the selector buttons created below.
        groupSeparatorsPositions.Clear ();
        //grupsItem
        if (Scroll)
        {
            ScrollMenu sm = Scroll.GetComponent<ScrollMenu>();
            sm.RepositionChildren();
            int j = 0;
            foreach (int ind in groupsIndex)
            {
                Transform groupSeparator = (Transform)Instantiate(GroupSeparator, new Vector3(1, 1, -1), Quaternion.identity); 
                groupSeparator.transform.parent = Scroll.transform;
                tk2dSprite gs = groupSeparator.GetComponent<tk2dSprite>();

                //Ajustar la posición del separador en función de la resolución
                float pixelCorrectoX1 = 1.1f;
                float pixelCorrectoX2 = 0.1f;

                //Corrijo el desajsute en escala 2x
                if(tk2dSystem.CurrentPlatform == "2x")
                {
                    pixelCorrectoX1 = 0.65f;
                    pixelCorrectoX2 = 0;
                }

                // 768/height*width is the screen width scaled to a height of 768, and half of it
                // is subtracted to reach the left edge. On 1024x768 that is 512, so the
                // separator's left side sits 512 units left of the scroll's start x.
                float posX = sm.scrollInitialPosition.x - 768f / Screen.currentResolution.height * Screen.currentResolution.width / 2f + gs.GetUntrimmedBounds().size.x / 2;

                // The y position steps down one third of a page for each recorded group index. For
                // ind = 2, it is PageHeight + NextPagePadding - 2*PageHeight/3 - 5.
                groupSeparator.transform.position = new Vector3(
                    posX,
                    Scroll.PageHeight + Scroll.NextPagePadding - ind * (Scroll.PageHeight / 3) - 5,
                    groupSeparator.transform.position.z);
                string groupNativeName = groupsNames[j];

                int spriteSeparatorId;

                // Numbered area variants share the sprite of their base area. Any name not listed,
                // including NOVEDADES, falls back to the lengua separator sprite.
                if(groupNativeName == "INFANTIL")
                {
                    spriteSeparatorId = gs.GetSpriteIdByName("li_grupo_infantil");
                }else if(groupNativeName == "VACACIONES" 
                    || groupNativeName == "VACACIONES2"
                    || groupNativeName == "VACACIONES3"){
                    spriteSeparatorId = gs.GetSpriteIdByName("li_grupo_vacaciones");
                }else if(groupNativeName == "INGLES")
                {
                    spriteSeparatorId = gs.GetSpriteIdByName("li_grupo_ingles");
                }else if(groupNativeName == "INGLES1"
                    || groupNativeName == "INGLES2")
                {
                    spriteSeparatorId = gs.GetSpriteIdByName("li_grupo_ingles");
                }else if(groupNativeName == "MATEMATICAS" ||
                         groupNativeName == "MATEMATICAS2"){
                    spriteSeparatorId = gs.GetSpriteIdByName("li_grupo_matematicas");
                }else if(groupNativeName == "CIENCIAS" 
                         || groupNativeName == "CIENCIAS2"){
                    spriteSeparatorId = gs.GetSpriteIdByName("li_grupo_ciencias");
                }else if(groupNativeName == "LENGUA" 
                         || groupNativeName == "LENGUA2"){
                    spriteSeparatorId = gs.GetSpriteIdByName("li_grupo_lengua");
                }else {
                    spriteSeparatorId = gs.GetSpriteIdByName("li_grupo_lengua");
                }

                gs.spriteId = spriteSeparatorId;
                groupSeparatorsPositions.Add (groupSeparator.transform.position);

                j++;
            }
            
        }

        // Selectors are copied to a separate list before Destroy, and the list is then cleared, so
        // no old selector stays in the list that ButtonGroupPressed searches.
        List<Transform> oldGroupList = new List<Transform>();
        foreach (Transform t in currentGroups)
        {
            oldGroupList.Add(t);
        }
        foreach (Transform t in oldGroupList)     
        {
            Destroy(t.gameObject);
        }
        currentGroups.Clear();

        // Selector buttons sit on the y of the selector bar, in front at z -0.25, and are packed
        // from x = 40.
        float currentPos = GroupSelectorBar.transform.position.y;
        float nextLeftX = 40;
        float buttonGap = 6.0f;

        int m = 0;
        foreach (string group in groupsNames)
        {
            Transform groupSelectorGo = (Transform)Instantiate(GroupSelector,
                                                               new Vector3(nextLeftX, currentPos, -0.25f),
                                                               Quaternion.identity );
            int spriteGroupSelector = 
                groupSelectorGo.GetComponent<tk2dSprite>().GetSpriteIdByName(getGroupSelectorSpriteName(group));
            groupSelectorGo.GetComponent<tk2dSprite>().spriteId = spriteGroupSelector;

            String spriteName = groupSelectorGo.GetComponent<tk2dSprite>().CurrentSprite.name;
            groupSelectorGo.GetComponent<tk2dButton>().viewCamera = viewCamera;
            // Down, pressed and up all use the same sprite, so a press does not change the
            // button's look.
            groupSelectorGo.GetComponent<tk2dButton>().buttonDownSprite = spriteName;
            groupSelectorGo.GetComponent<tk2dButton>().buttonPressedSprite = spriteName;
            groupSelectorGo.GetComponent<tk2dButton>().buttonUpSprite = spriteName;
            groupSelectorGo.GetComponent<tk2dButton>().ButtonPressedEvent += 
                new tk2dButton.ButtonHandlerDelegate(ButtonGroupPressed);


            // Buttons are packed left to right with a 6-unit gap; nextLeftX is the next free left
            // edge.
            float centerPos = nextLeftX + buttonGap + 
                groupSelectorGo.GetComponent<tk2dSprite>().GetUntrimmedBounds().size.x / 2.0f;

            groupSelectorGo.transform.position = new Vector3(centerPos, 
                                                             groupSelectorGo.transform.position.y,
                                                             groupSelectorGo.transform.position.z);
            // For example, a first button 100 wide is centred at 40+6+50 = 96, and the next left
            // edge becomes 146.
            nextLeftX = nextLeftX + buttonGap + groupSelectorGo.GetComponent<tk2dSprite>().GetUntrimmedBounds().size.x;

            tk2dSprite groupSelectortk2dSprite = groupSelectorGo.GetComponent<tk2dSprite>();
            currentGroups.Add(groupSelectorGo);

            m++;
        }
    }

    /// <summary>
    /// Finds the index of the pressed button in currentGroups and uses the same index in
    /// groupSeparatorsPositions. It then tweens the scroll over 0.8 s so that the separator lands
    /// near y = 537: the target y is initial.y - separator.y + 537.
    /// </summary>
    public void ButtonGroupPressed(tk2dButton pressedButton)
    {
        int i = 0;
        foreach (Transform t in currentGroups)
        {
            if (t.gameObject == pressedButton.gameObject)
            {
                Vector3 initialPosition = Scroll.scrollInitialPosition;

                Vector3 separatorPosition = groupSeparatorsPositions[i];

                Vector3 mueveme = new Vector3(initialPosition.x, initialPosition.y - separatorPosition.y + 537, initialPosition.z);
                iTween.MoveTo (Scroll.gameObject, mueveme , 0.8f);
                break;
            }
            i++;
        }
    }

    void OnGUI()
    {       
        // On Android the back key arrives as Escape; acting on KeyUp leaves the shop once per
        // press.
        if(Application.platform == RuntimePlatform.Android && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape){
            gotoMainMenu();
            return;
        }
    }


    //==============  Actualizar y obtener datos de catálogo
    private string getGroupSelectorSpriteName(string groupName){
        String spriteName;
        switch(groupName)
        {
            case "INFANTIL":
            {
                spriteName = "li_btn_infantil";
                break;
            }
            case "VACACIONES":
            case "VACACIONES2":
            case "VACACIONES3":
            {
                spriteName = "li_btn_vacaciones";
                break;
            }
            case "INGLES":
            {
                spriteName = "li_btn_ingles";
                break;
            }
            case "INGLES1":
            case "INGLES2":
            {
                spriteName = "li_btn_en_ingles";
                break;
            }
            case "MATEMATICAS":
            case "MATEMATICAS2":
            {
                spriteName = "li_btn_matematicas";
                break;
            }
            case "CIENCIAS":
            case "CIENCIAS2":
            {
                spriteName = "li_btn_ciencias";
                break;
            }
            case "LENGUA":
            case "LENGUA2":
            {
                spriteName = "li_btn_lengua";
                break;
            }
            default:
            {
                spriteName = string.Empty;
                break;
            }
        }
        
        return spriteName;

    }

    //Comprueba si un pack está descargado comparando su pack_id con los pack_id de los cuadernos disponibles
    public static bool isPackDownloaded(string packId)
    {
        Debug.Log ("Comprobacion de paquete descargado : " + packId);
        if (packId != null)
        {
            return DBManager.isDownloadedPack (packId);
        }
        return false;
    }

    /// <summary>
    /// Loads the empty scene first and then adds the main menu on top of it, then releases assets
    /// that are no longer referenced.
    /// </summary>
    private void gotoMainMenu()
    {
        Application.LoadLevel("Empty_scene");
        Application.LoadLevelAdditive ("MainMenu_scene");
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Hands purchase restoration to ShopManager.
    /// </summary>
    private void restoreBuyedPacks()
    {
        ShopManager.Instance.RestorePurchases ();
    }
}
