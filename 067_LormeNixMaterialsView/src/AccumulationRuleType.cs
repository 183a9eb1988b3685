/*
 * Gives each accumulation rule kind from the business enum one shared object that carries its
 * localized display name. Four private subclasses each report one enum value through the abstract
 * Type property. One static instance of each is created once and is reached through the named
 * properties, the List sequence, or Get, which maps an enum value to its instance. The base
 * constructor reads Type to pick a resource key and loads the name through
 * MaterialManagementUIHelpers, so each name is fixed when its instance is built.
 */
using LormeNix.MaterialManagement.BusinessManagers;
using System;
using System.Collections.Generic;
using AccumulationRuleType_E = LormeNix.MaterialManagement.BusinessInterfaces.Enums.AccumulationRuleType;

namespace LormeNix.Materials.View
{
    public abstract class AccumulationRuleType
    {
        #region fields
        private static readonly AccumulationRuleType _range = new RangeRuleType();
        private static readonly AccumulationRuleType _randomLength = new RandomLengthRuleType();
        private static readonly AccumulationRuleType _totalLinearFootage = new TotalLinearFootageType();
        private static readonly AccumulationRuleType _stockLengthOptimization = new StockLengthOptimizationType();
        /// <summary>
        /// Static initializers run in text order, so this array must stay below the four instances
        /// it gathers or it would hold nulls; it also sets the order in which List yields them.
        /// </summary>
        private static readonly AccumulationRuleType[] _list = new[] { _range, _randomLength, _totalLinearFootage, _stockLengthOptimization };
        private readonly string _name;
        #endregion

        #region abstract properties
        public abstract AccumulationRuleType_E Type { get; }
        #endregion

        #region static properties
        public static AccumulationRuleType Range
        {
            get { return _range; }
        }

        public static AccumulationRuleType RandomLength
        {
            get { return _randomLength; }
        }

        public static AccumulationRuleType TotalLinearFootage
        {
            get { return _totalLinearFootage; }
        }

        public static AccumulationRuleType StockLengthOptimization
        {
            get { return _stockLengthOptimization; }
        }

        public static IEnumerable<AccumulationRuleType> List
        {
            get { return _list; }
        }
        #endregion

        #region static methods
        /// <summary>
        /// Returns the shared instance for an enum value, so callers can compare results by
        /// reference; an unlisted value throws ArgumentOutOfRangeException.
        /// </summary>
        public static AccumulationRuleType Get(AccumulationRuleType_E type)
        {
            switch (type)
            {
                case AccumulationRuleType_E.Range:
                    return _range;
                case AccumulationRuleType_E.RandomLength:
                    return _randomLength;
                case AccumulationRuleType_E.TotalLinearFootage:
                    return _totalLinearFootage;
                case AccumulationRuleType_E.StockLengthOptimization:
                    return _stockLengthOptimization;
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unknown accumulation rule type {0}.", type));
            }
        }
        #endregion

        #region properties
        public string Name
        {
            get { return _name; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Only derived types can call this, which keeps the instances limited to those the nested
        /// subclasses provide.
        /// </summary>
        protected AccumulationRuleType()
        {
            string resourceID;
            // Type is virtual and is read here before any subclass constructor body runs; this
            // works because each subclass returns a constant.
            switch (Type)
            {
                case AccumulationRuleType_E.Range:
                    resourceID = "AccumulationRuleType_RangeAccumulationRule";
                    break;
                case AccumulationRuleType_E.RandomLength:
                    resourceID = "AccumulationRuleType_RandomLenthAccumulationRule";
                    break;
                case AccumulationRuleType_E.TotalLinearFootage:
                    resourceID = "AccumulationRuleType_TotalLinearFootageRule";
                    break;
                case AccumulationRuleType_E.StockLengthOptimization:
                    resourceID = "AccumulationRuleType_StockLengthOptimizationAccumulationRule";
                    break;
                // An enum value with no case here falls back to a placeholder key instead of
                // throwing, unlike Get.
                default:
                    resourceID = "Unknown_Accumulation_Rule_Type";
                    break;
            }

            // The name is loaded once per instance, so with only the static instances each display
            // name is read a single time.
            _name = MaterialManagementUIHelpers.GetResourceString(resourceID);
        }
        #endregion

        private class RangeRuleType : AccumulationRuleType
        {
            public override AccumulationRuleType_E Type
            {
                get { return AccumulationRuleType_E.Range; }
            }
        }

        private class RandomLengthRuleType : AccumulationRuleType
        {
            public override AccumulationRuleType_E Type
            {
                get { return AccumulationRuleType_E.RandomLength; }
            }
        }
        private class TotalLinearFootageType : AccumulationRuleType
        {
            public override AccumulationRuleType_E Type
            {
                get { return AccumulationRuleType_E.TotalLinearFootage; }
            }
        }

        private class StockLengthOptimizationType : AccumulationRuleType
        {
            public override AccumulationRuleType_E Type
            {
                get { return AccumulationRuleType_E.StockLengthOptimization; }
            }
        }
    }
}
