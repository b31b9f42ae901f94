/*
 * Shows one catalog pack as a tile in the shop's scroll list. Assigning Pack fills in the title
 * and reattaches any download already running for that pack. The cover is then loaded by
 * updateImage, which also checks whether the pack's workbooks are already on the device. A press
 * opens the workbooks scene for a downloaded pack or the controller's detail sheet otherwise.
 * While a download runs, Update mirrors its progress into the bar and the percentage text.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ShopItem : MonoBehaviour
{
    public string serverUrl;

    private CatalogPack pack;
    public CatalogPack Pack
    {
        get {return pack;}
        // The setter needs a non-null pack and PackName assigned. A download that is already
        // running is tied back to this new tile through ShopItemParent, and its overlays are shown
        // again.
        set {   
            pack = value;
            PackName.text = pack.Title;
            PackName.ForceBuild();
            activeDownload = DownloadsManager.Instance.isDownloadingPack(pack);
            if(activeDownload != null)
            {
                activeDownload.ShopItemParent = this;
                ProgressMask.gameObject.SetActive(true);
                progressBar.gameObject.SetActive(true);
                DownloadMask.gameObject.SetActive(true);
            }
        }
    }

    public tk2dSprite PackCover;
    public tk2dSprite WorkBookLink;
    public tk2dSprite ProgressMask;
    public tk2dSprite DownloadMask;
    public tk2dTextMesh PackName;
    public tk2dTextMesh ProgressText;
    public HealthBar progressBar;

    public ShopController ParentController;

    private tk2dButton button;
    private bool downloaded = false;
    private Download activeDownload;

    // Use this for initialization
    void Start ()
    {   
        button = GetComponent<tk2dButton>();
        button.ButtonPressedEvent += new tk2dButton.ButtonHandlerDelegate(ButtonPressed);
    }

    // Update is called once per frame
    void Update ()
    {
        // Progress is only refreshed while the bar is visible. For DownloadProgress 0.456, the
        // text shows "45%" because the cast truncates.
        if(progressBar.gameObject.activeSelf)
        {
            if(activeDownload!=null)
            {
                progressBar.SetBar (activeDownload.DownloadProgress);
                ProgressText.text = ((int)(activeDownload.DownloadProgress * 100)).ToString() + "%";
                ProgressText.ForceBuild();
            }
        }
    }

    //Al pulsar sobre el Item del pack
    private void ButtonPressed(tk2dButton source)
    {
        // Nothing happens unless the ScrollItem on this tile has actionEnabled set. A tile whose
        // download is still running ignores presses.
        ScrollItem scroll = GetComponent<ScrollItem>();
        if(scroll.actionEnabled) {
            if(downloaded) {
                Application.LoadLevel("Empty_scene");
                Application.LoadLevelAdditive ("MyWorkbooks_scene");
                Resources.UnloadUnusedAssets();
            }
            else if(activeDownload == null){
                ParentController.showPackDetails (pack, this);
            }
        }
    }
    
    //Actualiza imagen de portada
    public IEnumerator updateImage(){
        WWW coverDownload = new WWW (pack.ImageUrl);
        yield return coverDownload;
        // When the tile still has its cover sprite, checkDownloaded runs even if the image
        // download failed.
        if(PackCover){ 
            if (coverDownload.error != null) 
            {
                Debug.Log("URL ERROR*********" + coverDownload.error);
            }else
            {
                Texture2D onlineTexture = coverDownload.texture;
    
                if(onlineTexture == null)
                {
                    Debug.Log("imagen vacia");
                }
                tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera();
                
                // The sprite uses the whole texture with its pivot at the centre. It is then
                // scaled to 200 units wide; a 400-pixel cover gets a scale of 0.5.
                tk2dSpriteCollectionData spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(
                    onlineTexture,
                    sz2,
                    new Rect(0,0, onlineTexture.width, onlineTexture.height),
                    new Vector2(onlineTexture.width*0.5f, onlineTexture.height*0.5f)
                );
                float scaleFactor = 200.0f / onlineTexture.width;
                PackCover.SetSprite(spriteData, 0);
                PackCover.scale = new Vector3(scaleFactor, scaleFactor, 1);
            }
            checkDownloaded();
        }
        coverDownload.Dispose();
        coverDownload = null;
        Resources.UnloadUnusedAssets();
        
    }
    
    /*******  Comprueba si está descargado en local el pack, en cuyo caso cambia para no permitir la descarga y mostrar acceso *****/
    public void checkDownloaded()
    {
        // The pack counts as downloaded only if each '|'-separated workbook id has a folder under
        // persistentDataPath. For example, "a|b" needs both folders.
        string [] cuadernos = pack.IdsCuadernos.Split('|');
        if(cuadernos.Length < 1)
            return;
        
        downloaded = true;
        //El pack se considera descargado si lo están todos los cuadernos que lo componen
        for(int i = 0; i < cuadernos.Length; i++)
        {
            string localPath = Application.persistentDataPath + "/" + cuadernos[i];
            DirectoryInfo dif = new DirectoryInfo(localPath);
            if(dif == null || !dif.Exists)
            {
                downloaded = false;   
            }
        }

        // Downloaded packs lose their progress overlays and show the workbook link; others just
        // hide the link.
        if (!downloaded)                        
        {
            WorkBookLink.gameObject.SetActive (false);
        }
        else 
        {
            ProgressMask.gameObject.SetActive (false);
            WorkBookLink.gameObject.SetActive (true);
            progressBar.gameObject.SetActive(false);
            DownloadMask.gameObject.SetActive(false);
        }
    }

    public void hideDetails ()
    {
        ParentController.hidePackDetails ();
    }

    /// <summary>
    /// DownloadsManager receives this tile, and the overlays are shown so that Update starts
    /// mirroring the progress of the returned download.
    /// </summary>
    public void StartDownload(){
        activeDownload = DownloadsManager.Instance.StartNewDownload(this);
        ProgressMask.gameObject.SetActive(true);
        progressBar.gameObject.SetActive(true);
        DownloadMask.gameObject.SetActive(true);
    }
}
