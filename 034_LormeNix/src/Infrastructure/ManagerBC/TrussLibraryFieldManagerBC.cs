using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using LormeNix.Infrastructure.Entity;
using LormeNix.Libraries.BusinessEntities;
using LormeNix.Libraries.BusinessLogic;
using static LormeNix.Libraries.Utilities.Resource;

namespace LormeNix.Infrastructure.ManagerBC
{
    /// <summary>
    /// Provides management of TrussLibraryFields.
    /// </summary>
    public static class TrussLibraryFieldManagerBC
    {
        /// <summary>
        /// Retrieves a TrussLibraryField with the given id.
        /// </summary>
        /// <param name="id">The unique identifier of the TrussLibraryField.</param>
        /// <returns>The retrieved TrussLibraryField.</returns>
        public static TrussLibraryField Get(Guid id)
        {
            // Runs against the shared default transaction manager; use the IDataContext or
            // TransactionManager overloads to target another data context.
            return Get(TransactionManager.DefaultInstance, id);
        }

        /// <summary>
        /// Retrieves a TrussLibraryField with the given context and id.
        /// </summary>
        /// <param name="context">The IDataContext to run the TrussLibraryFieldBC against.</param>
        /// <param name="id">The unique identifier of the TrussLibraryField.</param>
        /// <returns>The retrieved TrussLibraryField.</returns>
        public static TrussLibraryField Get(IDataContext context, Guid id)
        {
            // Each call wraps the supplied context in a new TransactionManager, so separate calls
            // do not share one manager instance.
            TransactionManager tm = new TransactionManager(context);
            return Get(tm, id);
        }

        /// <summary>
        /// Retrieves a TrussLibraryField with the given transaction manager and id.
        /// </summary>
        /// <param name="tm">The TransactionManager to run the TrussLibraryFieldBC.</param>
        /// <param name="id">The unique identifier of the TrussLibraryField.</param>
        /// <returns>The retrieved TrussLibraryField.</returns>
        public static TrussLibraryField Get(TransactionManager tm, Guid id)
        {
            // Runs the single-field function of TrussLibraryFieldBC with the id.
            return tm.ExecuteMethodInNonEntityBC<TrussLibraryField, TrussLibraryFieldBC>(TrussLibraryFieldBC.CustomFunction.GetTrussLibraryField, id);
        }

        /// <summary>
        /// Retrieves the list of TrussLibraryFields.
        /// </summary>
        /// <param name="isActive">Flag to select active fields.</param>
        /// <returns>List of TrussLibraryFields.</returns>
        public static IEnumerable<TrussLibraryField> GetAll(bool isActive)
        {
            return GetAll(TransactionManager.DefaultInstance, isActive);
        }

        /// <summary>
        /// Retrieves the list of TrussLibraryFields with the given context.
        /// </summary>
        /// <param name="context">The IDataContext to run the TrussLibraryFieldBC against.</param>
        /// <param name="isActive">Flag to select active fields.</param>
        /// <returns>List of TrussLibraryFields.</returns>
        public static IEnumerable<TrussLibraryField> GetAll(IDataContext context, bool isActive)
        {
            TransactionManager tm = new TransactionManager(context);
            return GetAll(tm, isActive);
        }

        /// <summary>
        /// Retrieves the list of TrussLibraryFields with the given transaction manager.
        /// </summary>
        /// <param name="tm">The TransactionManager to run the TrussLibraryFieldBC.</param>
        /// <param name="isActive">Flag to select active fields.</param>
        /// <returns>List of TrussLibraryFields.</returns>
        private static IEnumerable<TrussLibraryField> GetAll(TransactionManager tm, bool isActive)
        {
            // The isActive flag is passed straight through to the business component, which alone
            // decides how it filters.
            return tm.ExecuteMethodInNonEntityBC<IEnumerable<TrussLibraryField>, TrussLibraryFieldBC>(TrussLibraryFieldBC.CustomFunction.GetAllTrussLibraryFields, isActive);
        }

        /// <summary>
        /// Retrieves the list of TrussLibraryFields for the given context type.
        /// </summary>
        /// <param name="contextType">The context type of the fields.</param>
        /// <param name="isActive">Flag to select active fields.</param>
        /// <returns>List of TrussLibraryFields for the given context type.</returns>
        public static IEnumerable<TrussLibraryField> GetAllByContextType(ContextTypes contextType, bool isActive)
        {
            return GetAllByContextType(TransactionManager.DefaultInstance, contextType, isActive);
        }

        /// <summary>
        /// Retrieves the list of TrussLibraryFields for the given context type.
        /// </summary>
        /// <param name="context">The IDataContext to run the TrussLibraryFieldBC against.</param>
        /// <param name="contextType">The context type of the fields.</param>
        /// <param name="isActive">Flag to select active fields.</param>
        /// <returns>List of TrussLibraryFields for the given context type.</returns>
        public static IEnumerable<TrussLibraryField> GetAllByContextType(IDataContext context, ContextTypes contextType, bool isActive)
        {
            TransactionManager tm = new TransactionManager(context);
            return GetAllByContextType(tm, contextType, isActive);
        }

        /// <summary>
        /// Retrieves the list of TrussLibraryFields for the given context type.
        /// </summary>
        /// <param name="tm">The TransactionManager to run the TrussLibraryFieldBC.</param>
        /// <param name="contextType">The context type of the fields.</param>
        /// <param name="isActive">Flag to select active fields.</param>
        /// <returns>List of TrussLibraryFields for the given context type.</returns>
        private static IEnumerable<TrussLibraryField> GetAllByContextType(TransactionManager tm, ContextTypes contextType, bool isActive)
        {
            // Arguments are passed positionally as contextType then isActive; the order must match
            // what GetAllTrussLibraryFieldsByContextType expects.
            return tm.ExecuteMethodInNonEntityBC<IEnumerable<TrussLibraryField>, TrussLibraryFieldBC>(TrussLibraryFieldBC.CustomFunction.GetAllTrussLibraryFieldsByContextType, contextType, isActive);
        }

        /// <summary>
        /// Deletes a TrussLibraryField with the given id.
        /// </summary>
        /// <param name="trussLibraryFieldsId">The unique identifier of the TrussLibraryField to delete.</param>
        private static void Delete(Guid trussLibraryFieldsId)
        {
            // All Delete overloads are private, so no caller outside this class can remove a field
            // through this manager.
            Delete(TransactionManager.DefaultInstance, trussLibraryFieldsId);
        }

        /// <summary>
        /// Deletes a TrussLibraryField with the given context and id.
        /// </summary>
        /// <param name="context">The IDataContext to run the TrussLibraryFieldBC against.</param>
        /// <param name="trussLibraryFieldsId">The unique identifier of the TrussLibraryField to delete.</param>
        private static void Delete(IDataContext context, Guid trussLibraryFieldsId)
        {
            TransactionManager tm = new TransactionManager(context);
            Delete(tm, trussLibraryFieldsId);
        }

        /// <summary>
        /// Deletes a TrussLibraryField with the given transaction manager and id.
        /// </summary>
        /// <param name="tm">The TransactionManager to run the TrussLibraryFieldBC.</param>
        /// <param name="trussLibraryFieldsId">The unique identifier of the TrussLibraryField to delete.</param>
        private static void Delete(TransactionManager tm, Guid trussLibraryFieldsId)
        {
            // The return value is typed object and ignored; deletion reports nothing back to the
            // caller.
            tm.ExecuteMethodInNonEntityBC<object, TrussLibraryFieldBC>(TrussLibraryFieldBC.CustomFunction.DeleteTrussLibraryField, trussLibraryFieldsId);
        }

        /// <summary>
        /// Saves a TrussLibraryField.
        /// </summary>
        /// <param name="trussLibraryFieldsId">The unique identifier of the TrussLibraryField to save.</param>
        /// <param name="contextType">The context type of the field.</param>
        /// <param name="propertyName">The name of the TrussLibraryField to save.</param>
        /// <param name="propertyDataType">The data type of the TrussLibraryField to save.</param>
        /// <param name="isActive">Flag to set if the TrussLibraryField is active.</param>
        /// <param name="userDefined">Flag to set if the TrussLibraryField is user defined.</param>
        public static void Save(Guid trussLibraryFieldsId, ContextTypes contextType, string propertyName, PropertyTypes propertyDataType, bool isActive, bool userDefined)
        {
            // The same id is passed through unchanged; whether it inserts a new field or updates
            // an existing one is left to the business component.
            Save(TransactionManager.DefaultInstance, trussLibraryFieldsId, contextType, propertyName, propertyDataType, isActive, userDefined);
        }

        /// <summary>
        /// Saves a TrussLibraryField with the given context.
        /// </summary>
        /// <param name="context">The IDataContext to run the TrussLibraryFieldBC against.</param>
        /// <param name="trussLibraryFieldsId">The unique identifier of the TrussLibraryField to save.</param>
        /// <param name="contextType">The context type of the field.</param>
        /// <param name="propertyName">The name of the TrussLibraryField to save.</param>
        /// <param name="propertyDataType">The data type of the TrussLibraryField to save.</param>
        /// <param name="isActive">Flag to set if the TrussLibraryField is active.</param>
        /// <param name="userDefined">Flag to set if the TrussLibraryField is user defined.</param>
        public static void Save(IDataContext context, Guid trussLibraryFieldsId, ContextTypes contextType, string propertyName, PropertyTypes propertyDataType, bool isActive, bool userDefined)
        {
            TransactionManager tm = new TransactionManager(context);
            Save(tm, trussLibraryFieldsId, contextType, propertyName, propertyDataType, isActive, userDefined);
        }

        /// <summary>
        /// Saves a TrussLibraryField with the given transaction manager.
        /// </summary>
        /// <param name="tm">The TransactionManager to run the TrussLibraryFieldBC.</param>
        /// <param name="trussLibraryFieldsId">The unique identifier of the TrussLibraryField to save.</param>
        /// <param name="contextType">The context type of the field.</param>
        /// <param name="propertyName">The name of the TrussLibraryField to save.</param>
        /// <param name="propertyDataType">The data type of the TrussLibraryField.</param>
        /// <param name="isActive">Flag to set if the TrussLibraryField is active.</param>
        /// <param name="userDefined">Flag to set if the TrussLibraryField is user defined.</param>
        private static void Save(TransactionManager tm, Guid trussLibraryFieldsId, ContextTypes contextType, string propertyName, PropertyTypes propertyDataType, bool isActive, bool userDefined)
        {
            // The six values are passed positionally in this exact order; reordering parameters
            // here without changing SaveTrussLibraryField would store values in the wrong fields.
            tm.ExecuteMethodInNonEntityBC<object, TrussLibraryFieldBC>(TrussLibraryFieldBC.CustomFunction.SaveTrussLibraryField, trussLibraryFieldsId, contextType, propertyName, propertyDataType, isActive, userDefined);
        }

        /// <summary>
        /// Builds one column setting per browsable TrussMetaData property whose display name
        /// resolves to a non-empty resource string, keyed by property name. Properties without such
        /// a header are left out entirely, so the grid never shows a column with a raw key as its
        /// header.
        /// </summary>
        public static Dictionary<string, SingleColumnSetting> GenerateGridColumns()
        {
            // TypeDescriptor reads the type's declared properties and their attributes, including
            // any added through a registered type description provider, so the result follows what
            // the component model reports rather than plain reflection.
            PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(typeof(TrussMetaData));
            Dictionary<string, SingleColumnSetting> settings = new Dictionary<string, SingleColumnSetting>();

            foreach (PropertyDescriptor propertyDescriptor in descriptors)
            {
                // Properties marked non-browsable are skipped before any resource lookup.
                if (propertyDescriptor.IsBrowsable)
                {
                    string headerResourceKey = null;
                    string tooltipResourceKey = null;
                    DisplayNameAttribute displayName = propertyDescriptor.Attributes[typeof(DisplayNameAttribute)] as DisplayNameAttribute;
                    if (displayName != null)
                    {
                        // The display name is used as a resource key, not as text. The key is kept
                        // only when the lookup yields a non-empty string, so a missing or blank
                        // resource drops the whole column.
                        string tmp = ResourceManager.GetString(displayName.DisplayName);
                        if (!string.IsNullOrEmpty(tmp))
                        {
                            headerResourceKey = displayName.DisplayName;
                        }
                    }
                    DescriptionAttribute description = propertyDescriptor.Attributes[typeof(DescriptionAttribute)] as DescriptionAttribute;
                    if (description != null)
                    {
                        // Unlike the header, the tooltip key is kept whenever the lookup returns
                        // non-null, so an empty resource string still sets TooltipResourceKey.
                        string tmp = ResourceManager.GetString(description.Description);
                        // A missing description or unresolved key leaves the tooltip key null; the
                        // column is still added as long as the header resolved.
                        if (tmp != null)
                        {
                            tooltipResourceKey = description.Description;
                        }
                    }

                    // The unit attribute may be absent, in which case DisplayUnits is null and the
                    // column carries no unit.
                    LormeNix.Foundation.Units.ExternalUnitAttribute displayUnit = propertyDescriptor.Attributes[typeof(LormeNix.Foundation.Units.ExternalUnitAttribute)] as LormeNix.Foundation.Units.ExternalUnitAttribute;

                    // Only the header decides whether a column is emitted; tooltip and unit are
                    // optional.
                    if (headerResourceKey != null)
                    {
                        // Dictionary.Add throws on a duplicate key. Property names from a single
                        // type's descriptor collection are distinct, so each property yields at
                        // most one entry.
                        settings.Add(propertyDescriptor.Name, new SingleColumnSetting { HeaderResourceKey = headerResourceKey, TooltipResourceKey = tooltipResourceKey, PropertyToBind = propertyDescriptor.Name, DisplayUnits = displayUnit });
                    }
                }
            }
            // Returns an empty dictionary when no property qualifies, never null.
            return settings;
        }
    }
}
