/*
 * Creates and saves a new project at the home facility. A reference number is generated first,
 * then the project is inserted and its project-level user-defined values are added. `Update` runs
 * only when the insert and the value step produced no broken rules. The project is returned either
 * way.
 */
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.BusinessOrganizationConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Common.BusinessManagers.UserDefinedFields;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessManagers.SystemConfiguration;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Management.LoadTest.Tests
{
    /// <summary>
    /// This class is a wrapper around projectBC so that we dont have to create model / app etc. 
    /// We wont have to open a project.
    /// </summary>
    public class ProjectLoadTestManager
    {
        private readonly FacilityManagerBC _facilityManagerBC =
            ManagerBCMapper.Instance.GetManagerBC<FacilityManagerBC, Facility>();

        /// <summary>
        /// This method creates a new Project.
        /// </summary>
        public Project CreateProject()
        {
            // `CreateNewProject` is given the home facility, and the numbering and user-defined
            // field steps below then read `project.Facility`.
            var projectBc = ManagerBCMapper.Instance.GetManagerBC<ProjectManagerBC, Project>();
            var project = projectBc.CreateNewProject(_facilityManagerBC.GetHomeFacility());

            // set the reference for new project
            SetReferenceNumber(project);

            // insert
            var brokenRuleList = projectBc.Insert(project);

            // Adds values for the facility's project-level user-defined fields, using calculators
            // built for this project.
            var udvBrokenRules = ManagerBCMapper.Instance
                .GetManagerBC<UserDefinedValueManagerBC, UserDefinedValue>()
                .AddNewUserDefinedValuesToParent(project.Facility.UserDefinedFieldCollection,
                    UserDefinedFieldLevel.Project, project,
                    /*jobDetails*/ null, /*copyFromUserDefinedCollectionId*/null, //when it is null, gets the default fx values
                    new DynamicPropertyCalculatorProvider().GetCalculators(project));

            // A null result counts as no broken rules.
            if (udvBrokenRules != null && udvBrokenRules.Any())
            {
                brokenRuleList.AddRange(udvBrokenRules);
            }

            // An update runs only after a clean insert and value step; otherwise the project is
            // left as inserted.
            if (!brokenRuleList.Any())
            {
                brokenRuleList.AddRange(projectBc.Update(project));
            }

            // The project is returned whether or not `brokenRuleList` holds entries.
            return project;
        }

        private void SetReferenceNumber(Project project)
        {
            var nsmbc = ManagerBCMapper.Instance.GetManagerBC<NumberingSystemManagerBC, NumberingSystem>();
            // The facility decides which numbering system is used; the classification id it
            // returns through `out` is discarded.
            var ns = nsmbc.GetNumberingSystemUsedForGeneratingReference(project.Facility);
            nsmbc.GenerateReferenceNumberForProject(ns, project.Facility, project.Id, null, out var numberingSystemClassificationId, out var reference);
            project.Reference = reference;
        }

    }
}
