/*
 * Represents one entry of a random length rule: a length, the percentage it takes, whether it is
 * the default, and a wastage value, tied to a parent rule by ID. Public setters go through Set,
 * which raises change notifications. Clone keeps the Id, while Copy and the constructors without
 * an id parameter create a new one. ExportToDB maps the fields onto a
 * RandomLengthAccumulationRuleMemberItem.
 */
using System;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Units;
using System.Xml.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;

namespace LormeNix.MaterialManagement.BusinessEntities.Accumulation
{
    [Serializable]
    public class RandomLengthAccumulationRuleMember : ObservableObject, IRandomLengthAccumulationRuleMember, ICloneable
    {
        #region Fields

        private Guid _id;
        private Guid _parentRuleID;
        private Double _length;
        private Boolean _isDefault;
        private Double _wastageValue;
        /// <summary>
        /// Defaults to 1 for members made with the parameterless constructor; the other
        /// constructors overwrite it.
        /// </summary>
        private byte _percentage = 1;
        #endregion


        #region Constructors

        public RandomLengthAccumulationRuleMember()
        {
            // When XmlSerializer creates a member it uses this constructor, and Id and
            // ParentRuleID are not serialized. A deserialized member therefore gets a fresh Id and
            // an empty ParentRuleID.
            _id = Guid.NewGuid();
        }


        public RandomLengthAccumulationRuleMember(
            Guid parentRuleID,
            Double length,
            Byte percentage,
            Boolean isDefault,
            Double wastageValue)
        {
            // Always makes a new Id; the overload below takes the Id from storage.
            _id = Guid.NewGuid();
            _parentRuleID = parentRuleID;
            _length = length;
            _percentage = percentage;
            _isDefault = isDefault;
            _wastageValue = wastageValue;
        }


        // For Db procedures
        public RandomLengthAccumulationRuleMember(
            Guid id,
            Guid parentRuleID,
            Double length,
            Byte percentage,
            Boolean isDefault,
            Double wastageValue)
        {
            _id = id;
            _parentRuleID = parentRuleID;
            _length = length;
            _percentage = percentage;
            _isDefault = isDefault;
            _wastageValue = wastageValue;
        }

        #endregion


        #region Properties

        [XmlIgnore]
        public Guid Id
        {
            get { return _id; }
            // The internal setter bypasses Set, so changing the Id raises no change notification;
            // RandomLengthAccumulationRule.Copy uses it to give members new IDs.
            internal set { _id = value; }
        }


        [XmlIgnore]
        public Guid ParentRuleID
        {
            get { return _parentRuleID; }
            set { Set(ref _parentRuleID, value, () => ParentRuleID); }
        }


        public Double Length
        {
            get { return _length; }
            set { Set(ref _length, value, () => Length); }
        }


        /// <summary>
        /// No range check here; RandomLengthProperties.IsCompleteSet expects the percentages of a
        /// rule's members to add up to 100.
        /// </summary>
        public Byte Percentage
        {
            get { return _percentage; }
            set { Set(ref _percentage, value, () => Percentage); }
        }


        public Boolean IsDefault
        {
            get { return _isDefault; }
            set { Set(ref _isDefault, value, () => IsDefault); }
        }


        public Double WastageValue
        {
            get { return _wastageValue; }
            set { Set(ref _wastageValue, value, () => WastageValue); }
        }

        #endregion


        #region Methods

        public RandomLengthAccumulationRuleMember Copy()
        {
            RandomLengthAccumulationRuleMember copy = (RandomLengthAccumulationRuleMember)Clone();
            // Clone keeps the Id, so Copy replaces it to make a member with its own identity.
            copy._id = Guid.NewGuid();
            return copy;
        }

        public object Clone()
        {
            // A new instance takes this class's own fields and starts with no change subscribers.
            return new RandomLengthAccumulationRuleMember(_id, _parentRuleID, _length, _percentage, _isDefault, _wastageValue);
        }

        internal RandomLengthAccumulationRuleMemberItem ExportToDB()
        {
            // The fields are read directly, so the item reflects the current values, including the
            // Id.
            return new RandomLengthAccumulationRuleMemberItem
            {
                ID = _id,
                ParentRuleId = _parentRuleID,
                Length = _length,
                Percentage = _percentage,
                IsDefault = _isDefault,
                WastageValue = _wastageValue
            };
        }

        #endregion
    }
}
