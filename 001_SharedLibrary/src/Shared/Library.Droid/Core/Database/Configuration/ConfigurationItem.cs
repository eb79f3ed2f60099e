using SQLite;

namespace BririDex.Shared.Core.Database.Configuration
{
    /// <summary>
    /// Represents a row in the ConfigurationItem table.
    /// </summary>
    public class ConfigurationItem : BaseTable
    {
        /// <summary>
        /// Gets or sets the ConfigurationItemId column data.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int ConfigurationItemId { get; set; }

        /// <summary>
        /// Gets or sets the Key column data.
        /// </summary>
        [Indexed]
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the Value column data.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the Default column data.
        /// </summary>
        public string Default { get; set; }

        
    }
}
