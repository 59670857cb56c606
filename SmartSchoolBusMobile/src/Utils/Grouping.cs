/*
 * Wraps an observable collection with a settable key and fills it once from a sequence at
 * construction.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SmartSchoolBusMobile.Utils
{
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            // Adding to the inner Items list fills the collection without raising a change
            // notification for each item.
            foreach (var item in items)
                Items.Add(item);
        }

        public K Key { get; set; }
    }
}
