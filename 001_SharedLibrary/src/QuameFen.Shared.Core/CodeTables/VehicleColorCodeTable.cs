/*
 * Fills a pick list of twenty-three vehicle colours, with an optional placeholder added first.
 * Each entry stores the same text as both its display name and its value, so the displayed text is
 * exactly what is saved, including case and spaces.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Utilities;


namespace QuameFen.Shared.Core.CodeTables
{
	public class VehicleColorCodeTable : CodeTable<string, string>
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        public VehicleColorCodeTable(bool bIncludeEmptyFirstItem = false) 
		{
            // The placeholder is added before the colours so it comes first. Unlike the colour
            // entries, it passes a third argument of -1 and its value differs from its display
            // text.
            if (bIncludeEmptyFirstItem)
            {
                CodeTableElement<string, string> pBlankCodeTableElement = new CodeTableElement<string,string>(" <Color> ", "", -1);
                this.Add(pBlankCodeTableElement);
            }

			this.Add(new CodeTableElement<string, string>("Aqua", "Aqua"));
			this.Add(new CodeTableElement<string, string>("Beige", "Beige"));
			this.Add(new CodeTableElement<string, string>("Black", "Black"));
			this.Add(new CodeTableElement<string, string>("Blue", "Blue"));
			this.Add(new CodeTableElement<string, string>("Bronze", "Bronze"));
			this.Add(new CodeTableElement<string, string>("Brown", "Brown"));
			this.Add(new CodeTableElement<string, string>("Burgundy", "Burgundy"));
			this.Add(new CodeTableElement<string, string>("Cream", "Cream"));
			// Two-word values keep their inner space and lower-case second word, e.g. "Dark blue",
			// so an exact comparison against "Dark Blue" does not match.
			this.Add(new CodeTableElement<string, string>("Dark blue", "Dark blue"));
			this.Add(new CodeTableElement<string, string>("Gold", "Gold"));
			this.Add(new CodeTableElement<string, string>("Gray", "Gray"));
			this.Add(new CodeTableElement<string, string>("Green", "Green"));
			this.Add(new CodeTableElement<string, string>("Light blue", "Light blue"));
			this.Add(new CodeTableElement<string, string>("Light gray", "Light gray"));
			this.Add(new CodeTableElement<string, string>("Maroon", "Maroon"));
            this.Add(new CodeTableElement<string, string>("Orange", "Orange"));
			this.Add(new CodeTableElement<string, string>("Purple", "Purple"));
			this.Add(new CodeTableElement<string, string>("Red", "Red"));
			this.Add(new CodeTableElement<string, string>("Rose", "Rose"));
			this.Add(new CodeTableElement<string, string>("Silver", "Silver"));
			this.Add(new CodeTableElement<string, string>("Tan", "Tan"));
			this.Add(new CodeTableElement<string, string>("White", "White"));
			// Colours are added alphabetically by name, and Yellow is the last.
			this.Add(new CodeTableElement<string, string>("Yellow", "Yellow"));
        }
	}
}
