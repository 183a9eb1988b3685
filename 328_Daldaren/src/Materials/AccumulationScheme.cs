/*
 * Holds a named, described list of accumulation rules, built either directly or from a suite
 * scheme handle. Building from a handle expands every suite rule into one AccumulationRule for
 * each material ID it lists. Each material is looked up through the suite helpers, and the
 * matching rule subclass comes from AccumulationRule.NewInstance. SameContents compares two
 * schemes field by field and then compares their rules pairwise in order. SerializeHelper reads
 * and writes the fields.
 */
using Daldaren.FacilityItem;
using Daldaren.Interfaces;
using Daldaren.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MP = LormeNix.Materials.ModelAccess;
using LormeNix.Persistence.Utilities;

namespace Daldaren.Materials
{
    [Serializable]
    public class AccumulationScheme : IPersist, ISerializable, ISpecializedUndoRedoMementoSkip
    {
        public AccumulationScheme(Guid id, String name, String description, List<AccumulationRule> accumulationRules = null)
        {
            _id = id;
            _name = name;
            _description = description;
            // The list is stored as passed, and it may be null.
            _accumulationRules = accumulationRules;
        }
        public AccumulationScheme(MP.AccumulationSchemeHandle suiteScheme, LormeNix.Utilities.IFacilityAccessor facc)
        {
            _id = suiteScheme.Id;
            _name = suiteScheme.Name;
            _description = suiteScheme.Description;
            // ToList runs the lazy conversion at once, so every material lookup happens during
            // construction.
            _accumulationRules = ConvertSuiteRules(suiteScheme.AccumulationRules, facc).ToList();
        }

        public Guid Id { get { return _id; } }
        public String Name { get { return _name; } }
        public String Description { get { return _description; } }
        /// <summary>
        /// Returns the stored list itself, which can be null for schemes built with the first
        /// constructor.
        /// </summary>
        public IEnumerable<AccumulationRule> AccumulationRules { get { return _accumulationRules; } }

        /// <summary>
        /// Yields one rule for each suite rule and material pair; for example, two suite rules
        /// listing three and one materials give four rules. Null results from NewInstance for
        /// unrecognized handle types are yielded as they are.
        /// </summary>
        private IEnumerable<AccumulationRule> ConvertSuiteRules(IEnumerable<MP.AccumulationRuleHandle> suiteRules, LormeNix.Utilities.IFacilityAccessor facc)
        {
            foreach (MP.AccumulationRuleHandle suiteRule in suiteRules)
            {
                foreach (Guid materialId in suiteRule.MaterialList)
                {
                    IInventoryMaterial material = Daldaren.SuiteHelpers.Materials.GetInventoryMaterial(materialId);
                    yield return AccumulationRule.NewInstance(suiteRule, facc, material);
                }
            }
        }

        /// <summary>
        /// Order matters: the same rules in a different order compare as different.
        /// </summary>
        public Boolean SameContents(AccumulationScheme other)
        {
            if (this == other) return true;
            if (other == null) return false;
            
            if (this._id != other._id) return false;
            // Either list may be null, which the first constructor allows by default.
            if ((this._accumulationRules == null) != (other._accumulationRules == null)) return false;
            // The null check above guarantees that other's list is non-null here.
            if (this._accumulationRules != null && this._accumulationRules.Count != other._accumulationRules.Count) return false;
            if (this._description != other._description) return false;
            if (this.Name != other.Name) return false;

            for (int i = 0; this._accumulationRules != null && i < this._accumulationRules.Count; i++)
            {
                if (!this._accumulationRules[i].SameContents(other._accumulationRules[i])) return false;
            }

            return true;
        }

        private readonly Guid _id;
        private readonly String _name;
        private readonly String _description;
        private readonly List<AccumulationRule> _accumulationRules;

        #region ISerializable Members
        protected AccumulationScheme(SerializationInfo info, StreamingContext context)
        {
            // The helper fills the readonly fields, because this constructor does not assign them
            // itself.
            SerializeHelper.DataIn(this, info, context);
        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion
    }
}
