/*
 * Keeps an ordered list of ListViewGroup objects. Groups can be reached by position or by Name,
 * enumerated, added, removed and copied to an array. Lookups and replacements by name scan the
 * list in order.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace DorvaRen.Client.LabelComparator.UI
{
    internal class ListViewGroups : IEnumerable
    {
        private readonly List<ListViewGroup> groups;

        public ListViewGroups()
        {
            groups = new List<ListViewGroup>();
        }

        public ListViewGroup this[int index]
        {
            get { return groups[index]; }
            set { groups[index] = value; }
        }

        /// <summary>
        /// Searches by Name in a linear scan and returns the first match. The getter returns null
        /// when no group matches. The setter replaces only the first match and does nothing,
        /// without adding, when the name is absent.
        /// </summary>
        public ListViewGroup this[string key]
        {
            get
            {
                foreach (ListViewGroup lvg in groups)
                {
                    if (lvg.Name == key) return lvg;
                }
                return null;
            }
            set
            {
                for (int i = 0; i < groups.Count; i++)
                {
                    if (groups[i].Name == key)
                    {
                        groups[i] = value;
                        break;
                    }
                }
            }
        }

        public int Count
        {
            get { return groups.Count; }
        }

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return groups.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Duplicates are not checked, so a name can occur more than once; the string indexer then
        /// reaches only the first one.
        /// </summary>
        public void Add(ListViewGroup group)
        {
            groups.Add(group);
        }

        public void Add(string key, string headerText)
        {
            groups.Add(new ListViewGroup(key, headerText));
        }

        /// <summary>
        /// Adds a group with no name, which the string indexer matches only for a key equal to that
        /// empty Name.
        /// </summary>
        public void Add()
        {
            groups.Add(new ListViewGroup());
        }

        public void Remove(ListViewGroup group)
        {
            groups.Remove(group);
        }

        public ListViewGroup[] ToArray()
        {
            return groups.ToArray();
        }
    }
}
