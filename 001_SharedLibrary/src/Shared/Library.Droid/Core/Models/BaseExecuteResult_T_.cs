namespace BririDex.Shared.Core.Models
{
	/// <summary>
	/// A base class for providing action execution results of a specified return type to the caller.
	/// </summary>
	/// <typeparam name="T">The type of the result class.</typeparam>
	public class BaseExecuteResult<T> : BaseExecuteResult
	{
		#region Constructor

		/// <summary>
		/// Constructor called to create an instance of the CLASS.
		/// </summary>
		public BaseExecuteResult()
		{
			// The base constructor has already applied its failure defaults. Result starts as null
			// for reference types and zero for value types.
			Result = default(T);
		}
		#endregion

		#region (Public) Properties
		/// <summary>
		/// Gets or sets an object containing a result model of the declared derived type.
		/// </summary>
		public T Result { get; set; }
		#endregion

	}
}
