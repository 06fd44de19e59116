/*
 * Computes overall progress from slots of boolean steps, each slot identified by an id rented at
 * Append. Advance marks one step done in a slot and returns the fraction of done steps across all
 * slots; ResizeSlot grows or trims a slot as the real amount of work becomes known.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Cydevex.RealNarrators.Notification
{
    public class ProgressDataHelper
    {
        public ProgressDataHelper()
        {
            _slots   = new List<SlotList>(8);
            _rentId = new SortedSet<int>();
        }

        private readonly List<SlotList> _slots;

        private class SlotList : Collection<bool>
        {
            public int    Id { get;  }

            public SlotList(int id)
            {
                Id = id;
            }

            public SlotList(int id, IList<bool> list) : base(list)
            {
                Id = id;
            }
        }

        public ProgressDataHelper Append(out int id) => Append(1, out id);

        public ProgressDataHelper Append(int size, out int id)
        {
            id = RentId();
            _slots.Add(new SlotList(id, Enumerable.Repeat(false, size).ToList()));
            return this;
        }

        public double Current()
        {
            var flattened = _slots.SelectMany(x => x);
            (int, int) Agg((int, int) d, bool u) => (u ? d.Item1 + 1 : d.Item1, d.Item2 + 1);

            (int current, int total) = flattened.Aggregate((0, 0), Agg);
            // With no steps at all, total is zero and the floating-point division gives NaN; for
            // example, slots of 2 and 3 steps with one done give 1 / 5 = 0.2.
            return (double) current / total;
        }

        public double Advance(int id)
        {
            var target = _slots.SingleOrDefault(x => x.Id.Equals(id));
            if (target == null)
            {
                // An unknown id gives 0.0 rather than the current ratio.
                return 0.0;
            }

            // Marks the first unfinished step; when every step is already done, nothing changes.
            for (int i = 0; i < target.Count; i++)
            {
                if (!target[i])
                {
                    target[i] = true;
                    break;
                }
            }

            return Current();
        }

        public void ResizeSlot(int id, int newSize)
        {
            var target = _slots.SingleOrDefault(x => x.Id.Equals(id));
            if (target == null)
            {
                return;
            }

            if (newSize > target.Count)
            {
                int insert = newSize - target.Count;
                for (int i = 0; i < insert; i++)
                {
                    target.Add(false);
                }

                return;
            }

            // Shrinking removes steps from the end, done ones included, so the ratio can drop.
            if (target.Count > newSize)
            {
                int delete = target.Count - newSize;
                for (int i = 0; i < delete; i++)
                {
                    target.RemoveAt(target.Count - 1);
                }
            }
        }
        
        


    private readonly SortedSet<int> _rentId;
        /// <summary>
        /// Returns the smallest non-negative id not yet rented; this class never removes ids from
        /// the set, so successive Appends get 0, 1, 2 and so on.
        /// </summary>
        private int RentId()
        {
            for (int i = 0; i < int.MaxValue; i++)
            {
                if (_rentId.Contains(i))
                {
                    continue;
                }

                _rentId.Add(i);
                return i;
            }

            throw new System.Exception();
        }
    }
}
