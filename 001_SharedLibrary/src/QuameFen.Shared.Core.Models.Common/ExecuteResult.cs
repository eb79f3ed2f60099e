using BririDex.Shared.Core.Models;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.Models.Common
{
    //======================================================================
    /// <summary>
    /// Model Execute Result
    /// 
    /// Contains the result from executing a model action which performs the following:
    /// 
    /// 1) Execute a web-service access request
    /// 2) Store a result in the internal database based on a model action
    /// 3) Requests a result from the internal database
    /// </summary>
    public class ExecuteResult : BaseExecuteResult
    {
        #region Constructors
        //----------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public ExecuteResult()
        {
        }
        #endregion   //Constructors

        //----------------------------------------------------------------------
        /// <summary>
        /// Set Error Details
        /// 
        ///   Sets the Execute-Result error codes
        /// </summary>
        public bool SetErrorDetails(ErrorInfo oInfo)
        {
            bool bResult = false;

            // Just copy it over
            if (oInfo != null)
            {
                ErrorCode = oInfo.Number;
                ErrorMessage = oInfo.Description;
                bResult = true;
            }
            return bResult;
        }

    }
}
