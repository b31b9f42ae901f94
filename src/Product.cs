using System;

/// <summary>
/// Producto
/// </summary>
public class Product
{

	/// <summary>
	/// Strings start as null; nothing here keeps PackId in step with the owning CatalogPack.
	/// </summary>
	private String packId;
	private String localizedPrice;
	private String title;
	private String samsungID;
	/// <summary>
	/// Defaults to false until set; this class makes no store check.
	/// </summary>
	private bool purchased;

	/// <summary>
	/// Constructor por defecto
	/// </summary>
	public Product() {}

	/// <summary>
	/// ID del pack
	/// ID del rol: "CATA", ...
	/// </summary>
	public String PackId
	{
		get { return packId; }
		set { packId = value; }
	}

	/// <summary>
	/// ID en la tienda de samsung
	/// </summary>
	public String SamsungID
	{
		get { return samsungID; }
		set { samsungID = value; }
	}

	/// <summary>
	/// Precio localizado.
	/// </summary>
	public String LocalizedPrice
	{
		get { return localizedPrice; }
		set { localizedPrice = value; }
	}

	/// <summary>
	/// Título del pack.
	/// </summary>
	public String Title
	{
		get { return title; }
		set { title = value; }
	}

	/// <summary>
	/// Si está ya comprado o no
	/// </summary>
	public bool Purchased
	{
		get { return purchased; }
		set { purchased = value; }
	}
}
