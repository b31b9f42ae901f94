/*
 * Loads a workbook's metadata from the plist at persistentDataPath/<id>/<id>.plist when
 * constructed: its Spanish title, its area and its list of prizes. Each prize's file path is built
 * from its type, pointing into the workbook's Perfil, Fondos or Stickers folder. The remaining
 * properties are plain fields that the constructor leaves unset, to be filled by callers.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class Workbook : object
{

    private string workbookId;
    private WorkbookArea workbookArea;
    private string titulo;
    private string numero;
    private string plistCuaderno;
    private string carpetaCuaderno; //La carpeta donde están todos los archivos del cuaderno (ruta o url).
    private string labelLocalizada;
    private string rutaMiniatura; //RutaRecurso de la miniatura or la url para descargarla.
    private string especificacion;
    private int version;

    public Workbook(string id)
    {
        //*** Rutas a los packs de premios ******************
        string rutaPackagePackPerfiles = Application.persistentDataPath + "/" + id + "/" + "Perfil" + "/" + id;
        string rutaPackagePackFondos = Application.persistentDataPath + "/" + id + "/" + "Fondos" + "/" + id;
        string rutaPackagePackStickers = Application.persistentDataPath + "/" + id + "/" + "Stickers" + "/" + id;
        //****************************************************

        this.workbookId = id;

        String rutaCarpetaCuaderno = Application.persistentDataPath + "/" + id;
        String rutaCompletaPlist = rutaCarpetaCuaderno + "/" + id + ".plist";
        PList workbookPlist = new PList(rutaCompletaPlist);

        //Titulo:
        Dictionary<System.Object, System.Object> titulo = new Dictionary<System.Object, System.Object>();
        // The empty dictionary created above is discarded here; Titulo maps language codes to
        // titles and only the ES entry is used, which must exist and be a string.
        titulo = (Dictionary<System.Object, System.Object>)workbookPlist["Titulo"];
        this.titulo = (string)titulo["ES"];

        //WorkbookArea:
        //Tipo de area (Matematicas/Infantil/Lengua/Ciencias...)
        string area = (string)workbookPlist["Nivel"];
        // The checks are independent ifs on exact, case-sensitive strings; a Nivel value that
        // matches none leaves Type at the default WorkbookArea value, and a missing Nivel makes
        // area null so Equals throws.
        if (area.Equals("INFANTIL")) this.Type = WorkbookArea.INFANTIL;
        if (area.Equals("MATEMATICAS")) this.Type = WorkbookArea.MATEMATICAS;
        if (area.Equals("LENGUA")) this.Type = WorkbookArea.LENGUA;
        if (area.Equals("CIENCIAS")) this.Type = WorkbookArea.CIENCIAS;

        if (area.Equals("MATEMATICAS2")) this.Type = WorkbookArea.MATEMATICAS2;
        if (area.Equals("LENGUA2")) this.Type = WorkbookArea.LENGUA2;
        if (area.Equals("CIENCIAS2")) this.Type = WorkbookArea.CIENCIAS2;

        if (area.Equals("VACACIONES")) this.Type = WorkbookArea.VACACIONES;
        if (area.Equals("VACACIONES2")) this.Type = WorkbookArea.VACACIONES2;
        if (area.Equals("VACACIONES3")) this.Type = WorkbookArea.VACACIONES3;

        if (area.Equals("INGLES")) this.Type = WorkbookArea.INGLES;
        if (area.Equals("INGLES1")) this.Type = WorkbookArea.INGLES1;
        if (area.Equals("INGLES2")) this.Type = WorkbookArea.INGLES2;
        if (area.Equals("INGLES3")) this.Type = WorkbookArea.INGLES3;

        //Premios:
        List<System.Object> PremiosList = (List<System.Object>)workbookPlist["Premios"];
        int numPremios = PremiosList.Count;

        Prizes = new List<Prize>();

        for (int i = 0; i < numPremios; i++)
        {
            Prize prize = new Prize();

            Dictionary<System.Object, System.Object> premio = new Dictionary<System.Object, System.Object>();
            premio = (Dictionary<System.Object, System.Object>)PremiosList[i];

            // tipo and nombre are unboxed directly, so each prize entry needs an int tipo and a
            // string nombre.
            int premiotype = (int)premio["tipo"];
            string premioname = (string)premio["nombre"];

            prize.PrizeElementType = (tPrizeElementType)premiotype;
            prize.Name = premioname;
            prize.WorkbookID = id;

            // Only the three handled types are added to Prizes; entries of any other type are
            // built and then dropped.
            switch (premiotype)
            {
                case (int)tPrizeElementType.kPremioParamatrosUsuario:
                    {
                        // Profile and background images use their menu variant, so gorra.png
                        // becomes gorra_menu.png; sticker names are used unchanged.
                        premioname = premioname.Replace(".png", "_menu.png");

                        prize.Path = "file://" + rutaPackagePackPerfiles + "/" + premioname;
                        Prizes.Add(prize);
                        break;
                    }
                case (int)tPrizeElementType.kPremioSticker:
                    {
                        prize.Path = "file://" + rutaPackagePackStickers + "/" + premioname;

                        Prizes.Add(prize);
                        break;
                    }
                case (int)tPrizeElementType.kPremioBackground:
                    {
                        premioname = premioname.Replace(".png", "_menu.png");

                        prize.Path = "file://" + rutaPackagePackFondos + "/" + premioname;
                        Prizes.Add(prize);
                        break;
                    }
                default:
                    break;
            }

        }


    }

    public string WorkbokId
    {
        get { return this.workbookId; }
        set { this.workbookId = value; }
    }

    public WorkbookArea Type
    {
        get { return this.workbookArea; }
        set { this.workbookArea = value; }
    }

    // numero = 001 002 003 ...  Solo se usa para los cuadernos descargables
    public string Numero
    {
        get { return this.numero; }
        set { this.numero = value; }
    }

    public string Titulo
    {
        get { return this.titulo; }
        set { this.titulo = value; }
    }

    public string PlistCuaderno
    {
        get { return this.plistCuaderno; }
        set { this.plistCuaderno = value; }
    }

    public string CarpetaCuaderno
    {
        get { return this.carpetaCuaderno; }
        set { this.carpetaCuaderno = value; }
    }

    public string LabelLocalizada
    {
        get { return this.labelLocalizada; }
        set { this.labelLocalizada = value; }
    }

    public string RutaMiniatura
    {
        get { return this.rutaMiniatura; }
        set { this.rutaMiniatura = value; }
    }
    //Solo se usa para los descargables, cogerla del server y meterla en la BBDD.
    public string Especificacion
    {
        get { return this.especificacion; }
        set { this.especificacion = value; }
    }

    public int Version
    {
        get { return this.version; }
        set { this.version = value; }
    }

    #region Premios
    /// <summary>
    /// Filled by the constructor, so it is never null after construction though it may be empty; as
    /// a public field, callers can replace it.
    /// </summary>
    public List<Prize> Prizes;
    #endregion


}
