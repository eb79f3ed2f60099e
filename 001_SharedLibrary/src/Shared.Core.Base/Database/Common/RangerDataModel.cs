using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Database.PrivateProperty.Common;

namespace QuameFen.Shared.Core.Database.Common
{
	/// <summary>
	/// The parent of the Ranger data models.
	/// </summary>
	public class RangerDataModel : BaseDataModel
	{
		#region (Public) Methods

		/// <summary>
		/// Helper method called to count every row of a table.
		/// </summary>
		public async Task<int> QueryCount<T>() where T : BaseTable, new()
		{
			return (await QueryCount<T>((List<Expression<Func<T, bool>>>)null));
		}


		/// <summary>
		/// Helper method called to stamp the matching rows with the time an alert was last raised for them.
		/// </summary>
		public async Task<bool> UpdateLastAlertDateTime<T>(Expression<Func<T, bool>> oMatchExpression) where T : ILastAlertDateTime, new()
		{
			Logger.Trace("[RangerDataModel:UpdateLastAlertDateTime] T=" + typeof(T).Name);
			return (await Update<T>(oMatchExpression, (oRecord) => oRecord.LastAlertDateTime = DateTime.Now));
		}
		#endregion
	}
}
