using System.Collections.Generic;
using System.Linq;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.CodeTables
{
    /// <summary>
    /// CodeTable
    /// </summary>
    public class CodeTable<D, C>: List<CodeTableElement<D, C> >
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CodeTable&lt;D, C&gt;"/> class.
        /// </summary>
        public CodeTable()
        {
            Logger.Trace("[CodeTable:CodeTable]");
        }

        /// <summary>
        /// Match (Same as MatchCode)
        /// </summary>
        /// <param name="oCode">The o code.</param>
        /// <returns></returns>
        public CodeTableElement<D, C> Match(C oCode)
        {
            return MatchCode(oCode);
        }

        /// <summary>
        /// matches by the code.
        /// </summary>
        /// <param name="oCode">The o code.</param>
        /// <returns></returns>
        public CodeTableElement<D, C> MatchCode(C oCode)
        {
            CodeTableElement<D, C>                  oResult             = this.FirstOrDefault(element => element.Code.Equals(oCode));

            Logger.Trace("[CodeTable:MatchCode] oResult=" + StringUtilities.ForceString(oResult, "NULL!!"));
            return oResult;
        }

        /// <summary>
        /// matches by the code and gets the display value..
        /// </summary>
        /// <param name="oCode">The o code.</param>
        /// <returns></returns>
        public D MatchCodeGetDisplay(C oCode)
        {
            D oResult;

            CodeTableElement<D, C> oElement         = MatchCode(oCode);
            if (oElement != null)
            {
                oResult = oElement.Display;
            }
            else
            {
                oResult = default(D);
            }
            Logger.Trace("[CodeTable:MatchCodeGetDisplay] oResult=" + StringUtilities.ForceString(oResult));
            return oResult;
        }

        /// <summary>
        /// matches by the display value.
        /// </summary>
        /// <param name="oDisplay">The o display.</param>
        /// <returns></returns>
        public CodeTableElement<D, C> MatchDisplay(D oDisplay)
        {
            CodeTableElement<D, C>                  oResult             = this.FirstOrDefault(element => element.Display.Equals(oDisplay));

            Logger.Trace("[CodeTable:MatchDisplay] oResult=" + StringUtilities.ForceString(oResult));
            return oResult;
        }

        /// <summary>
        /// matches by the display value and gets the code.
        /// </summary>
        /// <param name="oDisplay">The o display.</param>
        /// <returns></returns>
        public C MatchDisplayGetCode(D oDisplay)
        {
            C                                       oResult;

            CodeTableElement<D, C>                  oElement            = MatchDisplay(oDisplay);
            if (oElement != null)
            {
                oResult                             = oElement.Code;
            }
            else
            {
                oResult                             = default(C);
            }
            Logger.Trace("[CodeTable:MatchDisplayGetCode] oResult=" + StringUtilities.ForceString(oResult));
            return oResult;
        }
    }
}
