/*
 * Wraps one lot instance identifier for the inventory-check payload's Lots list. The value -1
 * marks an identifier that has not been assigned.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;


namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheck
{
    public class LotDataObject : BaseJsonObject
    {
        public LotDataObject() : base()
        {
            //
            // Initialize
            //
            ID = -1;
        }

        //
        // Properties
        //
        public long ID { get; set; }             // lotInstanceID <- unprotect(lotInstanceID)
    }
}
