/*
 * Static helpers with no state of their own: two calendar checks driven by the device clock,
 * workbook path and version lookups under Application.persistentDataPath, a star total derived
 * from a workbook's folder layout, and a filename rewrite for high-resolution assets. The only
 * shared value is MAX_ESTRELLAS_FICHA, which scales the star total.
 */
using UnityEngine;
using System;
using System.IO;

public class Utilities
{

    /// <summary>
    /// Stars a single sheet can award; it is public and not readonly, so a change anywhere alters
    /// later numMaxStarsWorkbook results.
    /// </summary>
    public static int MAX_ESTRELLAS_FICHA = 3;

    public Utilities()
    {

    }

    //Verificamos si estamos en Verano
    public static Boolean IsSummer()
    {
        Boolean isSummer = false;

        // The # and * characters are literal separators, and the date strings below are built with
        // the same pattern so ParseExact accepts them under the current culture.
        string format = "yyyy##MM##dd HH*mm*ss";

        string startDateSummer = DateTime.Now.Year + "##06##21 00*00*00";
        string endDateSummer = DateTime.Now.Year + "##09##15 00*00*00";

        DateTime parsedStartDateSummer = DateTime.ParseExact(startDateSummer, format, null);
        DateTime parsedEndDateSummer = DateTime.ParseExact(endDateSummer, format, null);


        DateTime now = DateTime.Now;
        Debug.Log("Ahora: " + now);
        Debug.Log("Inicio verano: " + parsedStartDateSummer);
        Debug.Log("Fin verano: " + parsedEndDateSummer);

        // Both bounds are strict, so the window is open from just after midnight on 21 June to
        // just before midnight on 15 September of the current year.
        if (parsedStartDateSummer < now && now < parsedEndDateSummer)
        {
            Debug.Log("Estamos en verano.");
            isSummer = true;
        }

        return isSummer;
    }


    //Verificamos si estamos en Navidad
    public static Boolean IsChristmas()
    {
        Boolean isChristmas = false;

        string format = "yyyy##MM##dd HH*mm*ss";

        // In January the season began the previous December, so the start year steps back: in
        // January of year Y the window runs from 1 December of Y-1 to 7 January of Y, and in
        // December of Y it runs to 7 January of Y+1.
        int startYear = DateTime.Now.Month == 1 ? DateTime.Now.Year - 1 : DateTime.Now.Year;
        string startDateChristmas = startYear + "##12##01 00*00*00";
        string endDateChristmas = (startYear + 1) + "##01##07 00*00*00";

        DateTime parsedStartDateChistmas = DateTime.ParseExact(startDateChristmas, format, null);
        DateTime parsedEndDateChistmas = DateTime.ParseExact(endDateChristmas, format, null);


        DateTime now = DateTime.Now;
        Debug.Log("Ahora: " + now);
        Debug.Log("Inicio navidad: " + parsedStartDateChistmas);
        Debug.Log("Fin navidad: " + parsedEndDateChistmas);

        if (parsedStartDateChistmas < now && now < parsedEndDateChistmas)
        {
            Debug.Log("Estamos en navidad.");
            isChristmas = true;
        }

        return isChristmas;
    }


    //Calucla el numero maximo de estrellas para un cuaderno
    public static int numMaxStarsWorkbook(String workbookId)
    {
        int num_max_estrellas = 0;

        String rutaPersistent = Application.persistentDataPath;
        String rutaCarpetaCuaderno = rutaPersistent + "/" + workbookId;

        DirectoryInfo info = new DirectoryInfo(rutaCarpetaCuaderno);
        // Throws if the workbook folder does not exist. Every subfolder starting with C passes
        // isSheetName, so four such folders give 4 * 3 = 12 stars.
        DirectoryInfo[] directories = info.GetDirectories("C*");
        foreach (var item in directories)
        {
            string sheetName = item.Name;
            if (isSheetName(sheetName))
            {
                num_max_estrellas++;
            }

        }

        num_max_estrellas = num_max_estrellas * MAX_ESTRELLAS_FICHA;

        return num_max_estrellas;
    }

    public static Boolean isWorkbookName(string name)
    {

        // Only the length is checked, so any six-character name passes and a null name throws.
        if (name.Length != 6)
        {
            return false;
        }

        return true;
    }

    public static Boolean isSheetName(string name)
    {
        Boolean resultado = true;

        return resultado;

    }

    public static String getWorkbokPlistPath(string workbookId)
    {
        String rutaPersistent = Application.persistentDataPath;
        String rutaCarpetaCuaderno = rutaPersistent + "/" + workbookId;
        String rutaCompletaPlist = rutaCarpetaCuaderno + "/" + workbookId + ".plist";

        return rutaCompletaPlist;
    }


    //Devuelve la versión del plist que hay en la ruta que nos pasan por parametros
    public static int getWorkBookVersion(String rutaCompletaPlist)
    {

        // Leemos el PList que nos ha ido bien mediante el nuevo plugin parseador

        PList workbookPlist = new PList(rutaCompletaPlist);
        Debug.Log("*************** Nuevo parseador: " + workbookPlist["Version"].ToString());


        // The result is the larger of the two values; the unboxing casts need both keys present as
        // Int32 values.
        Int32 vers = (Int32)workbookPlist["Version"];
        Int32 verTest = (Int32)workbookPlist["VersionTesting"];
        if (verTest > vers)
        {
            return verTest;
        }
        else
        {
            return vers;
        }




    }


    public static String HDfilename(string FileName)
    {
        int length = FileName.Length;

        // Assumes a four-character extension such as .png: fondo.png becomes fondo-ipadhd.png, and
        // a name shorter than four characters throws.
        String extension = FileName.Substring((length - 4), 4);
        Debug.Log("Extensión: " + extension);

        String nombreSinExtension = FileName.Substring(0, (length - 4));
        Debug.Log("Nombre sin extensión: " + nombreSinExtension);

        string tag = "-ipadhd";

        return nombreSinExtension + tag + extension;

    }

}
