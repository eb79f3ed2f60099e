using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.Models
{
	/// <summary>
	/// A base class for providing action execution results to the caller.
	/// </summary>
	public class BaseExecuteResult
	{
		#region Constructor

		/// <summary>
		/// Constructor called to create an instance of the CLASS.
		/// </summary>
		public BaseExecuteResult()
		{
			// A new result reads as not run and failed: ErrorCode -1 and an empty, non-null
			// ErrorMessage. An executor must set Success and Executed explicitly, or the result
			// stays a failure.
			Success = false;
			ErrorCode = -1;
			ErrorMessage = "";
			Executed = false;
			TransactionMetaData = null;
		}
		#endregion

		#region (Public) Properties
		/// <summary>
		/// Gets or sets a boolean value indicating whether the action executed without error (true) or with error (false).
		/// </summary>
		public bool Success { get; set; }

		/// <summary>
		/// Gets or sets an integer value indicating an errorCode (if any) that occurred while the result action was executed.
		/// </summary>
		public int ErrorCode { get; set; }

		/// <summary>
		/// Gets or sets a string value indicating an errorMessage (if any) that occurred while the result action was executed.
		/// </summary>
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets a boolean value indicating whether the action actually occurred (true) or whether it did not execute (false).
		/// </summary>
		public bool Executed { get; set; }

		/// <summary>
		/// Gets or sets an object containing details regarding the HTTP transaction response.
		/// </summary>
		public TransactionMetaData TransactionMetaData { get; set; }
		#endregion

		#region (Public) Methods
		/// <summary>
		/// Helper method called to produce a string representation of the current object.
		/// </summary>
		/// <returns>A string containing a pretty-printed representation of the current object's properties.</returns>
		public override string ToString()
		{
			// Reflection-based formatting, so properties added in derived results appear without
			// an override.
			return (StringUtilities.GetProperties(this));
		}
		#endregion

	}
}
