/*
 * Carries the changed property object plus an optional inheritance flag, which the adapter leaves
 * null for plain value changes and sets to true or false when a property's inherited state
 * changes.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ViewModel.FrameImage
{
    public class PropertyValueChangedEventArgs : EventArgs
    {
        #region Private Member Variables

        private object _property;

        private bool? _inheritanceState;

        #endregion

        #region Properties

        public object Property
        {
            get { return _property; }
        }

        public bool HasInheritanceStateChanged
        {
            get { return _inheritanceState.HasValue; }
        }

        public bool IsInherited
        {
            get { return _inheritanceState.GetValueOrDefault(false); }
        }

        /// <summary>
        /// With a null flag both IsInherited and IsOverride read false, so callers check
        /// HasInheritanceStateChanged first.
        /// </summary>
        public bool IsOverride
        {
            get { return !_inheritanceState.GetValueOrDefault(true); }
        }

        #endregion

        #region Constructors

        public PropertyValueChangedEventArgs(object property, bool? inheritanceState)
        {
            _property = property;
            _inheritanceState = inheritanceState;
        }

        #endregion
    }
}
