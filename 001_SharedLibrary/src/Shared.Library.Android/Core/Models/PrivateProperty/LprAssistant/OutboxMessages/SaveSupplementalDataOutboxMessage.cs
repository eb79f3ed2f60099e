/*
 * Adds no members to SaveSupplementalDataRequestPayload; it is a distinct type whose full name the
 * outbox stores, which lets LprAssistantModel recognise and route these messages.
 */
#region Using Directives

using QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData;

#endregion

namespace QuameFen.Shared.Core.Models.PrivateProperty.LprAssistant.OutboxMessages
{
	#region SaveSupplementalDataOutboxMessage

	public class SaveSupplementalDataOutboxMessage : QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData.SaveSupplementalDataRequestPayload
	{
		#region Constructors

		public SaveSupplementalDataOutboxMessage()
		{

		}

		#endregion
	}
	#endregion
}
