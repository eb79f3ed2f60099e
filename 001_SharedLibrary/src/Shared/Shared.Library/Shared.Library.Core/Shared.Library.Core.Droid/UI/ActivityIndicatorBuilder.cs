namespace BririDex.Shared.Droid.UI
{
	/// <summary>
	/// Fills in the labels of a screen's activity indicator; each call returns the builder.
	/// </summary>
	public abstract class ActivityIndicatorBuilder
	{
		public abstract ActivityIndicatorBuilder SetTopLabel(string sText);

		public abstract ActivityIndicatorBuilder SetBottomLabel(string sText);
	}
}
