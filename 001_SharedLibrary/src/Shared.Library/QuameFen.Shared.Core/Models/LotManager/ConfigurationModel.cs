using System.Collections.Generic;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Types;

using TinyIoC;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// ConfigurationModel
    /// </summary>
    public class ConfigurationModel : RangerModel
    {
        protected static IDictionary<string, string> m_oLots = null;

        /// <summary>
        /// The lots of the session's configuration (saved by SessionModel from GetConfiguration), after the given leading entries (e.g. a blank selection).
        /// </summary>
        public async Task<List<Lot>> GetLots(List<Lot> oLeadingLots)
        {
            List<Lot> oResult = new List<Lot>();
            if (oLeadingLots != null)
            {
                oResult.AddRange(oLeadingLots);
            }

            Lots oLots = await GetConfigurationValue<Lots>("LotList");
            if (oLots != null)
            {
                oResult.AddRange(oLots);
            }

            Logger.Trace("[ConfigurationModel:GetLots] oResult.Count=" + oResult.Count);

            return oResult;
        }
    }
}
