/*
 * Declares an asynchronous message display contract, with an optional display duration.
 */
using System;
using System.Threading.Tasks;

namespace Cydevex.RealNarrators.Notification
{
    public interface IMessageBoxService
    {
        Task Show(string message);
        Task Show(string message, TimeSpan timeSpan);
    }
}
