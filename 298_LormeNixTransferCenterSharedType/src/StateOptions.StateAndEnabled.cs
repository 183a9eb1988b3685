using System;
using System.Runtime.Serialization;
using SharedTypes;

namespace LormeNix.TransferCenter.SharedTypes
{
    /// <summary>
    /// A class designed to hold a state and a value that indicates if the state is enabled or not.
    /// </summary>
    public sealed partial class StateOptions : Observable, IEquatable<StateOptions>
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

        #endregion
    }
}
