/*
 * Fills a pick list with the fifty US states and ten Canadian provinces. Each is shown by its full
 * name and stored as its two-letter postal code. Entries are added in name order, with the
 * provinces interleaved among the states rather than grouped. An optional placeholder can come
 * first. Every two-letter value is distinct, so no state and province share a code.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Utilities;


namespace QuameFen.Shared.Core.CodeTables
{
	public class StateCodeTable : CodeTable<string, string>
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        public StateCodeTable(bool bIncludeEmptyFirstItem = false) 
		{
            // When requested, the placeholder is added before any real entry so it sits first. Its
            // value matches none of the two-letter codes below.
            if (bIncludeEmptyFirstItem)
            {
                // Only the placeholder passes a third argument (-1); the real entries use the
                // two-argument constructor.
                CodeTableElement<string, string> pBlankCodeTableElement = new CodeTableElement<string,string>(" <State> ", "", -1);
                this.Add(pBlankCodeTableElement);
            }

            // Entries follow the alphabetical order of the display name, so a new entry belongs at
            // its place by name, not at the end.
            this.Add(new CodeTableElement<string, string>("Alabama", "AL"));
            this.Add(new CodeTableElement<string, string>("Alaska", "AK"));
            // Alberta (AB) is the first province. Provinces sit among the states by name, here
            // between Alaska and Arizona.
            this.Add(new CodeTableElement<string, string>("Alberta", "AB"));
			this.Add(new CodeTableElement<string, string>("Arizona", "AZ"));
            this.Add(new CodeTableElement<string, string>("Arkansas", "AR"));
            this.Add(new CodeTableElement<string, string>("British Columbia", "BC"));
            this.Add(new CodeTableElement<string, string>("California", "CA"));
			this.Add(new CodeTableElement<string, string>("Colorado", "CO"));
            this.Add(new CodeTableElement<string, string>("Connecticut", "CT"));
            this.Add(new CodeTableElement<string, string>("Delaware", "DE"));
            this.Add(new CodeTableElement<string, string>("Florida", "FL"));
			this.Add(new CodeTableElement<string, string>("Georgia", "GA"));
            this.Add(new CodeTableElement<string, string>("Hawaii", "HI"));
            this.Add(new CodeTableElement<string, string>("Idaho", "ID"));
			this.Add(new CodeTableElement<string, string>("Illinois", "IL"));
            this.Add(new CodeTableElement<string, string>("Indiana", "IN"));
            this.Add(new CodeTableElement<string, string>("Iowa", "IA"));
			this.Add(new CodeTableElement<string, string>("Kansas", "KS"));
            this.Add(new CodeTableElement<string, string>("Kentucky", "KY"));
            this.Add(new CodeTableElement<string, string>("Louisiana", "LA"));
			this.Add(new CodeTableElement<string, string>("Maine", "ME"));
			this.Add(new CodeTableElement<string, string>("Manitoba", "MB"));
			this.Add(new CodeTableElement<string, string>("Maryland", "MD"));
            this.Add(new CodeTableElement<string, string>("Massachusetts", "MA"));
			this.Add(new CodeTableElement<string, string>("Michigan", "MI"));
			this.Add(new CodeTableElement<string, string>("Minnesota", "MN"));
            this.Add(new CodeTableElement<string, string>("Mississippi", "MS"));
			this.Add(new CodeTableElement<string, string>("Missouri", "MO"));
			this.Add(new CodeTableElement<string, string>("Montana", "MT"));
			this.Add(new CodeTableElement<string, string>("Nebraska", "NE"));
			this.Add(new CodeTableElement<string, string>("Nevada", "NV"));
            this.Add(new CodeTableElement<string, string>("New Brunswick", "NB"));
            this.Add(new CodeTableElement<string, string>("New Hampshire", "NH"));
            this.Add(new CodeTableElement<string, string>("New Jersey", "NJ"));
			this.Add(new CodeTableElement<string, string>("New Mexico", "NM"));
			this.Add(new CodeTableElement<string, string>("New York", "NY"));
            // Newfoundland and Labrador follows New York because, compared by character codes, the
            // space after "New" sorts before "f".
            this.Add(new CodeTableElement<string, string>("Newfoundland and Labrador", "NL"));
			this.Add(new CodeTableElement<string, string>("North Carolina", "NC"));
			this.Add(new CodeTableElement<string, string>("North Dakota", "ND"));
			this.Add(new CodeTableElement<string, string>("Nova Scotia", "NS"));
			this.Add(new CodeTableElement<string, string>("Ohio", "OH"));
			this.Add(new CodeTableElement<string, string>("Oklahoma", "OK"));
			this.Add(new CodeTableElement<string, string>("Ontario", "ON"));
            this.Add(new CodeTableElement<string, string>("Oregon", "OR"));
            this.Add(new CodeTableElement<string, string>("Pennsylvania", "PA"));
            this.Add(new CodeTableElement<string, string>("Prince Edward Island", "PE"));
			this.Add(new CodeTableElement<string, string>("Quebec", "QC"));
            this.Add(new CodeTableElement<string, string>("Rhode Island", "RI"));
			this.Add(new CodeTableElement<string, string>("Saskatchewan", "SK"));
			this.Add(new CodeTableElement<string, string>("South Carolina", "SC"));
			this.Add(new CodeTableElement<string, string>("South Dakota", "SD"));
			this.Add(new CodeTableElement<string, string>("Tennessee", "TN"));
			this.Add(new CodeTableElement<string, string>("Texas", "TX"));
			this.Add(new CodeTableElement<string, string>("Utah", "UT"));
			this.Add(new CodeTableElement<string, string>("Vermont", "VT"));
			this.Add(new CodeTableElement<string, string>("Virginia", "VA"));
			this.Add(new CodeTableElement<string, string>("Washington", "WA"));
			this.Add(new CodeTableElement<string, string>("West Virginia", "WV"));
			this.Add(new CodeTableElement<string, string>("Wisconsin", "WI"));
            // Wyoming is the last of sixty real entries, or sixty-one when the placeholder is
            // included.
            this.Add(new CodeTableElement<string, string>("Wyoming", "WY"));
        }
	}
}
