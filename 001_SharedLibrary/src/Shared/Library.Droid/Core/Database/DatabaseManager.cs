/*
 * Keeps one async SQLite connection for a named database. The constructor turns the name into a
 * file path and opens the connection straight away. Reset closes and reopens it, and Close drops
 * it, leaving Connection null until Reset runs.
 */
using SQLite;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Database
{
  public class DatabaseManager
  {
    #region Properties

    public string DatabaseName { get; protected set; }
    public string FileName { get; protected set; }
    /// <summary>
    /// Null after Close until Reset reopens it, so callers must check it before use.
    /// </summary>
    public SQLiteAsyncConnection Connection { get; protected set; }

    #endregion

    #region Life Cycle

    /// <summary>
    /// The name stays null and is passed as-is to the filename helper.
    /// </summary>
    public DatabaseManager () : this (null)
    {
    }

    public DatabaseManager (string sDatabaseName)
    {
      Logger.Trace ("[DatabaseManager:DatabaseManager] sDatabaseName=" + (sDatabaseName != null ? sDatabaseName : "NULL!!"));

      DatabaseName = sDatabaseName;
      FileName = "";
      Connection = null;

      // Startup tasks

      CreateAndConnect ();
    }

    /// <summary>
    /// Derives FileName from DatabaseName through SQLiteUtils, then replaces Connection; the result
    /// is always true, so a failure would have to come as an exception.
    /// </summary>
    protected bool CreateAndConnect ()
    {
      Logger.Trace ("[DatabaseManager:CreateAndConnect]");

      SQLiteUtils oSQLiteUtils = new SQLiteUtils ();

      FileName = oSQLiteUtils.GenerateDatabaseFilename (DatabaseName);
      // Without FullMutex sqlite-net serializes the async calls on the one connection (with it, it skips its lock)
      Connection = new SQLiteAsyncConnection (FileName, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true);

      return true;
    }


    public bool Reset ()
    {
      Logger.Trace ("[DatabaseManager:Reset]");

      // Close runs first so the pool and Connection are cleared before CreateAndConnect builds a
      // fresh connection from the same DatabaseName.
      Close ();
      CreateAndConnect ();

      return true;
    }

    public bool Close ()
    {
      Logger.Trace ("[DatabaseManager:Close]");

      // ResetPool is static, so it acts on the pool shared by every SQLiteAsyncConnection, not
      // only this instance's.
      SQLiteAsyncConnection.ResetPool ();

      Connection = null;

      return true;
    }

    #endregion

    #region Utility

    public override string ToString ()
    {
      return StringUtilities.GetProperties (this);
    }

    #endregion
  }
}
