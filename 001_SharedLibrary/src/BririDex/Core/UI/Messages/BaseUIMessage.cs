/*
 * Base classes for UI messages: one without content and a generic one that carries a Payload. Both
 * trace their construction and render their properties through the GetProperties extension.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Core.UI.Messages
{
	public class BaseUIMessage
	{
		public BaseUIMessage()
		{
			Logger.Trace("[BaseUIMessage:BaseUIMessage]");
		}

		public override string ToString()
		{
			return this.GetProperties();
		}
	}

	public class BaseUIMessage<T> 
	{
		public T Payload { get; set; }
		public BaseUIMessage()
		{
			Logger.Trace("[BaseUIMessage<T>:BaseUIMessage]");
		}

		public override string ToString()
		{
			return this.GetProperties();
		}
	}
}
