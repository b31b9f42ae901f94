/*
 * Checks installed workbooks against versions published on a server and starts a download for each
 * one that is behind. startUpdating launches a coroutine that reads installed versions from
 * DBManager, fetches JSON, walks it with accessData to fill ServerVersions, then pairs entries by
 * Identifier. A download starts through DownloadsManager.Instance whenever the server Version is
 * strictly greater than the local Version; VersionTesting is parsed but not compared.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class VersionsUpdater : MonoBehaviour
{

    public List<WorkbookVersion> ServerVersions = new List<WorkbookVersion>();

    void Start()
    {
    }

    void Update()
    {

    }

    public void startUpdating()
    {
        StartCoroutine(getWorkBooksVersions());
    }

    IEnumerator getWorkBooksVersions()
    {
        // Keeps this component alive across scene loads so the coroutine is not cut off while the
        // request is pending.
        DontDestroyOnLoad(this);

        List<WorkbookVersion> installedVersions = DBManager.getInstalledWorkbookVersions();

        WWW request = new WWW("http://workbooks-server.example/getVersionesCuadernos");
        yield return request;

        // On failure the comparison is skipped entirely, so no downloads start.
        if (request.error != null)
        {
            Debug.Log("*********ERROR AL Obtener las actuales Versiones de cuadernos ===============================> " + request.error);
            request.Dispose();
        }
        else
        {
            JSONObject j = new JSONObject(request.text, false);
            this.accessData(j, null, null);

            // Every installed entry is checked against every server entry, so an identifier listed
            // twice by the server can trigger two download calls.
            foreach (WorkbookVersion localVersion in installedVersions)
            {
                foreach (WorkbookVersion serverVersion in ServerVersions)
                {
                    if (serverVersion.Identifier == localVersion.Identifier)
                    {
                        double serverNumber = serverVersion.Version;
                        double localNumber = localVersion.Version;

                        Debug.Log("CUADERNO " + localVersion.Identifier + "   #############  VERSION LOCAL" + localVersion.Version + "   #############  VERSION SERVER PRODUCCION" + serverVersion.Version);


                        if (serverNumber > localNumber)
                        {
                            Debug.Log("Iniciando descarga de cuaderno " + localVersion.Identifier);
                            DownloadsManager.Instance.StartWorkBookDownload(localVersion.Identifier);
                        }

                    }
                }

            }


            request.Dispose();
            request = null;
        }


    }

    private List<WorkbookVersion> getInstalledVersions()
    {
        Debug.Log("Buscamos cuadernos descargados.");

        List<WorkbookVersion> versionInCarpetas = new List<WorkbookVersion>();

        String rutaPersistent = Application.persistentDataPath;
        Debug.Log(rutaPersistent);

        DirectoryInfo info = new DirectoryInfo(rutaPersistent);
        // Each folder under the persistent path whose name starts with C is treated as a workbook;
        // one entry is added per .plist file in it, always with the fixed version 1005, so a
        // folder holding two plists yields two entries.
        DirectoryInfo[] directories = info.GetDirectories("C*");

        foreach (var item in directories)
        {
            String idCuaderno = item.Name;
            Debug.Log("Carpeta: " + idCuaderno);

            String rutaCarpetaCuaderno = rutaPersistent + "/" + idCuaderno;

            DirectoryInfo infoCuaderno = new DirectoryInfo(rutaCarpetaCuaderno);
            FileInfo[] files = infoCuaderno.GetFiles("*.plist");
            foreach (var item2 in files)
            {
                Debug.Log(item2.Name);
                WorkbookVersion version = new WorkbookVersion();
                version.Identifier = idCuaderno;
                version.Version = 1005;
                versionInCarpetas.Add(version);

            }

        }

        return versionInCarpetas;
    }

    /// <summary>
    /// Walks the parsed JSON recursively. Every JSON object at any depth becomes a new
    /// WorkbookVersion appended to ServerVersions after its fields are visited; arrays pass their
    /// parent's version and key down; scalars are stored into the nearest enclosing object's
    /// version by key. An array of objects each holding identificador and Version yields one entry
    /// per object.
    /// </summary>
    private void accessData(JSONObject obj, WorkbookVersion version, string key)
    {
        switch (obj.type)
        {
            case JSONObject.Type.OBJECT:
                version = new WorkbookVersion();

                for (int i = 0; i < obj.list.Count; i++)
                {

                    string fieldName = obj.keys[i];
                    JSONObject j = obj.list[i];

                    accessData(j, version, fieldName);
                }
                ServerVersions.Add(version);

                break;
            case JSONObject.Type.ARRAY:
                foreach (JSONObject item in obj.list)
                {
                    accessData(item, version, key);
                }
                break;
            case JSONObject.Type.STRING:
                assignValue(obj, version, key);
                break;

            case JSONObject.Type.NUMBER:
                assignValue(obj, version, key);
                break;

            case JSONObject.Type.BOOL:
                assignValue(obj, version, key);
                break;
            case JSONObject.Type.NULL:
                Debug.Log("NULL");
                break;

            default:
                Debug.Log("Another Type");
                break;
        }
    }

    private void assignValue(JSONObject obj, WorkbookVersion version, string key)
    {
        // Keys other than these three, including a null key, match no case, so unrecognised fields
        // leave the entry unchanged.
        switch (key)
        {
            case "identificador":
                version.Identifier = obj.str;
                break;
            case "Version":
                version.Version = obj.n;
                break;
            case "VersionTesting":
                version.VersionTesting = obj.n;
                break;
        }
    }

    void OnDestroy()
    {

    }

}
