/*
 * A keyed set of on/off display flags: the generic base stores one bool per key in a dictionary,
 * and DisplayFlags fixes the keys to DisplayFlagEnum values and adds int-based access. Only keys
 * registered in Initialize can hold a value; reading any other key gives false and writing it is
 * ignored.
 */
namespace LormeNix.JobManSettings
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public abstract class DisplayableFlags<T> : IDisplayableFlags, ICloneable
    {
        protected Dictionary<T, bool> _dict;

        public abstract bool test(int i);
        public abstract void set(int i, bool value);
        public DisplayableFlags()
        {
            this.Initialize();
        }

        public virtual void Initialize()
        {
            _dict = new Dictionary<T, bool>();
        }

        public int Count
        {
            get 
            { 
                return _dict.Count; 
            }
        }


        /// <summary>
        /// Recreates the dictionary when it is null; Initialize is virtual, so for DisplayFlags
        /// this also registers its key again.
        /// </summary>
        public bool test(T t)
        {
            bool result = false;
            if (_dict == null)
                Initialize();

            if (_dict.ContainsKey(t))
                result = _dict[t];

            return result;
        }

        /// <summary>
        /// Never adds keys: setting a key absent from the dictionary changes nothing, and test on
        /// that key still returns false.
        /// </summary>
        public void set(T t, bool value)
        {
            if (_dict.ContainsKey(t))
                _dict[t] = value;
        }

        public virtual object Clone()
        {
            DisplayableFlags<T> inst = (DisplayableFlags<T>)this.MemberwiseClone();

            if (_dict != null)
            {
                inst._dict = new Dictionary<T, bool>();
                foreach (KeyValuePair<T, bool> kvp in _dict)
                {
                    inst._dict.Add(kvp.Key, kvp.Value);
                }
            }

            return inst;
        }

        /// <summary>
        /// Replaces this dictionary's contents, keys included, with the source's; when the source
        /// dictionary is null this object is left unchanged.
        /// </summary>
        public virtual void Copy(DisplayableFlags<T> from)
        {
            if (from == null || (object)this == (object)from)
            {
                return;
            }

            if (from._dict != null)
            {
                _dict.Clear();
                foreach (KeyValuePair<T, bool> kvp in  from._dict)
                {
                    _dict.Add(kvp.Key, kvp.Value);
                }
            }
        }
    }

    [Serializable]
    public class DisplayFlags : DisplayableFlags<DisplayFlagEnum>
    {
        public override void Initialize()
        {
            base.Initialize();
            _dict.Add(DisplayFlagEnum.DISPLAY_DIMENSION_FLOAT_CHASE, false);
        }

        /// <summary>
        /// Casts the number to DisplayFlagEnum and uses the keyed test, so a number with no
        /// registered key reads as false.
        /// </summary>
        public override bool test(int i)
        {
            return test((DisplayFlagEnum)i);
        }

        public override void set(int i,  bool value)
        {
            set((DisplayFlagEnum)i,value);
        }
    }

}
