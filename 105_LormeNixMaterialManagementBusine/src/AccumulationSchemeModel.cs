/*
 * Wraps one accumulation scheme as a business entity that is built lazily from a handle held in
 * its parent block's scheme collection. When the model was created from a key alone, the handle is
 * looked up on first use, and IsValid depends on that lookup succeeding. Reading Entity builds an
 * AccumulationScheme from the handle once, copying its fields and turning each rule handle into
 * the matching rule entity. Clear drops both entity and handle so the next access looks them up
 * again.
 */
using System;
using System.Linq;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessEntities.Accumulation;
using LormeNix.MaterialManagement.Resources;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using System.Data.SqlTypes;
using AccumulationScheme = LormeNix.MaterialManagement.BusinessEntities.Accumulation.AccumulationScheme;
using AccumulationRule = LormeNix.MaterialManagement.BusinessEntities.Accumulation.AccumulationRule;
using RangeProperties = LormeNix.MaterialManagement.BusinessEntities.Accumulation.RangeProperties;
using RandomLengthProperties = LormeNix.MaterialManagement.BusinessEntities.Accumulation.RandomLengthProperties;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public class AccumulationSchemeModel
    {
        #region Fields

        /// <summary>
        /// Holds the parent block ID and the scheme's entity ID; Id returns the EntityID part.
        /// </summary>
        private readonly AccumulationSchemeKey _key;

        // tracks whether an entity has been changed or references refreshed
        private bool _refreshHandle;

        private readonly BlockModel _parent;

        private AccumulationScheme _entity;
        private AccumulationSchemeHandle _handle;
        #endregion


        #region Properties

        public AccumulationSchemeKey Key
        {
            get { return _key; }
        }

        #region IModelData: members

        public Guid Id
        {
            get { return _key.EntityID; }
        }

        public bool IsValid
        {
            // Reading Handle here can trigger the deferred lookup, so the first IsValid check may
            // search the parent's collection.
            get { return (Handle != null); }
        }
        #endregion

        internal BlockModel Parent
        {
            get { return _parent; }
        }

        public AccumulationScheme Entity
        {
            get
            {
                // The entity is built once and then reused. While the handle is missing this keeps
                // returning null, because the refresh flag is already spent and only Clear sets it
                // again.
                if (_entity == null)
                {
                    if (!IsValid) return null;
                    CreateAccumulationScheme();
                }
                return _entity;
            }
        }

        private AccumulationSchemeHandle Handle
        {
            get
            {
                // The flag is reset before the lookup, so a failed lookup (invalid parent or no
                // match) is not retried until Clear or a new model restores the flag.
                if (_refreshHandle)
                {
                    _refreshHandle = false;
                    // When the parent block is invalid, null is returned and _handle is left
                    // unchanged.
                    if (!_parent.IsValid) return null;

                    // find the handle
                    _handle = _parent.Handle.AccumulationSchemeCollection.Find(Id);
                }
                return _handle;
            }
        }

        #endregion

        #region Construction
        /// <summary>
        /// Used for keys the block's collection did not list; entity and handle are resolved later
        /// through Handle.
        /// </summary>
        internal AccumulationSchemeModel(AccumulationSchemeKey key, BlockModel parent)
        {
            _key = key;
            _parent = parent;

            _entity         = null;
            _handle         = null;
            _refreshHandle  = true;
        }

        /// <summary>
        /// Used by Insert: the supplied entity and its new handle are adopted as they are, and the
        /// key is rebuilt from the parent block ID and the handle ID.
        /// </summary>
        internal AccumulationSchemeModel(AccumulationScheme entity, AccumulationSchemeHandle handle, BlockModel parent)
        {
            _key = new AccumulationSchemeKey(parent.Id, handle.Id);
            _parent = parent;

            _entity     = entity;
            _handle     = handle;
            _refreshHandle = false;
        }

        /// <summary>
        /// Used when the handle is already known; only the entity is built later, on first read of
        /// Entity.
        /// </summary>
        internal AccumulationSchemeModel(AccumulationSchemeHandle handle, BlockModel parent)
        {
            _key = new AccumulationSchemeKey(parent.Id, handle.Id);
            _parent = parent;

            _entity = null;
            _handle = handle;
            _refreshHandle = false;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Forces the next Handle read to search the parent collection again and the next Entity
        /// read to rebuild.
        /// </summary>
        internal void Clear()
        {
            _entity         = null;
            _handle         = null;
            _refreshHandle  = true;
        }

        /// <summary>
        /// Each call replaces _entity with a fresh object, so any earlier entity reference stops
        /// tracking this model. With no handle, _entity becomes null.
        /// </summary>
        public void CreateAccumulationScheme()
        {
            AccumulationSchemeHandle handle = Handle;
            if (handle == null)
            {
                _entity = null;
                return;
            }

            Guid parentBlockId = _parent.Id;
            _entity     = new AccumulationScheme(handle.Id, handle.Name, handle.Description, parentBlockId, handle.Timestamp);
            // Links the scheme to its block's entity, which the parent model produces itself.
            _entity.ConfigurationBlock = _parent.Entity;

            // Rules are added in the order the handle lists them. The type tests run top to
            // bottom, and any other handle type throws ArgumentOutOfRangeException after _entity
            // has already been assigned with the rules converted so far.
            foreach (AccumulationRuleHandle rule in handle.AccumulationRules)
            {
                AccumulationRule r;
                if (rule is RangeRuleHandle)
                {
                    r = CreateAccumulationRule(handle.Id, rule as RangeRuleHandle);
                }
                else if (rule is RandomLengthRuleHandle)
                {
                    r = CreateAccumulationRule(handle.Id, rule as RandomLengthRuleHandle);
                }
                else if (rule is TotalLinearFootageRuleHandle)
                {
                    r = CreateAccumulationRule(handle.Id, rule as TotalLinearFootageRuleHandle);
                }
                else if (rule is StockLengthOptimizationRuleHandle)
                {
                    r = CreateAccumulationRule(handle.Id, rule as StockLengthOptimizationRuleHandle);
                }
                else
                {
                    throw new ArgumentOutOfRangeException($"Unknown accumulation rule type of {rule.GetType()}");
                }
                _entity.AccumulationRules.Add(r);
            }
        }

        /// <summary>
        /// Copies From, To, ResultingLength and WastageValue into a fresh RangeProperties. ToList
        /// gives the rule its own material ID list, separate from the handle's enumeration.
        /// </summary>
        private static RangeAccumulationRule CreateAccumulationRule(Guid schemeId, RangeRuleHandle ruleHandle)
        {
            if( ruleHandle == null ) { return null; }

            RangeAccumulationRule rule = new RangeAccumulationRule(ruleHandle.Id, schemeId, ruleHandle.RuleName);
            rule.DbSortOrder = ruleHandle.SortOrder;
            rule.MaterialIds = ruleHandle.MaterialList.ToList();

            rule.Properties = new RangeProperties();
            rule.Properties.From = ruleHandle.Properties.From;
            rule.Properties.ResultingLength = ruleHandle.Properties.ResultingLength;
            rule.Properties.To = ruleHandle.Properties.To;
            rule.Properties.WastageValue = ruleHandle.Properties.WastageValue;

            return rule;
        }

        /// <summary>
        /// Total linear footage rules carry only ID, scheme ID, name, sort order and materials;
        /// they have no properties to copy.
        /// </summary>
        private static TotalLinearFootageAccumulationRule CreateAccumulationRule(Guid schemeId, TotalLinearFootageRuleHandle ruleHandle)
        {
            if( ruleHandle == null ) { return null; }

            TotalLinearFootageAccumulationRule rule = new TotalLinearFootageAccumulationRule(ruleHandle.Id, schemeId, ruleHandle.RuleName);
            rule.DbSortOrder = ruleHandle.SortOrder;
            rule.MaterialIds = ruleHandle.MaterialList.ToList();
            
            return rule;
        }

        /// <summary>
        /// Stock length optimization rules are copied the same way, with no extra properties.
        /// </summary>
        private static StockLengthOptimizationAccumulationRule CreateAccumulationRule(Guid schemeId, StockLengthOptimizationRuleHandle ruleHandle)
        {
            if( ruleHandle == null ) { return null; }

            StockLengthOptimizationAccumulationRule rule = new StockLengthOptimizationAccumulationRule(ruleHandle.Id, schemeId, ruleHandle.RuleName);
            rule.DbSortOrder = ruleHandle.SortOrder;
            rule.MaterialIds = ruleHandle.MaterialList.ToList();

            return rule;
        }

        /// <summary>
        /// Each random length member becomes a new member entity tagged with the rule's ID, keeping
        /// length, percentage, default flag and wastage in handle order.
        /// </summary>
        private static RandomLengthAccumulationRule CreateAccumulationRule(Guid schemeId, RandomLengthRuleHandle ruleHandle)
        {
            if (ruleHandle == null) {
                return null;
            }

            RandomLengthAccumulationRule rule = new RandomLengthAccumulationRule(ruleHandle.Id, schemeId, ruleHandle.RuleName);
            rule.DbSortOrder = ruleHandle.SortOrder;
            rule.MaterialIds = ruleHandle.MaterialList.ToList();
            rule.Properties = new RandomLengthProperties();
            foreach (RandomLengthMember member in ruleHandle.Properties.Members)
            {
                rule.Properties.Members.Add(new RandomLengthAccumulationRuleMember(member.Id, ruleHandle.Id, member.Length, member.Percentage, member.IsDefault, member.WastageValue));
            }

            return rule;
        }
        #endregion
    }
}
