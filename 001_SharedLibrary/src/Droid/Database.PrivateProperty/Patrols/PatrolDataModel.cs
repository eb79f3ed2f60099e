/*
 * Manages the local SQLite table of Patrol rows: it creates and drops the table, seeds sample
 * data, and inserts, updates, deletes and queries records. Each record operation builds a lambda
 * on PatrolJobID or CompanyLotID and hands it to an inherited generic helper (Insert, Update,
 * Delete, Query, QueryFirst, QueryCount, BulkInsert). This class picks the column and the fields,
 * and the base class runs the database work. Overloads that take a Patrol only check it for null
 * and forward its PatrolJobID to the Int64 overload. The list queries turn a null result into an
 * empty list, while the single-record lookup returns null when nothing matches.
 */
namespace QuameFen.Shared.Core.Database.PrivateProperty.Patrols
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using BririDex.Shared.Core.Diagnostics;
    using BririDex.Shared.Core.Utilities;

    using SQLite;

    using QuameFen.Shared.Core.Database.Common;

    public class PatrolDataModel : RangerDataModel
	{
	public PatrolDataModel() : base()
	{
		Logger.Trace("[PatrolDataModel:PatrolDataModel]");
		}

	#region BaseTableDataModel overrides

	/// <summary>
	/// Creates only the Patrol table, with no create flags, and returns the sqlite-net result
	/// unchanged to the caller.
	/// </summary>
	protected override async Task<CreateTablesResult> CreateTables( SQLiteAsyncConnection oConn )
		{
		Logger.Trace("[PatrolDataModel:CreateTables]");
		return( await oConn.CreateTablesAsync( SQLite.CreateFlags.None, typeof(Patrol) ) );
		}

	/// <summary>
	/// Drops only the Patrol table and returns the integer result of DropTableAsync.
	/// </summary>
	protected override async Task<int> DropTables( SQLiteAsyncConnection oConn )
		{
		Logger.Trace("[PatrolDataModel:DropTables]");

		int iResult1 = await oConn.DropTableAsync<Patrol>();
		Logger.Trace("[PatrolDataModel:DropTables] iResult1=" + iResult1);

		Logger.Trace("[PatrolDataModel:DropTables] FINAL iResult1=" + iResult1);

		return( iResult1 );
		}

	#endregion

	/// <summary>
	/// Builds six fixed sample patrols, with LotID 1 for jobs 1 to 4 and LotID 2 for jobs 5 and 6,
	/// then passes them to the list overload. Success therefore follows the same
	/// inserted-equals-expected rule.
	/// </summary>
	public async Task<bool> Populate()
		{
		Logger.Trace("[PatrolDataModel:Populate:1]");

		List<Patrol> patrols = new List<Patrol>();
		patrols.Add(new Patrol() { PatrolJobID = 1, LotID = 1, LotName = "Sample Lot One" } );
		patrols.Add(new Patrol() { PatrolJobID = 2, LotID = 1, LotName = "Sample Lot Two" } );
		patrols.Add(new Patrol() { PatrolJobID = 3, LotID = 1, LotName = "Sample Lot Three" } );
		patrols.Add(new Patrol() { PatrolJobID = 4, LotID = 1, LotName = "Sample Lot Four" } );
		patrols.Add(new Patrol() { PatrolJobID = 5, LotID = 2, LotName = "Sample Lot Five" } );
		patrols.Add(new Patrol() { PatrolJobID = 6, LotID = 2, LotName = "Sample Lot Two" } );

		return( await Populate( patrols ) );
		}

	/// <summary>
	/// Success means the number of rows BulkInsert reports equals the list size. A null list gives
	/// 0 == 0, which is true, and an empty list gives the same result. Exceptions from the insert
	/// are logged and swallowed, never rethrown.
	/// </summary>
	public async Task<bool> Populate( List<Patrol> oPatrols )
		{
		int iInserted = 0;
		int iExpected = 0;

		Logger.Trace("[PatrolDataModel:Populate:2]");

		if( oPatrols != null )
			{
			iExpected += oPatrols.Count;

			try
				{
				// If BulkInsert throws, iInserted stays 0. With six items this gives 0 != 6, so
				// the method returns false instead of propagating the error.
				iInserted += await this.BulkInsert<Patrol>( oPatrols ); 
				}
			catch( Exception E1 )
				{
				Logger.Trace("[PatrolDataModel:Populate] EXCEPTION E1=" + E1);
				}
			}

		bool bSuccess = (iInserted == iExpected);
		Logger.Trace("[PatrolDataModel:Populate] iInserted=" + iInserted);
		Logger.Trace("[PatrolDataModel:Populate] iExpected=" + iExpected);

		Logger.Trace("[PatrolDataModel:Populate] bSuccess=" + bSuccess);

		return( bSuccess );
		}

	/// <summary>
	/// A null patrol returns false without touching the database. Otherwise the record is passed to
	/// the base Insert together with a predicate that matches on its PatrolJobID.
	/// </summary>
	public async Task<bool> InsertPatrol( Patrol oPatrol )
		{
		bool bSuccess = false;

		Logger.Trace("[PatrolDataModel:InsertPatrol]");

		if( oPatrol != null )
			{
			bSuccess = await this.Insert<Patrol>( oPatrol, oRecord => oRecord.PatrolJobID == oPatrol.PatrolJobID );
			}

		Logger.Trace("[PatrolDataModel:InsertPatrol] bSuccess=" + bSuccess);

		return( bSuccess );
		}

	/// <summary>
	/// Finds the stored record or records by PatrolJobID and applies an action that copies fields
	/// from oPatrol onto them. PatrolJobID is not copied, and neither are Status and StatusTime,
	/// which this class sets only in UpdatePatrolStatus.
	/// </summary>
	public async Task<bool> UpdatePatrol( Patrol oPatrol )
		{
		bool bSuccess = false;

		Logger.Trace("[PatrolDataModel:UpdatePatrol]");

		if( oPatrol != null )
			{
			// Only the properties assigned in this action are taken from oPatrol. A property left
			// out of this list is not copied by the update.
			Action<Patrol> oUpdateAction = (oPatrolRecord)=>
				{
				oPatrolRecord.LotName = oPatrol.LotName;
				oPatrolRecord.PropertyName = oPatrol.PropertyName;
				oPatrolRecord.JobDescription = oPatrol.JobDescription;
				oPatrolRecord.Notes = oPatrol.Notes;
				oPatrolRecord.AccountCode = oPatrol.AccountCode;
				oPatrolRecord.AccountName = oPatrol.AccountName;
				oPatrolRecord.AcctID = oPatrol.AcctID;
				oPatrolRecord.AssignedSessionID = oPatrol.AssignedSessionID;
				oPatrolRecord.AssignedUsername = oPatrol.AssignedUsername;
				oPatrolRecord.AssignmentStatus = oPatrol.AssignmentStatus;
				oPatrolRecord.CompanyID = oPatrol.CompanyID;
				oPatrolRecord.CompanyLotID = oPatrol.CompanyLotID;
				oPatrolRecord.CreateTime = oPatrol.CreateTime;
				oPatrolRecord.CustomerPickupPreferredLot = oPatrol.CustomerPickupPreferredLot;
				oPatrolRecord.IsDeleted = oPatrol.IsDeleted;
				oPatrolRecord.JobDescription = oPatrol.JobDescription;
				oPatrolRecord.LotID = oPatrol.LotID;
				oPatrolRecord.LotName = oPatrol.LotName;
				oPatrolRecord.LotNotes = oPatrol.LotNotes;
				oPatrolRecord.LotSecurityFlag = oPatrol.LotSecurityFlag;
				oPatrolRecord.MappingAvailableFlag = oPatrol.MappingAvailableFlag;
				oPatrolRecord.Notes = oPatrol.Notes;
				oPatrolRecord.NumberedSpacesFlag = oPatrol.NumberedSpacesFlag;
				oPatrolRecord.NumberOfSpaces = oPatrol.NumberOfSpaces;
				oPatrolRecord.NumberOfVehicles = oPatrol.NumberOfVehicles;
				oPatrolRecord.ParkingGarageFlag = oPatrol.ParkingGarageFlag;
				oPatrolRecord.ParkingGarageHeightFeet = oPatrol.ParkingGarageHeightFeet;
				oPatrolRecord.ParkingGarageHeightInches = oPatrol.ParkingGarageHeightInches;
				oPatrolRecord.PatrolFlag = oPatrol.PatrolFlag;
				oPatrolRecord.PatrolPriority = oPatrol.PatrolPriority;
				oPatrolRecord.PermitsRequiredFlag = oPatrol.PermitsRequiredFlag;
				oPatrolRecord.PhysicalAddress = oPatrol.PhysicalAddress;
				oPatrolRecord.PhysicalAddress1 = oPatrol.PhysicalAddress1;
				oPatrolRecord.PhysicalCity = oPatrol.PhysicalCity;
				oPatrolRecord.PhysicalLatitude = oPatrol.PhysicalLatitude;
				oPatrolRecord.PhysicalLongitude = oPatrol.PhysicalLongitude;
				oPatrolRecord.PhysicalPhone = oPatrol.PhysicalPhone;
				oPatrolRecord.PhysicalState = oPatrol.PhysicalState;
				oPatrolRecord.PhysicalZip = oPatrol.PhysicalZip;
				oPatrolRecord.PoliceJurisdiction = oPatrol.PoliceJurisdiction;
				oPatrolRecord.PoliceJurisdictionPhone = oPatrol.PoliceJurisdictionPhone;
				oPatrolRecord.PropertyName = oPatrol.PropertyName;
				oPatrolRecord.Reason = oPatrol.Reason;
				oPatrolRecord.ReceivedDate = oPatrol.ReceivedDate;
				oPatrolRecord.ScheduledDate = oPatrol.ScheduledDate;
				oPatrolRecord.TruckEntryPreferredStreet = oPatrol.TruckEntryPreferredStreet;
				oPatrolRecord.Username = oPatrol.Username;
				oPatrolRecord.Zone = oPatrol.Zone;
				};

			Logger.Trace("[PatrolDataModel:UpdatePatrol] oPatrol.PatrolJobID=" + oPatrol.PatrolJobID);
			bSuccess = await this.Update<Patrol>(oRecord => oRecord.PatrolJobID == oPatrol.PatrolJobID, oUpdateAction); 
			}

		Logger.Trace("[PatrolDataModel:UpdatePatrol] bSuccess=" + bSuccess);

		return( bSuccess );
		}

	/// <summary>
	/// A null patrol returns false. Otherwise only its PatrolJobID is used and the ID overload does
	/// the work.
	/// </summary>
	public async Task<bool> UpdatePatrolStatus( Patrol oPatrol, string sNewStatus, DateTime dNewStatusTime )
		{
		bool bSuccess = false;

		Logger.Trace("[PatrolDataModel:UpdatePatrolStatus:2] ");

		if( oPatrol != null )
			{
			bSuccess = await UpdatePatrolStatus( oPatrol.PatrolJobID, sNewStatus, dNewStatusTime ); 
			}

		return( bSuccess );
		}

	/// <summary>
	/// Status and StatusTime are set inside the same update action, so this method writes both
	/// together for every record matching the job ID.
	/// </summary>
	public async Task<bool> UpdatePatrolStatus( Int64 lPatrolJob, string sNewStatus, DateTime dNewStatusTime )
		{
		Logger.Trace("[PatrolDataModel:UpdatePatrolStatus] lPatrolJob=" + lPatrolJob);
		Logger.Trace("[PatrolDataModel:UpdatePatrolStatus] sStatus=" + sNewStatus.ForceString("NULL!!"));

		Action<Patrol> oUpdateAction = (oPatrolRecord)=>
			{
			oPatrolRecord.Status = sNewStatus.ForceString();
			oPatrolRecord.StatusTime = dNewStatusTime;
			};

		return( await this.Update<Patrol>(oRecord => oRecord.PatrolJobID == lPatrolJob, oUpdateAction) );
		}

	/// <summary>
	/// Delegates to the base generic helper, matching rows by PatrolJobID.
	/// </summary>
	public async Task<bool> UpdateLastAlertDateTime( Int64 lPatrolJobId )
		{
		Logger.Trace("[PatrolDataModel:UpdateLastAlertDateTime] lPatrolJobId=" + lPatrolJobId);
		return( await this.UpdateLastAlertDateTime<Patrol>( oRecord => oRecord.PatrolJobID == lPatrolJobId ) );
		}

	/// <summary>
	/// A null patrol returns false without a database call. Otherwise its PatrolJobID is forwarded
	/// to the ID overload.
	/// </summary>
	public async Task<bool> DeletePatrol( Patrol oPatrol )
		{
		bool bSuccess = false;
	
		if( oPatrol != null )
			{
			bSuccess = await DeletePatrol( oPatrol.PatrolJobID );
			}

		return( bSuccess );
		}

	/// <summary>
	/// Deletes through the base helper using a PatrolJobID predicate and returns its result
	/// directly.
	/// </summary>
	public async Task<bool> DeletePatrol( Int64 lPatrolJobID )
		{
    	return( await this.Delete<Patrol>( oRecord => oRecord.PatrolJobID == lPatrolJobID ) );
		}

	/// <summary>
	/// Passes a null predicate with ReceivedDate as the ordering key. Every path returns a non-null
	/// list, so callers can iterate the result without a null check.
	/// </summary>
	public async Task<List<Patrol>> QueryAllPatrols()
		{
		List<Patrol> oQueryResult = null;

		Logger.Trace("[PatrolDataModel:QueryAllPatrols]");

		oQueryResult = await this.Query<Patrol, DateTime>( null, rec => rec.ReceivedDate, true );

		if( oQueryResult != null )
			{
			Logger.Trace("[PatrolDataModel:QueryAllPatrols] oQueryResult.Count=" + oQueryResult.Count);
			}
		else
			{
			Logger.Trace("[PatrolDataModel:QueryAllPatrols] Not Found");
			oQueryResult = new List<Patrol>();
			}

		Logger.Trace("[PatrolDataModel:QueryAllPatrols] Complete");

		return( oQueryResult );
		}

	/// <summary>
	/// Same shape as QueryAllPatrols, filtered to CompanyLotID. A lot with no patrols yields an
	/// empty list, not null.
	/// </summary>
	public async Task<List<Patrol>> QueryByCompanyLotID( Int64 lCompanyLotID )
		{
		List<Patrol> oQueryResult = null;

		Logger.Trace("[PatrolDataModel:QueryByCompanyLotID] lCompanyLotID=" + lCompanyLotID);

		oQueryResult = await this.Query<Patrol, DateTime>( oRec => (oRec.CompanyLotID == lCompanyLotID), rec => rec.ReceivedDate, true );

		if( oQueryResult != null )
			{
			Logger.Trace("[PatrolDataModel:QueryByCompanyLotID] oQueryResult.Count=" + oQueryResult.Count);
			}
		else
			{
			Logger.Trace("[PatrolDataModel:QueryByCompanyLotID] Not Found");
			oQueryResult = new List<Patrol>();
			}

		Logger.Trace("[PatrolDataModel:QueryByCompanyLotID] Complete");

		return( oQueryResult );
		}

	/// <summary>
	/// Unlike the list queries, this returns null when no row has the given PatrolJobID, so callers
	/// must check for null.
	/// </summary>
	public async Task<Patrol> QueryByPatrolID( Int64 lPatrolJobID )
		{
		Patrol oPatrol = null;

		Logger.Trace("[PatrolDataModel:QueryByPatrolID] lPatrolJobID=" + lPatrolJobID);

		var oQueryResult = await this.QueryFirst<Patrol>( oRec => (oRec.PatrolJobID == lPatrolJobID) );

		if( oQueryResult != null )
			{
			Logger.Trace("[PatrolDataModel:QueryByPatrolID] Found");
			oPatrol = oQueryResult;
			}
		else
			{
			Logger.Trace("[PatrolDataModel:QueryByPatrolID] Not Found");
			oPatrol = null;
			}

		Logger.Trace("[PatrolDataModel:QueryByPatrolID] Complete");

		return( oPatrol );
		}

	/// <summary>
	/// Counts rows with this PatrolJobID: a count of 1 or more gives true and 0 gives false. No
	/// assignment field is read, so being present in the table is what decides the result.
	/// </summary>
	public async Task<bool> QueryIsPatrolAssigned( Int64 lPatrolJobID )
		{
		bool bAssigned = false;

		Logger.Trace("[PatrolDataModel:QueryIsPatrolAssigned] lPatrolJobID=" + lPatrolJobID);

		int iCount = await this.QueryCount<Patrol>( oRec => (oRec.PatrolJobID == lPatrolJobID) );
		Logger.Trace("[PatrolDataModel:QueryIsPatrolAssigned] iCount=" + iCount);

		bAssigned = (iCount > 0);

		Logger.Trace("[PatrolDataModel:QueryIsPatrolAssigned] bAssigned=" + bAssigned);

		return( bAssigned );
		}

	/// <summary>
	/// Counts rows for the lot: two patrols on CompanyLotID 7 give a count of 2, so the result is
	/// true. Any nonzero count is enough.
	/// </summary>
	public async Task<bool> QueryIsPatrolAssignedByCompanyLotID( Int64 lCompanyLotID )
		{
		bool bAssigned = false;

		Logger.Trace("[PatrolDataModel:QueryIsPatrolAssignedByCompanyLotID] lCompanyLotID=" + lCompanyLotID);

		int iCount = await this.QueryCount<Patrol>( oRec => (oRec.CompanyLotID == lCompanyLotID) );
		Logger.Trace("[PatrolDataModel:QueryIsPatrolAssignedByCompanyLotID] iCount=" + iCount);

		bAssigned = (iCount > 0);

		Logger.Trace("[PatrolDataModel:QueryIsPatrolAssignedByCompanyLotID] bAssigned=" + bAssigned);

		return( bAssigned );
		}
    }
}
