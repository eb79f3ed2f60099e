using System.Collections.Generic;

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
    }
}
