/*
 * Maps material ids to color names in a list sorted by id, under a list id and name. Lookups,
 * enumeration and the copy all read that one sorted list, and Same relies on its order to compare
 * two lists pair by pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.Model
{
    public class ColorList : IEnumerable<KeyValuePair<Guid, string>>
    {
        private readonly Guid _id;
        private readonly String _name;
        private readonly SortedList<Guid, String> _pairs;

        public Guid Id => _id;
        public String Name => _name;
        public IEnumerable<Guid> MaterialIds => _pairs.Keys;

        public ColorList(Guid id, string name, IDictionary<Guid,string> pairs)
        {
            _id = id;
            _name = name;
            _pairs = new SortedList<Guid, string>(pairs);
        }

        public string ColorName(Guid materialId)
        {
            // A material with no entry yields an empty string, not an exception.
            return _pairs.TryGetValue(materialId, out string retVal) ? retVal : string.Empty;
        }

        /// <summary>
        /// Returns a new list, so changes the caller makes to it do not reach this ColorList.
        /// </summary>
        public SortedList<Guid, string> CopyOfPairs() => new SortedList<Guid, string>(_pairs);

        public Boolean Same(ColorList item)
        {
            if(this == item)
                return true;

            return _id == item._id 
                && _name == item._name 
                && CompareLists(_pairs, item._pairs);
        }

        private static Boolean CompareLists(SortedList<Guid,String> aLookup,
                                    SortedList<Guid,String> bLookup)
        {
            // Both lists are sorted by the same Guid ordering, so equal contents put equal pairs
            // at equal indexes. After the count check, one pass by index is enough: for example,
            // keys {A,B} and {A,C} fail at index 1.
            if (aLookup.Count != bLookup.Count)
                return false;

            KeyValuePair<Guid, String>[] aPairs = aLookup.ToArray();
            KeyValuePair<Guid, String>[] bPairs = bLookup.ToArray();

            for (int i = 0; i < aPairs.Length; i++)
            {
                KeyValuePair<Guid, String> a = aPairs[i];
                KeyValuePair<Guid, String> b = bPairs[i];

                if (a.Key != b.Key || a.Value != b.Value)
                    return false;
            }
            return true;
        }
        public IEnumerator<KeyValuePair<Guid, string>> GetEnumerator() => _pairs.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
