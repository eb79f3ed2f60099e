using Android.Content;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;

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

		/// <summary>
		/// The Settings menu item: the app's preferences (RangerApplication.GetPreferencesXmlResourceId), kept by AndroidSettings.
		/// </summary>
		protected override bool HandleActionBarMenuSettings()
		{
			Logger.Trace("[RangerUserDriverLoginFragment:HandleActionBarMenuSettings]");

			Intent oIntent = new Intent(Activity, typeof(BasePreferenceActivity));
			oIntent.PutExtra(BasePreferenceActivity.INTENT_PARAMETER_TITLE_RESOURCE_ID, global::Shared.Droid.Resource.String.ranger_general_app_name);
			oIntent.PutExtra(BasePreferenceActivity.INTENT_PARAMETER_PREFERENCE_RESOURCE_ID, global::Shared.Droid.Resource.Xml.ranger_preferences);
			Activity.StartActivity(oIntent);

			return true;
		}
	}
}
