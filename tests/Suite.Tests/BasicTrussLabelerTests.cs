extern alias autoFrame;

using System;
using System.Collections;
using System.IO;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.Settings;
using Xunit;
using GableFramingManager = autoFrame::Daldaren.EntityManager.GableFramingManager;

namespace Suite.Tests
{
    /// <summary>
    /// The label manager's basic truss labeler (Daldaren.LabelingServices.dll): a roof truss whose
    /// label part 088's gable framing manager asks for again gets a new one from its type's truss label
    /// settings in the job.
    /// </summary>
    public class BasicTrussLabelerTests : JobServicesTests
    {
        private static readonly Guid CommonType = new Guid("6D0F0C1E-4B8A-4F52-9C1D-2E7A3B5C9F01");
        private static readonly Guid GirderType = new Guid("0B7E5A33-91C4-4C2B-8E6F-5D2A1C9B4E72");

        // A new job whose label manager settings hold the truss label template of each type.
        private IJobPortalEx NewJob(string name, params Tuple<Guid, string>[] templates)
        {
            var plan = (IViewRouterEx)services.NewJob(new NewJobOptions(Path.Combine(folder, name), "UI", JobApplicationStyle.FramedEngineering));
            var labelling = new DisplayLabelManagerProperties();
            foreach (var template in templates)
            {
                labelling.ContainedProperties.LabelingContainers.Add(new EntityTypeSubGroupLabelSettings
                {
                    Template = template.Item2,
                    TypeIdentifier = new EntityTypeIdentifier(null, template.Item1, EntityTypeUsageCategory.Roof)
                });
            }
            plan.JobPortal.Job.SavePropertiesType(labelling);
            return plan.JobPortal;
        }

        // A roof truss of the type on the job's current level.
        private static RoofTrussEntity PlacedTruss(IJobPortalEx portal, Guid entityType)
        {
            var truss = new EntityTrussTests.PlacedRoofTruss(96);
            truss.Properties.TypeDescription = new TrussTypeDescription { EntityTypeID = entityType };
            portal.Job.CurrentLevel.AddEntity(truss);
            return truss;
        }

        [Fact]
        public void A_roof_truss_whose_label_is_requested_again_gets_a_new_one_from_its_truss_label_settings()
        {
            IJobPortalEx portal = NewJob("Trusses.job", Tuple.Create(CommonType, "T" + InternalLabelingConstants.IncrementalSequence));
            RoofTrussEntity first = PlacedTruss(portal, CommonType);
            RoofTrussEntity second = PlacedTruss(portal, CommonType);
            var gables = (GableFramingManager)portal.Managers.FindManager(typeof(GableFramingManager));
            gables.NewLabelRequested(first, new ArrayList());
            gables.NewLabelRequested(second, new ArrayList());
            Assert.Equal(new[] { "T1", "T2" }, new[] { first.Label.Text, second.Label.Text });

            ILabel old = first.Label;
            portal.HasUnsavedChanges = false;
            gables.NewLabelRequested(first, new ArrayList());

            Assert.NotSame(old, first.Label);
            Assert.Equal("T1", first.Label.Text);
            Assert.Same(first, first.Label.Parent);
            // Placed at the middle of the truss in plan.
            Assert.Equal(48f, first.Label.Location.X, 3);
            Assert.True(portal.HasUnsavedChanges);
        }

        // The labels 088's gable framing manager asks for the trusses, in turn.
        private static string[] NewLabels(IJobPortalEx portal, params RoofTrussEntity[] trusses)
        {
            var gables = (GableFramingManager)portal.Managers.FindManager(typeof(GableFramingManager));
            foreach (RoofTrussEntity truss in trusses)
                gables.NewLabelRequested(truss, new ArrayList());
            return Array.ConvertAll(trusses, truss => truss.Label.Text);
        }

        [Fact]
        public void Each_truss_takes_the_template_of_its_own_type()
        {
            IJobPortalEx portal = NewJob("Types.job",
                Tuple.Create(CommonType, "T" + InternalLabelingConstants.IncrementalSequence),
                Tuple.Create(GirderType, "G" + InternalLabelingConstants.IncrementalSequence));
            Assert.Equal(new[] { "T1", "G1" }, NewLabels(portal, PlacedTruss(portal, CommonType), PlacedTruss(portal, GirderType)));
        }

        [Fact]
        public void With_no_consolidation_the_default_template_gives_each_truss_its_sequence_number()
        {
            IJobPortalEx portal = NewJob("Defaults.job");
            Assert.Equal(new[] { "1", "2" }, NewLabels(portal, PlacedTruss(portal, CommonType), PlacedTruss(portal, CommonType)));
        }
    }
}