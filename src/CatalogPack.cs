using System;

/// <summary>
/// Pack del catálogo
/// </summary>
public class CatalogPack
{
	/// <summary>
	/// All string fields start as null, and the setters store any value unchecked, including null
	/// or empty strings.
	/// </summary>
	private String packId;
	private String areas;
	private String groupArea;
	private String description;
	/// <summary>
	/// Kept as one raw string of ids separated by "|"; nothing here splits, trims or removes duplicate ids.
	/// </summary>
	private String idsCuadernos;
	private String imageUrl;
	private String productIdentifier;
	/// <summary>
	/// If never set, this stays default(DateTime), which is DateTime.MinValue.
	/// </summary>
	private DateTime publicationDate;
	private String title;
	/// <summary>
	/// Defaults to false, so a pack is unlocked for testing only when this is set explicitly.
	/// </summary>
	private bool enTesting;
	/// <summary>
	/// Stays null until a Product is assigned; the constructor creates none.
	/// </summary>
	private Product producto;

	/// <summary>
	/// Constructor por defecto
	/// </summary>
	public CatalogPack() {}

	/// <summary>
	/// Producto asociado
	/// </summary>
	public Product Producto
	{
		get { return producto; }
		set { producto = value; }
	}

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
	/// Área del producto:
	/// MAT: matemáticas
	/// ING: inglés
	/// ESP: español
	/// TEC: tecnología
	/// NAT: ciencias naturales
	/// SOC: ciencias sociales
	/// GEO: geografía
	/// </summary>
	public String Areas
	{
		get { return areas; }
		set { areas = value; }
	}

	/// <summary>
	/// Grupo de área/contenido al que corresponde el pack: 
	/// geometría y medida
	/// aleatoriedad
	/// número
	/// pensamiento espacial
	/// pensamiento métrico
	/// multicultural
	/// variacional
	/// </summary>
	public String GroupArea
	{
		get { return groupArea; }
		set { groupArea = value; }
	}

	/// <summary>
	/// Descripción del pack
	/// </summary>
	public String Description
	{
		get { return description; }
		set { description = value; }
	}

	/// <summary>
	/// Ids de los cuadernos asociados al pack
	/// Separados por "|"
	/// </summary>
	public String IdsCuadernos
	{
		get { return idsCuadernos; }
		set { idsCuadernos = value; }
	}

	/// <summary>
	/// Imagen en tamaño pequeño (ocupa todo el ancho de la lista)
	/// </summary>
	public String ImageUrl
	{
		get { return imageUrl; }
		set { imageUrl = value; }
	}

	/// <summary>
	/// ID asociado al pack en la tienda
	/// </summary>
	public String ProductIdentifier
	{
		get { return productIdentifier; }
		set { productIdentifier = value; }
	}

	/// <summary>
	/// Fecha de publicación
	/// </summary>
	public DateTime PublicationDate
	{
		get { return publicationDate; }
		set { publicationDate = value; }
	}

	/// <summary>
	/// Título del pack
	/// </summary>
	public String Title
	{
		get { return title; }
		set { title = value; }
	}
	
	/// <summary>
	/// Sólo para desarrollo y para desbloquear packs en pantalla
	/// </summary>
	public bool EnTesting
	{
		get { return enTesting; }
		set { enTesting = value; }
	
	}
}
