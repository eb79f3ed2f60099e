using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Droid.UI.Login;

namespace QuameFen.Ranger.UI
{
	/// <summary>
	/// The app's login form: the ranger chooses a user login (username / password) or a driver login (company / truck / driver / PIN).
	/// </summary>
	public class RangerUserDriverLoginFragment : RangerLoginFragment
	{
		public RangerUserDriverLoginFragment()
		{
			Logger.Trace("[RangerUserDriverLoginFragment:RangerUserDriverLoginFragment]");

			LoginType = LoginViewType.ContentUser;
		}
	}
}
