/*
 * Builds and parses the file names used for stored files. It extends the folder-name base class
 * with a file type, a date, a sequence, an abbreviation and a driver id. Building runs from a
 * constructor through Validate to generateFilename: the type picks a short token and an extension,
 * and each id that applies becomes a one-letter prefixed field joined by underscores, ending with
 * the company field. Parsing runs from the string constructor into parseFilename, which splits off
 * any path and the extension, maps the first token back to a type (some legacy spellings included)
 * and reads the remaining fields by their leading letter. Both paths leave their results in
 * protected fields shared with the base class, and the valid flag records whether the build or
 * parse succeeded.
 */
using System;
using System.Collections.Generic;
using System.Text;

using QuameFen.Shared.CloudStorage.Common.Utilities;
using QuameFen.Shared.CloudStorage.Common.Diagnostics;

namespace QuameFen.Shared.CloudStorage.Common.FileSystem
{
    /// <summary>
    /// The folder part of the name comes from GetFolderType, which derives it from the file type
    /// passed to the build constructors or found by parsing.
    /// </summary>
    [Serializable]
    public class CloudFileName : CloudFolderName
    {
        /// <summary>
        /// Unknown marks an unset or unrecognised type and is the initial value of m_eFiletype.
        /// Value 0 has no named member.
        /// </summary>
        public enum CloudFileNameTypeEnum
        {
            Unknown = -1,
            Invoice = 1,
            Photo = 2,
            Video = 3,
            SignatureConsent = 4,
            SignaturePerformed = 5,
            SignatureComplete = 6,
            JobDoc = 7,
            SessionDoc = 8,
            CompanyDoc = 9,
            SignatureProblems = 10,
            SignatureCreditCardAuthorization = 11,
            SignatureCreditCardCapture = 12,
            SignatureCreditCardSale = 13,
            SignatureLotDischarge = 14,
            PhotoBillOfLading = 15,
            PhotoViolation = 16,            
            SignatureViolationApproved = 17,
            PhotoDriver = 18,
        }
        public enum ThumbnailSize
        {
            Small = 0,
            Medium = 1,
            Large = 2,
            ExtraLarge = 3,
            ExtraLarge2 = 4,
        }

        /// <summary>
        /// These are the type tokens written as the first field of a generated name.
        /// generateFilename never writes the _LEGACY spellings; parseFilename also accepts the
        /// legacy photo and signature ones.
        /// </summary>
        public const string FILE_NAME_INVOICE = "Invoice";
        public const string FILE_NAME_PHOTO = "Photo";
        public const string FILE_NAME_JOB_PHOTO_LEGACY = "JobPhoto";
        public const string FILE_NAME_VIDEO = "Video";
        public const string FILE_NAME_JOB_VIDEO_LEGACY = "JobVideo";
        public const string FILE_NAME_SIGNATURE_CONSENT = "SigCons";
        public const string FILE_NAME_SIGNATURE_CONSENT_LEGACY = "SignatureConsent";
        public const string FILE_NAME_SIGNATURE_PERFORMED = "SigPerf";
        public const string FILE_NAME_SIGNATURE_PERFORMED_LEGACY = "SignaturePerformed";
        public const string FILE_NAME_SIGNATURE_COMPLETE = "SigComp";
        public const string FILE_NAME_SIGNATURE_COMPLETE_LEGACY = "SignatureComplete";
        public const string FILE_NAME_JOB_DOC = "JobDoc";
        public const string FILE_NAME_SESSION_DOC = "SessionDoc";
        public const string FILE_NAME_COMPANY_DOC = "CompanyDoc";
        public const string FILE_NAME_SIGNATURE_PROBLEMS = "SigProb";
        public const string FILE_NAME_SIGNATURE_CREDIT_CARD_AUTHORIZATION = "SigCCAuth";
        public const string FILE_NAME_SIGNATURE_CREDIT_CARD_CAPTURE = "SigCCCapt";
        public const string FILE_NAME_SIGNATURE_CREDIT_CARD_SALE = "SigCCSale";
        public const string FILE_NAME_SIGNATURE_LOT_DISCHARGE = "SigLotDischarge";
        public const string FILE_NAME_PHOTO_BILL_OF_LADING = "PhoBillOfLading";
        public const string FILE_NAME_PHOTO_VIOLATION = "PhoViolation";
        public const string FILE_NAME_SIGNATURE_VIOLATION_APPROVED = "SigViolation";
        public const string FILE_NAME_PHOTO_DRIVER = "PhoDriver";
        
        /// <summary>
        /// These one-letter prefixes tag each field after the type token, so parseFilename can read
        /// the fields in any order by their first character. They must stay distinct single
        /// letters, because parsing looks only at the first character and treats the rest as the
        /// value.
        /// </summary>
        public const string FILE_NAME_PREFIX_COMPANY = "C";
        public const string FILE_NAME_PREFIX_SESSION = "S";
        public const string FILE_NAME_PREFIX_JOB = "J";
        public const string FILE_NAME_PREFIX_DATE = "D";
        public const string FILE_NAME_PREFIX_MASTER = "M";
        public const string FILE_NAME_PREFIX_SEQUENCE = "Q";
        public const string FILE_NAME_PREFIX_ABBREVIATION = "A";
        public const string FILE_NAME_PREFIX_VIOLATION = "V";
        public const string FILE_NAME_PREFIX_TEMPORARY = "T";
        public const string FILE_NAME_PREFIX_DRIVER_ID = "R";

        /// <summary>
        /// This separates the fields. Because parsing splits on it, a value that contains '_' would
        /// be read back as two fields.
        /// </summary>
        public const string FILE_DELIMITER = "_";
        /// <summary>
        /// The setter only assigns the stored type; it does not rebuild FileName or recheck
        /// validity.
        /// </summary>
        public CloudFileNameTypeEnum FileType { get { return m_eFiletype; } set { this.m_eFiletype = value; } }
        protected CloudFileNameTypeEnum m_eFiletype = CloudFileNameTypeEnum.Unknown;

        /// <summary>
        /// This backs the date that parsing fills from the D field; setting it afterwards leaves
        /// FileName as it was built.
        /// </summary>
        public DateTime CreateDate { get { return m_dDate; } set { this.m_dDate = value; } }
        protected DateTime m_dDate;

        /// <summary>
        /// Setting this replaces the built or parsed name directly, without validation or
        /// rebuilding.
        /// </summary>
        public string FileName { get { return m_sFilename; } set { this.m_sFilename = value; } }
        protected string m_sFilename = "";

        /// <summary>
        /// Sequence and Abbreviation are written as Q and A fields when they are non-empty;
        /// changing them through the setters leaves FileName as built.
        /// </summary>
        public string Sequence { get { return m_sSequence; } set { this.m_sSequence = value; } }
        protected string m_sSequence = "";

        public string Abbreviation { get { return m_sAbbreviation; } set { this.m_sAbbreviation = value; } }
        protected string m_sAbbreviation = "";


        /// <summary>
        /// Only the photo types use this in generateFilename, and it is appended as given, so it
        /// needs its leading dot, e.g. ".png". An empty or whitespace value falls back to ".jpg".
        /// </summary>
        public string FileExtension { get; set; }

        /// <summary>
        /// Every field keeps its initializer, so the type stays Unknown until something sets it.
        /// </summary>
        protected CloudFileName()
            : base()
        {
        }

        /// <summary>
        /// Builds the name from its parts, and the base receives the folder type derived from
        /// eFiletype. The driver id and the extension start empty here. The longer overloads chain
        /// to this one and then set those values and rebuild, because the name produced here lacks
        /// them.
        /// </summary>
        public CloudFileName(CloudFileNameTypeEnum eFiletype, string sCompanyId, string sSessionId, string sMasterJobId, string sJobId, DateTime dDate, string sSequence, string sAbbreviation, string sViolationId, string sTemporaryId) :
            base(GetFolderType(eFiletype), sCompanyId, sSessionId, sMasterJobId, sJobId, sViolationId, sTemporaryId)
        {
            Logger.Trace("[CloudFileName:CloudFileName] eFiletype=" + eFiletype);

            this.m_eFiletype = eFiletype;
            this.m_dDate = dDate;
            this.m_sSequence = sSequence;
            this.m_sAbbreviation = sAbbreviation;
            this.m_sViolationId = sViolationId;
            this.m_sTemporaryId = sTemporaryId;
            this.m_sDriverId = string.Empty;
            // FileExtension is reset here, which is why the extension overload must set it only
            // after this constructor has run.
            this.FileExtension = string.Empty;

            // A name is generated only when validation passes; otherwise m_sFilename keeps its
            // empty initial value.
            this.m_bValid = Validate();
            if (m_bValid)
            {
                this.m_sFilename = generateFilename(eFiletype, sCompanyId, sSessionId, sMasterJobId, sJobId, dDate, sSequence, sAbbreviation, sViolationId, sTemporaryId, m_sDriverId);
                if (m_sFilename.Length > 0)
                {
                    m_bValid = true;
                }
            }
        }

        /// <summary>
        /// Chains to the ten-argument constructor, then stores the driver id and validates and
        /// generates again so that the R field appears in the name. For example, driver "55" adds
        /// "R55_" just before the company field.
        /// </summary>
        public CloudFileName(CloudFileNameTypeEnum eFiletype, string sCompanyId, string sSessionId, string sMasterJobId, string sJobId, DateTime dDate, string sSequence, string sAbbreviation, string sViolationId, string sTemporaryId, string sDriverId) :
            this(eFiletype, sCompanyId, sSessionId, sMasterJobId, sJobId, dDate, sSequence, sAbbreviation, sViolationId, sTemporaryId)
        {
            m_sDriverId = sDriverId;
            m_bValid = Validate();
            if (m_bValid)
            {
                this.m_sFilename = generateFilename(eFiletype, sCompanyId, sSessionId, sMasterJobId, sJobId, dDate, sSequence, sAbbreviation, sViolationId, sTemporaryId, sDriverId);
                if (m_sFilename.Length > 0)
                {
                    m_bValid = true;
                }
            }
        }

        /// <summary>
        /// Chains to the driver overload, then sets FileExtension and rebuilds once more. The
        /// extension changes the result only for the photo types.
        /// </summary>
        public CloudFileName(CloudFileNameTypeEnum eFiletype, string sCompanyId, string sSessionId, string sMasterJobId, string sJobId, DateTime dDate, string sSequence, string sAbbreviation, string sViolationId, string sTemporaryId, string sDriverId, string sFileExtension) :
            this(eFiletype, sCompanyId, sSessionId, sMasterJobId, sJobId, dDate, sSequence, sAbbreviation, sViolationId, sTemporaryId, sDriverId)
        {
            this.FileExtension = sFileExtension;
            this.m_bValid = Validate();
            if (m_bValid)
            {
                this.m_sFilename = generateFilename(eFiletype, sCompanyId, sSessionId, sMasterJobId, sJobId, dDate, sSequence, sAbbreviation, sViolationId, sTemporaryId, sDriverId);
                if (m_sFilename.Length > 0)
                {
                    m_bValid = true;
                }
            }
        }

        /// <summary>
        /// Parses an existing name, which may include a path. The valid flag holds parseFilename's
        /// result, so a name missing its type, company or date field gives an invalid instance
        /// whose fields may be partly filled.
        /// </summary>
        public CloudFileName(string sFilename) :
            base(sFilename)
        {
            this.m_bValid = parseFilename(sFilename);
        }

        /// <summary>
        /// Maps each file type to the folder kind it is stored under, and several file types share
        /// a folder. Photo, Video and PhotoBillOfLading all go to Photo, and the eight signature
        /// types other than SignatureViolationApproved go to Signature. Unknown, or any value not
        /// listed, maps to the Unknown folder.
        /// </summary>
        protected static CloudFolderNameTypeEnum GetFolderType(CloudFileNameTypeEnum eFileType)
        {
            CloudFolderNameTypeEnum eFolderType = CloudFolderNameTypeEnum.Unknown;

            switch (eFileType)
            {
                case CloudFileNameTypeEnum.Invoice:
                    eFolderType = CloudFolderNameTypeEnum.Invoice;
                    break;
                case CloudFileNameTypeEnum.Photo:
                case CloudFileName.CloudFileNameTypeEnum.Video:
                case CloudFileNameTypeEnum.PhotoBillOfLading:
                    eFolderType = CloudFolderNameTypeEnum.Photo;
                    break;
                case CloudFileNameTypeEnum.SignatureConsent:
                case CloudFileNameTypeEnum.SignaturePerformed:
                case CloudFileNameTypeEnum.SignatureComplete:
                case CloudFileNameTypeEnum.SignatureProblems:
                case CloudFileNameTypeEnum.SignatureCreditCardAuthorization:
                case CloudFileNameTypeEnum.SignatureCreditCardCapture:
                case CloudFileNameTypeEnum.SignatureCreditCardSale:
                case CloudFileNameTypeEnum.SignatureLotDischarge:
                    eFolderType = CloudFolderNameTypeEnum.Signature;
                    break;
                case CloudFileNameTypeEnum.JobDoc: eFolderType = CloudFolderNameTypeEnum.JobDocs; break;
                case CloudFileNameTypeEnum.SessionDoc: eFolderType = CloudFolderNameTypeEnum.SessionDocs; break;
                case CloudFileNameTypeEnum.CompanyDoc: eFolderType = CloudFolderNameTypeEnum.CompanyDocs; break;
                case CloudFileNameTypeEnum.PhotoViolation: eFolderType = CloudFolderNameTypeEnum.ViolationPhotos; break;
                case CloudFileNameTypeEnum.SignatureViolationApproved:
                    eFolderType = CloudFolderNameTypeEnum.ViolationSignature;
                    break;
                case CloudFileNameTypeEnum.PhotoDriver:
                    eFolderType = CloudFolderNameTypeEnum.DriverPhoto; break;
            }

            return eFolderType;
        }

        /// <summary>
        /// Checks the base folder fields first, then requires a known file type. The result is
        /// logged and returned, and the constructors store it in m_bValid.
        /// </summary>
        protected bool Validate()
        {
            bool bValid = false;

            if (base.Validate())
            {
                if (this.m_dDate != null)
                {
                    if (isValidFiletype(m_eFiletype))
                    {
                        bValid = true;
                    }
                }
            }

            Logger.Trace("[CloudFileName:Validate] bValid=" + bValid);
            return bValid;
        }

        /// <summary>
        /// Only Unknown is rejected; any other value, including a number with no named member,
        /// counts as valid.
        /// </summary>
        public static bool isValidFiletype(CloudFileNameTypeEnum eFiletype)
        {
            bool bValid = false;

            Logger.Trace("[CloudFilename:isValidFiletype] eFiletype=" + eFiletype);
            if (eFiletype != CloudFileNameTypeEnum.Unknown)
            {
                bValid = true;
            }

            Logger.Trace("[CloudFilename:isValidFiletype] bValid=" + bValid);
            return bValid;
        }

        /// <summary>
        /// Returns true for a known type that is one of the ten listed. The list is tested only
        /// after isValidFiletype, so Unknown always gives false.
        /// </summary>
        public static bool isValidSignatureFiletype(CloudFileNameTypeEnum eFileType)
        {
            bool bValid = false;

            if (isValidFiletype(eFileType))
            {
                if (eFileType == CloudFileNameTypeEnum.SignatureConsent ||
                    eFileType == CloudFileNameTypeEnum.SignaturePerformed ||
                    eFileType == CloudFileNameTypeEnum.SignatureComplete ||
                    eFileType == CloudFileNameTypeEnum.SignatureProblems ||
                    eFileType == CloudFileNameTypeEnum.SignatureCreditCardAuthorization ||
                    eFileType == CloudFileNameTypeEnum.SignatureCreditCardCapture ||
                    eFileType == CloudFileNameTypeEnum.SignatureCreditCardSale ||
                    eFileType == CloudFileNameTypeEnum.SignatureLotDischarge ||
                    eFileType == CloudFileNameTypeEnum.SignatureViolationApproved ||
                    eFileType == CloudFileNameTypeEnum.PhotoDriver)
                {
                    bValid = true;
                }
            }

            Logger.Trace("[CloudFilename:isValidSignatureFiletype] bValid=" + bValid);
            return bValid;
        }

        /// <summary>
        /// Assembles the name in a fixed order: the type token, then the optional A, Q, D (always
        /// present), M, J, S, V, T and R fields, each followed by the delimiter, then the company
        /// field and the extension. For example, Photo with sequence "3", job "77", company "12"
        /// and no other ids gives "Photo_Q3_D&lt;date&gt;_J77_C12.jpg", where &lt;date&gt; is
        /// whatever Utils.dateToString returns. When isValid() is false nothing is appended and the
        /// empty string is returned, which is what the constructors' length check sees.
        /// </summary>
        protected string generateFilename(CloudFileNameTypeEnum eFileType, string sCompanyId, string sSessionId, string sMasterJobId, string sJobId, DateTime dDate, string sSequence, string sAbbreviation, string sViolationId, string sTemporaryId, string sDriverId)
        {
            StringBuilder sbFileName = new StringBuilder();

            if (isValid())
            {
                // filetype
                string sType = "";
                // Every named type except Unknown has a token here; a value that matches no case
                // leaves sType empty.
                switch (eFileType)
                {
                    case CloudFileNameTypeEnum.Invoice:
                        sType = FILE_NAME_INVOICE;
                        break;
                    case CloudFileNameTypeEnum.Photo:
                        sType = FILE_NAME_PHOTO;
                        break;
                    case CloudFileNameTypeEnum.Video:
                        sType = FILE_NAME_VIDEO;
                        break;
                    case CloudFileNameTypeEnum.SignatureConsent:
                        sType = FILE_NAME_SIGNATURE_CONSENT;
                        break;
                    case CloudFileNameTypeEnum.SignaturePerformed:
                        sType = FILE_NAME_SIGNATURE_PERFORMED;
                        break;
                    case CloudFileNameTypeEnum.SignatureComplete:
                        sType = FILE_NAME_SIGNATURE_COMPLETE;
                        break;
                    case CloudFileNameTypeEnum.JobDoc:
                        sType = FILE_NAME_JOB_DOC;
                        break;
                    case CloudFileNameTypeEnum.SessionDoc:
                        sType = FILE_NAME_SESSION_DOC;
                        break;
                    case CloudFileNameTypeEnum.CompanyDoc:
                        sType = FILE_NAME_COMPANY_DOC;
                        break;
                    case CloudFileNameTypeEnum.SignatureProblems:
                        sType = FILE_NAME_SIGNATURE_PROBLEMS;
                        break;
                    case CloudFileNameTypeEnum.SignatureCreditCardAuthorization:
                        sType = FILE_NAME_SIGNATURE_CREDIT_CARD_AUTHORIZATION;
                        break;
                    case CloudFileNameTypeEnum.SignatureCreditCardCapture:
                        sType = FILE_NAME_SIGNATURE_CREDIT_CARD_CAPTURE;
                        break;
                    case CloudFileNameTypeEnum.SignatureCreditCardSale:
                        sType = FILE_NAME_SIGNATURE_CREDIT_CARD_SALE;
                        break;
                    case CloudFileNameTypeEnum.SignatureLotDischarge:
                        sType = FILE_NAME_SIGNATURE_LOT_DISCHARGE;
                        break;
                    case CloudFileNameTypeEnum.PhotoBillOfLading:
                        sType = FILE_NAME_PHOTO_BILL_OF_LADING;
                        break;
                    case CloudFileNameTypeEnum.PhotoViolation:
                        sType = FILE_NAME_PHOTO_VIOLATION;
                        break;
                    case CloudFileNameTypeEnum.SignatureViolationApproved:
                        sType = FILE_NAME_SIGNATURE_VIOLATION_APPROVED;
                        break;
                    case CloudFileNameTypeEnum.PhotoDriver:
                        sType = FILE_NAME_PHOTO_DRIVER;
                        break;
                }
                // The type token must come first, because parseFilename reads the type only from
                // the first field.
                sbFileName.Append(sType).Append(FILE_DELIMITER);

                // optional abbreviation
                if (sAbbreviation != null && sAbbreviation.Length > 0)
                {
                    sbFileName.Append(FILE_NAME_PREFIX_ABBREVIATION).Append(sAbbreviation).Append(FILE_DELIMITER);
                }

                // optional sequence
                if (sSequence != null && sSequence.Length > 0)
                {
                    sbFileName.Append(FILE_NAME_PREFIX_SEQUENCE).Append(sSequence).Append(FILE_DELIMITER);
                }
                
                // Date
                string sDate = Utils.dateToString(dDate, true);
                // The date field is written unconditionally, and parseFilename relies on it: a
                // name without a D field fails to parse.
                sbFileName.Append(FILE_NAME_PREFIX_DATE).Append(sDate).Append(FILE_DELIMITER);

                // optional master job id
                if (sMasterJobId != null && sMasterJobId.Length > 0 &&
                    eFileType != CloudFileNameTypeEnum.CompanyDoc &&
                    eFileType != CloudFileNameTypeEnum.SessionDoc)
                {
                    // Company and session documents never carry master or job ids, even when those
                    // ids are given.
                    sbFileName.Append(FILE_NAME_PREFIX_MASTER).Append(sMasterJobId).Append(FILE_DELIMITER);
                }

                // Job Id
                if (sJobId != null && sJobId.Length > 0 &&
                    eFileType != CloudFileNameTypeEnum.CompanyDoc &&
                    eFileType != CloudFileNameTypeEnum.SessionDoc)
                {
                    sbFileName.Append(FILE_NAME_PREFIX_JOB).Append(sJobId).Append(FILE_DELIMITER);
                }

                // optional sessions id
                if (sSessionId != null && sSessionId.Length > 0 &&
                    eFileType != CloudFileNameTypeEnum.CompanyDoc)
                {
                    // The session id is dropped only for company documents, so session documents
                    // keep their S field.
                    sbFileName.Append(FILE_NAME_PREFIX_SESSION).Append(sSessionId).Append(FILE_DELIMITER);
                }

                // optional violation id
                if (!string.IsNullOrWhiteSpace(sViolationId))
                {
                    // The V field is written only for the two violation types; for every other
                    // type a supplied violation id is left out of the name.
                    if (eFileType == CloudFileNameTypeEnum.PhotoViolation || eFileType == CloudFileNameTypeEnum.SignatureViolationApproved)
                    {
                        sbFileName.Append(FILE_NAME_PREFIX_VIOLATION).Append(sViolationId).Append(FILE_DELIMITER);
                    }
                }

                // optional temporary id
                if (!string.IsNullOrWhiteSpace(sTemporaryId))
                {
                    // Whitespace-only temporary and driver ids are skipped here, unlike the
                    // abbreviation and the sequence, which are written whenever they are
                    // non-empty.
                    sbFileName.Append(FILE_NAME_PREFIX_TEMPORARY).Append(sTemporaryId).Append(FILE_DELIMITER);
                }

                // optional driver id
                if (!string.IsNullOrWhiteSpace(sDriverId))
                {
                    sbFileName.Append(FILE_NAME_PREFIX_DRIVER_ID).Append(sDriverId).Append(FILE_DELIMITER);
                }

                // Company Id
                sbFileName.Append(FILE_NAME_PREFIX_COMPANY).Append(sCompanyId);

                // Extension
                string sExt = ".unknown";
                // The extension is fixed per type: .pdf for invoices and the three document types,
                // .3gp for video and .png for the signature types, while the photo types use
                // FileExtension when it is set. Every named type has a case, so ".unknown" remains
                // only for unnamed values.
                switch (eFileType)
                {
                    case CloudFileNameTypeEnum.Invoice:
                    case CloudFileNameTypeEnum.JobDoc:
                    case CloudFileNameTypeEnum.SessionDoc:
                    case CloudFileNameTypeEnum.CompanyDoc:
                        sExt = ".pdf";
                        break;
                    case CloudFileNameTypeEnum.Photo:
                    case CloudFileName.CloudFileNameTypeEnum.PhotoBillOfLading:
                    case CloudFileNameTypeEnum.PhotoViolation:
                    case CloudFileName.CloudFileNameTypeEnum.PhotoDriver:
                        // A whitespace-only FileExtension falls back to .jpg; any other value is
                        // used as it is, and no dot is added.
                        if (string.IsNullOrWhiteSpace(this.FileExtension))
                        {
                            sExt = ".jpg";
                        }
                        else
                        {
                            sExt = this.FileExtension;
                            Logger.Trace("[CloudFilename:generateFilename] custom extension " + sExt);
                        }
                        break;
                    case CloudFileNameTypeEnum.Video:
                        sExt = ".3gp";
                        break;
                    case CloudFileNameTypeEnum.SignatureConsent:
                    case CloudFileNameTypeEnum.SignaturePerformed:
                    case CloudFileNameTypeEnum.SignatureComplete:
                    case CloudFileNameTypeEnum.SignatureProblems:
                    case CloudFileNameTypeEnum.SignatureCreditCardAuthorization:
                    case CloudFileNameTypeEnum.SignatureCreditCardCapture:
                    case CloudFileNameTypeEnum.SignatureCreditCardSale:
                    case CloudFileNameTypeEnum.SignatureLotDischarge:
                    case CloudFileNameTypeEnum.SignatureViolationApproved:
                        sExt = ".png";
                        break;
                }
                // Nothing separates the company id from the extension. An empty company id leaves
                // an ending like "_C.pdf", whose bare "C" parseFilename skips as too short, so
                // such a name would not parse back as valid.
                sbFileName.Append(sExt);
            }

            Logger.Trace("[CloudFilename:generateFilename] sbFileName=" + sbFileName.ToString());
            return sbFileName.ToString();
        }

        /// <summary>
        /// Fills this instance from a name string and returns true only when a type token, a
        /// company field and a date field were all found. The path is split off, the last
        /// dot-separated piece is dropped as the extension, and the rest is split on the delimiter.
        /// The first token selects the type and the other tokens are matched by prefix letter.
        /// Fields with unrecognised letters are ignored, and a repeated prefix keeps its last
        /// value.
        /// </summary>
        protected bool parseFilename(string sFilename)
        {
            bool bValidType = true;
            bool bValidCompanyId = false;
            bool bValidDate = false;


            sFilename = Utils.forceString(sFilename);
            Logger.Trace("[CloudFileName:parseFilename] sFilename=" + sFilename);

            // get the path if included
            int iSlash = sFilename.LastIndexOf("/");
            // Everything up to and including the last slash becomes the path. For example,
            // "a/b/Photo_Q3_D<date>_C12.jpg" gives the path "a/b/" and the name
            // "Photo_Q3_D<date>_C12.jpg".
            if (iSlash >= 0)
            {
                m_sPath = sFilename.Substring(0, (iSlash + 1));
                m_sFilename = sFilename.Substring(iSlash + 1);
            }
            else
            {
                m_sPath = "";
                m_sFilename = sFilename;
            }
            Logger.Trace("[CloudFileName:parseFilename] m_sFilename=" + m_sFilename);
            Logger.Trace("[CloudFileName:parseFilename] Initial m_sPath=" + m_sPath);


            // get rid of the extension
            string[] sFileParts = Utils.forceString(m_sFilename).Split(".".ToCharArray());
            // Only the last dot-separated piece is dropped; Math.Max keeps the single piece when
            // there is no dot, so a name without an extension is kept whole. For example,
            // "Photo_Q3_C12.jpg" splits into "Photo_Q3_C12" and "jpg" and keeps the first, and
            // dots inside earlier fields survive the rejoin.
            string sTmpFilename = string.Join(".", sFileParts, 0, Math.Max(1, sFileParts.Length - 1));

            string[] sParts = Utils.forceString(sTmpFilename).Split(FILE_DELIMITER.ToCharArray());
            List<string> sFileNameParts = new List<string>();

            sFileNameParts = Utils.PopulateList(sFileNameParts, sParts, -1);

            // The type is matched on the start of the first token, so characters after the token
            // are tolerated, and the first check that matches wins. Legacy spellings are accepted
            // for Photo, SignatureConsent, SignaturePerformed and SignatureComplete. A new token
            // that begins with an existing one, such as one starting with "Photo", must be tested
            // before that one or it will be taken for that type.
            string sFoldername = Utils.forceString(sFileNameParts[0]);
            if (sFoldername.StartsWith(FILE_NAME_INVOICE))
            {
                m_eFiletype = CloudFileNameTypeEnum.Invoice;
            }
            else if (sFoldername.StartsWith(FILE_NAME_PHOTO) || sFoldername.StartsWith(FILE_NAME_JOB_PHOTO_LEGACY))
            {
                m_eFiletype = CloudFileNameTypeEnum.Photo;
            }
            else if (sFoldername.StartsWith(FILE_NAME_VIDEO))
            {
                m_eFiletype = CloudFileNameTypeEnum.Video;
            }
            else if (sFoldername.StartsWith(FILE_NAME_SIGNATURE_CONSENT) || sFoldername.StartsWith(FILE_NAME_SIGNATURE_CONSENT_LEGACY))
            {
                m_eFiletype = CloudFileNameTypeEnum.SignatureConsent;
            }
            else if (sFoldername.StartsWith(FILE_NAME_SIGNATURE_PERFORMED) || sFoldername.StartsWith(FILE_NAME_SIGNATURE_PERFORMED_LEGACY))
            {
                m_eFiletype = CloudFileNameTypeEnum.SignaturePerformed;
            }
            else if (sFoldername.StartsWith(FILE_NAME_SIGNATURE_COMPLETE) || sFoldername.StartsWith(FILE_NAME_SIGNATURE_COMPLETE_LEGACY))
            {
                m_eFiletype = CloudFileNameTypeEnum.SignatureComplete;
            }
            else if (sFoldername.StartsWith(FILE_NAME_JOB_DOC))
            {
                m_eFiletype = CloudFileNameTypeEnum.JobDoc;
            }
            else if (sFoldername.StartsWith(FILE_NAME_SESSION_DOC))
            {
                m_eFiletype = CloudFileNameTypeEnum.SessionDoc;
            }
            else if (sFoldername.StartsWith(FILE_NAME_COMPANY_DOC))
            {
                m_eFiletype = CloudFileNameTypeEnum.CompanyDoc;
            }
            else if (sFoldername.StartsWith(FILE_NAME_SIGNATURE_PROBLEMS))
            {
                m_eFiletype = CloudFileNameTypeEnum.SignatureProblems;
            }
            else if (sFoldername.StartsWith(FILE_NAME_SIGNATURE_CREDIT_CARD_AUTHORIZATION))
            {
                m_eFiletype = CloudFileNameTypeEnum.SignatureCreditCardAuthorization;
            }
            else if (sFoldername.StartsWith(FILE_NAME_SIGNATURE_CREDIT_CARD_CAPTURE))
            {
                m_eFiletype = CloudFileNameTypeEnum.SignatureCreditCardCapture;
            }
            else if (sFoldername.StartsWith(FILE_NAME_SIGNATURE_CREDIT_CARD_SALE))
            {
                m_eFiletype = CloudFileNameTypeEnum.SignatureCreditCardSale;
            }
            else if (sFoldername.StartsWith(FILE_NAME_SIGNATURE_LOT_DISCHARGE))
            {
                m_eFiletype = CloudFileNameTypeEnum.SignatureLotDischarge;
            }
            else if (sFoldername.StartsWith(FILE_NAME_PHOTO_BILL_OF_LADING))
            {
                m_eFiletype = CloudFileNameTypeEnum.PhotoBillOfLading;
            }
            else if (sFoldername.StartsWith(FILE_NAME_PHOTO_VIOLATION))
            {
                m_eFiletype = CloudFileNameTypeEnum.PhotoViolation;
            }
            else if (sFoldername.StartsWith(FILE_NAME_SIGNATURE_VIOLATION_APPROVED))
            {
                m_eFiletype = CloudFileNameTypeEnum.SignatureViolationApproved;
            }
            else if (sFoldername.StartsWith(FILE_NAME_PHOTO_DRIVER))
            {
                m_eFiletype = CloudFileNameTypeEnum.PhotoDriver;
            }
            else
            {
                // With no match, m_eFiletype keeps whatever value it already had and the parse is
                // marked as failed.
                bValidType = false;
            }

            // The folder type is rederived from the parsed file type, so when the type was not
            // recognised and is still Unknown, the folder is Unknown too.
            m_eFolderType = CloudFileName.GetFolderType(m_eFiletype);


            Logger.Trace("[CloudFileName:parseFilename] bValidType=" + bValidType);

            // The loop starts at 1 because index 0 was the type token. Each field's first
            // character selects the target and the rest is the value; for example, "J77" sets the
            // job id to "77".
            for (int iField = 1; iField < sFileNameParts.Count; iField++)
            {
                Logger.Trace("[CloudFileName:parseFilename] iField=" + iField);

                string sField = Utils.forceString(sFileNameParts[iField]);
                Logger.Trace("[CloudFileName:parseFilename] sField=" + sField);

                if (sField.Length >= 2)     // avoid array index out of bounds if last part is an extension
                {
                    string sFieldValue = sField.Substring(1);
                    Logger.Trace("[CloudFileName:parseFilename] sFieldValue=" + sFieldValue);

                    if (sField.StartsWith(FILE_NAME_PREFIX_COMPANY))
                    {
                        m_sCompanyId = sFieldValue;
                        bValidCompanyId = true;
                    }
                    else if (sField.StartsWith(FILE_NAME_PREFIX_SESSION))
                    {
                        m_sSessionId = sFieldValue;
                    }
                    else if (sField.StartsWith(FILE_NAME_PREFIX_JOB))
                    {
                        m_sJobId = sFieldValue;
                    }
                    else if (sField.StartsWith(FILE_NAME_PREFIX_DATE))
                    {
                        // Any D field of two or more characters marks the date as found, whatever
                        // stringToDate makes of it.
                        m_dDate = Utils.stringToDate(sFieldValue, true);
                        bValidDate = true;
                    }
                    else if (sField.StartsWith(FILE_NAME_PREFIX_MASTER))
                    {
                        m_sMasterJobId = sFieldValue;
                    }
                    else if (sField.StartsWith(FILE_NAME_PREFIX_SEQUENCE))
                    {
                        m_sSequence = sFieldValue;
                    }
                    else if (sField.StartsWith(FILE_NAME_PREFIX_ABBREVIATION))
                    {
                        m_sAbbreviation = sFieldValue;
                    }
                    else if (sField.StartsWith(FILE_NAME_PREFIX_VIOLATION))
                    {
                        m_sViolationId = sFieldValue;
                        Logger.Trace("[CloudFileName:parseFilename] m_sViolationID=" + m_sViolationId);
                    }
                    else if (sField.StartsWith(FILE_NAME_PREFIX_TEMPORARY))
                    {
                        m_sTemporaryId = sFieldValue;
                        Logger.Trace("[CloudFileName:parseFilename] m_sTemporaryId=" + m_sTemporaryId);
                    }
                    else if (sField.StartsWith(FILE_NAME_PREFIX_DRIVER_ID))
                    {
                        m_sDriverId = sFieldValue;
                        Logger.Trace("[CloudFileName:parseFilename] m_sDriverId=" + m_sDriverId);
                    }
                }
            }
            
            // When the name carried no path, the path comes from generateQualifiedFoldername(). It
            // is called after the loop, so the ids and folder type parsed above are already set
            // when it runs.
            if (m_sPath.Length == 0)
            {
                m_sPath = generateQualifiedFoldername();
            }
            Logger.Trace("[CloudFileName:parseFilename] Final m_sPath=" + m_sPath);

            // Session, job, sequence and the other fields are optional; only the type, the company
            // and the date decide success.
            bool bSuccess = bValidType && bValidCompanyId && bValidDate;
            Logger.Trace("[CloudFileName:parseFilename] bSuccess=" + bSuccess);
            
            return bSuccess;
        }

        /// <summary>
        /// Returns true for any non-empty temporary id, including a whitespace-only one, which
        /// generateFilename would not have written as a T field.
        /// </summary>
        public bool isTemporaryFilename()
        {
            bool bTemporary = false;

            if (m_sTemporaryId != null && m_sTemporaryId.Length > 0)
            {
                bTemporary = true;
            }

            return bTemporary;
        }

        /// <summary>
        /// Invoices and the three document types are the only types reported as not being uploads;
        /// every other value, Unknown included, counts as an upload.
        /// </summary>
        protected bool isUpload()
        {
            bool bUpload = false;

            switch (this.m_eFiletype)
            {
                case CloudFileNameTypeEnum.Invoice:
                case CloudFileName.CloudFileNameTypeEnum.JobDoc:
                case CloudFileName.CloudFileNameTypeEnum.SessionDoc:
                case CloudFileName.CloudFileNameTypeEnum.CompanyDoc:
                    bUpload = false;
                    break;
                default:
                    bUpload = true;
                    break;
            }
            Logger.Trace("[PIFilename:isUpload] bUpload=" + bUpload);
            return bUpload;
        }

        public CloudFileNameTypeEnum getFiletype()
        {
            return m_eFiletype;
        }

        public DateTime getDate()
        {
            return m_dDate;
        }

        public string getFilename()
        {
            return m_sFilename;
        }

        /// <summary>
        /// The two parts are joined with no separator, so any slash between the folder and the name
        /// has to come from getRemotePath().
        /// </summary>
        public string getRemoteAbsolutePath()
        {
            return getRemotePath() + getFilename();
        }

        /// <summary>
        /// Returns true only when obj is a CloudFileName whose type, date, generated name,
        /// sequence, abbreviation, violation id, temporary id and driver id all match, and the base
        /// folder comparison agrees. FileExtension is not compared on its own; it counts only
        /// through the generated name. The sequence, abbreviation, violation id and temporary id go
        /// through string.Equals, so two nulls match.
        /// </summary>
        public override bool Same(object obj)
        {
            bool bRes = false;
            if (obj != null)
            {
                CloudFileName fileName = obj as CloudFileName;

                if (fileName != null)
                {
                    bRes = (m_eFiletype.Equals(fileName.m_eFiletype)
                            && m_dDate.Equals(fileName.m_dDate)
                            && m_sFilename.Equals(fileName.m_sFilename)
                            && string.Equals(m_sSequence, fileName.m_sSequence)
                            && string.Equals(m_sAbbreviation, fileName.m_sAbbreviation) 
                            && string.Equals(m_sViolationId, fileName.m_sViolationId) 
                            && string.Equals(m_sTemporaryId, fileName.m_sTemporaryId)
                            && m_sDriverId.Equals(fileName.m_sDriverId)
                            && base.Same((CloudFolderName)fileName));
                }
            }
            return bRes;
        }

        /// <summary>
        /// Lists this class's fields and puts the base class's string in front of them, joined by
        /// ", ".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("m_eFiletype=").Append(m_eFiletype).Append(",");
            sb.Append("m_dDate=").Append(m_dDate).Append(",");
            sb.Append("m_sFilename=").Append(m_sFilename).Append(",");
            sb.Append("m_sSequence=").Append(m_sSequence).Append(",");
            sb.Append("m_sAbbreviation=").Append(m_sAbbreviation).Append(",");
            sb.Append("m_sViolationId=").Append(m_sViolationId).Append(",");
            sb.Append("m_sTemporaryId=").Append(m_sTemporaryId).Append(",");
            sb.Append("m_sDriverId=").Append(m_sDriverId).Append(",");
            // call parent class
            string strParent = base.ToString();
            return strParent + ", " + sb.ToString();
        }

    }
}
