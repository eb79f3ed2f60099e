/*
 * Schema for a locally stored violation type: an SQLite table with an auto-increment local key and
 * indexed lookups by ViolationTypeID and CompanyLotID.
 */
using BririDex.Shared.Core.Database;
using SQLite;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Violations
{
	public class ViolationType : BaseTable
	{
		/// <summary>
		/// This is only the local key; ViolationTypeID has no unique constraint.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int ViolationTypeInternalID { get; set; }

		[Indexed]
		public long ViolationTypeID { get; set; }

		[Indexed]
		public long CompanyLotID { get; set; }

		public long CompanyID { get; set; }

		public string Description { get; set; }

		public int? Order { get; set; }

		public string Category { get; set; }

		public string RulesCount { get; set; }

		public string LotCount { get; set; }

		public bool WarningTagRequiredPossibly { get; set; }

		public bool IsDeleted { get; set; }

		public ViolationType() : base()
		{
		}
	}
}
