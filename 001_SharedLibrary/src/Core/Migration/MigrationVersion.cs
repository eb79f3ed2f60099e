using System;

namespace BririDex.Shared.Core.App.Migration
{
    /// <summary>
    /// MigrationVersion
    /// </summary>
    /// <example>
    /// This sample shows how to call the <see cref="MigrationVersion"/> method.
    /// <code>
    /// oAppVersions.Add(new MigrationVersion("6.1.2.0", Migrate_6_1_2__0));
    /// </code>
    /// </example>
    public class MigrationVersion
    {
        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public string Version { get; protected set; }

        /// <summary>
        /// Gets the migrate.
        /// </summary>
        /// <value>
        /// The migrate.
        /// </value>
        public Func<bool> Migrate { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MigrationVersion"/> class.
        /// </summary>
        /// <param name="sVersion">The s version.</param>
        /// <param name="oMigrate">The o migrate.</param>
        public MigrationVersion(string sVersion, Func<bool> oMigrate)
        {
            Version         = sVersion;
            Migrate         = oMigrate;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return String.Format("[MigrationVersion: Version={0}]", Version);
        }
    }
}
