/*
 * Defines the AppEvent table of categorised, prioritised log entries and the AppEventDataModel
 * that creates, drops, inserts, queries and prunes it through the RangerDataModel base. Each
 * insert stamps the local current time, and that time orders both the priority query and the
 * pruning. Truncate keeps the table bounded by deleting the oldest rows once the row count reaches
 * a high mark.
 */
using System;
using System.Threading.Tasks;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

using SQLite;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Utilities;


namespace QuameFen.Shared.Core.Database.Common.AppEvents
{
	/// <summary>
	/// One logged event. The auto-incremented AppEventInternalID and CreatedDate identify it in
	/// GetFormattedIdAndDateTime.
	/// </summary>
	public class AppEvent : BaseTable
	{
		[PrimaryKey, AutoIncrement]
		public int AppEventInternalID { get; set; }

		[Indexed]
		public DateTime CreatedDate { get; set; }

		public AppEventCategoryType Category { get; set; }

		/// <summary>
		/// Indexed because QueryByPriority filters on this column with a greater-or-equal
		/// comparison.
		/// </summary>
		[Indexed]
		public AppEventPriorityType Priority { get; set; }

		public string Subject { get; set; }

		public string Description { get; set; }

		public string GetFormattedIdAndDateTime()
		{
			// Uses an abbreviated weekday, abbreviated month, day number and 12-hour time with
			// seconds and an AM/PM marker. An ID of 5 gives text beginning "ID #5 created ".
			return "ID #" + AppEventInternalID + " created " + CreatedDate.ToString("ddd, MMM d @ h:mm:ss tt");
		}
	}

	public class AppEventDataModel : RangerDataModel
    {
		#region Init

		public AppEventDataModel() { Logger.Trace("[AppEventDataModel:AppEventDataModel]"); }

		#endregion

		#region Db Methods

		protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
		{
			Logger.Trace("[AppEventDataModel:CreateTables]");

			return await oConn.CreateTablesAsync(CreateFlags.None, typeof(AppEvent));
		}

		protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
		{
			Logger.Trace("[AppEventDataModel:DropTables]");

			// Drop Tables

			int iResult1 = await oConn.DropTableAsync<AppEvent>();

			Logger.Trace("[AppEventDataModel:DropTables] FINAL iResult1=" + iResult1.ToString());

			return iResult1;
		}

		#endregion

		#region Interface 

		/// <summary>
		/// Builds the record with CreatedDate set to DateTime.Now, which is local time, and then
		/// hands it to the overload below.
		/// </summary>
		public async Task<bool> InsertAppEvent(string sSubject, string sDescription, AppEventCategoryType eCategory, AppEventPriorityType ePriority = AppEventPriorityType.Informative)
		{
			AppEvent oNewAppEvent = new AppEvent
			{
				CreatedDate = DateTime.Now,
				Category = eCategory,
				Priority = ePriority,
				Subject = sSubject.ForceString(),
				Description = sDescription.ForceString(),
			};

			return await InsertAppEvent(oNewAppEvent);
		}

		public async Task<bool> InsertAppEvent(AppEvent oAppEvent)
		{
			bool bSuccess = false;

			Logger.Trace("[AppEventDataModel:InsertAppEvent]");

			// Insert into DataModel

			if (oAppEvent != null)
			{
				// A null event skips the base Insert, so the method returns false without touching
				// the database.
				bSuccess = await Insert(oAppEvent);
			}

			Logger.Trace("[AppEventDataModel:InsertAppEvent] bSuccess=" + bSuccess.ToString());

			return bSuccess;
		}

		/// <summary>
		/// Returns events whose priority value is at or above ePriority, sorted by CreatedDate. It
		/// never returns null: a null base result becomes an empty list.
		/// </summary>
		public async Task<List<AppEvent>> QueryByPriority(AppEventPriorityType ePriority = AppEventPriorityType.Verbose, bool bNewestFirst = true)
		{
			List<AppEvent> oResult = null;

			Logger.Trace("[AppEventDataModel:QueryByPriority]");

			// Call Query


			Expression<Func<AppEvent, bool>> oWhereClause = null;

			Expression<Func<AppEvent, DateTime>> oOrderClause = null;

			oWhereClause = (AppEvent) => AppEvent.Priority >= ePriority;

			oOrderClause = (AppEvent) => AppEvent.CreatedDate;

			// The ordering flag is sent as the opposite of bNewestFirst.
			List<AppEvent> oQueryResult = await Query<AppEvent, DateTime>(oWhereClause, oOrderClause, !bNewestFirst);

			if (oQueryResult != null)
			{
				Logger.Trace("[AppEventDataModel:QueryByPriority] oQueryResult.Count=" + oQueryResult.Count.ToString());

				oResult = oQueryResult;
			}
			else
			{
				Logger.Trace("[AppEventDataModel:QueryByPriority] Not Found");
				oResult = new List<AppEvent>();
			}


			Logger.Trace("[AppEventDataModel:QueryByPriority] Complete");

			return oResult;
		}

		/// <summary>
		/// The two thresholds form a gap of 25 rows. Pruning starts only at 225 rows and then cuts
		/// the table back to 200, so it does not run after every insert.
		/// </summary>
		protected const int TRUNCATE_LOW_THRESHOLD = 200;
		protected const int TRUNCATE_HIGH_THRESHOLD = 200 + 25;

		public async Task<int> Truncate()
		{
			int iSuccess = 0;

			int iStartCount = 0;
			int iDeleteLimit = 0;
			int iEndCount = 0;

			iStartCount = await QueryCount<AppEvent>();
			Logger.Trace("[AppEventDataModel:Truncate] iStartCount=" + iStartCount.ToString());

			// Example: 230 rows give a delete limit of 30, which leaves 200 rows. At 224 rows
			// nothing is deleted and the method returns 0.
			if (iStartCount >= TRUNCATE_HIGH_THRESHOLD)
			{
				// Get the list to delete
				iDeleteLimit = iStartCount - TRUNCATE_LOW_THRESHOLD;

				// Fetches every row sorted by CreatedDate, using the same flag value
				// QueryByPriority sends when bNewestFirst is false. The first iDeleteLimit entries
				// are taken as the ones to remove.
				List<AppEvent> oAppEvents = await Query<AppEvent, DateTime>(null, (AppEvent) => AppEvent.CreatedDate, true);

				// iDelete records
				if (oAppEvents != null)
				{
					var oDeleteIDs = new List<int>();

					for (int I = 0; I < iDeleteLimit; I++)
					{
						if (oAppEvents.Count > 0 && oAppEvents[I] != null)
						{
							Logger.Trace("[AppEventDataModel:Truncate] Delete=" + oAppEvents[I].ToString());
							oDeleteIDs.Add(oAppEvents[I].AppEventInternalID);
						}
					}

					Logger.Trace("[AppEventModel:Truncate] oDeleteIDs=" + ((oDeleteIDs != null) ? string.Concat(oDeleteIDs.Select(o => o.ToString())) : "NULL!!!"));

					// Deletes all the collected IDs in a single call that matches each row's
					// AppEventInternalID against the list.
					var oCall = await Delete<AppEvent>((AppEvent) => oDeleteIDs.Contains(AppEvent.AppEventInternalID));
				}
			}

			iEndCount = await QueryCount<AppEvent>();
			Logger.Trace("[AppEventDataModel:Truncate] iEndCount=" + iEndCount.ToString());

			Logger.Trace("[AppEventDataModel:Truncate] Deleted = " + (iStartCount - iEndCount));
			// The result is the drop in row count measured before and after, not the number of IDs
			// collected.
			iSuccess = (iStartCount - iEndCount);

			return iSuccess;
		}

		#endregion
	}
}
