/*
 * Builds a one-row report data source for a costing context: the organization named by the
 * @Organization parameter, the cost group named by @CostGroup, and the time the command was
 * processed. Create constructs the result, whose constructor registers the three columns, and then
 * runs ProcessCommand to fill the private row list. The report engine afterwards calls
 * GetRecordData repeatedly, and each call copies the next row into FieldData in the same order as
 * the registered column names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.API;
using LormeNix.Reporting.MaterialsDataProvider.DataItems;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;


namespace LormeNix.Reporting.MaterialsDataProvider.DataResults
{
    /// <summary>
    /// class that implements a result that contains all CostingBlock
    /// </summary>
    public class CostingBlockResult : LormeNixDataResult
    {
        /// <summary>
        /// Equals the number of columns DefineFields registers, so it must change whenever a column
        /// is added or removed there.
        /// </summary>
        private const int FIELDSNUMBER = 3;

        /// <summary>
        /// Holds no rows after a schema-only request and one row otherwise, because ProcessCommand
        /// adds a single entry per call and Create calls it once.
        /// </summary>
        private IList<CostingBlockData> _costingBlockData;

        /// <summary>
        /// Creation Method for the class
        ///</summary>
        public static CostingBlockResult Create(MaterialsOutputDataProvider dataProvider,
            LormeNixOutputCommand command,
            bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CostingBlockResult instance = new CostingBlockResult(dataProvider);

            instance.ProcessCommand(command, schemaOnly, currentDataSelection);

            return instance;
        }

        private CostingBlockResult(MaterialsOutputDataProvider dataProvider)
            : base(dataProvider)
        {
            _costingBlockData = new List<CostingBlockData>();

            DefineFields();
        }

        /// <summary>
        /// Method to move to the next row of the layout result
        /// </summary>
        public override bool GetRecordData()
        {
            // The cursor advances before the bounds check. Once it passes the last row the method
            // returns false without clearing FieldData, so the previous row's values stay there.
            CurrentRecord += 1;

            if (CurrentRecord < _costingBlockData.Count)
            {
                CostingBlockData costingBlockData = _costingBlockData[CurrentRecord];

                FieldData.Clear();

                // These values are added in the same order DefineFields registers the names and
                // types: business level, then cost group, then effective date.
                FieldData.Add(costingBlockData.BusinessLevel);
                FieldData.Add(costingBlockData.CostGroup);
                FieldData.Add(costingBlockData.EffectiveDate);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Config and call the necesary query to populate de data source.
        /// </summary>
        protected override void ProcessCommand(LormeNixOutputCommand command, bool schemaOnly, ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            CreateEmptyData();

            if (schemaOnly)
            {
                return;
            }

            IOrganization organization = null;
            LormeNixOutputParameter organizationParameter = (LormeNixOutputParameter)command.Parameters["@Organization"];
            if (organizationParameter != null)
            {
                // The parameter value must be a string holding a GUID. A non-string value fails
                // the cast, and a malformed string makes the Guid constructor throw, which aborts
                // the whole command.
                Guid organizationId = new Guid((string)organizationParameter.Value);
                organization = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>()
                                                        .Get(organizationId, null, false);
            }

            MaterialCostCategoryModel costGroup = null;
            LormeNixOutputParameter costGroupParameter = (LormeNixOutputParameter)command.Parameters["@CostGroup"];
            if (costGroupParameter != null)
            {
                Guid material = new Guid((string)costGroupParameter.Value);
                // The cost-category lookup receives the organization even when it is null, which
                // happens when no @Organization parameter was found.
                costGroup = MaterialApi.Costs.GetMaterialCostCategory(material, organization);
            }
            // A missing organization or cost group becomes a null column instead of skipping the
            // row. For example, an organization named North with no cost group yields the row
            // (North, null, current local time).
            _costingBlockData.Add(new CostingBlockData(organization == null ? null : organization.Name,
                costGroup == null ? null : costGroup.Name, DateTime.Now));
        }

        #region private methods

        private void DefineFields()
        {
            FieldNames.Add("BusinessLevel");
            FieldTypes.Add(typeof(string));

            FieldNames.Add("CostGroup");
            FieldTypes.Add(typeof(string));

            FieldNames.Add("EffectiveDate");
            FieldTypes.Add(typeof(DateTime));
        }

        #endregion
    }
}
