/*
 * Holds a storage tow job's ID and the time of each tow stage, built empty or from a
 * GetStorageJobTowStatusResponsePayload. The parameterless constructor sets placeholder values,
 * and the payload constructor chains to it before copying fields. A null payload therefore still
 * yields a fully initialised object.
 */
using System;

using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.WebServices.LotManager.GetStorageJobTowStatus;

namespace QuameFen.Shared.Core.Models.Types
{
    /// <summary>
    /// Class for TowStatus (based on GetStorageJobTowStatusResponsePayload)
    /// </summary>
    public class TowStatus
    {
        public long JobID { get; set; }
        public DateTime AssignedTime { get; set; }
        public DateTime EnrouteTime { get; set; }
        public DateTime ArrivedTime { get; set; }
        public DateTime HookedTime { get; set; }
        public DateTime DroppedTime { get; set; }
        public DateTime ClearedTime { get; set; }

        /// <summary>
        /// Creates a new <see cref="TowStatus"/>
        /// </summary>
        public TowStatus()
        {
            // A JobID of -1 marks an instance that no payload has filled.
            JobID = -1;
            // DateTime.MinValue is the unset value for every stage time until a payload supplies
            // one.
            AssignedTime = DateTime.MinValue;
            EnrouteTime = DateTime.MinValue;
            ArrivedTime = DateTime.MinValue;
            HookedTime = DateTime.MinValue;
            DroppedTime = DateTime.MinValue;
            ClearedTime = DateTime.MinValue;
        }

        /// <summary>
        /// Creates a new <see cref="TowStatus"/>
        /// </summary>
        /// <param name="oTowStatusResponsePayload"></param>
        public TowStatus(GetStorageJobTowStatusResponsePayload oTowStatusResponsePayload) : this()
        {
            // With a null payload, the defaults from this() stay in place and nothing throws.
            if (oTowStatusResponsePayload != null)
            {
                // Fields are copied one to one, so the payload's values replace the defaults as
                // they stand.
                JobID = oTowStatusResponsePayload.JobID;
                AssignedTime = oTowStatusResponsePayload.AssignedTime;
                EnrouteTime = oTowStatusResponsePayload.EnrouteTime;
                ArrivedTime = oTowStatusResponsePayload.ArrivedTime;
                HookedTime = oTowStatusResponsePayload.HookedTime;
                DroppedTime = oTowStatusResponsePayload.DroppedTime;
                ClearedTime = oTowStatusResponsePayload.ClearedTime;
            }
        }

        #region BASE CLASS OVERRIDES

        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }

        #endregion BASE CLASS OVERRIDES
    }
}
