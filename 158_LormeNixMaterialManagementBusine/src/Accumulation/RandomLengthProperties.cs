/*
 * Holds the members of a random length rule in an observable collection and checks them.
 * IsCompleteSet requires the percentages to total 100, and HasDefault requires exactly one default
 * member. Clone builds a new collection of member clones, which keep their IDs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.MaterialManagement.BusinessEntities.Accumulation
{
    [Serializable]
    public class RandomLengthProperties : ObservableObject, IAccumulationRuleProperties, ICloneable
    {
        #region Fields

        private ObservableCollection<RandomLengthAccumulationRuleMember> _members =
            new ObservableCollection<RandomLengthAccumulationRuleMember>();

        #endregion


        #region Properties

        [XmlArray]
        public ObservableCollection<RandomLengthAccumulationRuleMember> Members
        {
            get { return _members; }
            // SetObject guards the collection reference. A null collection makes Clone and both
            // checks throw.
            set { SetObject(ref _members, value, () => Members); }
        }

        #endregion


        #region Methods

        public object Clone()
        {
            RandomLengthProperties clonedObject = new RandomLengthProperties();

            foreach (var lengthRule in _members)
            {
                clonedObject._members.Add((RandomLengthAccumulationRuleMember)lengthRule.Clone());
            }

            return clonedObject;
        }

        public Boolean IsCompleteSet()
        {
            // Percentages are summed as int so byte values cannot wrap. Members of 60 and 40 give
            // true, 50 and 30 give false, and an empty list sums to 0 and gives false.
            return _members.Select((rule) => (int)rule.Percentage).Sum() == 100;
        }

        public Boolean HasDefault()
        {
            Boolean hasDefault = false;

            // Stops at the second default and returns false. No default also gives false, so only
            // exactly one default passes.
            foreach (RandomLengthAccumulationRuleMember member in _members.Where(m => m.IsDefault))
            {
                if (hasDefault)
                {
                    return false;
                }

                hasDefault = true;
            }

            return hasDefault;
        }

        #endregion
    }
}
