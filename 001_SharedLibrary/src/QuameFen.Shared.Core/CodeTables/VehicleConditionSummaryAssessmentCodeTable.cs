/*
 * Offers a two-entry No/Yes choice whose values are booleans, so a pick maps straight to false or
 * true; No is added first.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Utilities;


namespace QuameFen.Shared.Core.CodeTables
{
    public class VehicleConditionSummaryAssessmentCodeTable : CodeTable<string, bool>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public VehicleConditionSummaryAssessmentCodeTable()
        {
            this.Add(new CodeTableElement<string, bool>("No", false));
            this.Add(new CodeTableElement<string, bool>("Yes", true));
        }
    }
}
