// Stand-in for the Ranger web services: the in-memory store behind the endpoints, seeded from seed.json.
// Each public method takes a request payload (the object inside the request's wrapper) and returns the
// reply's "d" fields; a RangerError becomes the reply's ErrorInfo. Records are kept in the wire shape.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using QuameFen.Shared.Core.Encryption;

namespace RangerServer
{
    #region Seed

    public class Seed
    {
        public List<Company> Companies { get; set; } = new List<Company>();
        public List<User> Users { get; set; } = new List<User>();
        public List<Driver> Drivers { get; set; } = new List<Driver>();
        public List<JObject> Properties { get; set; } = new List<JObject>();
        public List<JObject> Lots { get; set; } = new List<JObject>();
        public List<JObject> ViolationTypes { get; set; } = new List<JObject>();
        public List<JObject> MakesAndModels { get; set; } = new List<JObject>();
        public List<JObject> StorageJobs { get; set; } = new List<JObject>();
        public List<JObject> Holds { get; set; } = new List<JObject>();
    }

    public class Company
    {
        public int ID { get; set; }
        public string TcID { get; set; }
        public string Name { get; set; }
        public string CommMode { get; set; }
        public string SignatureTerms { get; set; }
        public CloudStorage CloudStorage { get; set; } = new CloudStorage();
        public List<JObject> StorageLots { get; set; } = new List<JObject>();
    }

    public class CloudStorage
    {
        public string Type { get; set; } = "";
        public string Key { get; set; } = "";
        public string Secret { get; set; } = "";
    }

    public class User
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public int CompanyID { get; set; }
    }

    public class Driver
    {
        public int CompanyID { get; set; }
        public string TruckNo { get; set; }
        public string DriverNo { get; set; }
        public string Pin { get; set; }
        public string Username { get; set; }
    }

    #endregion

    #region Records

    public class Session
    {
        public long SessionID { get; set; }
        public int CompanyID { get; set; }
        public string Username { get; set; }
        public string UUID { get; set; }
        public string Type { get; set; }
        public string AppVersion { get; set; }
        public string TruckNo { get; set; }
        public string DriverNo { get; set; }
        public DateTime CreatedTime { get; set; }
        public DateTime? ClosedTime { get; set; }
        public string ClosedReason { get; set; }
        public bool IsOpen => ClosedTime == null;

        /// <summary>GPS fixes reported by the session (login, handleGPS, logout), oldest first.</summary>
        public List<JObject> GpsLog { get; } = new List<JObject>();

        /// <summary>Patrol jobs assigned to the session and not yet unassigned or closed; the push hub announces them.</summary>
        public List<long> AssignedPatrolJobIDs { get; } = new List<long>();

        /// <summary>Push message ids a connection in the session's group acknowledged (ackByID), in order.</summary>
        public List<string> AcknowledgedPushIDs { get; } = new List<string>();
    }

    /// <summary>An error answered in the reply's ErrorInfo; Extra fields are added to the reply.</summary>
    public class RangerError : Exception
    {
        public int Number { get; }
        public JObject Extra { get; }

        public RangerError(int iNumber, string sDescription, JObject oExtra = null) : base(sDescription)
        {
            Number = iNumber;
            Extra = oExtra;
        }
    }

    #endregion

    public class RangerStore
    {
        #region Constants

        public const int ERROR_SESSION_CLOSED = -100;      // the app forces a logout on it (RangerWebServiceErrorHandler)
        public const int ERROR_LOGIN = 2;
        public const int ERROR_NOT_FOUND = 3;
        public const int ERROR_NOT_ALLOWED = 4;            // e.g. discharging a vehicle on hold, admitting one twice
        public const int ERROR_DUPLICATE_TOKEN = 30;       // ViolationModel treats it as success
        public const int ERROR_DUPLICATE_DOCUMENT = 31;    // ViolationModel looks for "document already exists"

        public const string STATUS_OPPORTUNITY = "OPPORTUN";
        public const string STATUS_WAITING = "WAITING";
        public const string STATUS_DISALLOWED = "DISALLOWED";
        public const string JOB_PENDING = "PENDING";
        public const string JOB_ACTIVE = "ACTIVE";
        public const string JOB_DISCHARGED = "DISCHARGED";

        private static readonly string[] VEHICLE_FIELDS = { "vehicleYear", "vehicleColor", "vehicleMake", "vehicleModel", "vin", "license", "licenseState", "space", "driverNotes" };
        private static readonly string[] PATROL_STATUSES = { "ASSIGNED", "UNASSIGNED", "ENROUTE", "ARRIVED", "@ARRIVED", "@DEPARTED", "CLEAR", "CANCEL" };
        private static readonly string[] PATROL_LOT_FIELDS = { "companyID", "companyLotID", "physicalAddress", "physicalAddress1", "physicalCity", "physicalState", "physicalZip", "physicalPhone",
            "physicalLatitude", "physicalLongitude", "propertyName", "acctID", "patrolFlag", "patrolPriority", "zone", "parkingGarageFlag", "parkingGarageHeightFeet", "parkingGarageHeightInches",
            "permitsRequiredFlag", "lotSecurityFlag", "truckEntryPreferredStreet", "customerPickupPreferredLot", "policeJurisdiction", "policeJurisdictionPhone", "numberedSpacesFlag", "mappingAvailableFlag" };
        private static readonly Dictionary<long, string> TOW_STATUSES = new Dictionary<long, string> {
            { 1002, "ENROUTE" }, { 1003, "ARRIVED" }, { 1005, "HOOKED" }, { 1006, "QUICKCLEAR" }, { 1007, "CLEAR" }, { 1018, "DROPPED" }, { 1019, "PRICING" } };
        private static readonly Dictionary<string, string> JOB_VEHICLE_FIELDS = new Dictionary<string, string> {   // saveJob request field -> storage job field
            { "Barcode", "Barcode" }, { "Year", "VehicleYear" }, { "Color", "VehicleColor" }, { "Make", "VehicleMake" }, { "Model", "VehicleModel" },
            { "VIN", "VehicleVIN" }, { "LicensePlate", "VehicleLicense" }, { "LicensePlateState", "VehicleLicenseState" } };
        #endregion

        #region Data

        public Seed Seed { get; }
        public Dictionary<long, Session> Sessions { get; } = new Dictionary<long, Session>();
        public List<JObject> Violations { get; } = new List<JObject>();
        public List<JObject> ViolationHistory { get; } = new List<JObject>();
        public List<JObject> DocumentReferences { get; } = new List<JObject>();
        public List<JObject> PatrolJobs { get; } = new List<JObject>();
        public List<JObject> Events { get; } = new List<JObject>();
        public List<JObject> SupplementalData { get; } = new List<JObject>();

        /// <summary>Storage jobs (StorageJobDataObject fields plus CompanyID and, for a vehicle towed in, the tow's times in Tow) and their holds, seeded.</summary>
        public List<JObject> StorageJobs => Seed.StorageJobs;
        public List<JObject> Holds => Seed.Holds;
        public List<JObject> JobHistory { get; } = new List<JObject>();
        public List<JObject> JobNotes { get; } = new List<JObject>();
        public List<JObject> ConditionItems { get; } = new List<JObject>();
        public List<JObject> CloudDocuments { get; } = new List<JObject>();
        public List<JObject> InventoryChecks { get; } = new List<JObject>();
        public List<JObject> InventoryCheckVehicles { get; } = new List<JObject>();

        /// <summary>Raised (under the store's lock) when a patrol job is assigned to a session by saveFromSession.</summary>
        public event Action<Session, long> PatrolJobAssigned;

        /// <summary>Raised (under the store's lock) when a session saves a patrol job's status: the session, the job, the session it was assigned to before (0 for none).</summary>
        public event Action<Session, JObject, long> PatrolJobChanged;

        /// <summary>Raised (under the store's lock) when a violation is saved (null: its creator learns the new id too) or changes (saveStatus, update, handleTowJobStatus): the session that changed it (null when not known or to tell every session), the violation.</summary>
        public event Action<Session, JObject> ViolationChanged;

        /// <summary>Until then (UTC) the web services answer 503, as a server that is down (POST /stub/offline?seconds=N).</summary>
        public DateTime RefuseCallsUntil { get; set; }

        /// <summary>Every call served (method name and request payload), oldest first.</summary>
        public List<(string Method, JObject Payload)> Calls { get; } = new List<(string Method, JObject Payload)>();

        private long m_lNextSessionID = 5001, m_lNextViolationID = 70001, m_lNextTowJobID = 60001, m_lNextPatrolJobID = 80001, m_lNextSupplementalID = 90001, m_lNextStorageJobID = 20101, m_lNextLotRecordID = 1001;
        private readonly RangerEncryption m_oEncryption = new RangerEncryption();
        #endregion

        #region Constructor

        public RangerStore(Seed oSeed)
        {
            Seed = oSeed;
        }

        /// <summary>Reads the seed file (by default seed.json beside the server).</summary>
        public static RangerStore Load(string sPath = null)
        {
            sPath = sPath ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
            return new RangerStore(JsonConvert.DeserializeObject<Seed>(File.ReadAllText(sPath)));
        }
        #endregion

        #region App session service

        public JObject Login(JObject p)
        {
            Company oCompany;
            string sUsername;
            string sUser = p.Str("Username");
            if (!string.IsNullOrEmpty(sUser))
            {
                User oUser = Seed.Users.FirstOrDefault(o => o.Username.Equals(sUser, StringComparison.OrdinalIgnoreCase));
                if (oUser == null || oUser.Password != Decrypt(p.Str("Password")))
                    throw new RangerError(ERROR_LOGIN, "Invalid username or password.");
                oCompany = GetCompany(oUser.CompanyID);
                sUsername = oUser.Username;
            }
            else
            {
                Driver oDriver = Seed.Drivers.FirstOrDefault(o => GetCompany(o.CompanyID).TcID.Equals(p.Str("TcID") ?? "", StringComparison.OrdinalIgnoreCase)
                    && o.TruckNo == p.Str("TruckNo") && o.DriverNo == p.Str("DriverNo") && o.Pin == p.Str("Pin"));
                if (oDriver == null)
                    throw new RangerError(ERROR_LOGIN, "Invalid company, truck, driver or PIN.");
                oCompany = GetCompany(oDriver.CompanyID);
                sUsername = oDriver.Username;
            }

            // A login closes the same user's sessions on other devices
            foreach (Session oOther in Sessions.Values.Where(o => o.IsOpen && o.CompanyID == oCompany.ID && o.Username == sUsername))
                Close(oOther, "Logged in on another device");

            Session oSession = new Session
            {
                SessionID = m_lNextSessionID++, CompanyID = oCompany.ID, Username = sUsername, UUID = p.Str("UUID"), Type = p.Str("Type"),
                AppVersion = p.Str("AppVersion"), TruckNo = p.Str("TruckNo") ?? "", DriverNo = p.Str("DriverNo") ?? "", CreatedTime = DateTime.UtcNow
            };
            Sessions.Add(oSession.SessionID, oSession);
            AddFix(oSession, p.Obj("Gps"));
            return Reply(new { Username = sUsername, SessionID = oSession.SessionID.ToString(), oSession.UUID, oCompany.TcID, TcName = oCompany.Name });
        }

        public JObject GetConfiguration(JObject p)
        {
            Session oSession = OpenSession(p.Long("SessionID"));
            Company oCompany = GetCompany(oSession.CompanyID);
            return Reply(new
            {
                Configuration = new
                {
                    oSession.SessionID, CompanyID = oCompany.ID, oCompany.CommMode, oCompany.SignatureTerms,
                    CloudStorageConfig = new { oCompany.CloudStorage.Type, Key = m_oEncryption.EncryptToString(oCompany.CloudStorage.Key), Secret = m_oEncryption.EncryptToString(oCompany.CloudStorage.Secret) },
                    Lots = oCompany.StorageLots
                }
            });
        }

        public JObject HandleGPS(JObject p)
        {
            AddFix(OpenSession(p.Long("SessionID")), p.Obj("GPS"));
            return new JObject();
        }

        public JObject Logout(JObject p)
        {
            Session oSession = OpenSession(p.Long("SessionID"));
            AddFix(oSession, p.Obj("GPS"));
            Close(oSession, "Logged out");
            return new JObject();
        }
        #endregion

        #region Event and LPR services

        public JObject LogRangerEvent(JObject p)
        {
            Events.Add(Stamp(p, "Received"));
            return new JObject();
        }

        public JObject SaveSupplementalData(JObject p)
        {
            OpenSession(p.Long("SessionID"));
            JObject oRecord = SupplementalData.FirstOrDefault(o => o.Str("GUID") == p.Str("GUID"));
            if (oRecord == null)
            {
                oRecord = Stamp(p, "Received");
                oRecord["Context"] = m_lNextSupplementalID++;
                SupplementalData.Add(oRecord);
            }
            return Reply(new { Context = oRecord.Long("Context") });
        }
        #endregion

        #region Lot service

        public JObject ListLotsAndPropertiesBySession(JObject p) => LotsAndProperties(OpenSession(p.Long("SessionID")).CompanyID);

        public JObject ListLotsAndPropertiesByCompany(JObject p) => LotsAndProperties(GetCompany(p.Long("id")).ID);

        public JObject ListLotCountsBySession(JObject p) => LotCounts(OpenSession(p.Long("SessionID")).CompanyID);

        public JObject ListLotCountsByCompany(JObject p) => LotCounts(GetCompany(p.Long("id")).ID);

        public JObject ListDeviceConfigBySessionAndLot(JObject p) => DeviceConfig(GetLot(p.Long("companyLotID"), OpenSession(p.Long("SessionID")).CompanyID));

        public JObject ListDeviceConfigByLot(JObject p) => DeviceConfig(GetLot(p.Long("ID")));

        private JObject LotsAndProperties(long lCompanyID) =>
            Reply(new { Lots = CompanyLots(lCompanyID), Properties = Seed.Properties.Where(o => o.Long("companyID") == lCompanyID) });

        private JObject LotCounts(long lCompanyID) =>
            Reply(new
            {
                LotsWithWaitingCounts = CompanyLots(lCompanyID).Select(o => new
                {
                    companyLotID = o.Long("companyLotID"), description = o.Str("name"),
                    opportunityViolations = LotViolations(o).Count(v => v.Str("status") == STATUS_OPPORTUNITY),
                    waitingViolations = LotViolations(o).Count(v => v.Str("status") == STATUS_WAITING)
                })
            });

        private JObject DeviceConfig(JObject oLot) =>
            Reply(new
            {
                ViolationTypes = Seed.ViolationTypes.Where(o => o.Long("companyID") == oLot.Long("companyID") && !o.Bool("isDeleted")),
                Violations = LotViolations(oLot).Where(o => o.Str("status") != STATUS_OPPORTUNITY),
                Opportunities = LotViolations(oLot).Where(o => o.Str("status") == STATUS_OPPORTUNITY)
            });
        #endregion

        #region Violation service

        public JObject SaveViolation(JObject p)
        {
            Session oSession = OpenSession(p.Long("sessionID"));
            string sToken = p.Str("clientToken");
            JObject oExisting = string.IsNullOrEmpty(sToken) ? null : Violations.FirstOrDefault(o => o.Str("clientToken") == sToken);
            if (oExisting != null)
                throw new RangerError(ERROR_DUPLICATE_TOKEN, "A violation with clientToken " + sToken + " already exists.", ViolationReply(oExisting));

            JObject oLot = GetLot(p.Long("companyLotID"), oSession.CompanyID);
            JObject oType = Seed.ViolationTypes.FirstOrDefault(o => o.Long("violationTypeID") == p.Long("violationTypeID") && o.Long("companyID") == oSession.CompanyID)
                ?? throw new RangerError(ERROR_NOT_FOUND, "Unknown violation type " + p.Long("violationTypeID") + ".");
            string sDisallowed = oType.Str("disallowedReason");
            bool bTowNow = p.Bool("isTowNow");
            DateTime dNow = DateTime.UtcNow;
            JObject oViolation = new JObject
            {
                ["violationID"] = m_lNextViolationID++, ["violationTypeID"] = oType.Long("violationTypeID"), ["patrolJobID"] = p.Long("patrolJobID"),
                ["companyID"] = oSession.CompanyID, ["companyLotID"] = oLot.Long("companyLotID"), ["vehicleID"] = p.Long("vehicleID"), ["sessionID"] = oSession.SessionID,
                ["username"] = oSession.Username, ["driverUsername"] = oSession.Username, ["statusTime"] = p.Date("statusTime") ?? dNow, ["createdDate"] = dNow,
                ["category"] = p.Str("category") ?? oType.Str("category"), ["clientToken"] = sToken, ["GPS"] = p.Obj("GPS") ?? new JObject(),
                ["address1"] = oLot.Str("physicalAddress1"), ["city"] = oLot.Str("physicalCity"), ["state"] = oLot.Str("physicalState"), ["zip"] = oLot.Str("physicalZip"),
                ["status"] = sDisallowed != null ? STATUS_DISALLOWED : bTowNow ? STATUS_WAITING : STATUS_OPPORTUNITY, ["opportunityTime"] = dNow,
                ["warningTagRequiredFlag"] = oType.Bool("warningTagRequiredPossibly"), ["userEntryFlag"] = true, ["preapprovalRequiredFlag"] = false,
                ["documentsAvailableFlag"] = false, ["isDeleted"] = false, ["isTowNow"] = bTowNow, ["towJobID"] = bTowNow ? m_lNextTowJobID++ : 0, ["towJobStatusID"] = 0,
                ["towJobStatus"] = "", ["caseNumber"] = "", ["lotName"] = oLot.Str("name"), ["violationDescription"] = oType.Str("description"), ["jobStatus"] = ""
            };
            CopyVehicle(p, oViolation);
            Violations.Add(oViolation);
            AddHistory(oViolation, oSession);
            if (sDisallowed == null)
                ViolationChanged?.Invoke(null, oViolation);
            return ViolationReply(oViolation, sDisallowed ?? oType.Str("description") + " recorded at " + oLot.Str("name") + ".");
        }

        public JObject SaveViolationStatus(JObject p)
        {
            Session oSession = OpenSession(p.Long("sessionID"));
            JObject oViolation = GetViolation(p.Long("violationID"), oSession.CompanyID);
            oViolation["status"] = p.Str("status")?.ToUpperInvariant();
            oViolation["statusTime"] = p.Date("statusTime") ?? DateTime.UtcNow;
            if (!string.IsNullOrEmpty(p.Str("driverNotes")))
                oViolation["driverNotes"] = p.Str("driverNotes");
            if (oViolation.Str("status") == "CANCELLED")
                oViolation["cancelledTime"] = DateTime.UtcNow;
            AddHistory(oViolation, oSession);
            ViolationChanged?.Invoke(oSession, oViolation);
            return ViolationReply(oViolation);
        }

        public JObject UpdateViolation(JObject p)
        {
            JObject oViolation = GetViolation(p.Long("violationID"));
            CopyVehicle(p, oViolation);
            if (p.Str("caseNumber") != null && p.Str("caseNumber") != oViolation.Str("caseNumber"))
            {
                oViolation["caseNumber"] = p.Str("caseNumber");
                oViolation["caseNumberTime"] = DateTime.UtcNow;
            }
            oViolation["isTowNow"] = p.Bool("isTowNow");
            ViolationChanged?.Invoke(null, oViolation);
            return ViolationReply(oViolation);
        }

        public JObject HandleTowJobStatus(JObject p)
        {
            Session oSession = OpenSession(p.Long("sessionID"));
            JObject oViolation = GetViolation(p.Long("violationID"), oSession.CompanyID);
            if (oViolation.Long("towJobID") == 0)
                oViolation["towJobID"] = m_lNextTowJobID++;
            long lStatusID = p.Long("towJobStatusID");
            DateTime dStatusTime = p.Date("towJobStatusTime") ?? DateTime.UtcNow;
            oViolation["towJobStatusID"] = lStatusID;
            oViolation["towJobStatus"] = TOW_STATUSES.GetValueOrDefault(lStatusID, lStatusID.ToString());
            oViolation["towJobStatusTime"] = dStatusTime;
            oViolation["towJobDroppedFee"] = p.Str("towJobDroppedFee");
            oViolation["towJobLotID"] = p.Long("towJobLotID");
            oViolation["towJobTicketNumber"] = p.Str("towJobTicketNumber");
            oViolation["towJobAssignedDriverNumber"] = oSession.DriverNo;
            oViolation["towJobAssignedTruckNumber"] = oSession.TruckNo;
            if (!string.IsNullOrEmpty(p.Str("DriverNotes")))
                oViolation["driverNotes"] = p.Str("DriverNotes");
            ViolationChanged?.Invoke(oSession, oViolation);
            return Reply(new { Context = new { ThreadID = oViolation.Long("towJobID"), oSession.SessionID }, Status = new { StatusID = lStatusID, StatusTime = dStatusTime } });
        }

        public JObject SaveDocumentReference(JObject p)
        {
            Session oSession = OpenSession(p.Long("sessionID"));
            JObject oViolation = GetViolation(p.Long("violationID"), oSession.CompanyID);
            if (DocumentReferences.Any(o => o.Long("violationID") == p.Long("violationID") && string.Equals(o.Str("path"), p.Str("path"), StringComparison.OrdinalIgnoreCase)))
                throw new RangerError(ERROR_DUPLICATE_DOCUMENT, "Document already exists: " + p.Str("path"));
            DocumentReferences.Add(Stamp(p, "createdDate"));
            oViolation["documentsAvailableFlag"] = true;
            return ViolationReply(oViolation);
        }

        public JObject GetViolationByID(JObject p) => Reply(new { Violations = Violations.Where(o => o.Long("violationID") == p.Long("ID")) });
        #endregion

        #region Patrol job service

        public JObject SaveFromSession(JObject p)
        {
            Session oSession = OpenSession(p.Long("SessionID"));
            JObject oLot = GetLot(p.Long("CompanyLotID"), oSession.CompanyID);
            List<JObject> oLots = p.Bool("AllLotsInProperty") ? CompanyLots(oSession.CompanyID).Where(o => o.Long("propertyID") == oLot.Long("propertyID")).ToList() : new List<JObject> { oLot };
            foreach (JObject oEachLot in oLots)
            {
                JObject oJob = PatrolJobs.FirstOrDefault(o => o.Long("companyLotID") == oEachLot.Long("companyLotID") && o.Long("assignedSessionID") == oSession.SessionID && IsOpenPatrol(o))
                    ?? NewPatrolJob(oEachLot, oSession);
                Assign(oJob, oSession);
                PatrolJobAssigned?.Invoke(oSession, oJob.Long("id"));
            }
            return new JObject();
        }

        public JObject GetPatrolJobByID(JObject p) => Reply(new { PatrolJobs = PatrolJobs.Where(o => o.Long("id") == p.Long("ID")) });

        public JObject SavePatrolStatus(JObject p)
        {
            JObject oContext = p.Obj("Context") ?? new JObject(), oStatus = p.Obj("Status") ?? new JObject();
            Session oSession = OpenSession(oContext.Long("sessionID"));
            JObject oJob = PatrolJobs.FirstOrDefault(o => o.Long("id") == oContext.Long("patrolJobID") && o.Long("companyID") == oSession.CompanyID)
                ?? throw new RangerError(ERROR_NOT_FOUND, "Unknown patrol job " + oContext.Long("patrolJobID") + ".");
            string sStatus = oStatus.Str("status")?.ToUpperInvariant();
            if (!PATROL_STATUSES.Contains(sStatus))
                throw new RangerError(ERROR_NOT_FOUND, "Unknown patrol status " + sStatus + ".");

            long lWasAssignedTo = oJob.Long("assignedSessionID");
            if (sStatus == "ASSIGNED")
                Assign(oJob, oSession);
            else if (sStatus == "UNASSIGNED" || sStatus == "CLEAR" || sStatus == "CANCEL")
                oSession.AssignedPatrolJobIDs.Remove(oJob.Long("id"));
            if (sStatus == "UNASSIGNED")
            {
                oJob["assignedSessionID"] = null;
                oJob["assignedUsername"] = null;
                oJob["assignmentStatus"] = "UNASSIGNED";
            }
            oJob["status"] = sStatus;
            oJob["statusTime"] = oStatus.Date("statusTime") ?? DateTime.UtcNow;
            PatrolJobChanged?.Invoke(oSession, oJob, lWasAssignedTo);
            return Reply(new { PatrolJobs = new[] { oJob } });
        }

        private JObject NewPatrolJob(JObject oLot, Session oSession)
        {
            JObject oJob = new JObject
            {
                ["id"] = m_lNextPatrolJobID++, ["lotID"] = oLot.Long("id"), ["createTime"] = DateTime.UtcNow, ["scheduledDate"] = DateTime.UtcNow,
                ["jobDescription"] = "Patrol " + oLot.Str("name"), ["reason"] = "Requested by " + oSession.Username, ["notes"] = "", ["isDeleted"] = false,
                ["lotName"] = oLot.Str("name"), ["lotNotes"] = oLot.Str("notes"),
                ["numberOfSpaces"] = int.TryParse(oLot.Str("numberOfSpaces"), out int iSpaces) ? iSpaces : null,
                ["numberOfVehicles"] = int.TryParse(oLot.Str("numberOfVehicles"), out int iVehicles) ? iVehicles : null,
                ["status"] = "ASSIGNED", ["accountCode"] = oLot.Str("acctID"), ["accountName"] = oLot.Str("propertyName")
            };
            foreach (string sField in PATROL_LOT_FIELDS.Where(o => oLot[o] != null))
                oJob[sField] = oLot[sField].DeepClone();
            PatrolJobs.Add(oJob);
            return oJob;
        }

        private static void Assign(JObject oJob, Session oSession)
        {
            oJob["assignedSessionID"] = oSession.SessionID;
            oJob["assignedUsername"] = oSession.Username;
            oJob["username"] = oSession.Username;
            oJob["assignmentStatus"] = "ASSIGNED";
            if (!oSession.AssignedPatrolJobIDs.Contains(oJob.Long("id")))
                oSession.AssignedPatrolJobIDs.Add(oJob.Long("id"));
        }

        private static bool IsOpenPatrol(JObject oJob) => oJob.Str("status") != "CLEAR" && oJob.Str("status") != "CANCEL";
        #endregion

        #region Lot manager service

        public JObject ListVehicleMakesAndModels(JObject p)
        {
            OpenSession(p.Long("SessionID"));
            return Reply(new { MakesAndModels = Seed.MakesAndModels });
        }

        public JObject ListInventory(JObject p)
        {
            Session oSession = OpenSession(p.Long("SessionID"));
            List<JObject> oJobs = StorageJobs.Where(o => o.Long("CompanyID") == oSession.CompanyID && o.Str("Status") != JOB_DISCHARGED
                && Matches(o.Str("Barcode"), p.Str("Barcode")) && Matches(o.Str("VehicleVIN"), p.Str("VehicleVIN")) && Matches(o.Str("VehicleLicense"), p.Str("VehicleLicense"))
                && Matches(o.Str("JobID"), p.Str("JobID")) && (p.Long("LotID") == 0 || o.Long("LotID") == p.Long("LotID"))
                && o.Str("VehicleVIN").EndsWith(p.Str("VehicleVINLast4") ?? "", StringComparison.OrdinalIgnoreCase)
                && o.Str("VehicleDescription").Contains(p.Str("VehicleDescription") ?? "", StringComparison.OrdinalIgnoreCase)).ToList();
            return Reply(new
            {
                PendingJobs = oJobs.Where(o => p.Bool("ShowPending") && o.Str("Status") == JOB_PENDING),
                ActiveJobs = oJobs.Where(o => p.Bool("ShowActive") && o.Str("Status") == JOB_ACTIVE && (!p.Bool("ShowDischargeableOnly") || IsDischargeable(o)))
            });
        }

        public JObject SaveJob(JObject p)
        {
            Session oSession = OpenSession(p.Long("SessionID"));
            bool bNew = string.IsNullOrEmpty(p.Str("JobID"));
            JObject oJob = bNew ? NewStorageJob(oSession) : GetStorageJob(p.Long("JobID"), oSession.CompanyID);
            if (bNew || !string.IsNullOrEmpty(p.Str("LotID")))
                oJob["LotID"] = GetStorageLot(oSession.CompanyID, p.Long("LotID")).Long("ID");
            foreach (KeyValuePair<string, string> oField in JOB_VEHICLE_FIELDS.Where(o => !string.IsNullOrEmpty(p.Str(o.Key))))
                oJob[oField.Value] = oField.Value == "VehicleYear" ? p.Long(oField.Key) : p.Str(oField.Key);
            oJob["VehicleDescription"] = string.Join(" ", new[] { "VehicleYear", "VehicleColor", "VehicleMake", "VehicleModel" }.Select(o => oJob.Str(o)).Where(o => o != "" && o != "0"));
            if (!string.IsNullOrEmpty(p.Str("Notes")))
                AddNote(oJob, oSession, "DMJI", p.Str("Notes"));
            if (bNew)
                AddJobHistory(oJob, oSession, JOB_PENDING, "Added as pending to " + StorageLotName(oJob));

            if (p.Bool("AdmitToLotFlag"))
            {
                if (oJob.Str("Status") != JOB_PENDING)
                    throw new RangerError(ERROR_NOT_ALLOWED, "Storage job " + oJob.Str("JobID") + " is not pending.");
                oJob["Status"] = JOB_ACTIVE;
                oJob["StoragePendingFlag"] = "N";
                oJob["StorageStartedTime"] = (p.Str("AdmitStartTimeType") != "NOW" && DateTime.TryParseExact(p.Str("AdmitStartDate") + p.Str("AdmitStartTime"), "yyyy/MM/ddHHmm",
                    System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeLocal | System.Globalization.DateTimeStyles.AdjustToUniversal, out DateTime dStart)
                    ? dStart : DateTime.UtcNow).ToString("s");     // NOW, else the admit date and time the app sends
                AddJobHistory(oJob, oSession, JOB_ACTIVE, "Admitted to " + StorageLotName(oJob));
            }
            else if (!bNew)
                AddJobHistory(oJob, oSession, oJob.Str("Status"), "Vehicle description updated");
            return Reply(new { JobID = oJob.Long("JobID") });
        }

        public JObject SaveLocation(JObject p)
        {
            Session oSession = OpenSession(p.Long("SessionID"));
            JObject oJob = GetStorageJob(p.Long("JobID"), oSession.CompanyID);
            oJob["LotID"] = GetStorageLot(oSession.CompanyID, p.Long("LotID")).Long("ID");
            oJob["LotRow"] = p.Str("Row") ?? "";
            oJob["LotSlot"] = p.Str("Slot") ?? "";
            if (!string.IsNullOrEmpty(p.Str("Barcode")))
                oJob["Barcode"] = p.Str("Barcode");
            AddJobHistory(oJob, oSession, "LOCATION", "Moved to " + StorageLotName(oJob) + " row " + oJob.Str("LotRow") + " slot " + oJob.Str("LotSlot") + ". " + p.Str("Comment"));
            return Reply(new { JobID = oJob.Long("JobID") });
        }

        public JObject GetStorageJobTowStatus(JObject p)
        {
            JObject oJob = GetStorageJob(p.Long("JobID"), OpenSession(p.Long("SessionID")).CompanyID);
            JObject oReply = Reply(new { JobID = oJob.Long("JobID") });
            oReply.Merge(oJob["Tow"]);      // the tow's times when the vehicle came in by tow, else none
            return oReply;
        }

        public JObject GetTransactionHistory(JObject p)
        {
            JObject oJob = GetStorageJob(p.Long("JobID"), OpenSession(p.Long("SessionID")).CompanyID);
            return Reply(new { Items = Rows(JobHistory.Where(o => o.Str("KeyVal") == oJob.Str("JobID")), p.Str("RowCount")) });
        }

        public JObject ListVehicleConditionItems(JObject p) => ConditionItemsReply(GetStorageJob(p.Long("JobID"), OpenSession(p.Long("SessionID")).CompanyID));

        public JObject EditVehicleConditionItem(JObject p)
        {
            Session oSession = OpenSession(p.Long("sessionID"));
            JObject oJob = GetStorageJob(p.Long("jobID"), oSession.CompanyID);
            JObject oItem = ConditionItems.FirstOrDefault(o => o.Long("ID") == p.Long("ID") && o.Long("JobID") == oJob.Long("JobID"));
            if (oItem == null)
                ConditionItems.Add(oItem = new JObject { ["ID"] = m_lNextLotRecordID++, ["JobID"] = oJob.Long("JobID"), ["CreatedTime"] = DateTime.UtcNow.ToString("s"), ["IsDeleted"] = false });
            foreach (string sField in new[] { "Section", "DamageLevel", "Notes" })
                oItem[sField] = p.Str(sField) ?? oItem.Str(sField) ?? "";
            oItem["LastModifiedBy"] = oSession.Username;
            AddJobHistory(oJob, oSession, "CONDITION", oItem.Str("Section") + ": " + oItem.Str("DamageLevel") + " " + oItem.Str("Notes"));
            return ConditionItemsReply(oJob);
        }

        public JObject EditVehicleConditionSummary(JObject p)
        {
            Session oSession = OpenSession(p.Long("sessionID"));
            JObject oJob = GetStorageJob(p.Long("jobID"), oSession.CompanyID);
            oJob["DetailedAssessmentCompleteFlag"] = p.Bool("detailedAssessmentCompleteFlag");     // the app leaves out false, 0 and null
            oJob["DrivableType"] = p.Str("drivableType") ?? "";
            oJob["OverallDamageLevel"] = p.Long("overallDamageLevel");
            oJob["ConditionComments"] = p.Str("comments") ?? "";
            AddJobHistory(oJob, oSession, "CONDITION", "Summary: " + oJob.Str("DrivableType") + ", damage " + oJob.Str("OverallDamageLevel"));
            return new JObject();
        }

        public JObject GetHolds(JObject p)
        {
            JObject oJob = GetStorageJob(p.Long("jobID"), OpenSession(p.Long("sessionID")).CompanyID);
            return Reply(new { Items = Rows(Holds.Where(o => o.Long("JobID") == oJob.Long("JobID")), p.Str("rowCount")) });
        }

        public JObject GetNotes(JObject p)
        {
            JObject oJob = GetStorageJob(p.Long("JobID"), OpenSession(p.Long("SessionID")).CompanyID);
            int iExcerpt = int.TryParse(p.Str("ExcerptLength"), out int iLength) ? iLength : 40;
            return Reply(new
            {
                Items = Rows(JobNotes.Where(o => o.Long("JobID") == oJob.Long("JobID") && Matches(o.Str("Type"), p.Str("TypeFilter"))), p.Str("RowCount"))
                    .Select(o => new JObject(o) { ["Excerpt"] = o.Str("Text").Length > iExcerpt ? o.Str("Text").Substring(0, iExcerpt) : o.Str("Text") })
            });
        }

        public JObject SaveJobNote(JObject p)
        {
            Session oSession = OpenSession(p.Long("sessionID"));
            JObject oJob = GetStorageJob(p.Long("jobID"), oSession.CompanyID);
            if (string.IsNullOrWhiteSpace(p.Str("noteText")))
                throw new RangerError(ERROR_NOT_ALLOWED, "A note needs a text.");
            JObject oNote = AddNote(oJob, oSession, p.Str("noteType") ?? "DMJI", p.Str("noteText"));
            AddJobHistory(oJob, oSession, "NOTE", "Note added");
            return Reply(new { Items = new[] { oNote } });
        }

        public JObject SaveCloudDocumentReference(JObject p)
        {
            Session oSession = OpenSession(p.Long("sessionID"));
            JObject oJob = GetStorageJob(p.Long("jobID"), oSession.CompanyID);
            CloudDocuments.Add(Stamp(p, "createdDate"));
            oJob["DocumentsAvailableFlag"] = true;
            AddJobHistory(oJob, oSession, "DOCUMENT", p.Str("label") + ": " + p.Str("path"));
            return new JObject();
        }

        public JObject HandleDischargeFromLot(JObject p)
        {
            Session oSession = OpenSession(p.Long("sessionID"));
            JObject oJob = GetStorageJob(p.Long("jobID"), oSession.CompanyID);
            if (oJob.Str("Status") != JOB_ACTIVE || !IsDischargeable(oJob))
                throw new RangerError(ERROR_NOT_ALLOWED, "Storage job " + oJob.Str("JobID") + (oJob.Str("Status") != JOB_ACTIVE ? " is " + oJob.Str("Status") : " has an active hold") + ".");
            oJob["Status"] = JOB_DISCHARGED;
            oJob["DischargedTime"] = DateTime.UtcNow;
            AddJobHistory(oJob, oSession, JOB_DISCHARGED, "Discharged from " + StorageLotName(oJob) + ". " + p.Str("comments"));
            return new JObject();
        }

        public JObject ListInventoryChecks(JObject p)
        {
            Session oSession = OpenSession(p.Long("SessionID"));
            return Reply(new { InventoryChecks = InventoryChecks.Where(o => o.Long("CompanyID") == oSession.CompanyID && !o.Bool("IsDeleted") && (p.Bool("IncludeHistory") || o["ClosedDate"] == null)) });
        }

        public JObject SaveInventoryCheck(JObject p)
        {
            Session oSession = OpenSession(p.Long("SessionID"));
            JObject oCheck = p.Long("ID") > 0 ? GetInventoryCheck(p.Long("ID"), oSession.CompanyID) : null;
            if (oCheck == null)
            {
                List<JObject> oLots = (p.Field("Lots") as JArray ?? new JArray()).OfType<JObject>().Select(o => GetStorageLot(oSession.CompanyID, o.Long("ID"))).ToList();
                if (oLots.Count == 0)
                    throw new RangerError(ERROR_NOT_ALLOWED, "An inventory check needs one or more lots.");
                InventoryChecks.Add(oCheck = new JObject
                {
                    ["ID"] = m_lNextLotRecordID++, ["CompanyID"] = oSession.CompanyID, ["CreatedUsername"] = oSession.Username, ["CreatedDate"] = p.Date("CreatedDate") ?? DateTime.UtcNow,
                    ["Lots"] = JArray.FromObject(oLots)
                });
            }
            oCheck["Description"] = p.Str("Description") ?? oCheck.Str("Description") ?? "";
            oCheck["IsDeleted"] = p.Bool("IsDeleted");
            if (p.Date("ClosedDate") != null && oCheck["ClosedDate"] == null)
            {
                oCheck["ClosedDate"] = p.Date("ClosedDate");
                oCheck["ClosedUsername"] = oSession.Username;
            }
            return Reply(new { ID = oCheck.Long("ID") });
        }

        public JObject SaveInventoryCheckVehicle(JObject p)
        {
            Session oSession = OpenSession(p.Long("SessionID"));
            JObject oCheck = GetInventoryCheck(p.Long("InventoryCheckID"), oSession.CompanyID);
            if (oCheck["ClosedDate"] != null || !oCheck["Lots"].Any(o => (long)o["ID"] == p.Long("LotID")))
                throw new RangerError(ERROR_NOT_ALLOWED, "Inventory check " + oCheck.Str("ID") + (oCheck["ClosedDate"] != null ? " is closed." : " does not cover lot " + p.Long("LotID") + "."));
            if (p.Long("JobID") > 0)
                GetStorageJob(p.Long("JobID"), oSession.CompanyID);
            InventoryCheckVehicles.Add(new JObject
            {
                ["InventoryCheckID"] = oCheck.Long("ID"), ["JobID"] = p.Long("JobID"), ["LotID"] = p.Long("LotID"), ["LotRow"] = p.Str("LotRow") ?? "", ["LotSlot"] = p.Str("LotSlot") ?? "",
                ["CreatedUsername"] = oSession.Username, ["CreatedDate"] = p.Str("CreatedDate") ?? "", ["Latitude"] = p.Str("Latitude") ?? "", ["Longitude"] = p.Str("Longitude") ?? "", ["GpsTime"] = p.Str("GpsTime") ?? ""
            });
            return new JObject();
        }

        public JObject ListInventoryCheckVehicles(JObject p)
        {
            JObject oCheck = GetInventoryCheck(p.Long("InventoryCheckID"), OpenSession(p.Long("SessionID")).CompanyID);
            return Reply(new { InventoryCheckVehicles = InventoryCheckVehicles.Where(o => o.Long("InventoryCheckID") == oCheck.Long("ID")) });
        }

        private JObject NewStorageJob(Session oSession)
        {
            JObject oJob = new JObject
            {
                ["JobID"] = m_lNextStorageJobID, ["MasterJobID"] = m_lNextStorageJobID++, ["TowJobID"] = 0, ["CompanyID"] = oSession.CompanyID, ["Status"] = JOB_PENDING,
                ["CreatedTime"] = DateTime.UtcNow.ToString("s"), ["LotRow"] = "", ["LotSlot"] = "", ["VehicleYear"] = 0, ["DetailedAssessmentCompleteFlag"] = false, ["DrivableType"] = "",
                ["OverallDamageLevel"] = 0, ["StorageStartedTime"] = "", ["StoragePendingFlag"] = "Y", ["DocumentsAvailableFlag"] = false
            };
            foreach (string sField in JOB_VEHICLE_FIELDS.Values.Where(o => o != "VehicleYear"))
                oJob[sField] = "";
            StorageJobs.Add(oJob);
            return oJob;
        }

        private JObject AddNote(JObject oJob, Session oSession, string sType, string sText)
        {
            JObject oNote = new JObject
            {
                ["ID"] = m_lNextLotRecordID++, ["JobID"] = oJob.Long("JobID"), ["Type"] = sType, ["Text"] = sText, ["Username"] = oSession.Username, ["Fullname"] = oSession.Username, ["Timestamp"] = DateTime.UtcNow
            };
            JobNotes.Add(oNote);
            return oNote;
        }

        private void AddJobHistory(JObject oJob, Session oSession, string sStatus, string sDescription) =>
            JobHistory.Add(new JObject
            {
                ["MessageID"] = m_lNextLotRecordID++, ["KeyVal"] = oJob.Str("JobID"), ["Username"] = oSession.Username, ["Fullname"] = oSession.Username, ["Timestamp"] = DateTime.UtcNow,
                ["TransactionSessionID"] = oSession.SessionID, ["TruckNumber"] = oSession.TruckNo, ["DriverNumber"] = oSession.DriverNo, ["VIN"] = oJob.Str("VehicleVIN"),
                ["Status"] = sStatus, ["TransactionDescription"] = sDescription.Trim(), ["StatusTime"] = DateTime.UtcNow.ToString("s")
            });

        private JObject ConditionItemsReply(JObject oJob) => Reply(new { Items = ConditionItems.Where(o => o.Long("JobID") == oJob.Long("JobID") && !o.Bool("IsDeleted")) });

        /// <summary>A vehicle with a hold that is not released stays in the lot.</summary>
        private bool IsDischargeable(JObject oJob) => !Holds.Any(o => o.Long("JobID") == oJob.Long("JobID") && o.Str("Status") != "RELEASED");

        private JObject GetStorageJob(long lJobID, long lCompanyID) =>
            StorageJobs.FirstOrDefault(o => o.Long("JobID") == lJobID && o.Long("CompanyID") == lCompanyID) ?? throw new RangerError(ERROR_NOT_FOUND, "Unknown storage job " + lJobID + ".");

        private JObject GetStorageLot(long lCompanyID, long lLotID) =>
            GetCompany(lCompanyID).StorageLots.FirstOrDefault(o => o.Long("ID") == lLotID) ?? throw new RangerError(ERROR_NOT_FOUND, "Unknown storage lot " + lLotID + ".");

        private string StorageLotName(JObject oJob) => GetStorageLot(oJob.Long("CompanyID"), oJob.Long("LotID")).Str("Description");

        private JObject GetInventoryCheck(long lID, long lCompanyID) =>
            InventoryChecks.FirstOrDefault(o => o.Long("ID") == lID && o.Long("CompanyID") == lCompanyID) ?? throw new RangerError(ERROR_NOT_FOUND, "Unknown inventory check " + lID + ".");

        /// <summary>The last RowCount rows, or all ("ALL" or none).</summary>
        private static IEnumerable<JObject> Rows(IEnumerable<JObject> oRows, string sRowCount) => int.TryParse(sRowCount, out int iRows) ? oRows.TakeLast(iRows) : oRows;

        /// <summary>An empty filter matches everything.</summary>
        private static bool Matches(string sValue, string sFilter) => string.IsNullOrEmpty(sFilter) || string.Equals(sValue, sFilter, StringComparison.OrdinalIgnoreCase);
        #endregion

        #region Helpers

        /// <summary>The open session with this id, else the error that makes the app log out.</summary>
        public Session OpenSession(long lSessionID)
        {
            if (!Sessions.TryGetValue(lSessionID, out Session oSession) || !oSession.IsOpen)
                throw new RangerError(ERROR_SESSION_CLOSED, "Session " + lSessionID + " is closed or unknown.");
            return oSession;
        }

        private Company GetCompany(long lCompanyID) =>
            Seed.Companies.FirstOrDefault(o => o.ID == lCompanyID) ?? throw new RangerError(ERROR_NOT_FOUND, "Unknown company " + lCompanyID + ".");

        private IEnumerable<JObject> CompanyLots(long lCompanyID) => Seed.Lots.Where(o => o.Long("companyID") == lCompanyID);

        private JObject GetLot(long lCompanyLotID, long lCompanyID = 0) =>
            Seed.Lots.FirstOrDefault(o => o.Long("companyLotID") == lCompanyLotID && (lCompanyID == 0 || o.Long("companyID") == lCompanyID))
            ?? throw new RangerError(ERROR_NOT_FOUND, "Unknown lot " + lCompanyLotID + ".");

        private JObject GetViolation(long lViolationID, long lCompanyID = 0) =>
            Violations.FirstOrDefault(o => o.Long("violationID") == lViolationID && (lCompanyID == 0 || o.Long("companyID") == lCompanyID))
            ?? throw new RangerError(ERROR_NOT_FOUND, "Unknown violation " + lViolationID + ".");

        private IEnumerable<JObject> LotViolations(JObject oLot) =>
            Violations.Where(o => o.Long("companyLotID") == oLot.Long("companyLotID") && !o.Bool("isDeleted") && o.Str("status") != STATUS_DISALLOWED);

        private static JObject ViolationReply(JObject oViolation, string sDisplay = null) =>
            Reply(new
            {
                Context = new
                {
                    ID = oViolation.Long("violationID"), Status = oViolation.Str("status"), StatusTime = oViolation["statusTime"], TowJobID = oViolation.Long("towJobID"),
                    WarningTagRequiredFlag = oViolation.Bool("warningTagRequiredFlag"), PreapprovalRequiredFlag = oViolation.Bool("preapprovalRequiredFlag")
                },
                Display = new[] { sDisplay ?? "Violation " + oViolation.Long("violationID") + ": " + oViolation.Str("status") }
            });

        private static void CopyVehicle(JObject oFrom, JObject oTo)
        {
            foreach (string sField in VEHICLE_FIELDS.Where(o => oFrom.Str(o) != null || oTo[o] == null))
                oTo[sField] = oFrom.Str(sField) ?? "";
            oTo["vehicleDescription"] = string.Join(" ", new[] { "vehicleYear", "vehicleColor", "vehicleMake", "vehicleModel" }.Select(o => oTo.Str(o)).Where(o => !string.IsNullOrEmpty(o)));
        }

        private void AddHistory(JObject oViolation, Session oSession) =>
            ViolationHistory.Add(new JObject { ["violationID"] = oViolation["violationID"], ["status"] = oViolation["status"], ["statusTime"] = oViolation["statusTime"], ["username"] = oSession.Username });

        private static void AddFix(Session oSession, JObject oGps)
        {
            if (oGps != null && !string.IsNullOrEmpty(oGps.Str("Latitude")))
                oSession.GpsLog.Add(Stamp(oGps, "Received"));
        }

        private static void Close(Session oSession, string sReason)
        {
            oSession.ClosedTime = DateTime.UtcNow;
            oSession.ClosedReason = sReason;
        }

        private string Decrypt(string sCipherText)
        {
            try { return m_oEncryption.DecryptFromString(sCipherText); }
            catch (Exception) { return null; }
        }

        private static JObject Stamp(JObject p, string sField)
        {
            JObject oRecord = (JObject)p.DeepClone();
            oRecord[sField] = DateTime.UtcNow;
            return oRecord;
        }

        private static JObject Reply(object oFields) => JObject.FromObject(oFields);
        #endregion
    }

    /// <summary>Case-insensitive reads of request payload fields (the app's field names vary in case).</summary>
    public static class PayloadExtensions
    {
        public static JToken Field(this JObject o, string sName) => o?.GetValue(sName, StringComparison.OrdinalIgnoreCase);

        public static string Str(this JObject o, string sName)
        {
            JToken oToken = o.Field(sName);
            return oToken == null || oToken.Type == JTokenType.Null ? null : (string)oToken;
        }

        public static long Long(this JObject o, string sName) => long.TryParse(o.Str(sName), out long lValue) ? lValue : 0;

        public static bool Bool(this JObject o, string sName) => bool.TryParse(o.Str(sName), out bool bValue) && bValue;

        public static JObject Obj(this JObject o, string sName) => o.Field(sName) as JObject;

        public static DateTime? Date(this JObject o, string sName)
        {
            JToken oToken = o.Field(sName);
            if (oToken != null && oToken.Type == JTokenType.Date)
                return ((DateTime)oToken).ToUniversalTime();
            return DateTime.TryParse(o.Str(sName), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal, out DateTime dValue) ? dValue : (DateTime?)null;
        }
    }
}
