/*
 * Maps the option chosen on the violation detail menu to the activity type that opens its screen.
 * The switch covers six options, and any other value leaves the type null. The choice and its
 * result are traced, and the type is returned unchanged for the base fragment to use.
 */
using System;

using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail;
using QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.Pictures;
using QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.Signature;
using QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.TowStatus;
using QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationLocation;
using QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationStatus;
using QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationSummary;

namespace QuameFen.Ranger.UI
{
	/// <summary>
	/// The app's violation detail menu: each entry opens its screen.
	/// </summary>
	public class RangerViolationCategoryFragment : RangerCategoryFragment
	{
		protected override Type GetActivityType(ListOption eSelectedListOption)
		{
			Type oType = null;

			// No default case: an option that is not listed falls through with oType still null.
			switch (eSelectedListOption)
			{
				case ListOption.Pictures:
					oType = typeof(RangerViolationPictureGridActivity);
					break;
				case ListOption.Signature:
					oType = typeof(RangerViolationSignatureActivity);
					break;
				case ListOption.TowStatus:
					oType = typeof(RangerViolationTowStatusActivity);
					break;
				case ListOption.ViolationLocation:
					oType = typeof(RangerViolationLocationMapActivity);
					break;
				case ListOption.ViolationSummary:
					oType = typeof(RangerViolationSummaryActivity);
					break;
				case ListOption.ViolationStatus:
					oType = typeof(RangerViolationStatusActivity);
					break;
			}

			// When oType is null, string concatenation writes it as empty, so an unmapped option
			// shows in the log with nothing after "oType=".
			Logger.Trace("[RangerViolationCategoryFragment:GetActivityType] eSelectedListOption=" + eSelectedListOption + " oType=" + oType);
			return oType;
		}
	}
}
