/*
 * Holds one value behind a lock; Set ignores a value equal to the current one under object.Equals,
 * and Release resets it to default.
 */
using NLog;

namespace Cydevex.RealNarrators.Presenting.RealTime.Test
{
	class LockHolder<T>
	{
		readonly object _lock = new object();
		readonly ILogger _logger = LogManager.GetCurrentClassLogger();

		public T Value { get; private set; }
		public void Set(T obj)
		{
			lock (_lock)
			{
				if (object.Equals(Value, obj))
				{
					return;
				}
				Value = obj;
			}
		}

		public void Release()
		{
			lock (_lock)
			{
				Value = default(T);
			}
		}
	}
}
