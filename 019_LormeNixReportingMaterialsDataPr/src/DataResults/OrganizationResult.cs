/*
 * Lists every organization known to the organization manager as report rows with Id and Name
 * columns. Create constructs the instance, whose constructor registers the columns, and then runs
 * ProcessCommand once to copy each organization into a private list. The report engine reads the
 * rows back through GetRecordData, which advances a cursor and fills FieldData with the current
 * row. No command parameter or data selection is consulted, so every request that is not
 * schema-only gets the same full set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Common;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.ConfigurationBlockComponent.Logic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.MaterialsDataProvider.DataItems;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;

namespace LormeNix.Reporting.MaterialsDataProvider.DataResults
{
    /// <summary>
    /// class that implements a result that contains Organization
    /// </summary>
    public class OrganizationResult : LormeNixDataResult
    {
        /// <summary>
        /// Matches the two columns DefineFields registers.
        /// </summary>
        private const int FIELDSNUMBER = 2;

        private List<OrganizationData> _organizations;

        /// <summary>
        /// Creation Method for the class
        ///</summary>
        public static OrganizationResult Create(MaterialsOutputDataProvider dataProvider,
            LormeNixOutputCommand command,
            bool schemaOnly,
            ReadOnlyCollection<DataContextPart> currentDataSelection)
        {
            OrganizationResult instance = new OrganizationResult(dataProvider);

            instance.ProcessCommand(command, schemaOnly, currentDataSelection);

            return instance;
        }

        private OrganizationResult(MaterialsOutputDataProvider dataProvider)
            : base(dataProvider)
        {
            _organizations = new List<OrganizationData>();

            DefineFields();
        }

        /// <summary>
        /// Method to move to the next row of the layout result
        /// </summary>
        public override bool GetRecordData()
        {
            // The cursor advances first. When it runs past the stored organizations the method
            // returns false and leaves FieldData holding the previous row.
            CurrentRecord += 1;

            if (CurrentRecord < _organizations.Count)
            {
                OrganizationData organizationData = _organizations[CurrentRecord];

                FieldData.Clear();

                FieldData.Add(organizationData.Id);
                FieldData.Add(organizationData.Name);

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

            // Schema-only requests stop after the empty data is created, so the organization
            // manager is not queried.
            if (schemaOnly)
            {
                return;
            }

            // The manager is obtained from the shared ManagerBCMapper instance, keyed by the
            // manager and entity types.
            var manager = ManagerBCMapper.Instance.GetManagerBC<OrganizationManagerBC, Organization>();
            // Organizations are stored in the order GetOrganizations returns them, with no
            // filtering or sorting.
            foreach (IOrganization organization in manager.GetOrganizations())
            {
                OrganizationData sourceObject = new OrganizationData(organization.Id, organization.Name);
                _organizations.Add(sourceObject);
            }
        }

        #region private methods

        private void DefineFields()
        {
            FieldNames.Add("Id");
            FieldTypes.Add(typeof(string));

            FieldNames.Add("Name");
            FieldTypes.Add(typeof(string));
        }

        #endregion
    }
}
