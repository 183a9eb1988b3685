using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.DataAccess.SystemConfiguration;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using Resources = LormeNix.Common.Resources;

namespace LormeNix.Common.BusinessLogic.SystemConfiguration
{
    /// <summary>
    /// This is the business class that contains all the business rule for the entity, ApplicationSelectionListItem.
    /// </summary>
    public sealed class ApplicationSelectionListItemBC : RootEntityBC<ApplicationSelectionListItem>
    {
        #region Private Constants.
        /// <summary>
        /// Resource keys for the broken-rule messages, not display text. Both the name and alias
        /// checks report against the Value and Alias properties defined below.
        /// </summary>
        private const string _selectionList_Name_NotUnique = "SelectionList_Name_Unique";
        private const string _valuePropertyName = "Value";
        private const string _selectionList_Alias_NotUnique = "SelectionList_Alias_Unique";
        private const string _aliasPropertyName = "Alias";
        #endregion

        #region ICommonBC Methods
        /// <summary>
        /// Create a new Application SelectionList item by the given parent.
        /// </summary>
        /// <param name="parent">The parent of a new Application SelectionList item is a category.</param>
        /// <returns>A new instance of Application SelectionList item in created state.</returns>
        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            // The new item starts with no restrictions, flagged true, an empty value and alias,
            // and -1 in the numeric slot. It takes its category id from the parent's Id.
            ApplicationSelectionListItem entity;

            entity = new ApplicationSelectionListItem(Guid.NewGuid(), ApplicationSelectionListItemRestrictions.None,
                true, string.Empty, -1, parent.Id, (SqlBinary)null, string.Empty);

            // The parent is assumed to be an ApplicationSelectionListCategory. Any other type
            // makes the cast null, and the Add call then throws.
            ApplicationSelectionListCategory applicationSelectionListCategory = parent as ApplicationSelectionListCategory;
            // The item joins the category's collection here, so callers get an item already
            // attached to its parent.
            applicationSelectionListCategory.ApplicationSelectionListItemCollection.Add(entity);

            return entity;
        }

        /// <summary>
        /// Validate the Application SelectionList item before update in database.
        /// </summary>
        /// <param name="entity">An instance of Application SelectionList item to be validated.</param>
        /// <returns>Return a list of broken rules if any or an empty lit if nothing broken.</returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            ApplicationSelectionListItem selectionListItem = entity as ApplicationSelectionListItem;

            // The name check runs first. When the name is already taken, the alias is not checked,
            // so at most one rule is returned per call.
            if (MyDAC.IsNameUniqueInCategory(selectionListItem.Value, selectionListItem.Id, selectionListItem.CategoryId) == false)
            {
                brokenRules.Add(new BrokenRule(selectionListItem, _valuePropertyName, _selectionList_Name_NotUnique));
            }
            else if(string.IsNullOrWhiteSpace(selectionListItem.Alias) == false)
            {
                // The item's own Id is passed so that the DAC can leave the item itself out of the
                // duplicate search on update.
                if (MyDAC.IsAliasUniqueInCategory(selectionListItem.Alias, selectionListItem.Id, selectionListItem.CategoryId) == false)
                    brokenRules.Add(new BrokenRule(selectionListItem, _aliasPropertyName, _selectionList_Alias_NotUnique));
            }
            return brokenRules;
        }

        /// <summary>
        /// Validate the Application SelectionList item before insert in database.
        /// </summary>
        /// <param name="entity">An instance of Application SelectionList item to be validated.</param>
        /// <returns>Return a list of broken rules if any or an empty lit if nothing broken.</returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            // Inserts use the same name and alias rules as updates.
            return ValidateForDatabaseUpdate(entity);
        }

        /// <summary>
        /// Execute one custom function.
        /// </summary>
        /// <param name="customFunction">An enumeration value specified what custom function is going to be invoked.</param>
        /// <param name="parameters">An array of objects that is used to pass parameters to the custom function.</param>
        /// <returns>An instance of object that is the result of the call of the custom function.</returns>
        public override object ExecuteCustomFunction(Enum customFunction, object[] parameters)
        {
            // This rejects enum values that do not belong to this class's CustomFunction before
            // the cast below.
            VerifyCustomFunction<CustomFunction>(customFunction);
            return ExecuteCustomFunction((CustomFunction) customFunction, parameters);
        }

        /// <summary>
        /// Execute one custom function.
        /// </summary>
        /// <param name="customFunction">An enumeration value specified what custom function is going to be invoked.</param>
        /// <param name="parameters">An array of objects that is used to pass parameters to the custom function.</param>
        /// <returns>An instance of object that is the result of the call of the custom function.</returns>
        public object ExecuteCustomFunction(CustomFunction customFunction, object[] parameters)
        {
            object retObj = null;
            switch (customFunction)
            {
                case CustomFunction.GetActiveApplicationSelectionListItemNamesByCategory:
                    // A single Guid parameter, the category id, is expected.
                    VerifyParameters<Guid>(customFunction, parameters);
                    retObj = GetActiveApplicationSelectionListItemNamesByCategory((Guid) parameters[0]);
                    break;
                default:
                    // Any other CustomFunction value goes to the base class handler, and null is
                    // returned if that handler does not throw.
                    VerifyNotImplementedFunction(customFunction);
                    break;
            }

            return retObj;
        }

        /// <summary>
        /// Refer to the Application SelectionList item category is required product or not.
        /// </summary>
        /// <param name="category">An instance of the Application SelectionList item category.</param>
        /// <returns>TRUE when the category is required product.</returns>
        public static bool IsRequiredProduct(BaseEntity category)
        {
            // A category counts as the required-product category only when its Id equals this
            // fixed Guid.
            if (category.Id.Equals(new Guid("04663038-59c6-4b05-90ad-5820fe602ae7")))
                return (true);
            return (false);
        }
        #endregion

        #region Static Functions
        /// <summary>
        /// Get skills that user selected.
        /// </summary>
        /// <param name="list">List of available skills.</param>
        /// <param name="selectedSkills">List of selected skills.</param>
        /// <returns>List of skills user selected.</returns>
        public static List<ApplicationSelectionListItem> SelectSkills(List<ApplicationSelectionListItem> list, IList selectedSkills)
        {
            // An existing list is cleared and reused rather than replaced, so callers holding a
            // reference to it see the new selection.
            if (list != null)
            {
                list.Clear();
            }
            else
            {
                list = new List<ApplicationSelectionListItem>();
            }

            // A null selection leaves the list empty, never null.
            if (selectedSkills != null)
            {
                // Every element of selectedSkills must be an ApplicationSelectionListItem, or the
                // foreach cast throws InvalidCastException.
                foreach (ApplicationSelectionListItem selectedObj in selectedSkills)
                {
                    list.Add(selectedObj);
                }
            }

            return list;
        }

        /// <summary>
        /// Checks the validation based on Data Type.
        /// </summary>
        /// <param name="selectionListItem">The ApplicationSelectionListItem instance.</param>
        /// <param name="category">the ApplicationSelectionLis category.</param>
        /// <param name="rules">rules that cannot comply should be added in the brokenRules.</param>
        /// <param name="messageList">message array to show in when data not valid.</param>
        /// <param name="isSaving">Indicating that the checking need to be performed in saving or not.</param>
        public static void CheckValidation(ApplicationSelectionListItem selectionListItem, ApplicationSelectionListCategory category, List<BrokenRule> rules, List<string> messageList, bool isSaving)
        {
            // A null item adds no rules. The category is dereferenced without a check, so it must
            // not be null.
            if (selectionListItem != null)
            {
                // messageList is indexed by position. Index 0 is the out-of-range message, taking
                // min and max arguments. Index 1 is the parse-failure message used for Numeric and
                // Date. Index 5 and index 6 are used by the Currency and Length branches.
                if (category.DataType.Equals(DataType.Numeric))
                {
                    int minVal = Int32.MinValue;
                    int maxVal = Int32.MaxValue;
                    int intValue = 0;
                    
                    // An empty or null value is accepted for every data type; only non-empty text
                    // is validated.
                    if (!string.IsNullOrEmpty(selectionListItem.Value))
                    {
                        // When parsing fails, intValue is left at 0. That lies inside the range,
                        // so only the parse-failure rule is added.
                        if (!Int32.TryParse(selectionListItem.Value, out intValue))
                        {
                            rules.Add(new BrokenRule(selectionListItem, _valuePropertyName, messageList[1]));
                        }
                        if (intValue > maxVal || intValue < minVal)
                        {
                            string[] tempStr = new string[] { minVal.ToString(), maxVal.ToString() };
                            rules.Add(new BrokenRule(selectionListItem, _valuePropertyName, messageList[0], tempStr));
                        }
                    }
                }
                else if (category.DataType.Equals(DataType.Date))
                {
                    // The bounds run from 1 January 1753 to 31 December 9999, the range of SQL
                    // Server datetime.
                    DateTime minVal = new DateTime(1753, 1, 1);
                    DateTime maxVal = new DateTime(9999, 12, 31);
                    DateTime tempMinVal = minVal;
                    DateTime tempMaxVal = maxVal;
                    DateTime tempValue = DateTime.MinValue;

                    if (!string.IsNullOrEmpty(selectionListItem.Value))
                    {
                        // DateTime.TryParse uses the current culture, so the same text can parse
                        // differently depending on the thread's culture.
                        if (!DateTime.TryParse(selectionListItem.Value, out tempValue))
                        {
                            rules.Add(new BrokenRule(selectionListItem, _valuePropertyName, messageList[1]));
                        }
                        // After a failed parse, tempValue is DateTime.MinValue, which is below
                        // 1753. A single unparsable date therefore yields both the parse rule and
                        // the range rule.
                        if (tempValue < tempMinVal || tempValue > tempMaxVal)
                        {
                            string[] s = new string[] { minVal.ToString(), maxVal.ToString() };
                            rules.Add(new BrokenRule(selectionListItem, _valuePropertyName, messageList[0], s));
                        }
                    }
                }
                else if (category.DataType.Equals(DataType.Text))
                {
                    // The length limit is only enforced when isSaving is true, so a text longer
                    // than 255 characters passes non-saving checks.
                    int minLength = 0;
                    int maxLength = 255;
                   
                    if (!string.IsNullOrEmpty(selectionListItem.Value))
                    {
                        if ((selectionListItem.Value.Length > maxLength || selectionListItem.Value.Length < minLength) && isSaving)
                        {
                            string[] s = new string[] { minLength.ToString(), maxLength.ToString() };
                            rules.Add(new BrokenRule(selectionListItem, _valuePropertyName, messageList[0], s));
                        }
                    }
                }
                else if (category.DataType.Equals(DataType.Boolean))
                {
                    double minVal = -9.2233720368547758E+14;
                    double maxVal = 9.2233720368547758E+14;
                    double doubleVal = 0;

                    if (!string.IsNullOrEmpty(selectionListItem.Value))
                    {
                        // A failed parse is ignored here and leaves doubleVal at 0, which is
                        // within range, so unparsable text produces no rule in this branch.
                        double.TryParse(selectionListItem.Value, out doubleVal);
                        if (doubleVal > maxVal || doubleVal < minVal)
                        {
                            string[] s = new string[] { minVal.ToString(), maxVal.ToString() };
                            rules.Add(new BrokenRule(selectionListItem, _valuePropertyName, messageList[0], s));
                        }
                    }
                }
                else if (category.DataType.Equals(DataType.Numeric) || category.DataType.Equals(DataType.Currency))
                {
                    decimal minVal = decimal.MinValue;
                    decimal maxVal = decimal.MaxValue;
                    decimal decimalVal = 0;

                    if (!string.IsNullOrEmpty(selectionListItem.Value))
                    {
                        // A failed decimal parse is reported against the "MaxRange" property with
                        // messageList[5], not against Value.
                        if (!decimal.TryParse(selectionListItem.Value, out decimalVal))
                        {
                            rules.Add(new BrokenRule(selectionListItem, "MaxRange", messageList[5]));
                        }
                        if (decimalVal > maxVal || decimalVal < minVal)
                        {
                            string[] s = new string[] { minVal.ToString(), maxVal.ToString() };
                            rules.Add(new BrokenRule(selectionListItem, _valuePropertyName, messageList[0], s));
                        }
                    }
                }
                else if (category.DataType.Equals(DataType.Length))
                {
                    // Float values must lie within plus or minus 9999.9999. For example, 10000
                    // fails and -9999.9999 passes.
                    double minVal = -9999.9999;
                    double maxVal = 9999.9999;
                    double doubleVal = 0;

                    if (!string.IsNullOrEmpty(selectionListItem.Value))
                    {
                        // A failed parse leaves doubleVal at 0, so only the messageList[6] rule is
                        // added.
                        if (!Double.TryParse(selectionListItem.Value, out doubleVal))
                        {
                            rules.Add(new BrokenRule(selectionListItem, _valuePropertyName, messageList[6]));
                        }
                        if (doubleVal > maxVal || doubleVal < minVal)
                        {
                            string[] s = new string[] { minVal.ToString(), maxVal.ToString() };
                            rules.Add(new BrokenRule(selectionListItem, _valuePropertyName, messageList[0], s));
                        }
                    }
                }
            }
        }
        #endregion

        #region Protected/Private Properties & Methods
        /// <summary>
        /// This casts the base DAC to the selection-list item DAC. It relies on the framework
        /// supplying that DAC type for this BC.
        /// </summary>
        private ApplicationSelectionListItemDAC MyDAC
        {
            get
            {
                return ((ApplicationSelectionListItemDAC)DAC);
            }
        }

        private IEnumerable<IdValuePair> GetActiveApplicationSelectionListItemNamesByCategory(Guid categoryId)
        {
            return MyDAC.GetActiveApplicationSelectionListItemNamesByCategory(categoryId);
        }
        #endregion

        #region Enumeration
        /// <summary>
        /// Custom functions defined for this BC.
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// Return a list of active Application SelectionList item names of a category.
            /// The category id is passed as the only parameter.
            /// </summary>
            GetActiveApplicationSelectionListItemNamesByCategory,
        }
        #endregion

    }
}
