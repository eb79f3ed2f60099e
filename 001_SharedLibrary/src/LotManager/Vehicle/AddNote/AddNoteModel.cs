/*
 * Adds a free-text note to the current storage job and wraps the service outcome in an
 * ExecuteResult. AddNoteModel.Execute takes the job ID from the 'StorageJobID' configuration
 * entry, not from the caller, so the note goes to whichever job is stored there at the time of the
 * call. AddNoteResult holds no state: both constructors are empty and ToString reports its
 * properties.
 */
using System;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.WebServices.LotManager;
using QuameFen.Shared.Core.WebServices.LotManager.AddNote;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.AddNote
{
    public class AddNoteModel : RangerModel
    {
        public AddNoteModel()
        {
        }    

        /// <summary>
        /// Success is true only when the service returns a payload whose ErrorInfo reports success.
        /// A null response or payload sets 'Communication Failure'. Any exception is logged and
        /// swallowed, leaving Success not set to true.
        /// </summary>
        public virtual async Task<ExecuteResult> Execute(string sNoteText)
        {
            ExecuteResult oResult = new ExecuteResult();            

            try
            {
                Logger.Trace("[AddNoteModel:Execute]");

                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();

                long lSessionID = await oConfigDB.Get<long>("SessionID");
                // The job is chosen by configuration, so this method takes only the note text.
                long lJobID = await oConfigDB.Get<long>("StorageJobID");

                Logger.Trace("[NoteModel:Execute] lSessionID=" + lSessionID.ToString());
                Logger.Trace("[NoteModel:Execute] lJobID=" + lJobID.ToString());

                AddNoteRequestPayload oParamPayload = new AddNoteRequestPayload();                
                oParamPayload.SessionID = lSessionID;
                oParamPayload.JobID = lJobID;
                oParamPayload.NoteText = sNoteText;

                AddNoteService service = new AddNoteService(
                    new AddNoteRequest()
                    {
                        Payload = oParamPayload
                    });

                AddNoteResponse oServiceResponse = await service.ExecuteAsync<AddNoteResponse>();
                if (oServiceResponse != null && oServiceResponse.Payload != null && oServiceResponse.Payload.ErrorInfo != null)
                {
                    AddNoteResponsePayload oResponsePayload = oServiceResponse.Payload;
                    // Error details are copied before the success check so that a server error
                    // message reaches the caller even on failure.
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);

                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[AddNoteModel:Execute] Successful");
                        Logger.Trace("[AddNoteModel:Execute] oResponsePayload=" + oResponsePayload);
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
                Logger.Trace("[AddNoteModel:Execute] EXCEPTION E=" + E);
            }

            Logger.Trace("[AddNoteModel:Execute] oResult=" + oResult);

            return oResult;
        }
    }

    public class AddNoteResult
    {
        public AddNoteResult()
        {
        }

        /// <summary>
        /// The data object argument is ignored, so the result carries nothing from it.
        /// </summary>
        public AddNoteResult(AddNoteDataObject oNoteDataObject)
        {
        }

        public override string ToString()
        {
            return BririDex.Shared.Core.Utilities.StringUtilities.GetProperties(this);
        }
    }
}
