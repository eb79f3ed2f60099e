using BririDex.Shared.Core.App.Migration;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Ranger
{
	/// <summary>
	/// The app's data migrations: one MigrationVersion per app version whose data needs one, oldest first (none yet).
	/// </summary>
	public class RangerMigrator : BaseMigrator
	{
		public RangerMigrator()
		{
			Logger.Trace("[RangerMigrator:RangerMigrator] AppVersions.Count=" + AppVersions.Count);
		}
	}
}
