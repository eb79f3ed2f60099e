/*
 * Builds and parses cloud folder paths of the form "/Company{id}/Active/..." for one folder type
 * and a set of ids. The public constructors store the ids, run Validate, and build the path only
 * when validation passes. The protected string constructor goes the other way, inferring the
 * folder type from substrings of a given path. The getters, Same and ToString read the shared
 * fields, and nearly every step is traced through Logger.
 */
using System;
using System.Text;

using QuameFen.Shared.CloudStorage.Common.Diagnostics;

namespace QuameFen.Shared.CloudStorage.Common.FileSystem
{
  /// <summary>
  /// Marked serializable so instances, including the stored path and validity flag, can be
  /// serialized as a whole.
  /// </summary>
  [Serializable]
  public class CloudFolderName
  {
    /// <summary>
    /// Unknown is 0, the default value, so an instance whose type was never set fails
    /// IsValidFoldertype.
    /// </summary>
    public enum CloudFolderNameTypeEnum
    {
      Unknown = 0
      , Job
      , Invoice
      , Photo
      , Signature
      , JobDocs
      , SessionDocs
      , CompanyDocs
      , ViolationPhotos
      , ViolationSignature
      , DriverPhoto
    }

    /// <summary>
    /// These names serve both as path segments and as the substrings ParseFolderName searches for.
    /// Prefix segments are joined directly to their id with no delimiter, so "Company" plus id "7"
    /// gives "Company7".
    /// </summary>
    public const string FOLDER_NAME_COMPANY = "Company";
    public const string FOLDER_NAME_ACTIVE = "Active";
    public const string FOLDER_NAME_SESSION = "DriverSession";
    public const string FOLDER_NAME_JOB = "Job";
    public const string FOLDER_NAME_JOB_PHOTOS = "JobPhotos";
    public const string FOLDER_NAME_JOB_SIGNATURE = "Signatures";
    public const string FOLDER_NAME_JOB_INVOICE = "Invoices";
    public const string FOLDER_NAME_JOB_DOCS = "JobDocs";
    public const string FOLDER_NAME_SESSION_DOCS = "DriverSessionDocs";
    public const string FOLDER_NAME_COMPANY_DOCS = "CompanyDocs";
    public const string FOLDER_NAME_VIOLATION = "Violation";
    public const string FOLDER_NAME_VIOLATION_PHOTOS = "ViolationPhotos";
    public const string FOLDER_NAME_VIOLATION_SIGNATURE = "ViolationSignatures";
    public const string FOLDER_NAME_DRIVER = "Driver";
    public const string FOLDER_NAME_DRIVER_PHOTOS = "DriverPhotos";
    public const string FOLDER_DELIMITER = "/";
    public const string FILE_EXTENSION_DELIMITER = ".";

    /// <summary>
    /// Set from Validate by the public constructors, or from the parse result by the string
    /// constructor.
    /// </summary>
    protected bool m_bValid;
    protected CloudFolderNameTypeEnum m_eFolderType;
    protected string m_sCompanyId = "";
    protected string m_sSessionId = "";
    protected string m_sMasterJobId = "";
    protected string m_sJobId = "";
    /// <summary>
    /// Holds the generated path after a successful validation, the parsed directory after parsing,
    /// and stays empty when a public constructor fails validation.
    /// </summary>
    protected string m_sPath = "";
    protected string m_sViolationId = "";
    protected string m_sTemporaryId = "";
    protected string m_sDriverId = "";

    /// <summary>
    /// None of the setters below re-validate or regenerate the path, so a stored path or flag can
    /// drift from the ids after a set.
    /// </summary>
    public bool Valid
    {
      get { return m_bValid; }
      set { m_bValid = value; }
    }

    public CloudFolderNameTypeEnum FolderType
    {
      get { return m_eFolderType; }
      set { m_eFolderType = value; }
    }

    public string CompanyId
    {
      get { return m_sCompanyId; }
      set { m_sCompanyId = value; }
    }

    public string SessionId
    {
      get { return m_sSessionId; }
      set { m_sSessionId = value; }
    }

    public string MasterJobId
    {
      get { return m_sMasterJobId; }
      set { m_sMasterJobId = value; }
    }

    public string JobId
    {
      get { return m_sJobId; }
      set { m_sJobId = value; }
    }

    public string FilePath
    {
      get { return m_sPath; }
      set { m_sPath = value; }
    }

    public string ViolationId
    {
      get { return m_sViolationId; }
      set { m_sViolationId = value; }
    }

    public string TemporaryId
    {
      get { return m_sTemporaryId; }
      set { m_sTemporaryId = value; }
    }

    public string DriverId
    {
      get { return m_sDriverId; }
      set { m_sDriverId = value; }
    }
    
    /// <summary>
    /// Leaves the type as Unknown and all ids empty, so Validate on such an instance returns false.
    /// </summary>
    protected CloudFolderName()
    {

    }

    /// <summary>
    /// Example: Photo with company "7" and job "12" validates and gives
    /// "/Company7/Active/Job12/JobPhotos/".
    /// </summary>
    public CloudFolderName(CloudFolderNameTypeEnum eFolderType, string sCompanyId, string sSessionId, string sMasterJobId, string sJobId, string sViolationId, string sTemporaryId)
    {
      Logger.Trace("[CloudFolderName:CloudFolderName]");
      m_eFolderType = eFolderType;
      m_sCompanyId = sCompanyId;
      m_sSessionId = sSessionId;
      m_sMasterJobId = sMasterJobId;
      m_sJobId = sJobId;
      m_sViolationId = sViolationId;
      m_sTemporaryId = sTemporaryId;
      m_bValid = Validate();
      if (m_bValid)
      {
        m_sPath = generateQualifiedFoldername(); 
      }
    }

    /// <summary>
    /// The chained constructor has already validated and built the path without a driver id, so the
    /// path is regenerated here. Without that step, a DriverPhoto path would read
    /// "/Company7/Active/Driver/DriverPhotos/".
    /// </summary>
    public CloudFolderName(CloudFolderNameTypeEnum eFolderType, string sCompanyId, string sSessionId, string sMasterJobId, string sJobId, string sViolationId, string sTemporaryId, string sDriverID)
        : this(eFolderType, sCompanyId, sSessionId, sMasterJobId, sJobId, sViolationId, sTemporaryId)
    {
        m_sDriverId = sDriverID;
        m_bValid = Validate();
        if (m_bValid)
        {
            m_sPath = generateQualifiedFoldername();
        }
    }

    /// <summary>
    /// Parsing sets only the type and path, not the ids, so CompanyId stays empty. The Validate
    /// call here only traces its outcome, and m_bValid reflects the parse result alone.
    /// </summary>
    protected CloudFolderName(string sFolderName)
    {
      m_bValid = ParseFolderName(sFolderName);
      Validate();
    }

    /// <summary>
    /// Only the company id and type are checked, so Job with an empty job id still passes and
    /// builds "/Company7/Active/Job/".
    /// </summary>
    protected bool Validate()
    {
      bool bValid = false;
      if ((m_sCompanyId != null) && (m_sCompanyId.Length > 0))
      {
        if (IsValidFoldertype(m_eFolderType))
        {
          bValid = true;
        }
      }
      Logger.Trace("[CloudFolderName:Validate] bValid=" + bValid.ToString());
      return bValid;
    }

    /// <summary>
    /// Only Unknown is rejected, so any other value, including a cast integer outside the enum,
    /// counts as valid.
    /// </summary>
    public static bool IsValidFoldertype(CloudFolderNameTypeEnum eFolderType)
    {
      bool bValid = false;
      if (eFolderType != CloudFolderNameTypeEnum.Unknown)
      {
        bValid = true;
      }
      Logger.Trace("[CloudFolderName:IsValidFoldertype] bValid=" + bValid.ToString());
      return bValid;
    }

    protected bool ParseFolderName(string sFolderName)
    {
      bool bSuccess = false;

      // GetDirectoryName drops the last segment, so "/Company7/Active/Job12/JobPhotos/a.jpg" keeps
      // the "JobPhotos" directory. It returns null for null input or a root, which leaves the
      // parse unsuccessful.
      m_sPath = System.IO.Path.GetDirectoryName(sFolderName);
      if (m_sPath != null)
      {
        // Order matters because the checks use Contains: the longer names must be tested before
        // "Job", which also appears inside "JobPhotos" and "JobDocs". The first match wins.
        if (m_sPath.Contains(FOLDER_NAME_JOB_PHOTOS))
        {
          m_eFolderType = CloudFolderNameTypeEnum.Photo;
          bSuccess = true;
        }
        else if (m_sPath.Contains(FOLDER_NAME_JOB_SIGNATURE) && !m_sPath.Contains(FOLDER_NAME_VIOLATION_SIGNATURE))
        {
          // "Signatures" is also a substring of "ViolationSignatures", hence the exclusion in this
          // condition; such paths fall through to the ViolationSignature branch.
          m_eFolderType = CloudFolderNameTypeEnum.Signature;
          bSuccess = true;
        }
        else if (m_sPath.Contains(FOLDER_NAME_JOB_INVOICE))
        {
          m_eFolderType = CloudFolderNameTypeEnum.Invoice;
          bSuccess = true;
        }
        else if (m_sPath.Contains(FOLDER_NAME_JOB_DOCS))
        {
          m_eFolderType = CloudFolderNameTypeEnum.JobDocs;
          bSuccess = true;
        }
        else if (m_sPath.Contains(FOLDER_NAME_SESSION_DOCS))
        {
          m_eFolderType = CloudFolderNameTypeEnum.SessionDocs;
          bSuccess = true;
        }
        else if (m_sPath.Contains(FOLDER_NAME_COMPANY_DOCS))
        {
          m_eFolderType = CloudFolderNameTypeEnum.CompanyDocs;
          bSuccess = true;
        }
        else if (m_sPath.Contains(FOLDER_NAME_VIOLATION_PHOTOS))
        {
          m_eFolderType = CloudFolderNameTypeEnum.ViolationPhotos;
          bSuccess = true;
        }
        else if (m_sPath.Contains(FOLDER_NAME_VIOLATION_SIGNATURE))
        {
          m_eFolderType = CloudFolderNameTypeEnum.ViolationSignature;
          bSuccess = true;
        }
        else if (m_sPath.Contains(FOLDER_NAME_DRIVER_PHOTOS))
        {
            m_eFolderType = CloudFolderNameTypeEnum.DriverPhoto;
            bSuccess = true;
        }
        else if (m_sPath.Contains(FOLDER_NAME_JOB))
        {
          // Reached only when no more specific name matched, for example "/Company7/Active/Job12".
          m_eFolderType = CloudFolderNameTypeEnum.Job;
          bSuccess = true;
        }
      }
      Logger.Trace("[CloudFolderName:ParseFolderName] m_sPath=" + m_sPath);
      Logger.Trace("[CloudFolderName:ParseFolderName] m_eFolderType=" + m_eFolderType);
      Logger.Trace("[CloudFolderName:ParseFolderName] bSuccess=" + bSuccess.ToString());
      return bSuccess;
  }

    /// <summary>
    /// Every result starts with the delimiter and ends with one. Example: SessionDocs with company
    /// "7" and session "3" gives "/Company7/Active/DriverSession3/DriverSessionDocs/". MasterJobId
    /// and TemporaryId never appear in the path.
    /// </summary>
    protected string generateQualifiedFoldername()
    {
      StringBuilder oBuilder = new StringBuilder();

      oBuilder.Append(FOLDER_DELIMITER);

      oBuilder.Append(FOLDER_NAME_COMPANY).Append(m_sCompanyId).Append(FOLDER_DELIMITER);
      oBuilder.Append(FOLDER_NAME_ACTIVE).Append(FOLDER_DELIMITER);
      switch (m_eFolderType)
      {
        case CloudFolderNameTypeEnum.CompanyDocs:
          oBuilder.Append(FOLDER_NAME_COMPANY_DOCS).Append(FOLDER_DELIMITER);
          break;
        case CloudFolderNameTypeEnum.SessionDocs:
          oBuilder.Append(FOLDER_NAME_SESSION).Append(m_sSessionId).Append(FOLDER_DELIMITER);
          oBuilder.Append(FOLDER_NAME_SESSION_DOCS).Append(FOLDER_DELIMITER);
          break;
        case CloudFolderNameTypeEnum.ViolationPhotos:
          oBuilder.Append(FOLDER_NAME_VIOLATION).Append(m_sViolationId).Append(FOLDER_DELIMITER);
          oBuilder.Append(FOLDER_NAME_VIOLATION_PHOTOS).Append(FOLDER_DELIMITER);
          break;
        case CloudFolderNameTypeEnum.ViolationSignature:
          oBuilder.Append(FOLDER_NAME_VIOLATION).Append(m_sViolationId).Append(FOLDER_DELIMITER);
          oBuilder.Append(FOLDER_NAME_VIOLATION_SIGNATURE).Append(FOLDER_DELIMITER);
          break;
        case CloudFolderNameTypeEnum.DriverPhoto:
          oBuilder.Append(FOLDER_NAME_DRIVER).Append(m_sDriverId).Append(FOLDER_DELIMITER);
          oBuilder.Append(FOLDER_NAME_DRIVER_PHOTOS).Append(FOLDER_DELIMITER);
          break;
        // Handles Job, Invoice, Photo, Signature, JobDocs, and also Unknown, since the inner
        // switch has no case for it.
        default:
          oBuilder.Append(FOLDER_NAME_JOB).Append(m_sJobId).Append(FOLDER_DELIMITER);
          // Stays "UNKNOWN" only for the Unknown type. Calling getRemotePath on an unset instance
          // gives "/Company/Active/Job/UNKNOWN/".
          string sCommon = "UNKNOWN";
          switch (m_eFolderType)
          {
            case CloudFolderNameTypeEnum.Job:
              // Empty, so the plain job folder gets no extra segment: "/Company7/Active/Job12/".
              sCommon = "";
              break;
            case CloudFolderNameTypeEnum.Invoice:
              sCommon = FOLDER_NAME_JOB_INVOICE;
              break;
            case CloudFolderNameTypeEnum.Photo:
              sCommon = FOLDER_NAME_JOB_PHOTOS;
              break;
            case CloudFolderNameTypeEnum.Signature:
              sCommon = FOLDER_NAME_JOB_SIGNATURE;
              break;
            case CloudFolderNameTypeEnum.JobDocs:
              sCommon = FOLDER_NAME_JOB_DOCS;
              break;
          }
          if (sCommon.Length > 0)
          {
            oBuilder.Append(sCommon).Append(FOLDER_DELIMITER);
          }
          break;
      }

      Logger.Trace("[CloudFolderName:generateQualifiedFoldername] sbFolderName=" + oBuilder.ToString());

      return oBuilder.ToString();
    }

    /// <summary>
    /// Returns the stored flag rather than re-running Validate, so it does not see changes made
    /// through the setters.
    /// </summary>
    public bool isValid()
    {
      Logger.Trace("[CloudFolderName:isValid] m_bValid=" + m_bValid.ToString());
      return m_bValid;
    }

    public CloudFolderNameTypeEnum getFoldertype()
    {
      return m_eFolderType;
    }

    public string getCompanyId()
    {
      return m_sCompanyId;
    }

    public string getSessionId()
    {
      return m_sSessionId;
    }

    public string getJobId()
    {
      return m_sJobId;
    }

    public string getViolationId()
    {
        return m_sViolationId;
    }

    public string getTemporaryId()
    {
      return m_sTemporaryId;
    }

    public string getDriverId()
    {
        return m_sDriverId;
    }

    /// <summary>
    /// Regenerates the path on every call instead of returning m_sPath, so it reflects setter
    /// changes and builds a path even for an invalid instance.
    /// </summary>
    public string getRemotePath()
    {
      return generateQualifiedFoldername();
    }

    /// <summary>
    /// Compares validity, type, all ids and the stored path field by field. The violation and
    /// temporary ids use static string.Equals, which accepts null on either side.
    /// </summary>
    public virtual bool Same(Object obj)
    {
      bool bSame = false;
      if (obj != null)
      {
        CloudFolderName test = obj as CloudFolderName;
        if (test != null)
        {
          bSame = m_bValid.Equals(test.m_bValid)
            && m_eFolderType.Equals(test.m_eFolderType)
            && m_sCompanyId.Equals(test.m_sCompanyId)
            && m_sSessionId.Equals(test.m_sSessionId)
            && m_sJobId.Equals(test.m_sJobId)
            && m_sMasterJobId.Equals(test.m_sMasterJobId)
            && string.Equals(m_sViolationId, test.m_sViolationId)
            && string.Equals(m_sTemporaryId, test.m_sTemporaryId)
            && m_sPath.Equals(test.m_sPath)
            && m_sDriverId.Equals(test.m_sDriverId);
        }
      }
      return bSame;
    }

    /// <summary>
    /// The hash code comes from the default object implementation, so two instances that compare
    /// equal under Same still print different HashCode values.
    /// </summary>
    public override string ToString()
    {
      StringBuilder oBuilder = new StringBuilder();
      oBuilder.Append("HashCode=").Append(this.GetHashCode()).Append(",");
      oBuilder.Append("m_bValid=").Append(m_bValid).Append(",");
      oBuilder.Append("m_eFolderType=").Append(m_eFolderType).Append(",");
      oBuilder.Append("m_sCompanyId=").Append(m_sCompanyId).Append(",");
      oBuilder.Append("m_sSessionId=").Append(m_sSessionId).Append(",");
      oBuilder.Append("m_sMasterJobId=").Append(m_sMasterJobId).Append(",");
      oBuilder.Append("m_sJobId=").Append(m_sJobId).Append(",");
      oBuilder.Append("m_sViolationId=").Append(m_sViolationId).Append(",");
      oBuilder.Append("m_sDriverId=").Append(m_sDriverId).Append(",");
      oBuilder.Append("m_sPath=").Append(m_sPath);
      return base.ToString() + ", " + oBuilder.ToString();
    }

  }
}
