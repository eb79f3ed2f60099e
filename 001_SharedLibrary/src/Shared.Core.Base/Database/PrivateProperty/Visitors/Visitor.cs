/*
 * Defines the Visitor table of vehicle records, keyed locally by an auto-incremented ID, and the
 * VisitorDataModel that manages it through RangerDataModel. Every lookup, update and delete
 * matches on the VisitorID column. The overloads that take a Visitor object pass its VisitorID to
 * the ID-based versions and return false when the object is null. Updates hand the base Update a
 * match clause and a delegate that copies selected fields onto the stored record.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq.Expressions;
using SQLite;

using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Visitors
{
	public class Visitor : BaseTable
    {
		/// <summary>
		/// A local key that is distinct from VisitorID, which every data-model method uses to find
		/// records.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int VisitorInternalID { get; set; }

		[Indexed]
		public long VisitorID { get; set; }

		[Indexed]
		public Guid VisitorGuid { get; set; }

		[Indexed]
		public long CompanyLotID { get; set; }

		public long ViolationTypeID { get; set; }

		/// <summary>
		/// Indexed so that searches by plate can use an index. The Licence spelling is the actual
		/// column name.
		/// </summary>
		[Indexed]
		public string LicencePlate { get; set; }

		public string LicenceState { get; set; }


		public DateTime CreatedDate { get; set; }


		public DateTime StatusDate { get; set; }

		public string Status { get; set; }
	}

	public class VisitorDataModel : QuameFen.Shared.Core.Database.Common.RangerDataModel
	{
		// Constructors
		public VisitorDataModel() { Logger.Trace("[VisitorDataModel:VisitorDataModel]"); }

		// Methods
		protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
		{
			Logger.Trace("[VisitorDataModel:CreateTables]");

			return await oConn.CreateTablesAsync(CreateFlags.None, typeof(Visitor));
		}

		protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
		{
			Logger.Trace("[VisitorDataModel:DropTables]");

			// Drop Tables

			int iResult1 = await oConn.DropTableAsync<Visitor>();

			Logger.Trace("[VisitorDataModel:DropTables] iResult1=" + iResult1.ToString());

			Logger.Trace("[VisitorDataModel:DropTables] FINAL iResult1=" + iResult1.ToString());

			return iResult1;
		}

		// Interface
		public async Task<Visitor> QueryVisitorByVisitorID(long lVisitorID)
		{
			// The result is null when no row has the given VisitorID, so callers must check for
			// null.
			Visitor oResult = null;

			Logger.Trace("[VisitorDataModel:QueryVisitorByVisitorID] lVisitorID=" + lVisitorID.ToString());

			var oQueryResult = await QueryFirst<Visitor>((Visitor) => Visitor.VisitorID == lVisitorID);

			if (oQueryResult != null)
			{
				Logger.Trace("[VisitorDataModel:QueryVisitorByVisitorID] Found");
				oResult = oQueryResult;
			}
			else
			{
				Logger.Trace("[VisitorDataModel:QueryVisitorByVisitorID] Not Found");
				oResult = null;
			}


			Logger.Trace("[VisitorDataModel:QueryVisitorByVisitorID] Complete");

			return oResult;
		}

		/// <summary>
		/// Returns the lot's visitors sorted by CreatedDate, with true passed as the ordering flag.
		/// It never returns null: a null base result becomes an empty list.
		/// </summary>
		public async Task<List<Visitor>> QueryVisitorsByLot(long lCompanyLotID)
		{
			List<Visitor> oResult = null;

			Logger.Trace("[VisitorDataModel:QueryVisitorsByLot] lCompanyLotID=" + lCompanyLotID.ToString());

			Expression<Func<Visitor, bool>> oWhereClause = null;

			Expression<Func<Visitor, DateTime>> oOrderClause = null;

			oWhereClause = (Visitor) => Visitor.CompanyLotID == lCompanyLotID;

			oOrderClause = (Visitor) => Visitor.CreatedDate;

			List<Visitor> oQueryResult = await Query<Visitor, DateTime>(oWhereClause, oOrderClause, true);

			if (oQueryResult != null)
			{
				Logger.Trace("[VisitorDataModel:QueryVisitorsByLot] Found");

				oResult = oQueryResult;
			}
			else
			{
				oResult = new List<Visitor>();
			}

			Logger.Trace("[VisitorDataModel:QueryVisitorsByLot] oResult.Count=" + oResult.Count.ToString());

			return oResult;
		}




		public async Task<bool> InsertVisitor (Visitor oVisitor)
		{
			bool bSuccess = false; 

			Logger.Trace("[VisitorDataModel:InsertVisitor]");


			// Insert into DataModel

			if (oVisitor != null)
			{
				// The base Insert receives a clause that matches the incoming record's VisitorID
				// together with the record itself.
				Expression<Func<Visitor, bool>> oWhereClause = null;
				oWhereClause = (Visitor) => Visitor.VisitorID == oVisitor.VisitorID;

				bSuccess = await Insert<Visitor>(oVisitor, oWhereClause);
			}


			Logger.Trace("[VisitorDataModel:InsertVisitor] bSuccess=" + bSuccess.ToString());

			return bSuccess;
		}


		public async Task<bool> UpdateVisitor(Visitor oVisitor)
		{
			bool bSuccess = false;

			Logger.Trace("[VisitorDataModel:UpdateVisitor]");


			// Insert into DataModel

			if (oVisitor != null)
			{
				Expression<Func<Visitor, bool>> oWhereClause = null;

				// Copies only the plate, plate state, status and status date onto each stored row
				// that matches. Every other column keeps its stored value, so this method cannot
				// change fields such as CompanyLotID or ViolationTypeID.
				Action<Visitor> oUpdateAction = delegate (Visitor oVisitorRecord)
				{
					// Update fields here which may have defaulted on first insert
					oVisitorRecord.LicencePlate = oVisitor.LicencePlate;
					oVisitorRecord.LicenceState = oVisitor.LicenceState;

					oVisitorRecord.Status = oVisitor.Status;
					oVisitorRecord.StatusDate = oVisitor.StatusDate;
				};

				// The clause captures oVisitor, so the match uses the caller's VisitorID at the
				// time the clause is evaluated.
				oWhereClause = (Visitor) => Visitor.VisitorID == oVisitor.VisitorID;

				bSuccess = await Update<Visitor>(oWhereClause, oUpdateAction);
			}


			Logger.Trace("[VisitorDataModel:UpdateVisitor] bSuccess=" + bSuccess.ToString());

			return bSuccess;
		}




		// Methods specific to Visitor Status
		public async Task<bool> UpdateVisitorStatus(Visitor oVisitor, string sNewStatus, DateTime dNewStatusTime)
		{
			// A null visitor returns false without calling the ID overload.
			bool bSuccess = false;

			Logger.Trace("[VisitorDataModel:UpdateVisitorStatus:2] ");

			if (oVisitor != null)
			{
				bSuccess = await UpdateVisitorStatus(oVisitor.VisitorID, sNewStatus, dNewStatusTime);
			}

			return bSuccess;
		}


		public async Task<bool> UpdateVisitorStatus(long lVisitorID, string sNewStatus, DateTime dNewStatusTime)
		{
			Logger.Trace("[VisitorDataModel:UpdateVisitorStatus] lVisitorID=" + lVisitorID.ToString());
			// A null status is logged with a placeholder value, and the update delegate passes it
			// through ForceString before storing it.
			Logger.Trace("[VisitorDataModel:UpdateVisitorStatus] sStatus=" + sNewStatus.ForceString("NULL!!"));


			Expression<Func<Visitor, bool>> oWhereClause = null;

			// Changes only Status and StatusDate on the matching rows. The plate fields are left
			// as stored.
			Action<Visitor> oUpdateAction = delegate (Visitor oVisitorRecord)
			{
				oVisitorRecord.Status = sNewStatus.ForceString();
				oVisitorRecord.StatusDate = dNewStatusTime;
			};

			oWhereClause = (Visitor) => Visitor.VisitorID == lVisitorID;

			return await Update<Visitor>(oWhereClause, oUpdateAction);
		}


		public async Task<bool> DeleteVisitor(Visitor oVisitor)
		{
			bool bSuccess = false;

			if (oVisitor != null)
			{
				bSuccess = await DeleteVisitor(oVisitor.VisitorID);
			}
			return bSuccess;
		}

		/// <summary>
		/// Removes every row whose VisitorID matches and returns the base Delete result.
		/// </summary>
		public async Task<bool> DeleteVisitor(long lVisitorID)
		{
			Expression<Func<Visitor, bool>> oWhereClause = null;
			oWhereClause = (Visitor) => Visitor.VisitorID == lVisitorID;

			return await Delete<Visitor>(oWhereClause);
		}
	}
}
