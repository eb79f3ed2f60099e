/*
 * Outbox message priorities, where a smaller number means higher priority, and an async sender
 * returning a success flag.
 */
using System.Threading.Tasks;

namespace BririDex.Shared.Core.Database.Outbox
{
    public enum OutboxMessagePriority
    {
        High = 10,
        Normal = 20,
        Low = 30
    }

    public interface IOutboxSender
    {
        Task<bool> SendMessage(OutboxMessage oOutboxMessage);
    }
}
