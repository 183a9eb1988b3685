/*
 * Holds a named accumulation scheme: its description, the configuration block it points to, and an
 * ordered list of accumulation rules. Clone and Copy make duplicates; Copy gives the scheme a new
 * Id and lets each rule copy itself. For storage, SortRules and UpdateSortOrderForDBInsert keep
 * the list order and each rule's DbSortOrder in step. RulesTable and RulesMaterials then turn the
 * rules into two DataTables, one row per rule and one row per rule and material pair.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Linq.Expressions;
using System.Xml.Serialization;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;
using LormeNix.Infrastructure.ProductInfo;

using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces.Enums;

namespace LormeNix.MaterialManagement.BusinessEntities.Accumulation
{
    [Serializable]
    public class AccumulationScheme : CacheableEntity, IAccumulationScheme
    {
        #region Fields

        private string _name;
        private string _description;
        private Guid _configurationBlockID;
        /// <summary>
        /// Not set by any constructor; only the ConfigurationBlock setter fills it, so a scheme
        /// built from an ID alone has a null block.
        /// </summary>
        private IConfigurationBlock _configurationBlock;

        #endregion

        #region Constructors

        public AccumulationScheme()
        {
        }


        public AccumulationScheme(Guid id, string name, string description)
            : base(id)
        {
            _name = name;
            _description = description;
        }


        public AccumulationScheme(Guid id, string name, string description, Guid configurationBlockID, SqlBinary timeStamp)
            : base(id)
        {
            _name = name;
            _description = description;
            _configurationBlockID = configurationBlockID;
            TimeStamp = timeStamp;
        }

        #endregion

        #region Properties

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value, () => Name); }
        }


        public string Description
        {
            get { return _description; }
            set { Set(ref _description, value, () => Description); }
        }


        public Guid ConfigurationBlockID
        {
            get { return _configurationBlockID; }
            set { Set(ref _configurationBlockID, value, () => ConfigurationBlockID); }
        }


        public IConfigurationBlock ConfigurationBlock
        {
            get { return _configurationBlock; }
            // The ID is synced only when Set reports a change: a null block sets
            // ConfigurationBlockID to Guid.Empty, otherwise to the block's Id. Setting
            // ConfigurationBlockID directly leaves _configurationBlock untouched.
            set { if (Set(ref _configurationBlock, value, () => ConfigurationBlock)) ConfigurationBlockID = _configurationBlock == null ? new Guid() : _configurationBlock.Id; }
        }

        /// <summary>
        /// Starts empty, so a new scheme has no rules rather than a null list.
        /// </summary>
        private List<AccumulationRule> _accumulationRules = new List<AccumulationRule>();

        public List<AccumulationRule> AccumulationRules
        {
            get { return _accumulationRules; }
            // Replaces the list without a change notification, unlike the other setters, and uses
            // the caller's list as is; a null list makes the loops below throw.
            set { _accumulationRules = value; }
        }

        #endregion

        #region Methods

        // Custom implementation to make a deep copy
        // from LormeNix.Infrastructure.Entity.CacheableEntity
        public override object Clone()
        {
            AccumulationScheme accumulationScheme = (AccumulationScheme)base.Clone();
            // A new list is assigned so the clone does not use the original's list;
            // CopyListElements then fills it from this scheme's rules.
            accumulationScheme._accumulationRules = new List<AccumulationRule>();

            CloningHelper.CopyListElements(_accumulationRules, accumulationScheme._accumulationRules);

            return accumulationScheme;
        }

        public AccumulationScheme Copy()
        {
            // The copy gets a fresh Id but keeps the name, description, configuration block ID and
            // TimeStamp; only the block's ID is carried over, not the _configurationBlock object.
            AccumulationScheme scheme = new AccumulationScheme(Guid.NewGuid(), _name, _description, _configurationBlockID, TimeStamp);

            foreach (AccumulationRule acumulationRule in _accumulationRules)
            {
                // Each rule's own Copy decides how its properties and IDs are duplicated.
                scheme.AccumulationRules.Add(acumulationRule.Copy());
            }

            return scheme;
        }


        internal void SortRules()
        {
            // Sorts in ascending DbSortOrder, so orders 3, 0 and 7 give the sequence 0, 3, 7.
            // List.Sort is not stable, so rules with equal DbSortOrder may swap places.
            _accumulationRules.Sort(
                delegate(AccumulationRule x, AccumulationRule y) { return x.DbSortOrder.CompareTo(y.DbSortOrder); });
        }


        internal void UpdateSortOrderForDBInsert()
        {
            int index;
            // Renumbers from the current list position. After the middle one of three rules
            // numbered 0, 1 and 2 is removed, the other two become 0 and 1. Call this before
            // RulesTable so the Sort column matches the list order.
            for (index = 0; index < _accumulationRules.Count; index++)
            {
                _accumulationRules[index].DbSortOrder = index;
            }
        }


        // Only intended for DB access
        internal DataTable RulesTable()
        {
            // These indexes must match the order in which the columns are added below.
            const Int32 idIndex = 0;
            const Int32 schemeIdIndex = 1;
            const Int32 nameIndex = 2;
            const Int32 typeIndex = 3;
            const Int32 sortIndex = 4;
            const Int32 propertiesIndex = 5;

            DataTable table = new DataTable("AccumulationRulesType");
            table.Columns.Add("AccumulationRulesId", typeof(Guid));
            table.Columns.Add("AccumulationSchemesId", typeof(Guid));
            table.Columns.Add("Name", typeof(String));
            table.Columns.Add("RuleType", typeof(int));
            table.Columns.Add("Sort", typeof(Int16));
            table.Columns.Add("Properties", typeof(string));

            // One buffer is reused for every row. Rows.Add copies the values into a new DataRow,
            // so overwriting the buffer on the next pass leaves earlier rows as they were.
            Object[] rowValues = new Object[6];

            foreach (AccumulationRule rule in _accumulationRules)
            {
                rowValues[idIndex] = rule.Id;
                rowValues[schemeIdIndex] = this.Id;
                rowValues[nameIndex] = rule.RuleName;
                rowValues[typeIndex] = rule.RuleType;
                rowValues[sortIndex] = rule.DbSortOrder;
                // Properties are read through IAccumulationRule and stored as a string in the
                // Properties column.
                rowValues[propertiesIndex] = SerializationHelper.ObjectToString(((IAccumulationRule)rule).Properties, false);
                table.Rows.Add(rowValues);
            }

            return table;
        }


        // Only intended for DB access
        internal DataTable RulesMaterials()
        {
            const Int32 ruleIdIndex = 0;
            const Int32 materialIdIndex = 1;

            DataTable table = new DataTable("MaterialAccumulationRulesType");
            table.Columns.Add("AccumulationRulesId", typeof(Guid));
            table.Columns.Add("MaterialsId", typeof(Guid));

            Object[] rowValues = new Object[2];

            // Adds one row per rule and material pair: two rules with three and zero materials
            // give three rows, and a rule with no materials adds nothing.
            foreach (AccumulationRule rule in _accumulationRules)
            {
                foreach (Guid materialId in rule.MaterialIds)
                {
                    rowValues[ruleIdIndex] = rule.Id;
                    rowValues[materialIdIndex] = materialId;
                    table.Rows.Add(rowValues);
                }
            }

            return table;
        }

        #endregion
    }
}
