/*
 * Plain data holder pairing a workbook identifier with a production and a testing version number,
 * filled from server JSON or from local installs and compared by Version.
 */
using System;

public class WorkbookVersion
{
    private String identifier;
    private double version;
    private double versionTesting;

    #region Constructors
    public WorkbookVersion()
    {

    }
    #endregion

    public String Identifier
    {
        get { return this.identifier; }
        set { this.identifier = value; }
    }

    public double Version
    {
        get { return this.version; }
        set { this.version = value; }
    }

    public double VersionTesting
    {
        get { return this.versionTesting; }
        set { this.versionTesting = value; }
    }


}
