/*
 * Wraps a NumberingSystem with a display name and an optional transaction status so it can be
 * bound in the UI. NumberingMethod and MaxNumber read straight through to the wrapped object. A
 * handler attached in the constructor re-raises change notifications for these two properties when
 * the wrapped object reports the properties they follow. Name is the only value this class stores
 * and changes itself.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Admin.UI.Configuration
{
    public class NumberingSystemInfo : ObservableObject
    {
        private string _name;

        /// <summary>
        /// Fixed after construction, and must not be null because the constructor subscribes to its
        /// PropertyChanged.
        /// </summary>
        private readonly NumberingSystem _originalNumberingSystem;
        /// <summary>
        /// Null when the wrapper was built through the two-argument constructor.
        /// </summary>
        private readonly TransactionStatusBlockDetail _transactionStatus;

        /// <summary>
        /// The numbering system of a level that has no transaction status (projects, groups, ...).
        /// </summary>
        public NumberingSystemInfo(NumberingSystem originalNumberingSystem, string name)
            : this(originalNumberingSystem, name, null)
        {
        }

        public NumberingSystemInfo(NumberingSystem originalNumberingSystem, string name, TransactionStatusBlockDetail transactionStatus)
        {
            _originalNumberingSystem = originalNumberingSystem;
            _name = name;
            _transactionStatus = transactionStatus;

            _originalNumberingSystem.PropertyChanged += (_originalNumberingSystem_PropertyChanged);
        }
        #region Public Properties
        public TransactionStatusBlockDetail TransactionStatus
        {
            get { return _transactionStatus; }
        }

        public NumberingSystem OriginalNumberingSystem
        {
            get { return _originalNumberingSystem; }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                // Name is changed through the base class's Set, the same base whose
                // OnPropertyChanged the handler below uses for the read-through properties.
                Set(ref _name, value);
            }
        }

        public NumberingMethod NumberingMethod
        {
            get { return _originalNumberingSystem.NumberingMethod; }
        }

        public string MaxNumber
        {
            get { return _originalNumberingSystem.MaxNumber; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Translates wrapped property names into this wrapper's names. A NumberingMethod change is
        /// reported as NumberingMethod, and a SequenceLength or AlphaLength change is reported as
        /// MaxNumber, because MaxNumber is only read from the wrapped object and has no other
        /// change source here. Any other property name is ignored.
        /// </summary>
        private void _originalNumberingSystem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("NumberingMethod"))
                OnPropertyChanged(() => NumberingMethod);
            else if (e.PropertyName.Equals("SequenceLength") || e.PropertyName.Equals("AlphaLength"))
                OnPropertyChanged(() => MaxNumber);
        }
        #endregion
    }
}
