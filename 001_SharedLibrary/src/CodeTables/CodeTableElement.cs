using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.CodeTables
{
    /// <summary>
    /// TCodeTableElement
    /// </summary>
    /// <typeparam name="D">Display Type</typeparam>
    /// <typeparam name="C">Code Type</typeparam>
    public class CodeTableElement<D, C>
    {
        /// <summary>
        /// Gets the display.
        /// </summary>
        /// <value>
        /// The display.
        /// </value>
        public D Display { get; protected set; }
        /// <summary>
        /// Gets the code.
        /// </summary>
        /// <value>
        /// The code.
        /// </value>
        public C Code { get; protected set; }

        /// <summary>
        /// Gets the sort order.
        /// </summary>
        /// <value>
        /// The sort order.
        /// </value>
        public int SortOrder { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeTableElement&lt;D, C&gt;"/> class.
        /// </summary>
        /// <param name="oDisplay">The o display.</param>
        /// <param name="oCode">The o code.</param>
        public CodeTableElement(D oDisplay, C oCode) : this(oDisplay, oCode, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodeTableElement&lt;D, C&gt;"/> class.
        /// 
        /// </summary>
        /// <param name="oDisplay">The o display.</param>
        /// <param name="oCode">The o code.</param>
        /// <param name="iSortOrder">The i sort order.</param>
        /// <example>
        /// This sample shows how to call the <see cref="CodeTableElement"/> method.
        /// <code>
        /// new CodeTableElement&lt;ReasonType,ReasonCode&gt;(ReasonType.None, ReasonCode.None)
        /// </code>
        /// </example>
        public CodeTableElement(D oDisplay, C oCode, int iSortOrder)
        {
            Display         = oDisplay;
            Code            = oCode;
            SortOrder       = iSortOrder;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
		public override string ToString ()
		{
			return StringUtilities.GetProperties(this);
		}
    }
}
