using System.Threading.Tasks;
using Newtonsoft.Json;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using SQLite;

namespace BririDex.Shared.Core.Database.Configuration
{
    /// <summary>
    /// The parent data model used to implement persistent storage and queue processing for one or more master configuration settings.
    /// <para />
    /// The configuration model provides generic key / value access.  It offers strongly typed versions of basic data types and
    /// user defined objects that take advantage of JSON serialization and deserialization.
    /// </summary>
    public class BaseConfigurationDataModel : BaseDataModel
    {
		#region Constructor

		/// <summary>
		/// Constructor called to create an instance of the CLASS.
		/// </summary>
		public BaseConfigurationDataModel()
        {
            Logger.Trace("[BaseConfigurationDataModel:BaseConfigurationDataModel]");
        }

        #endregion

        #region (Protected) Temporary Database Connection Helpers
        /// <summary>
        /// Helper method called to create any tables that may not already exist.
        /// </summary>
        /// <param name="oConn">An open database connection.</param>
        /// <returns>An asynchronous task encapsulating the asynchronous result from SQLite contaning status data for the specified database connection.</returns>
        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[BaseConfigurationDataModel:CreateTables]");
            return (await oConn.CreateTablesAsync(CreateFlags.None, typeof(ConfigurationItem)));
        }


        /// <summary>
        /// Helper method called to drop all tables including any tables that may not already exist.
        /// </summary>
        /// <param name="oConn">An open database connection.</param>
        /// <returns>An asynchronous task encapsulating the number of tables that were dropped.</returns>
        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[BaseConfigurationDataModel:DropTables]");
            return (await oConn.DropTableAsync<ConfigurationItem>());
        }
        #endregion
        #region (Public) Configuration Get / Set Methods
        /// <summary>
        /// Helper method called to set a specified key to a specified value.
        /// </summary>
        /// <param name="sKey">A string containing the key to set.</param>
        /// <param name="oValue">An object containing the value to set.</param>
        /// <typeparam name="T">An object containing the type of the value to optionally store a default value for.</typeparam>
        /// <returns>A boolean indicating whether the operation was successful (true) or not (false).</returns>
        public virtual async Task<bool> Set<T>(string sKey, T oValue)
        {
            // The stored Default becomes the serialized default(T). That is "null" for reference
            // types and, for example, "0" for int.
            return (await Set<T>(sKey, oValue, default(T)));
        }


        /// <summary>
        /// Helper method called to set a specified key to a specified value.
        /// </summary>
        /// <param name="sKey">A string containing the key to set.</param>
        /// <param name="oValue">An object containing the value to set.</param>
        /// <param name="oDefault">An object containing the default value.</param>
        /// <typeparam name="T">An object containing the type of the value to optionally store a default value for.</typeparam>
        /// <returns>A boolean indicating whether the operation was successful (true) or not (false).</returns>
        public virtual async Task<bool> Set<T>(string sKey, T oValue, T oDefault)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace("[BaseConfigurationDataModel:Set]");
			// Get an asynchronous database connection wrapper
			var oConn = GetConnection();

			// Initialize the database
			if (await Initialize(oConn))
            {
                Logger.Trace("[BaseConfigurationDataModel:Set] Initialized");
                // Does the configuration key already exist?
                var oConfigurationItem = await QueryFirst<ConfigurationItem>(f => f.Key.Equals(sKey), oConn);

                // If so...
                if (oConfigurationItem != null)
                {
                    // Prepare to update it
                    Logger.Trace("[BaseConfigurationDataModel:Set] UPDATE");
                    // Both columns are overwritten on update. Calling the two-argument Set on an
                    // existing key therefore replaces any previously stored Default with
                    // default(T).
                    oConfigurationItem.Value = JsonConvert.SerializeObject(oValue);
                    oConfigurationItem.Default = JsonConvert.SerializeObject(oDefault);
                    // UpdateAsync returns the number of rows changed. Success below requires
                    // exactly one.
                    iResult = await oConn.UpdateAsync(oConfigurationItem);
                }
                // Otherwise...
                else
                {
                    // Make a new key
                    Logger.Trace("[BaseConfigurationDataModel:Set] INSERT");
                    iResult = await oConn.InsertAsync(new ConfigurationItem()
                    {
                        Key = sKey,
                        Value = JsonConvert.SerializeObject(oValue),
                        Default = JsonConvert.SerializeObject(oDefault)
                    });
                }

                // A single insert or update touches one row. Any other count, including 0, is
                // reported as failure rather than thrown.
                bSuccess = (iResult == 1);
            }

            Logger.Trace("[BaseConfigurationDataModel:Set] bSuccess=" + bSuccess);
            return (bSuccess);
        }


        /// <summary>
        /// Helper method called to get the string value for a specified key.
        /// </summary>
        /// <param name="sKey">A string containing the key to query as the WHERE parameter.</param>
        /// <typeparam name="T">An object containing the type of the value to fetch from the table.</typeparam>
        /// <returns>An asynchronous task encapsulating the asynchronous result from the table fetch.</returns>
        public virtual async Task<T> Get<T>(string sKey)
        {
            T oResult = default(T);
            bool bSuccess = false;

            Logger.Trace("[BaseConfigurationDataModel:Get]");
            // A missing key yields default(T), not the stored Default column. Callers cannot tell
            // "absent" from a stored value equal to default(T).
            var oConfigurationItem = await QueryFirst<ConfigurationItem>(f => f.Key.Equals(sKey));

            if (oConfigurationItem != null)
            {
                Logger.Trace("[BaseConfigurationDataModel:Get] FOUND");
                // T must be compatible with the JSON written by Set, or deserialization throws. A
                // stored "null" gives default(T) for reference and nullable types.
                oResult = JsonConvert.DeserializeObject<T>(oConfigurationItem.Value);
                bSuccess = true;
            }

            Logger.Trace("[BaseConfigurationDataModel:Get] oResult=" + StringUtilities.ForceString(oResult));
            Logger.Trace("[BaseConfigurationDataModel:Get] bSuccess=" + bSuccess);
            return (oResult);
        }
        #endregion
    }
}
