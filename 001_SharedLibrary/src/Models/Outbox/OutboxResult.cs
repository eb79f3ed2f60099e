using BririDex.Shared.Core.Models;

namespace QuameFen.Shared.Core.Models.Outbox
{
	/// <summary>
	/// The result of delivering one outbox message: whether it was sent, and the HTTP transaction that sent it.
	/// </summary>
	public class OutboxResult
	{
		#region Constructor
		public OutboxResult(bool bSent, TransactionMetaData oTransactionMetaData)
		{
			Sent = bSent;
			TransactionMetaData = oTransactionMetaData;
		}
		#endregion

		#region Properties
		public bool Sent { get; }

		public TransactionMetaData TransactionMetaData { get; }
		#endregion
	}
}
