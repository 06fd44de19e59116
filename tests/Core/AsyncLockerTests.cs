/*
 * Checks that AsyncLocker does not let the same flow in twice: while the first lock is undisposed,
 * a second GetLockAsync stays pending, and it completes once the first is disposed.
 */
using System.Threading.Tasks;
using Xunit;

namespace Cydevex.RealNarrators.Tests.Core
{
    public class AsyncLockerTests
    {
        [Fact]
        public async Task AnAwaitedLockKeepsOtherWorkOnTheSameThreadWaiting()
        {
            using var locker = new AsyncLocker();
            var first = await locker.GetLockAsync();

            var second = locker.GetLockAsync();
            Assert.False(second.IsCompleted);

            first.Dispose();
            (await second).Dispose();
        }
    }
}
