using System;

namespace LormeNix.Infrastructure.Helpers
{
    /// <summary>
    /// DataTransferProvider Helper
    /// </summary>
    public static class DataTransferProviderHelper
    {
        /// <summary>
        /// These provider IDs are fixed values and must keep their exact digits, because other code
        /// looks providers up by them; changing one would detach every record keyed to the old ID.
        /// </summary>
        private static Guid _materialsDataTransferProvider_ID = new Guid("1C8B000E-65CD-4205-96CF-454AB1FCD425");
        /// <summary>
        /// Gets the materials data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The materials data transfer provider_ ID.
        /// </value>
        public static Guid MaterialsDataTransferProvider_ID
        {
            get { return _materialsDataTransferProvider_ID; }
        }

        /// <summary>
        /// Each GUID here must stay unique across the providers in this class; a duplicate would
        /// make two providers indistinguishable to anything matching on the ID.
        /// </summary>
        private static Guid _entityTypesDataTransferProvider_ID = new Guid("5F9A09FE-F8B0-496A-BA17-0BDB497A758C");
        /// <summary>
        /// Gets the entity types data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The entity types data transfer provider_ ID.
        /// </value>
        public static Guid EntityTypesDataTransferProvider_ID
        {
            get { return _entityTypesDataTransferProvider_ID; }
        }

        private static Guid _formulasDataTransferProvider_ID = new Guid("34153946-314A-40B4-AB80-BC04B6F0BE25");
        /// <summary>
        /// Gets the formulas data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The formulas data transfer provider_ ID.
        /// </value>
        public static Guid FormulasDataTransferProvider_ID
        {
            get { return _formulasDataTransferProvider_ID; }
        }

        private static Guid _selectionListsDataTransferProvider_ID = new Guid("538ACE5E-AFC0-4E91-9C62-A94C78BC7B9F");
        /// <summary>
        /// Gets the selection lists data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The selection lists data transfer provider_ ID.
        /// </value>
        public static Guid SelectionListsDataTransferProvider_ID
        {
            get { return _selectionListsDataTransferProvider_ID; }
        }

        private static Guid _userDefinedFieldsDataTransferProvider_ID = new Guid("16A33A16-AD12-4B8D-9EFD-4D9D3F7F102D");
        /// <summary>
        /// Gets the user defined fields data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The user defined fields data transfer provider_ ID.
        /// </value>
        public static Guid UserDefinedFieldsDataTransferProvider_ID
        {
            get { return _userDefinedFieldsDataTransferProvider_ID; }
        }

        /// <summary>
        /// The facility settings and query models IDs have their public getters at the end of the
        /// class, not next to their fields.
        /// </summary>
        private static Guid _facilitySettingsDataTransferProvider_ID = new Guid("4D580614-C784-410A-B452-E12E07763D96");

        /// <summary>
        /// Fields are static and never reassigned in this class, so each getter returns the same
        /// value for the life of the process.
        /// </summary>
        private static Guid _queryModelsDataTransferProvider_ID = new Guid("EACB7C1D-17E8-4FBA-9B06-BE13E77CED3B");

        private static Guid _laborWorkTypesDataTransferProvider_ID = new Guid("76D0D8A4-9197-4578-8634-E0A0C849A5F0");
        /// <summary>
        /// Gets the labor work types data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The labor work types data transfer provider_ ID.
        /// </value>
        public static Guid LaborWorkTypesDataTransferProvider_ID
        {
            get { return _laborWorkTypesDataTransferProvider_ID; }
        }

        private static Guid _constantsAndVariablesDataTransferProvider_ID = new Guid("103DE7F3-4D6C-4421-8F98-504D72B57ADF");
        /// <summary>
        /// Gets the constants and variables data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The constants and variables data transfer provider_ ID.
        /// </value>
        public static Guid ConstantsAndVariablesDataTransferProvider_ID
        {
            get { return _constantsAndVariablesDataTransferProvider_ID; }
        }

        private static Guid _matricesDataTransferProvider_ID = new Guid("25E33FCB-3D33-4EC6-B48C-13FAC6F9DD1B");
        /// <summary>
        /// Gets the matrices data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The matrices data transfer provider_ ID.
        /// </value>
        public static Guid MatricesDataTransferProvider_ID
        {
            get { return _matricesDataTransferProvider_ID; }
        }

        private static Guid _laborCostSchemesDataTransferProvider_ID = new Guid("BCEEEDE5-7039-4DC5-952E-041F67DAF3AF");
        /// <summary>
        /// Gets the labor cost schemes data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The labor cost schemes data transfer provider_ ID.
        /// </value>
        public static Guid LaborCostSchemesDataTransferProvider_ID
        {
            get { return _laborCostSchemesDataTransferProvider_ID; }
        }

        private static Guid _laborCostCategoriesDataTransferProvider_ID = new Guid("F8BA4ABA-1BB5-4E3D-8878-071E1751C47B");
        /// <summary>
        /// Gets the labor cost categories data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The labor cost categories data transfer provider_ ID.
        /// </value>
        public static Guid LaborCostCategoriesDataTransferProvider_ID
        {
            get { return _laborCostCategoriesDataTransferProvider_ID; }
        }

        private static Guid _facilityItemListsDataTransferProvider_ID = new Guid("B8C0D9AC-574E-4C10-99CE-BB8C3F26AD80");
        /// <summary>
        /// Gets the facility item lists data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The facility item lists data transfer provider_ ID.
        /// </value>
        public static Guid FacilityItemListsDataTransferProvider_ID
        {
            get { return _facilityItemListsDataTransferProvider_ID; }
        }

        private static Guid _workstationsDataTransferProvider_ID = new Guid("398150DE-66A6-4E5C-8FF1-4EF1B5E251BE");
        /// <summary>
        /// Gets the workstations data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The workstations data transfer provider_ ID.
        /// </value>
        public static Guid WorkstationsDataTransferProvider_ID
        {
            get { return _workstationsDataTransferProvider_ID; }
        }

        private static Guid _facilityCostAndPriceSettingsDataTransferProvider_ID = new Guid("E4933A9E-48CA-4253-9FE4-EAB47CDC9AEC");
        /// <summary>
        /// Gets the facility cost and price settings data transfer provider_ ID.
        /// </summary>
        /// <value>
        /// The facility cost and price settings data transfer provider_ ID.
        /// </value>
        public static Guid FacilityCostAndPriceSettingsDataTransferProvider_ID
        {
            get { return _facilityCostAndPriceSettingsDataTransferProvider_ID; }
        }

        /// <summary>
        /// Exposes the facility settings provider ID declared with the other fields above.
        /// </summary>
        public static Guid FacilitySettingsDataTransferProvider_ID
        {
            get { return _facilitySettingsDataTransferProvider_ID; }
        }

        /// <summary>
        /// Exposes the query models provider ID declared with the other fields above.
        /// </summary>
        public static Guid QueryModelsDataTransferProvider_ID
        {
            get { return _queryModelsDataTransferProvider_ID; }
        }
    }
}
