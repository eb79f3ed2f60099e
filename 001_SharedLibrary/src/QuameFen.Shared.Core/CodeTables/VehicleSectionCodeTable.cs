/*
 * Fills a pick list of twenty-seven vehicle sections, grouped by area. Each is shown by a readable
 * name and stored as an upper-case identifier. An optional placeholder can be added first. Each
 * real entry takes a third argument that rises by ten in add order, from 10 to 270, continuing
 * across group boundaries.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Utilities;


namespace QuameFen.Shared.Core.CodeTables
{
	public class VehicleSectionCodeTable : CodeTable<string, string>
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        public VehicleSectionCodeTable(bool bIncludeEmptyFirstItem = false) 
		{
            // The placeholder goes in before any section. Its third argument of -1 is below every
            // section's value of 10 or more.
            if (bIncludeEmptyFirstItem)
            {
                CodeTableElement<string, string> pBlankCodeTableElement = new CodeTableElement<string,string>(" <Section> ", "", -1);
                this.Add(pBlankCodeTableElement);
            }

            // Tires.
            this.Add(new CodeTableElement<string, string>("Left front tire", "LEFT_FRONT_TIRE", 10));
			// Steps of ten leave gaps, e.g. 15 is free between the two left tires.
			this.Add(new CodeTableElement<string, string>("Left rear tire", "LEFT_REAR_TIRE", 20)); 
			this.Add(new CodeTableElement<string, string>("Right front tire", "RIGHT_FRONT_TIRE", 30)); 
			this.Add(new CodeTableElement<string, string>("Right rear tire", "RIGHT_REAR_TIRE", 40)); 

			// Driver's side body panels.
			this.Add(new CodeTableElement<string, string>("Driver front 1/4 panel", "DRIVER_FRONT_QUARTER_PANEL", 50));
            // The "1/4 panel" labels in this group and the next are stored as QUARTER_PANEL codes,
            // so stored values never contain the display text.
            this.Add(new CodeTableElement<string, string>("Driver front door", "DRIVER_FRONT_DOOR", 60));
            this.Add(new CodeTableElement<string, string>("Driver rear door", "DRIVER_REAR_DOOR", 70));
            this.Add(new CodeTableElement<string, string>("Driver rear 1/4 panel", "DRIVER_REAR_QUARTER_PANEL", 80));

			// Passenger's body panels.
            this.Add(new CodeTableElement<string, string>("Passenger front 1/4 panel", "PASSENGER_FRONT_QUARTER_PANEL", 90));
            this.Add(new CodeTableElement<string, string>("Passenger front door", "PASSENGER_FRONT_DOOR", 100));
            this.Add(new CodeTableElement<string, string>("Passenger rear door", "PASSENGER_REAR_DOOR", 110));
            this.Add(new CodeTableElement<string, string>("Passenger rear 1/4 panel", "PASSENGER_REAR_QUARTER_PANEL", 120));

			// Front area of the vehicle.
            this.Add(new CodeTableElement<string, string>("Front bumper and grille", "FRONT_BUMPER", 130));
            // The entry above is labelled "Front bumper and grille" but stored as FRONT_BUMPER;
            // the stored value is the code, not the label.
            this.Add(new CodeTableElement<string, string>("Front headlight", "FRONT_HEADLIGHT", 140));
            this.Add(new CodeTableElement<string, string>("Front hood", "FRONT_HOOD", 150));
            this.Add(new CodeTableElement<string, string>("Windshield", "WINDSHIELD", 160));

			// Driver's and passenger's windows.
			this.Add(new CodeTableElement<string, string>("Driver front window", "DRIVER_FRONT_WINDOW", 170));
			this.Add(new CodeTableElement<string, string>("Driver rear window", "DRIVER_REAR_WINDOW", 180));
			this.Add(new CodeTableElement<string, string>("Passenger front window", "PASSENGER_FRONT_WINDOW", 190));
			this.Add(new CodeTableElement<string, string>("Passenger rear window", "PASSENGER_REAR_WINDOW", 200));

			// Rear area of the vehicle.
            this.Add(new CodeTableElement<string, string>("Roof", "ROOF", 210));
            this.Add(new CodeTableElement<string, string>("Rear window", "REAR_WINDOW", 220));
            this.Add(new CodeTableElement<string, string>("Trunk", "TRUNK", 230));
            this.Add(new CodeTableElement<string, string>("Taillight", "TAILLIGHT", 240));
            this.Add(new CodeTableElement<string, string>("Rear bumper", "REAR_BUMPER", 250));

			// Engine area.
			this.Add(new CodeTableElement<string, string>("Drivetrain", "DRIVETRAIN", 260));
			// Engine closes the list with 270, the highest third argument.
			this.Add(new CodeTableElement<string, string>("Engine", "ENGINE", 270));  
        }
	}
}
