using BririDex.Shared.Core.Models;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.Models.Common
{
    //======================================================================
    /// <summary>
    /// Model Execute ResultT   
    /// 
    /// Contains the result from executing a RangerModel object.
    /// </summary>
    public class ExecuteResult<T> : BaseExecuteResult<T>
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
