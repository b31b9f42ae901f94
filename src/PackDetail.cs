/*
 * Detail panel for a shop pack. Assigning Pack shows a full-screen background, fills in the title
 * and description, sets up the buy button, and loads the cover image. Once the pack is purchased,
 * the buy button starts the download through the linked ShopItem; before that, it asks ShopManager
 * to purchase the pack. A successful purchase arrives through a static ShopManager event, which
 * records each workbook as purchased and starts the download. Every way out of the panel shrinks
 * the image, hides the details through ParentController, and deactivates the background after a
 * short delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PackDetail : MonoBehaviour {

	public ShopController ParentController;
	
	public tk2dButton btnBuy;
	public tk2dButton btnBack;
	
	CatalogPack pack;
	 
	public tk2dTextMesh textTitle;
	public tk2dTextMesh textDescription;
	public tk2dSprite image;
	
	public tk2dSprite Background;
	
	public tk2dTextMesh objtxtBtnBuy;
	
	public ShopItem item;
	
	public CatalogPack Pack
	{
		get { return this.pack;}
		set {
			
			Background.gameObject.SetActive(true);
			
			// Scaled to 110% of the screen so that the background covers all of it.
			float anchoPantalla = Screen.width * 1.1f;
			float altoPantalla =  Screen.height * 1.1f;
			this.Background.scale = new Vector3(anchoPantalla, altoPantalla, 1f);
			
			
			this.pack = value;
			textTitle.text = pack.Title;
			textTitle.ForceBuild();
			
			string description = pack.Description;
			// Turns literal backslash-n sequences in the catalog text into real line breaks.
			description = description.Replace("\\n","\n");
			
			textDescription.text = description;
			textDescription.ForceBuild();
	
			iniPurchaseInfo();  
	
			StartCoroutine(ChangeImage());
		}
	}
	
	public IEnumerator ChangeImage() {
		
		//First download the texture from the web
		WWW coverDownload = new WWW(pack.ImageUrl);
		
		yield return coverDownload;
		// On error the image is left as it was.
		if(coverDownload.error != null) {
			coverDownload.Dispose();
			yield break;
		}

		//Next we get the downloaded texture
		Texture2D onlineTexture = coverDownload.texture;
		coverDownload.Dispose();
		
		//Then we create a new sprite data with this texture
		tk2dSpriteCollectionSize sz2 = tk2dSpriteCollectionSize.ForTk2dCamera ();
		
		tk2dSpriteCollectionData spriteData = 
		  tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(onlineTexture, sz2, 
		                                                          new Rect(0, 0, onlineTexture.width, onlineTexture.height), 
		                                                          new Vector2(onlineTexture.width*0.5f,onlineTexture.height*0.5f)
		  );
		
		//finaly we provide it to the tk2dSprite component
		
		float scaleFactor = 300f/onlineTexture.width;
		
		image.SetSprite(spriteData,0);
				
		yield return new WaitForSeconds(0.3f);
		
		// Grows the image to 300 units wide, with an elastic ease over 1.5 s after a 0.3 s pause;
		// e.g. a 600-pixel texture gets a factor of 0.5.
		iTween.ScaleTo(this.image.gameObject, iTween.Hash("x", scaleFactor, "y", scaleFactor, "z", 1, "easetype",iTween.EaseType.easeOutElastic, "time", 1.5f));
			
	}

	void Start () {
		
		tk2dTextMesh textFiles = btnBuy.GetComponent<tk2dTextMesh>(); 
		 
		btnBack.ButtonPressedEvent += ButtonBackPressed;
		btnBuy.ButtonPressedEvent += ButtonBuyPressed;
		
		//nos suscribimos al event handler para verificar cuando se ha terminado de comprar satisfactoriamente un item
		ShopManager.purchasedItemSuccessEventShopManager += onPurchased;
		ShopManager.purchasedItemFailureEventShopManager += onFailed;
		
		Debug.Log("Start INICIADO");
	}
	
	
	
	void Update () {
	}

	void OnDestroy () {
		// The events are static, so unsubscribing here stops them from calling into a destroyed
		// panel.
		ShopManager.purchasedItemSuccessEventShopManager -= onPurchased;
		ShopManager.purchasedItemFailureEventShopManager -= onFailed;
	}


	private void iniPurchaseInfo()
	{
		// An empty product PackId or a purchased product shows DESCARGAR. Otherwise, a known
		// localized price shows a buy label, and with no price the button is hidden.
		if (pack.Producto.PackId == string.Empty || pack.Producto.Purchased == true) {
			//el paquete ya fue comprado
			Debug.Log ("Paquete comprado");
			objtxtBtnBuy.text = "DESCARGAR";
			objtxtBtnBuy.Commit();
		} else {
		
		
			if (pack.Producto.LocalizedPrice != null) {
			
				btnBuy.gameObject.SetActive(true);
				objtxtBtnBuy.text = "COMPRAR POR " + pack.Producto.LocalizedPrice;
				objtxtBtnBuy.Commit();
			}//if
			     else {
					btnBuy.gameObject.SetActive(false);
					objtxtBtnBuy.text = "DESCARGAR";
					objtxtBtnBuy.Commit();
				}//else
		}//else

	}
	void ButtonBackPressed(tk2dButton source)
	{
		iTween.ScaleTo(this.image.gameObject, new Vector3(0,0,0), 1.5f);
		ParentController.hidePackDetails();
		iTween.ScaleTo(this.Background.gameObject, new Vector3(1f,1f,1f), 0.9f);
		StartCoroutine(HideBackground());
	}
	
	public IEnumerator HideBackground() {
		// Waits 0.8 s, close to the length of the 0.9 s background tween, before hiding it.
		yield return new WaitForSeconds(0.8f);
		this.Background.gameObject.SetActive(false);
	}
	void ButtonBuyPressed(tk2dButton source)
	{
		// For unpurchased packs this only starts a purchase; the download follows in onPurchased.
		if(pack.Producto.Purchased) {
			item.StartDownload();
			
			iTween.ScaleTo(this.image.gameObject, new Vector3(0,0,0), 1.5f);
			ParentController.hidePackDetails();
			iTween.ScaleTo(this.Background.gameObject, new Vector3(1f,1f,1f), 0.9f);
			StartCoroutine(HideBackground());
		}
		else
			ShopManager.Instance.purchasePack(pack);
	}
	
	private void onPurchased(string itemPurchase)
	{
		Debug.Log ("Comprado, " + itemPurchase);
		// The pack currently shown is the one marked, whatever id the event carries; that id is
		// only logged.
		pack.Producto.Purchased = true;
		
		string[] codsCuadernos = pack.IdsCuadernos.Split('|');
		for(int i = 0; i < codsCuadernos.Length; i++) {
			DBManager.SavePurchasedWorkBook(codsCuadernos[i]);
		}
		
		item.StartDownload();
		
		
		iTween.ScaleTo(this.image.gameObject, new Vector3(0,0,0), 1.5f);
		ParentController.hidePackDetails();
		iTween.ScaleTo(this.Background.gameObject, new Vector3(1f,1f,1f), 0.9f);
		StartCoroutine(HideBackground());
		
	}	
	
	private void onFailed(string itemPurchase)
	{
		Debug.Log("Purchase failed:*" + itemPurchase);
	}
					

}
