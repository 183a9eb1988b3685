/*
 * A fixed, array-backed collection of MaterialDesignState entries. Entries can be enumerated in
 * order, looked up by material ID, compared position by position, and persisted through
 * SerializeHelper. The copying constructor builds a new state object for each entry, while the
 * array constructor keeps the caller's array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Materials
{
    [Serializable]
    public class MaterialDesignStates : IEnumerable<MaterialDesignState>, IPersist, ISerializable
    {
        MaterialDesignState[] _states;

        public MaterialDesignStates()
        {
            _states = new MaterialDesignState[0];
        }

        public MaterialDesignStates(MaterialDesignState[] states)
        {
            // The array is stored by reference, so later changes the caller makes to it show up
            // here.
            _states = states;
        }

        public MaterialDesignStates(MaterialDesignStates materialDesignStates)
        {
            // Deep copy: each state is rebuilt through its own copy constructor.
            int cnt = materialDesignStates._states.Length;
            _states = new MaterialDesignState[cnt];
            for (int i = 0; i < cnt; i++)
                _states[i] = new MaterialDesignState(materialDesignStates._states[i]);
        }

        public bool SameContents(MaterialDesignStates materialDesignStates)
        {
            if (this == materialDesignStates)
                return true;

            // Equal only when the lengths match and each pair at the same index has the same
            // contents, so order matters.
            if (_states.Length == materialDesignStates._states.Length)
            {
                for (int i = 0; i < _states.Length; i++)
                    if (!_states[i].SameContents(materialDesignStates._states[i]))
                        return false;
                return true;
            }

            return false;
        }

        public MaterialDesignState this[Guid id]
        {
            get
            {
                // A linear search that returns the first state whose material has this ID, or null
                // if none does.
                for (int i = 0; i < _states.Length; i++)
                    if (_states[i].Material.ID == id)
                        return _states[i];
                return null;
            }
        }

        #region IEnumerable
        public IEnumerator<MaterialDesignState> GetEnumerator()
        {
            // Yields lazily in array order.
            for (int i = 0; i < _states.Length; i++)
                yield return _states[i];
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
        #endregion

        #region Persistence

        private MaterialDesignStates(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion Persistence
    }
}
