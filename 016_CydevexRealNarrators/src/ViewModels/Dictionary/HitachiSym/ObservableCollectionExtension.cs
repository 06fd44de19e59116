/*
 * Removes each element of an ObservableCollection one at a time with Remove. It loops over a
 * copied list, so the collection is not changed while it is being enumerated, and every removal
 * raises its own change notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cydevex.RealNarrators.ViewModels.Dictionary.HitachiSym
{
    public static class ObservableCollectionExtension
    {
        /// <summary>
        /// 総削除。
        /// </summary>
        /// <typeparam name="T">所属種別。</typeparam>
        /// <param name="collection">この集合。</param>
        public static void RemoveAll<T>(this ObservableCollection<T> collection)
        {
            var items = new List<T>(collection);
            foreach (var item in items)
            {
                collection.Remove(item);
            }
            items.Clear();
        }
    }
}
