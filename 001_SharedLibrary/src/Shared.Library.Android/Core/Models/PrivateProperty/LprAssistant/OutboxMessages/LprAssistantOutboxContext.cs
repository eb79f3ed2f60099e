/*
 * Holds no data; an instance is stored as the context of each queued supplemental-data message.
 */
namespace QuameFen.Shared.Core.Models.PrivateProperty.LprAssistant.OutboxMessages
{
	#region Class Definition

	public class LprAssistantOutboxContext
	{
		#region Constructors

		public LprAssistantOutboxContext()
		{

		}

		#endregion
	}
	#endregion
}
