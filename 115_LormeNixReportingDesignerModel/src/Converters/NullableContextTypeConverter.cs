/*
 * Offers data context choices for a property that may also hold no value. The list starts with a
 * null entry, followed by DataContextType members, each paired with a localization key. The static
 * constructor builds the collection once through the BaseNamedValueConverter helper, and
 * GetStandardValues returns that shared collection whatever the context. Any DataContextType
 * member missing from the table is not offered.
 */
using System.ComponentModel;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.DesignerModel.Converters
{
    /// <summary>
    /// Its entries are DataContextType values passed as objects, plus one null, rather than
    /// strings.
    /// </summary>
    internal class NullableContextTypeConverter : BaseNamedValueConverter
    {
        #region Private and internal variables
        /// <summary>
        /// Static and shared by all instances. It is filled before the first instance can exist,
        /// because the static constructor runs before any instance is created.
        /// </summary>
        private static TypeConverter.StandardValuesCollection _standardValues;
        #endregion

        /// <summary>
        /// Runs once, before the first use of the type. If the helper throws here, the type cannot
        /// be used afterwards, and each access raises TypeInitializationException.
        /// </summary>
        static NullableContextTypeConverter()
        {
            // Thirty-three rows: one null row followed by thirty-two DataContextType members. The
            // null row has both a null value and a null key, so it is the only entry without a
            // key. Null and DataContextType.None are separate entries, so choosing no context
            // stays distinct from choosing the explicit None member. The rows reach the helper in
            // the order written, with the null row first.
            _standardValues = CreateLocalizedObjectStandardValues(new object[,] 
                                                                  {{null, null},
                                                                   {DataContextType.None, "DesignerModel_DataContextType_None"}, 
                                                                   {DataContextType.Project, "DesignerModel_DataContextType_Project"},
                                                                   {DataContextType.Transaction, "DesignerModel_DataContextType_Transaction"}, 
                                                                   {DataContextType.Structure, "DesignerModel_DataContextType_Structure"}, 
                                                                   {DataContextType.Item, "DesignerModel_DataContextType_Item"}, 
                                                                   {DataContextType.FrameItem, "DesignerModel_DataContextType_FrameItem"},
                                                                   {DataContextType.CallOff, "DesignerModel_DataContextType_CallOff"}, 
                                                                   {DataContextType.Invoice, "DesignerModel_DataContextType_Invoice"},
                                                                   {DataContextType.Batch, "DesignerModel_DataContextType_Batch"}, 
                                                                   {DataContextType.Customer, "DesignerModel_DataContextType_Customer"}, 
                                                                   {DataContextType.Supplier, "DesignerModel_DataContextType_Supplier"}, 
                                                                   {DataContextType.Contact, "DesignerModel_DataContextType_Contact"}, 
                                                                   {DataContextType.Bundle, "DesignerModel_DataContextType_Bundle"}, 
                                                                   {DataContextType.Facility, "DesignerModel_DataContextType_Facility"}, 
                                                                   {DataContextType.Organization, "DesignerModel_DataContextType_Organization"}, 
                                                                   {DataContextType.MaterialCategory, "DesignerModel_DataContextType_MaterialCategory"}, 
                                                                   {DataContextType.MaterialCostCategory, "DesignerModel_DataContextType_MaterialCostCategory"}, 
                                                                   {DataContextType.MultiFamilyUnit, "DesignerModel_DataContextType_MultiFamilyUnit"}, 
                                                                   {DataContextType.Level, "DesignerModel_DataContextType_Level"}, 
                                                                   {DataContextType.Set, "DesignerModel_DataContextType_Set"}, 
                                                                   {DataContextType.Member, "DesignerModel_DataContextType_Member"}, 
                                                                   {DataContextType.FloorPanel, "DesignerModel_DataContextType_FloorPanel"}, 
                                                                   {DataContextType.Wall, "DesignerModel_DataContextType_Wall"}, 
                                                                   {DataContextType.WoodWall, "DesignerModel_DataContextType_WoodWall"},
                                                                   {DataContextType.Truss, "DesignerModel_DataContextType_Truss"},
                                                                   {DataContextType.PlanViewMaterialsList, "DesignerModel_DataContextType_PlanViewMaterialsList"},
                                                                   {DataContextType.FloorContainer, "DesignerModel_DataContextType_FloorContainer"},
                                                                   {DataContextType.Plane, "DesignerModel_DataContextType_Plane"},
                                                                   {DataContextType.OperatingCompany, "DesignerModel_DataContextType_OperatingCompany"},
                                                                   {DataContextType.Employee, "DesignerModel_DataContextType_Employee"},
                                                                   {DataContextType.SupplierGroup, "DesignerModel_DataContextType_SupplierGroup"},
                                                                   {DataContextType.Trip, "DesignerModel_DataContextType_Trip"}});
        }

        #region TypeConverter overrides
        /// <summary>
        /// Returns the same instance every time, so callers share one collection. The context
        /// argument is not read, so every property using this converter sees the same thirty-three
        /// entries.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return _standardValues;
        }
        #endregion
    }
}
