using System;
using System.Collections.Generic;

using Nito.AsyncEx;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Settings;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.App.Migration
{
    /// <summary>
    /// BaseMigrator
    /// </summary>
    public class BaseMigrator
    {
        /// <summary>
        /// The PR e_ A p p_ VERSIO n_ KEY
        /// </summary>
        public const string PREF_APP_VERSION        = "pref_app_version"; // Capture the last AppVersion that the device was on.

        /// <summary>
        /// The Build deliminator used for Version History
        /// </summary>
        public const char BUILD_DELIMITER           = '.';
        /// <summary>
        /// The build deliminator occurance used for Version History
        /// </summary>
        public const int BUILD_DELIMITER_OCCURANCE  = 3;

        /// <summary>
        /// Gets or sets the app versions.
        /// </summary>
        /// <value>
        /// The app versions.
        /// </value>
        protected List<MigrationVersion>            AppVersions { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseMigrator"/> class.
        /// </summary>
        public BaseMigrator()
        {
            AppVersions                             = new List<MigrationVersion>();
        }

        /// <summary>
        /// Gets the index of the nth.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <param name="t">The t.</param>
        /// <param name="n">The n.</param>
        /// <returns></returns>
        protected int GetNthIndex(String s, char t, int n)
        {
            int                                     count               = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == t)
                {
                    count++;
                    if (count == n)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }


        /// <summary>
        /// Formatteds the version number.
        /// </summary>
        /// <param name="sVersionNumber">The s version number.</param>
        /// <returns></returns>
        /// <example>
        /// This sample shows how to call the <see cref="FormattedVersionNumber"/> method.
        /// <code>
        /// string sFormattedVersionNumber = FormattedVersionNumber(oAppInfo.AppVersion);
        /// </code>
        /// </example>
        protected virtual string FormattedVersionNumber(string sVersionNumber)
        {
            string                                  sFormatted          = StringUtilities.ForceString(sVersionNumber, "");

            int                                     iBuildIndex         = GetNthIndex (sFormatted, BUILD_DELIMITER, BUILD_DELIMITER_OCCURANCE);      // Truncates appended build # from major.minor.major version (Suffix not used yet)

            if (iBuildIndex > 0)
            {
                sFormatted                          = sFormatted.Substring(0, iBuildIndex);
            }

            Logger.Trace("[BaseMigrator:FormattedVersionNumber] sFormatted=" + StringUtilities.ForceString(sFormatted));

            return sFormatted;
        }

        /// <summary>
        /// Determines whether this instance is clean install.
        /// </summary>
        /// <returns></returns>
        /// <example>
        /// This sample shows how to call the <see cref="IsCleanInstall"/> method.
        /// <code>
        /// bool bCleanInstall = IsCleanInstall();
        /// </code>
        /// </example>
        protected virtual bool IsCleanInstall()
        {
            bool                                    bCleanInstall       = false;
            SettingsManager                         oSettingsManager    = new SettingsManager();

            bCleanInstall   = StringUtilities.ForceString(oSettingsManager.GetString(PREF_APP_VERSION), "").Length == 0;

            Logger.Trace("[BaseMigrator:IsCleanInstall] bCleanInstall=" + bCleanInstall.ToString());

            return bCleanInstall;
        }

        /// <summary>
        /// Gets the start migration index.
        /// </summary>
        /// <param name="sDataVersion">The s data version.</param>
        /// <returns></returns>
        protected int IndexOfMatchingDataVersion(string sDataVersion)
        {
            int                                     iIndex              = -1;

            Logger.Trace("[BaseMigrator:IndexOfMatchingDataVersion] sDataVersion=" + StringUtilities.ForceString(sDataVersion));
            if (sDataVersion != null
                && sDataVersion.Length > 0
                && AppVersions != null)
            {
                iIndex                              = AppVersions.FindIndex(oAppVersion => sDataVersion.Equals(oAppVersion.Version) || sDataVersion.StartsWith(oAppVersion.Version + BUILD_DELIMITER));
            }

            Logger.Trace("[BaseMigrator:IndexOfMatchingDataVersion] iIndex=" + iIndex.ToString());
            return iIndex;
        }

        /// <summary>
        /// Migrates the specified s data vesion.
        /// </summary>
        /// <param name="sDataVesion">The s data vesion.</param>
        /// <returns></returns>
        protected bool Migrate(string sDataVesion)
        {
            bool                                    bSuccessful         = true;

            // Determine index of sDataVersion to start migration process.
            int                                     iDataVersion        = IndexOfMatchingDataVersion(sDataVesion);
            if (iDataVersion < 0 && Version.TryParse(sDataVesion, out Version oDataVersion))
            {
                // A release without a migration of its own: the migrations of the releases before it were performed already
                iDataVersion                        = AppVersions.FindLastIndex(oAppVersion => Version.TryParse(oAppVersion.Version, out Version oVersion) && oVersion < oDataVersion);
            }
            iDataVersion++;
            Logger.Trace("[BaseMigrator:Migrate] First Migration iDataVersion=" + iDataVersion.ToString());

            // Migrate/Upgrade to each project & Client
            //
            if (iDataVersion >= 0
                && iDataVersion < this.AppVersions.Count)
            {
                // Perform necessary migrations for each
                for (int iAppVersion = iDataVersion; iAppVersion < this.AppVersions.Count; iAppVersion++)
                {
                    MigrationVersion                    oAppVersion         = this.AppVersions[iAppVersion];
                    Logger.Trace("[BaseMigrator:Migrate] Migrating to " + oAppVersion.ToString());

                    if (oAppVersion.Migrate != null)
                    {
                        Logger.Trace("[BaseMigrator:Migrate] INVOKE!");
                        bool                                    bMigrated    = oAppVersion.Migrate();
                        Logger.Trace("[BaseMigrator:Migrate] bMigrated=" + bMigrated.ToString());

                        if (!bMigrated)
                        {
                            bSuccessful     = false;
                        }
                    }
                }
            }
            else
            {
                Logger.Trace("[BaseMigrator:Migrate] No Migration Necessary");
            }

            Logger.Trace("[BaseMigrator:Migrate] bSuccess=" + bSuccessful.ToString());
            return bSuccessful;
        }

        /// <summary>
        /// Updates the application.
        /// </summary>
        /// <param name="oAppInfo">The o application information.</param>
        /// <returns></returns>
        public bool UpdateApplication(IPlatformApplicationInfo oAppInfo)
        {
            bool                                    bSuccess            = false;

            Logger.Trace("[BaseMigrator:UpdateApplication]");

            bool                                    bCleanInstall       = IsCleanInstall();
            Logger.Trace("[BaseMigrator:UpdateApplication] bCleanInstall=" + bCleanInstall.ToString());

            SettingsManager                         oSettingsManager    = new SettingsManager();

            if (oAppInfo != null)
            {
                string                                  sFormattedVersionNumber     = FormattedVersionNumber(oAppInfo.AppVersion);

                Logger.Trace("[BaseMigrator:UpdateApplication] oAppInfo=" + oAppInfo );
                Logger.Trace("[BaseMigrator:UpdateApplication] sFormattedVersionNumber=" + sFormattedVersionNumber);

                if (bCleanInstall)
                {
                    Logger.Trace("[BaseMigrator:UpdateApplication] Clean install. No Upgrade Necessary.");
                    oSettingsManager.Set(PREF_APP_VERSION, sFormattedVersionNumber);
                    bSuccess                            = true;
                }
                else
                {
                    string                                  sDataVersion    = StringUtilities.ForceString(oSettingsManager.GetString(PREF_APP_VERSION), "");
                    Logger.Trace("[BaseMigrator:UpdateApplication] sDataVersion=" + sDataVersion);

                    if (!sDataVersion.Equals(sFormattedVersionNumber))
                    {
                        Logger.Trace("[BaseMigrator:UpdateApplication] VERSION CHANGED. UPGRADE REQUIRED.");

                        bSuccess                            = Migrate(sDataVersion);
                        if (bSuccess)
                        {
                            oSettingsManager.Set(PREF_APP_VERSION, sFormattedVersionNumber);
                        }
                    }
                    else
                    {
                        Logger.Trace("[BaseMigrator:UpdateApplication] Version Unchanged. No Upgrade Necessary.");
                        bSuccess                            = true;
                    }
                }
            }

            Logger.Trace("[BaseMigrator:UpdateApplication] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }
    }
}
