/*
 * Base for the trigger view models, holding a visibility flag that starts as true and the
 * trigger's database Guid, which stays Guid.Empty until assigned.
 */
using LormeNix.Foundation.Utilities;
using System;
using System.Windows;

namespace LormeNix.Admin.UI.FacilityConfig
{
    public abstract class DisplayTrigger : ObservableObject
    {
        #region Fields

        private Guid _triggersDatabaseId;
        private bool _isVisible;

        #endregion

        #region Constructor

        protected DisplayTrigger()
        {
            _isVisible = true;
        }

        #endregion

        #region Public Properties

        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                Set(ref _isVisible, value, () => IsVisible);
            }
        }

        public Guid TriggersDatabaseId
        {
            get { return _triggersDatabaseId; }
            set
            {
                Set(ref _triggersDatabaseId, value, () => TriggersDatabaseId);
            }
        }

        #endregion

        #region Object Member Overrides

        /// <summary>
        /// MemberwiseClone makes a shallow copy: reference fields such as the choice lists and
        /// selected items are shared with the original, not duplicated.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

    }
}
