/*
 * Stores alerts in a SQLite table through AppAlertDataModel, which creates and drops the table,
 * inserts rows stamped with a date the caller supplies, lists them sorted by CreatedDate and trims
 * the table. Truncate counts the rows. Once the table has passed a high mark, it deletes the rows
 * at the head of the CreatedDate-ordered listing. It then counts again to report how many were
 * removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Database.Common;

namespace QuameFen.Shared.Core.Database.Common.AppAlerts
{
	/// <summary>
	/// An alert shown to the ranger (raised by push messages and geofences).
	/// </summary>
	public class AppAlert : BaseTable
	{
		[PrimaryKey, AutoIncrement]
		public int AppAlertInternalID { get; set; }

		/// <summary>
		/// Indexed because QueryAll sorts on this column.
		/// </summary>
		[Indexed]
		public DateTime CreatedDate { get; set; }

		public string Title { get; set; }

		public string Message { get; set; }
	}

	public class AppAlertDataModel : RangerDataModel
	{
		#region Init

		public AppAlertDataModel() { Logger.Trace("[AppAlertDataModel:AppAlertDataModel]"); }

		#endregion

		#region Db Methods

		protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
		{
			Logger.Trace("[AppAlertDataModel:CreateTables]");
			return await oConn.CreateTablesAsync(CreateFlags.None, typeof(AppAlert));
		}

		protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
		{
			Logger.Trace("[AppAlertDataModel:DropTables]");
			return await oConn.DropTableAsync<AppAlert>();
		}

		#endregion

		#region Interface

		/// <summary>
		/// Truncate waits until there are 125 rows and then cuts back to 100, so a full table is
		/// not trimmed on every insert.
		/// </summary>
		protected const int TRUNCATE_LOW_THRESHOLD = 100;
		protected const int TRUNCATE_HIGH_THRESHOLD = 100 + 25;

		public async Task<bool> InsertAppAlert(string sTitle, string sMessage, DateTime dtCreated)
		{
			Logger.Trace("[AppAlertDataModel:InsertAppAlert] sTitle=" + sTitle);
			return await Insert(new AppAlert { Title = sTitle, Message = sMessage, CreatedDate = dtCreated });
		}

		public async Task<List<AppAlert>> QueryAll(bool bNewestFirst)
		{
			List<AppAlert> oResult = await Query<AppAlert, DateTime>(null, (oAlert) => oAlert.CreatedDate, !bNewestFirst);
			Logger.Trace("[AppAlertDataModel:QueryAll] Count=" + (oResult?.Count ?? 0));
			return oResult ?? new List<AppAlert>();
		}

		public async Task<int> Truncate()
		{
			int iStartCount = await QueryCount<AppAlert>();
			if (iStartCount >= TRUNCATE_HIGH_THRESHOLD)
			{
				// With 130 rows, the first 30 rows of QueryAll(false) are taken and 100 remain.
				// Their IDs are collected first so that the delete matches rows by primary key.
				List<int> oDeleteIDs = (await QueryAll(false)).Take(iStartCount - TRUNCATE_LOW_THRESHOLD).Select(o => o.AppAlertInternalID).ToList();
				await Delete<AppAlert>((oAlert) => oDeleteIDs.Contains(oAlert.AppAlertInternalID));
			}

			// This reports the drop in row count, so it is 0 whenever the table held fewer than
			// 125 rows.
			int iDeleted = iStartCount - await QueryCount<AppAlert>();
			Logger.Trace("[AppAlertDataModel:Truncate] iDeleted=" + iDeleted);
			return iDeleted;
		}

		#endregion
	}
}
