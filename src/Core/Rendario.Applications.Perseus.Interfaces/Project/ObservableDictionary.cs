/*
 * Wraps a private Dictionary and implements IDictionary over it, so that each change made through
 * the indexer, Add, Remove or Clear is reported by OnCollectionChanged after the inner dictionary
 * has changed. Lookups, copying and enumeration pass straight to the inner dictionary and raise
 * nothing. Each report sends CollectionChanged with Add, Replace, Remove or Reset, then
 * PropertyChanged for Count and for the indexer.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Rendario.Applications.Perseus.Project
{
    /// <summary>
    /// A dictionary that raises <see cref="CollectionChanged"/> and <see cref="PropertyChanged"/> when it changes.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public TValue this[TKey key]
        {
            get { return dictionary[key]; }
            set
            {
                // An existing key is reported as Replace with the new and old pairs, e.g. setting
                // key a from 1 to 2 sends new (a, 2) and old (a, 1).
                if (dictionary.TryGetValue(key, out var oldValue))
                {
                    dictionary[key] = value;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace,
                        new KeyValuePair<TKey, TValue>(key, value), new KeyValuePair<TKey, TValue>(key, oldValue)));
                }
                else
                {
                    // A new key goes through Add, so it is reported as Add, not Replace.
                    Add(key, value);
                }
            }
        }

        public ICollection<TKey> Keys => dictionary.Keys;

        public ICollection<TValue> Values => dictionary.Values;

        public int Count => dictionary.Count;

        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            dictionary.Add(key, value);
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
                new KeyValuePair<TKey, TValue>(key, value)));
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public bool Remove(TKey key)
        {
            // The stored value is looked up first so that the Remove event carries the full pair;
            // a missing key returns false with no event.
            return dictionary.TryGetValue(key, out var value) && Remove(new KeyValuePair<TKey, TValue>(key, value));
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when both key and value match the stored entry; otherwise it returns
            // false and raises nothing.
            if (!((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Remove(item))
            {
                return false;
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
            return true;
        }

        public void Clear()
        {
            dictionary.Clear();
            // Reset carries no items, so listeners must re-read everything; it is raised even when
            // the dictionary was already empty.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Contains(item);
        }

        public bool ContainsKey(TKey key)
        {
            return dictionary.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return dictionary.TryGetValue(key, out value);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return dictionary.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            CollectionChanged?.Invoke(this, e);
            // Count is announced after each change, even a Replace that leaves it unchanged.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            // The name Item[] tells WPF bindings that indexer values have changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }
    }
}
