/*
 * Holds the fields sent with a login call. The constructor sets every string field to empty rather
 * than null, builds AppVersion at once from application and system info, and attaches a fresh
 * GPSDataObject. Callers then overwrite only the fields they need before sending.
 */
using System;
using System.Text;

using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.Login
{
    public class LoginRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// Two accepted values for Type; the constructor leaves Type empty, so the caller must pick
        /// one of these.
        /// </summary>
        public const string TYPE_PRIVATE_PROPERTY = "PP";
        public const string TYPE_LOT_MANAGEMENT = "LM";

        public string Username { get; set; }
        public string Password { get; set; }
        public string TcID { get; set; }
        public string Pin { get; set; }
        public string UUID { get; set; }
        public string AppVersion { get; set; }
        public string Type { get; set; }
        public GPSDataObject Gps { get; set; }
        public string TruckNo { get; set; }
        public string DriverNo { get; set; }

        public LoginRequestPayload()
        {
            Logger.Trace("[LoginRequestPayload:LoginRequestPayload]");

            Username = "";
            Password = "";
            TcID = "";
            Pin = "";
            UUID = "";
            // Computed once, when the payload is built, so the string reflects the running app and
            // device at that moment.
            AppVersion = GenerateVersionString();
            Type = "";
            Gps = new GPSDataObject(true);
            TruckNo = "";
            DriverNo = "";
        }

        /// <summary>
        /// Joins six values with "^" in a fixed order: app version, app name, system name, system
        /// version, hardware make, hardware model. For example, version 2.1 of App on OS 10, Make
        /// Model gives "2.1^App^OS^10^Make^Model". There is no "^" after the last value, and a "^"
        /// inside any value would shift the fields.
        /// </summary>
        protected string GenerateVersionString()
        {
            StringBuilder sbVersion = new StringBuilder("");
            Logger.Trace("[LoginRequestPayload:GenerateVersionString]");

            ApplicationInfo application = new ApplicationInfo(null);
            SystemInfo system = new SystemInfo(null);

            if (application != null && system != null)
            {
                sbVersion.Append(application.AppVersion).Append("^");
                sbVersion.Append(application.AppName).Append("^");

                sbVersion.Append(system.Name).Append("^");
                sbVersion.Append(system.Version).Append("^");
                sbVersion.Append(system.HardwareMake).Append("^");
                sbVersion.Append(system.HardwareModel);
            }

            Logger.Trace("[LoginRequestPayload:GenerateVersionString] sbVersion=" + sbVersion);

            return sbVersion.ToString();
        }
    }
}
