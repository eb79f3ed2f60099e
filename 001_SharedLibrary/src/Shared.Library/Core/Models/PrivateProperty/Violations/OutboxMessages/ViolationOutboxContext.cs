/*
 * Defines a context that holds a violation ID, plus six message classes. Each message class
 * derives from one violation service request payload: save status, get by ID, save, save document
 * reference, tow job status or update. None of them adds members; each has only a constructor that
 * calls the base. Each message therefore carries exactly its payload's fields while still having a
 * type distinct from that payload.
 */
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages
{
    /// <summary>
    /// Its single settable property holds the violation ID, which is 0 until assigned.
    /// </summary>
    public class ViolationOutboxContext
    {
        public long ViolationID { get; set; }
    }

    public class ViolationStatusUpdateOutboxMessage : SaveStatusRequestPayload
    {
        public ViolationStatusUpdateOutboxMessage() : base()
        { }
    }

    public class ViolationUpdatedOutboxMessage : GetViolationByIDRequestPayload
    {
        public ViolationUpdatedOutboxMessage() : base()
        { }
    }

    public class ViolationCreatedOutboxMessage : SaveRequestPayload
    {
        public ViolationCreatedOutboxMessage() : base()
        { }
    }

    public class ViolationSaveDocumentReferenceOutboxMessage : SaveDocumentReferenceRequestPayload
    {
        public ViolationSaveDocumentReferenceOutboxMessage() : base()
        { }
    }

    public class ViolationTowJobStatusUpdateOutboxMessage : HandleTowJobStatusRequestPayload
    {
        public ViolationTowJobStatusUpdateOutboxMessage() : base()
        { }
    }

    public class ViolationDetailUpdateOutboxMessage : UpdateRequestPayload
    {
        public ViolationDetailUpdateOutboxMessage() : base()
        { }
    }
}
