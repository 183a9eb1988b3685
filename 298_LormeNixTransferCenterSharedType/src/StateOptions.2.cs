using System;
using System.Runtime.Serialization;
using SharedTypes;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// A class designed to hold a state and a value that indicates if the state is enabled or not.
    /// </summary>
    [DataContract]
    [Serializable]
    public sealed class StateOptions : Observable, IEquatable<StateOptions>
    {
        #region Private Fields

        private StateInfo _state;
        private bool _enabled;

        #endregion

        #region Public Properties

        /// <summary>
        /// The state
        /// </summary>
        [DataMember]
        public StateInfo State
        {
            get => _state;
            // Null is replaced by a new StateInfo, so ToString and GetHashCode can use State
            // directly.
            set => SetObject(ref _state, value ?? new StateInfo());
        }

        /// <summary>
        /// Enables this instance.
        /// </summary>
        [DataMember]
        public bool Enabled
        {
            get => _enabled;
            set => Set(ref _enabled, value);
        }
        #endregion



        #region Methods
        public override string ToString() => string.Concat(State.ShortName, " ", Enabled ? "[*]" : "[ ]");

        public override int GetHashCode()
        {
            int hash = State.GetHashCode();
            SharedUtilities.BuildHashCodePart(ref hash, _enabled);
            return hash;
        }

        /// <summary>
        /// Copy from.
        /// </summary>
        /// <param name="itemToCopy">The item to copy.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void CopyFrom(StateOptions itemToCopy)
        {
            if (itemToCopy == null)
            {
                throw new ArgumentNullException("itemToCopy");
            }

            // The StateInfo reference is shared with the source and not copied.
            State = itemToCopy.State;
            Enabled = itemToCopy.Enabled;
        }

        /// <summary>
        /// Equalses the specified other.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        public bool Equals(StateOptions other) => other != null && State == other.State && Enabled == other.Enabled;
        #endregion
    }
}
