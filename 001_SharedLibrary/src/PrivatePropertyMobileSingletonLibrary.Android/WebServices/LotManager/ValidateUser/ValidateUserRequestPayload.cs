/*
 * Builds the login payload. The credentials and device identifier start empty, and the constructor
 * fills in an application and device description string along with the current GPS position.
 */
using System.Text;
using System;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ValidateUser
{
    public class ValidateUserRequestPayload : RangerRequestPayload
    {

        public ValidateUserRequestPayload() : base()
        {
            Logger.Trace("[ValidateUserRequestPayload:ValidateUserRequestPayload]");
            //
            // Initialize
            //
            Username = "";
            Password = "";
            Uuid = "";
            AppVersion = GenerateVersionString();
            // GPSDataObject's default constructor reads the last known position, so the payload
            // holds the location from the moment it was created.
            Gps = new GPSDataObject();
        }

        //
        // Properties
        //
        public string Username { get; set; }
        public string Password { get; set; }
        public string Uuid { get; set; }
        public string AppVersion { get; set; }
        public GPSDataObject Gps { get; set; }

        protected string GenerateVersionString()
        {
            StringBuilder sbVersion = new StringBuilder("");
            Logger.Trace("[ValidateUserRequestPayload:GenerateVersionString]");

            var oAppInfo = new ApplicationInfo(null);
            var oSysInfo = new SystemInfo(null);
            if ((oAppInfo != null) && (oSysInfo != null))
            {
                // Joins six values with "^" between them and none after the last, in this order:
                // app version, app name, system name, system version, hardware make and hardware
                // model, as in "ver^name^os^osver^make^model".
                sbVersion.Append(oAppInfo.AppVersion).Append("^");
                sbVersion.Append(oAppInfo.AppName).Append("^");
                sbVersion.Append(oSysInfo.Name).Append("^");
                sbVersion.Append(oSysInfo.Version).Append("^");
                sbVersion.Append(oSysInfo.HardwareMake).Append("^");
                sbVersion.Append(oSysInfo.HardwareModel);
            }

            Logger.Trace("[ValidateUserRequestPayload:GenerateVersionString] sbVersion=" + sbVersion);
            return sbVersion.ToString();
        }

    }
}
