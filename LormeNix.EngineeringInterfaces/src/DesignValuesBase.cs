using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.EngineeringInterfaces
{
    /// <summary>
    /// Base of every design values record: XML storage with a checksum, the null flag of a default
    /// profile, and what the values are complete enough to design.
    /// </summary>
    [Serializable]
    public abstract class DesignValuesBase : XmlSerializableBase, IDesignValues
    {
        protected bool _isNull;
        private DesignableTypes _designableTypes;

        protected DesignValuesBase()
        {
        }

        protected DesignValuesBase(DesignValuesBase copy)
        {
            if (copy == null)
            {
                throw new ArgumentNullException(nameof(copy));
            }

            _isNull = copy._isNull;
            _designableTypes = copy._designableTypes;
        }

        /// <summary>
        /// True for a record that carries no engineering data; setting any value through
        /// <see cref="Set{T}"/> clears it.
        /// </summary>
        public bool IsNull
        {
            get { return _isNull; }
            set { _isNull = value; }
        }

        /// <summary>
        /// What was set, together with what the values themselves allow (<see cref="GetDesignableTypes"/>);
        /// stored in the XML.
        /// </summary>
        public DesignableTypes DesignableTypes
        {
            get { return GetDesignableTypes(); }
            set { _designableTypes = value; }
        }

        protected virtual DesignableTypes GetDesignableTypes()
        {
            return _designableTypes;
        }

        /// <summary>
        /// Stores a changed value, marks the record as holding data and announces the change.
        /// </summary>
        protected void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            _isNull = false;
            OnPropertyChanged(propertyName);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
        }

        /// <summary>
        /// A shallow copy; records holding arrays or dictionaries copy them deeply.
        /// </summary>
        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Reads back a record written by ToXml; null when the type is not a design values record.
        /// </summary>
        public static new DesignValuesBase FromXml(string xml, string typeName)
        {
            return XmlSerializableBase.FromXml(xml, typeName) as DesignValuesBase;
        }

        /// <summary>
        /// Throws when the stored XML does not match the checksum saved with it.
        /// </summary>
        /// <exception cref="ConstraintException"></exception>
        public static void ValidateCheckSum(string xml, Guid dataId, int checkSum)
        {
            if (string.IsNullOrWhiteSpace(xml) || checkSum != GenerateCheckSum(xml, dataId))
            {
                throw new ConstraintException(
                    $"Data corruption has been detected for Id {dataId}. Users must not manually alter this data");
            }
        }
    }
}
