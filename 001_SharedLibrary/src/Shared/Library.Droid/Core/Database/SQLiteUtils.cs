using System;
using System.IO;
using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Core.Database
{
  public class SQLiteUtils
  {
    #region Constants

    public const string DEFAULT_DATABASE_NAME = "Database.db3";

    #endregion

    #region Methods

    /// <summary>
    /// Helper method called to get the full path of a database file in the application's personal folder.
    /// </summary>
    public string GenerateDatabaseFilename (string sDatabaseName)
    {
      string sFilename = Path.Combine (System.Environment.GetFolderPath (System.Environment.SpecialFolder.LocalApplicationData), string.IsNullOrWhiteSpace (sDatabaseName) ? DEFAULT_DATABASE_NAME : sDatabaseName);

      Logger.Trace ("[SQLiteUtils:GenerateDatabaseFilename] sFilename=" + sFilename);
      return sFilename;
    }

    #endregion
  }
}
