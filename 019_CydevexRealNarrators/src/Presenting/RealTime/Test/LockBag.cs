/*
 * Ordered collection shared between threads that keeps at most one copy of each item, with every
 * operation done under one private lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace Cydevex.RealNarrators.Presenting.RealTime.Test
{
	class LockBag<T>
	{
		readonly object _lock = new object();
		readonly LinkedList<T> _list = new LinkedList<T>();
		readonly ILogger _logger = LogManager.GetCurrentClassLogger();

		public void Add(T obj)
		{
			lock (_lock)
			{
				if (_list.Contains(obj))
				{
					return;
				}
				_list.AddLast(obj);
			}
		}

		public void Remove(T obj)
		{
			lock (_lock)
			{
				if (!_list.Contains(obj))
				{
					return;
				}

				_list.Remove(obj);
			}

		}

		public T[] ToArray()
		{
			lock (_lock)
			{
				// Returns a copy, so callers can iterate it without holding the lock.
				return _list.ToArray();
			}
		}

		public void Clear()
		{
			lock (_lock)
			{
				_list.Clear();
			}
		}

	}
}
