/*
 * Represents sets of application-category keys drawn from one fixed key universe, and interns them
 * so that sets with equal contents are the same object. Factory.CreateFactory gives each distinct
 * id a position. It then picks a 64-bit mask form when there are at most 64 keys and a bool-array
 * form above that, with both forms behind the private ICreator. Lists are obtained only from
 * Factory.Create or Empty and are combined with Exclude. A list and its Exclude argument must come
 * from the same factory, because positions index that factory's key array.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelProvider
{
    /// <summary>
    /// Equals and GetHashCode are not overridden, so dictionaries keyed by a list use reference
    /// identity. The creators' caches make that identity match the contents. Both forms enumerate
    /// keys in ascending Bit order.
    /// </summary>
    internal abstract class AppCatList : IEnumerable<AppCatKey>
    {
        /// <summary>
        /// Returns the keys in this list that are not in exclude, as the cached instance for that
        /// result.
        /// </summary>
        public abstract AppCatList Exclude(AppCatList exclude);

        public abstract List<Guid> ToIds();

        public abstract IEnumerator<AppCatKey> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected AppCatList()
        {
        }

        public class Factory
        {
            private readonly ICreator _creator;
            private readonly Dictionary<Guid, AppCatKey> _appCatKeys;

            public AppCatList Empty { get { return _creator.Empty; } }

            private Factory(Dictionary<Guid, AppCatKey> appCatKeys, AppCatKey[] keys)
            {
                _appCatKeys = appCatKeys;
                // More than 64 keys cannot fit in one long, so the bool-array form is used.
                // Exactly 64 keys still use the mask, with the last key on the sign bit.
                if (keys.Length > BitMap.Creator.MaxCount)
                {
                    _creator = new BoolMap.Creator(keys);
                    return;
                }
                _creator = new BitMap.Creator(keys);
            }

            /// <summary>
            /// Removes duplicate ids and numbers the distinct ones in the order they are first
            /// seen, then builds a position-to-key array for the chosen creator.
            /// </summary>
            public static Factory CreateFactory(IEnumerable<Guid> appCatIds)
            {
                Dictionary<Guid, AppCatKey> appCatKeys = new Dictionary<Guid, AppCatKey>();
                foreach (Guid appCatId in appCatIds)
                {
                    AppCatKey key;
                    if (!appCatKeys.TryGetValue(appCatId, out key))
                    {
                        // Bit is the count before the add, so ids get 0, 1, 2 and so on in
                        // first-seen order. A repeated id keeps its first key.
                        key = new AppCatKey(appCatId, (short)appCatKeys.Count);
                        appCatKeys.Add(appCatId, key);
                    }
                }
                AppCatKey[] keys = new AppCatKey[appCatKeys.Count];
                foreach (AppCatKey key in appCatKeys.Values)
                {
                    // Placing each key at its own Bit turns the array into the lookup table both
                    // creators enumerate against. For example, ids A, B, A give A→0, B→1 and the
                    // array [A, B].
                    keys[key.Bit] = key;
                }
                return new Factory(appCatKeys, keys);
            }

            public AppCatList Create(IEnumerable<AppCatKey> keys)
            {
                return _creator.Create(keys);
            }

            public AppCatKey GetKey(Guid appCatId)
            {
                AppCatKey key;
                if (_appCatKeys.TryGetValue(appCatId, out key))
                    return key;
                // An id that was not passed to CreateFactory gives null rather than an exception.
                return null;
            }

            private interface ICreator
            {
                AppCatList Empty { get; }

                AppCatList Create(IEnumerable<AppCatKey> keys);
            }

            private class BitMap : AppCatList
            {
                private readonly Creator _creator;
                private readonly long _bitMap;

                private BitMap(Creator creator, long bitMap)
                {
                    _creator = creator;
                    _bitMap = bitMap;
                }

                public override AppCatList Exclude(AppCatList exclude)
                {
                    // Clears every bit set in exclude and keeps the rest. For example, 1011 minus
                    // 0010 gives 1001, returned through the cache.
                    long bitMap = _bitMap & ~((BitMap)exclude)._bitMap;
                    return _creator.Create(bitMap);
                }

                public override List<Guid> ToIds()
                {
                    List<Guid> ids = new List<Guid>();
                    foreach (AppCatKey key in this)
                        ids.Add(key.Id);
                    return ids;
                }

                public override IEnumerator<AppCatKey> GetEnumerator()
                {
                    // A byte counter is enough because this form is only chosen for at most 64
                    // keys.
                    for (byte i = 0; i < _creator.Keys.Length; i++)
                    {
                        if ((_bitMap & (1L << i)) != 0L)
                            yield return _creator.Keys[i];
                    }
                }

                public class Creator : ICreator
                {
                    public const int MaxCount = 64;

                    private readonly AppCatKey[] _keys;
                    /// <summary>
                    /// Keyed by mask, so each distinct set has exactly one instance. The empty set
                    /// is seeded at construction.
                    /// </summary>
                    private readonly Dictionary<long, BitMap> _cache;
                    private readonly BitMap _empty;

                    public AppCatKey[] Keys { get { return _keys; } }

                    public AppCatList Empty { get { return _empty; } }

                    public Creator(AppCatKey[] keys)
                    {
                        _keys = keys;
                        _empty = new BitMap(this, 0L);
                        _cache = new Dictionary<long, BitMap>();
                        _cache.Add(_empty._bitMap, _empty);
                    }

                    /// <summary>
                    /// Returns the existing instance for this mask if there is one, otherwise
                    /// creates and caches it.
                    /// </summary>
                    public BitMap Create(long bitMap)
                    {
                        BitMap list;
                        if (!_cache.TryGetValue(bitMap, out list))
                        {
                            list = new BitMap(this, bitMap);
                            _cache.Add(bitMap, list);
                        }
                        return list;
                    }

                    public AppCatList Create(IEnumerable<AppCatKey> keys)
                    {
                        long bitMap = 0L;
                        foreach (AppCatKey key in keys)
                            bitMap |= 1L << key.Bit;
                        return Create(bitMap);
                    }
                }
            }

            private class BoolMap : AppCatList
            {
                private readonly Creator _creator;
                private readonly bool[] _boolMap;
                private readonly string _key;

                private BoolMap(Creator creator, string key, bool[] boolMap)
                {
                    _creator = creator;
                    _key = key;
                    _boolMap = boolMap;
                }

                public override AppCatList Exclude(AppCatList exclude)
                {
                    int length = _boolMap.Length;
                    bool[] boolMap = new bool[length];
                    for (int i = 0; i < length; i++)
                        boolMap[i] = _boolMap[i] & !((BoolMap)exclude)._boolMap[i];
                    return _creator.Create(boolMap);
                }

                public override List<Guid> ToIds()
                {
                    List<Guid> ids = new List<Guid>();
                    foreach (AppCatKey key in this)
                        ids.Add(key.Id);
                    return ids;
                }

                public override string ToString()
                {
                    return _key;
                }

                public override IEnumerator<AppCatKey> GetEnumerator()
                {
                    for (int i = 0; i < _creator.Keys.Length; i++)
                    {
                        if (_boolMap[i])
                            yield return _creator.Keys[i];
                    }
                }

                public class Creator : ICreator
                {
                    private readonly AppCatKey[] _keys;
                    /// <summary>
                    /// Keyed by a '0'/'1' string with one character per position, which stands in
                    /// for the array's contents since arrays compare by reference.
                    /// </summary>
                    private readonly Dictionary<string, BoolMap> _cache;
                    private readonly BoolMap _empty;

                    public AppCatKey[] Keys { get { return _keys; } }

                    public AppCatList Empty { get { return _empty; } }

                    public Creator(AppCatKey[] keys)
                    {
                        _keys = keys;
                        int length = _keys.Length;
                        // The empty set's key is a run of '0' characters, one per key, which is
                        // the same string MakeKey produces for an all-false array.
                        _empty = new BoolMap(this, new string('0', length), new bool[length]);
                        _cache = new Dictionary<string, BoolMap>();
                        _cache.Add(_empty.ToString(), _empty);
                    }

                    /// <summary>
                    /// A new instance keeps the passed array without copying it. Both shown callers
                    /// pass a freshly allocated array.
                    /// </summary>
                    public BoolMap Create(bool[] boolMap)
                    {
                        string key = MakeKey(boolMap);
                        BoolMap list;
                        if (!_cache.TryGetValue(key, out list))
                        {
                            list = new BoolMap(this, key, boolMap);
                            _cache.Add(key, list);
                        }
                        return list;
                    }

                    public AppCatList Create(IEnumerable<AppCatKey> keys)
                    {
                        bool[] boolMap = new bool[_keys.Length];
                        // The array has length _keys.Length, so a key's Bit must fall within this
                        // factory's range.
                        foreach (AppCatKey key in keys)
                            boolMap[key.Bit] = true;
                        return Create(boolMap);
                    }

                    /// <summary>
                    /// For example, [true, false, true] becomes "101".
                    /// </summary>
                    private static string MakeKey(bool[] boolMap)
                    {
                        int length = boolMap.Length;
                        char[] chars = new char[length];
                        for (int i = 0; i < length; i++)
                            chars[i] = boolMap[i] ? '1' : '0';
                        return new string(chars);
                    }
                }
            }
        }
    }
}
