/*
 * Base for one cell of a grid row: subclasses hold the value, and this class keeps a validation
 * message, a validity flag derived from it, and a modified flag. Copying goes through CopyFrom,
 * which delegates to the overridable DoCopyFrom, and the non-generic ICloneable.Clone asks
 * subclasses for a full copy.
 */
using System;
using System.Runtime.CompilerServices;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    [Serializable]
    public abstract class GridCell : Observable, IValidatable, ICloneable
    {
        private string _validationError;
        private bool _isModified;

        #region Properties

        public abstract object Value { get; set; }

        public abstract GridCell Clone(bool copy);

        public bool IsValid
        {
            get { return string.IsNullOrEmpty(_validationError); }
        }

        public string ValidationError
        {
            get { return _validationError; }
            set
            {
                // Null is stored as empty, so IsValid stays a plain emptiness test; IsValid is
                // announced only when Set reports that the message actually changed.
                if (Set(ref _validationError, value ?? string.Empty))
                    OnPropertyChanged("IsValid");
            }
        }

        public bool IsModified
        {
            get { return _isModified; }
            set { Set(ref _isModified, value); }
        }
        #endregion Properties

        #region ICloneable implementation

        object ICloneable.Clone()
        {
            return Clone(true);
        }

        public bool CopyFrom(GridCell copy)
        {
            // Any exception from DoCopyFrom becomes a false result; fields assigned before the
            // throw keep their new values.
            try
            {
                DoCopyFrom(copy);
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion ICloneable implementation

        protected virtual void DoCopyFrom(GridCell copy)
        {
            ValidationError = copy.ValidationError;
            IsModified = copy.IsModified;
        }

        protected override void Init()
        {
            base.Init();

            ValidationError = null;
        }
    }
}
