using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Models
{
    /// <summary>
    /// The parent model used to carry persistent business object state between foreground objects and background processors.
    /// <para />
    /// Like the database data model, the base model provides data conformance and serialization between foreground and background processes.
    /// <para />
    /// Note: XamarinForms models are derived from the INotifyPropertyChanged object.  Unlike the standard cross-thread
    ///       event dispatch mechanism, XamarinForms dispatch must take place on the foreground main thread; and therefore,
    ///       a different approach for dispatch should be considered when operating in a background thread.
    ///       <para />
    ///       For this reason, no support for models derived from the INotifyPropertyChanged interface is provided here.
    /// </summary>
	public class BaseModel
	{
		#region Constructor

		/// <summary>
		/// Constructor called to create and initialize an instance of the CLASS.
		/// </summary>
		public BaseModel()
		{
			// Do nothing
		}
		#endregion

		#region (Public) Methods
		/// <summary>
		/// Helper method called to produce a string representation of the current object.
		/// </summary>
		/// <returns>A string containing a pretty-printed representation of the current object's properties.</returns>
		public override string ToString()
		{
			// Every derived model gets the same reflection-based formatting without overriding.
			return (StringUtilities.GetProperties(this));
		}
		#endregion


	}
}
