using System;
using System.Collections.Generic;
using System.Linq;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using SQLite;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.GetConfiguration
{
    /// <summary>
    /// Structure of CloudStorage Config
    /// </summary>
    public class CloudStorageConfig : BaseJsonObject
    {
        /// <summary>
        /// Type of CloudStorage platform. Default String.Empty
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// CloudStorage Key.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// CloudStorage Secret Key.
        /// </summary>
        public string Secret { get; set; }

        /// <summary>
        /// Ctor
        /// </summary>
        public CloudStorageConfig() : base()
        {
            Type = String.Empty;
            Key = String.Empty;
            Secret = String.Empty;
        }
    }
    
    /// <summary>
    /// Structure of Lot Entry.
    /// </summary>
    public class LotDataObject : BaseJsonObject
    {
        /// <summary>
        /// Lot Id.
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        public LotDataObject() : base()
        {
            ID = 0;
            Description = String.Empty;
        }
    }

    /// <summary>
    /// Data model holding the configuration settings received from the server for the current session.
    /// </summary>
    public class ConfigurationDataObject
    {
        /// <summary>
        /// Session ID being handled.
        /// </summary>
        public long SessionID { get; set; }

        /// <summary>
        /// COMPANY ID
        /// </summary>
        public int CompanyID { get; set; }

        /// <summary>
        /// Currently being handled communication mode from server.
        /// </summary>
        public string CommMode { get; set; }

        public string SignatureTerms { get; set; }

        /// <summary>
        /// Gets the CloudStorage configuration information.
        /// </summary>
        public CloudStorageConfig CloudStorageConfig { get; set; }

        /// <summary>
        /// Gets the list of lots associated with the company
        /// </summary>
        public List<LotDataObject> Lots { get; set; }
    }
}

namespace QuameFen.Shared.Core.Database
{
    /// <summary>
    /// The application's key/value configuration store (session, company, lots and other settings).
    /// </summary>
    public class ConfigurationDataModel : BririDex.Shared.Core.Database.Configuration.BaseConfigurationDataModel
    {
    }
}
