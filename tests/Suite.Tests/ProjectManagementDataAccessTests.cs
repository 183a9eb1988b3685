using System;
using System.Collections.Generic;
using LormeNix.Administration.BusinessEntities.JobNameConfiguration;
using LormeNix.Management.Settings;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;
using Xunit;

namespace Suite.Tests
{
    // Part 117 (LormeNix.ProjectManagement.DataAccess): what its data access classes build before
    // the first server call.
    public sealed class ProjectManagementDataAccessTests
    {
        // An emptied property list names the jobs after the structure, as a missing list does: the
        // server refuses CONCAT of a single argument, and with it the whole batch.
        [Fact]
        public void ACategoryWithAnEmptyJobNameListTakesTheStructureNameAlone()
        {
            var settings = new JobNameConfigurationSettings();
            settings.JobNameConfigurations.Add(new JobNameConfiguration(Guid.NewGuid()) { JobNameProperties = new List<JobNameProperty>() });

            string sql = new StructureDAC().GetUpdateAllJobNamesSQL(settings, Guid.NewGuid());

            Assert.Contains("Left(s.StructureName, 100)", sql);
            Assert.DoesNotContain("Concat", sql);
        }
    }
}
