/*
 * Holds the request for saving a violation. The wrapper exposes the payload as req, and the
 * payload carries IDs, vehicle details, notes, a GPS object and a tow flag; only GPS is created in
 * the constructor.
 */
using System;

using Newtonsoft.Json;

using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save
{
  public class SaveRequest : RangerRequest<SaveRequestPayload>
  {
    public SaveRequestPayload req => Payload;

    public SaveRequest() : base()
		{
			Logger.Trace("[SaveRequest:SaveRequest]");
		}
	}

  public class SaveRequestPayload : RangerRequestPayload
	{
    /// <summary>
    /// Nullable, so null stays distinct from 0; the non-nullable IDs below, such as
    /// violationTypeID, default to 0 instead.
    /// </summary>
    public long? violationID { get; set; }
    public long violationTypeID { get; set; }
    public long patrolJobID { get; set; }
    public long? companyID { get; set; }
    public long companyLotID { get; set; }
    public long? vehicleID { get; set; }
    public long sessionID { get; set; }
    public string username { get; set; }
    public string space { get; set; }
    /// <summary>
    /// Nullable, so it stays null unless set, rather than defaulting to DateTime.MinValue.
    /// </summary>
    public DateTime? statusTime { get; set; }
    public string category { get; set; }
    public string driverNotes { get; set; }
    public string clientToken { get; set; }

    public GPSDataObject GPS { get; set; }

    /// <summary>
    /// All the vehicle fields are strings, the year included, so no numeric check happens on
    /// assignment.
    /// </summary>
    public string vehicleYear { get; set; }
    public string vehicleColor { get; set; }
    public string vehicleMake { get; set; }
    public string vehicleModel { get; set; }
    public string vin { get; set; }
    public string license { get; set; }
    public string licenseState { get; set; }

    /// <summary>
    /// Defaults to false when not set.
    /// </summary>
    public bool isTowNow { get; set; }

    public SaveRequestPayload() : base()
		{
			Logger.Trace("[SaveRequestPayload:SaveRequestPayload]");

      // Created here so a caller can fill in coordinates without a null check; every other
      // reference field starts null.
      GPS = new GPSDataObject(true);
		}
	}
}
