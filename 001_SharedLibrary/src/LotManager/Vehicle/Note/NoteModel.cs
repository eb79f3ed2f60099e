/*
 * Retrieves the notes for the current storage job and maps each NoteDataObject to a NoteResult.
 * NoteModel.Execute follows the same steps as HoldModel: it reads the session and job IDs from
 * configuration, awaits the get-note service, copies ErrorInfo onto the result and builds the list
 * only on success. NoteResult keeps Timestamp as a DateTime alongside a preformatted,
 * time-zone-adjusted string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.WebServices.LotManager;
using QuameFen.Shared.Core.WebServices.LotManager.GetNote;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Note
{
    public class NoteModel : RangerModel
    {
        public NoteModel()
        {
        }

        /// <summary>
        /// Returns Success true with a list, possibly empty, only when ErrorInfo.IsSuccess() holds.
        /// A null response or payload sets 'Communication Failure', and exceptions are logged and
        /// swallowed.
        /// </summary>
        public virtual async Task<ExecuteResult<List<NoteResult>>> Execute()
        {
            ExecuteResult<List<NoteResult>> oResult = new ExecuteResult<List<NoteResult>>();

            try
            {
                Logger.Trace("[NoteModel:ExecuteSearch]");

                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();

                long lSessionID = await oConfigDB.Get<long>("SessionID");
                // StorageJobID in configuration selects the job, so Execute takes no job
                // parameter.
                long lJobID = await oConfigDB.Get<long>("StorageJobID");                
                
                Logger.Trace("[NoteModel:ExecuteSearch] lSessionID=" + lSessionID.ToString());
                Logger.Trace("[NoteModel:ExecuteSearch] lJobID=" + lJobID.ToString());

                GetNoteRequestPayload oParamPayload = new GetNoteRequestPayload();                
                oParamPayload.SessionID = lSessionID;
                oParamPayload.JobID = lJobID;

                GetNoteService service = new GetNoteService(
                    new GetNoteRequest()
                    {
                        Payload = oParamPayload
                    });

                GetNoteResponse oServiceResponse = await service.ExecuteAsync<GetNoteResponse>();
                if (oServiceResponse != null && oServiceResponse.Payload != null && oServiceResponse.Payload.ErrorInfo != null)
                {
                    GetNoteResponsePayload oResponsePayload = oServiceResponse.Payload;
                    // Error details are copied before the success check so that a failure message
                    // still reaches the caller.
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);

                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[NoteModel:ExecuteSearch] Successful");
                        Logger.Trace("[NoteModel:ExecuteSearch] oResponsePayload=" + oResponsePayload);
                        oResult.Result = new List<NoteResult>();
                        // Each service item becomes one NoteResult, in the same order.
                        foreach (NoteDataObject oNoteDataObject in oResponsePayload.Items)
                        {
                            oResult.Result.Add(new NoteResult(oNoteDataObject));
                        }

                        oResult.Success = true;
                    }
                }
                else
                {
                    // Nothing much we can do here
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception E)
            {
                Logger.Trace("[NoteModel:ExecuteSearch] EXCEPTION E=" + E);                
            }

            Logger.Trace("[NoteModel:ExecuteSearch] oResult=" + oResult);

            return oResult;
        }
    }

    public class NoteResult
    {
        public long ID { get; set; }
        public string Type { get; set; }
        public string Text { get; set; }
        public string Username { get; set; }
        public string Fullname { get; set; }
        public DateTime Timestamp { get; set; }
        public string TimestampTzAdjusted { get; set; }
        public string Excerpt { get; set; }

        public NoteResult()
        {
            ID = -1;
            Type = "";
            Text = "";
            Username = "";
            Fullname = "";
            // DateTime.MinValue stands for no timestamp, since a DateTime cannot be null.
            Timestamp = DateTime.MinValue;
            TimestampTzAdjusted = "";
            Excerpt = "";
        }

        /// <summary>
        /// Copies the data object field for field, including Excerpt, which is taken from the
        /// service and not cut from Text.
        /// </summary>
        public NoteResult(NoteDataObject oNoteDataObject)
        {
            this.ID = oNoteDataObject.ID;
            this.Type = oNoteDataObject.Type;
            this.Text = oNoteDataObject.Text;
            this.Username = oNoteDataObject.Username;
            this.Fullname = oNoteDataObject.Fullname;
            this.Timestamp = oNoteDataObject.Timestamp;
            this.TimestampTzAdjusted = oNoteDataObject.TimestampTzAdjusted;
            this.Excerpt = oNoteDataObject.Excerpt;
        }
    
        public override string ToString()
        {
            return BririDex.Shared.Core.Utilities.StringUtilities.GetProperties(this);
        }
    }
}
