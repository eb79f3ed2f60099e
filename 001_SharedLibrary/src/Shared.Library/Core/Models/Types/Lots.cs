/*
 * Wraps lot data objects in a simple Lot type with an ID and a description. Lots, a List<Lot>, can
 * be built from a list of data objects and searched by ID. Both types render themselves through
 * StringUtilities or string concatenation for trace logging.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.WebServices.General.AppSessionService.GetConfiguration;

namespace QuameFen.Shared.Core.Models.Types
{
    public class Lot
    {
        public long ID { get; set; }
        public string Description { get; set; }

        public Lot()
        {
            this.ID = -1;
            this.Description = "";
        }

        /// <summary>
        /// This constructor does not chain to the default one, so a null data object leaves ID at 0
        /// and Description null rather than -1 and empty.
        /// </summary>
        public Lot(LotDataObject oLot)
        {
            if (oLot != null)
            {
                this.ID = oLot.ID;
                this.Description = oLot.Description;
            }
        }

        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }
    }

    public class Lots : List<Lot>
    {
        public Lots()
          : base()
        {
            Logger.Trace("[Lots:Lots]");
        }

        public Lots(List<LotDataObject> oLotDataObjects)
          :this()
        {
            // A null list gives an empty collection, and each entry becomes one Lot, null entries
            // included.
            if (oLotDataObjects != null)
            {
                foreach (var oLot in oLotDataObjects)
                {
                    this.Add(new Lot(oLot));
                }
            }
        }

        public Lot Match(long lLotId)
        {
            Logger.Trace("[Lots:Match]");

            // Returns the first lot whose ID matches, or null when none does; when IDs are
            // duplicated, only the earliest is ever returned.
            var oMatch = this
                    .Where(lot => lot.ID == lLotId)
                    .FirstOrDefault();

            Logger.Trace("[Lots:Match] oMatch=" + StringUtilities.ForceString(oMatch));

            return oMatch;
        }

        public override string ToString()
        {
            // Lot strings are joined with no separator after the "Lots=" prefix.
            return ("Lots=" + String.Concat(this.Select(o => o.ToString())));
        }
    }
}
