/*
 * A list of JsonObject items in which lookup, membership and removal compare by Name, not by
 * reference. Items stay in insertion order, and Add accepts duplicate names. The string indexer
 * returns the first match or null.
 */
using System.Collections;
using System.Collections.Generic;

namespace dalvaLin.PrintersMonitor.Business.DeviceStatistics.Manufacturers.SamsungModels.Helpers
{
    [System.Diagnostics.DebuggerDisplay("Count: {Count}")]
    [System.Runtime.InteropServices.ComVisible(false)]
    public class JsonObjectCollection : ICollection<JsonObject>
    {
        private List<JsonObject> Itens
        {
            get;
            set;
        }
        public JsonObjectCollection()
        {
            Itens = new List<JsonObject>();
        }
        #region ICollection<JsonObject> Members

        public int Count
        {
            get { return Itens.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public JsonObject this[int index]
        {
            get
            {
                return Itens[index];
            }
            set
            {
                Itens[index] = value;
            }
        }

        /// <summary>
        /// The getter returns the first item whose Name matches, or null if none does. The setter
        /// replaces every matching item and does nothing when no name matches, so it never adds an
        /// item.
        /// </summary>
        public JsonObject this[string name]
        {
            get
            {
                for (int c = 0; c < Itens.Count; c++)
                {
                    if (Itens[c].Name == name)
                        return Itens[c];
                }
                return null;
            }
            set
            {
                for (int c = 0; c < Itens.Count; c++)
                {
                    if (Itens[c].Name == name)
                        Itens[c] = value;
                }
            }
        }

        public void Add(JsonObject item)
        {
            Itens.Add(item);
        }

        public void Clear()
        {
            Itens.Clear();
        }

        /// <summary>
        /// Only Name is compared, so a different object with the same name counts as contained.
        /// item must not be null, because its Name is read.
        /// </summary>
        public bool Contains(JsonObject item)
        {
            for (int c = 0; c < Itens.Count; c++)
            {
                if (item.Name == Itens[c].Name)
                    return true;
            }
            return false;
        }

        public void CopyTo(JsonObject[] array, int arrayIndex)
        {
            Itens.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Only the first item with a matching Name is removed. For example, if two items are named
        /// a, one of them stays in the list.
        /// </summary>
        public bool Remove(JsonObject item)
        {
            for (int c = 0; c < Itens.Count; c++)
            {
                if (Itens[c].Name == item.Name)
                {
                    Itens.RemoveAt(c);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Itens.Count is read again on every step, so changing the list while enumerating does not
        /// throw as a List enumerator would.
        /// </summary>
        public IEnumerator<JsonObject> GetEnumerator()
        {
            for (int i = 0; i < Itens.Count; i++)
                yield return Itens[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            for (int i = 0; i < Itens.Count; i++)
                yield return Itens[i];
        }

        #endregion
    }

}
