using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Foundation.Core.Exceptions.DatabaseExceptions;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.Settings;
using Xunit;
using Exposure = LormeNix.Engineering.BuildingCode.ASCE.ExposureCategory;
using FloorProps = Daldaren.Shared.DisplayProperties;

namespace Suite.Tests
{
    // Part 236 (LormeNix.DisplayProperties.dll): typed values of the property grid, the licence
    // flags of the application settings and the facility settings (SQL Server: a read runs up to
    // SettingsManagerBC.Get, part 263, whose transaction scope fails on a closed loopback port).
    public sealed partial class DisplayPropertiesTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3";

        // As the infrastructure initializer (part 261) joins the controllers.
        static DisplayPropertiesTests()
        {
            BCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureBCFactory() });
            ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureManagerBCFactory() });
            NonEntityBCCompositeFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new InfrastructureNonEntityBCFactory() });
        }

        // A Distance property as the property grid hands it to its converter.
        private sealed class Member
        {
            public Distance Length { get; set; }
        }

        private sealed class GridContext : ITypeDescriptorContext
        {
            public GridContext(object instance, string property)
            {
                Instance = instance;
                PropertyDescriptor = TypeDescriptor.GetProperties(instance)[property];
            }

            public IContainer Container => null;
            public object Instance { get; }
            public PropertyDescriptor PropertyDescriptor { get; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() => true;
            public object GetService(Type serviceType) => null;
        }

        // Metric internal units and the Metric scheme, whose "Small" length is shown in whole
        // millimetres.
        private static Distance Typed(string text, float min, float max)
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Metric);
            ApplicationSettings.SetDisplayUnits(UnitsAPI.Instance.UnitSchemes.Single(s => s.Metric));
            var member = new Member { Length = new Distance(min, min, max) };
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(Distance));
            Assert.IsType<DistanceConverter>(converter);
            // The grid shows the value before it takes the typed text; one converter serves every
            // Distance and keeps the limits of the value it showed last.
            var context = new GridContext(member, nameof(Member.Length));
            Assert.Equal(min + " mm", converter.ConvertToString(context, member.Length));
            return (Distance)converter.ConvertFrom(context, null, text);
        }

        [Fact]
        public void ATypedExpressionGivesItsSumInDisplayUnits()
        {
            Distance length = Typed("=10 - 2 + 1", 0, 100);

            Assert.Equal(9f, length.InternalValue, 3);
            Assert.Equal(100f, length.InternalMaxValue, 3);
            Assert.Equal("9 mm", TypeDescriptor.GetConverter(length).ConvertToString(length));
        }

        [Fact]
        public void AValueBeyondTheMaximumIsRefusedWithTheRangeText()
        {
            var error = Assert.Throws<NotSupportedException>(() => Typed("=10 + 5", 0, 12));

            Assert.Equal("The value 15 mm is out of range. Enter a value from 0 mm to 12 mm.", error.Message);
        }

        // Terms are summed left to right; an expression that ends in an operator counts as 0.
        [Fact]
        public void AnExpressionEndingInAnOperatorCountsAsZeroAndIsRefusedBelowTheMinimum()
        {
            Assert.Equal(4f, Typed("=10 - 4 - 2", 1, 12).InternalValue, 3);
            var error = Assert.Throws<NotSupportedException>(() => Typed("=10 +", 1, 12));
            Assert.StartsWith("The value 0 mm is out of range", error.Message);
        }

        // The texts come from the string factory that part 012 finds in LormeNix.DisplayProperties.dll.
        [Fact]
        public void TheDisplayPropertyTextsAreFoundByTheStringTable()
        {
            Assert.Equal("Yes", new YesNo(true).ToString());
            Assert.Equal("<Varies>", Strings.Text(PropertyStrings.Varies));
        }

        [Fact]
        public void TheRefusingLicenceLeavesManagementAndTraceOff()
        {
            Assert.False(ApplicationSettings.IsManagementLicensed);
            Assert.False(ApplicationSettings.IsSystemTrace);
            Assert.False(ApplicationSettings.ApplicationSupportsTrussIntegration);
        }

        // A setting shown only in trace mode stays hidden; one of another region is hidden in the
        // USA configuration, one of North America shown.
        [Fact]
        public void ASettingIsShownOnlyInItsConfigurationAndTraceOnlyWithTheLicence()
        {
            Assert.False(new DynamicBrowsableConfigAttribute(Configuration.All, true).IsBrowsable);
            Assert.False(new DynamicBrowsableConfigAttribute(Configuration.AsiaPacific).IsBrowsable);
            Assert.True(new DynamicBrowsableConfigAttribute(Configuration.NorthAmerica).IsBrowsable);
        }

        [Fact]
        public void AFacilitySettingIsReadUpToTheServer()
        {
            IDataContext context = DataContextBuilder.Create(Unreachable);
            var factory = new FacilitySettingsFactory(new Organization(Guid.NewGuid(), "Facility"), context);
            Guid settingId = Guid.NewGuid();

            // The factory passes on a setting it cannot read; the call it stops at is the
            // server read of SettingsManagerBC.Get.
            Assert.Throws<ServiceException>(() => factory.GetFacilitySetting(settingId));
            Assert.Throws<ServiceException>(() => factory.GetFacilitySettings(new System.Collections.Generic.List<Guid> { settingId }));
            var error = Assert.Throws<ServiceException>(() => SettingsManagerBC.Get<IPersistedProperties>(context, settingId, factory.Facility.Id, true));
            Assert.IsAssignableFrom<SqlException>(Assert.IsType<DatabaseNotFoundException>(error.InnerException).InnerException);
        }

        [Fact]
        public void AFacilitySettingsFactoryNeedsAFacility()
        {
            var error = Assert.Throws<ArgumentNullException>(() => new FacilitySettingsFactory(null));
            Assert.Equal("sourceFacility", error.ParamName);
        }

        // Two of the building codes' decimals (part 226) with their own limits on one page.
        private sealed class Deflections
        {
            public DecimalQuantity Factor { get; set; } = new DecimalQuantity(1f, 0f, 1f, 3);
            public DecimalQuantity Ratio { get; set; } = new DecimalQuantity(360f, 180f, 999f, 0);
        }

        [Fact]
        public void ADecimalIsCheckedAgainstTheLimitsOfItsOwnRow()
        {
            var page = new Deflections();
            TypeConverter converter = TypeDescriptor.GetConverter(typeof(DecimalQuantity));
            converter.ConvertToString(page.Factor);
            converter.ConvertToString(page.Ratio);

            var factor = (DecimalQuantity)converter.ConvertFrom(new GridContext(page, nameof(Deflections.Factor)), null, "0");
            Assert.Equal(1f, factor.MaxValue);
            Assert.Equal(3, factor.DecimalPlaces);
        }

        // The saved search filters of part 020: the tree moves one through the container's ItemMoved.
        [Fact]
        public void AFilterMovedWithNoTreeListeningTakesItsNewPlace()
        {
            var container = new Daldaren.UI.DisplaySnVFilterContainer(new[] { new Daldaren.Shared.DisplayProperties.SearchAndViewFilter("A"), new Daldaren.Shared.DisplayProperties.SearchAndViewFilter("B") });
            IDisplayProperties moved = container.Last();

            Assert.True(container.ItemMoved(moved, 1, 0));
            Assert.Same(moved, container.First());
        }

        // Part 226's exposure per direction, offered from the wind list (B, C, D) while north still
        // holds a category that the list lacks.
        [Fact]
        public void ADirectionWhoseCategoryIsNotOfferedKeepsItWhenAnotherIsEdited()
        {
            var stored = new DirectionalEnums(Exposure.SuburbanAreas) { IsDirectional = true };
            stored.North = Exposure.AboveTreeline;
            var picker = DirectionalPicker.NewDirectionalPicker(stored, null, Exposure.SuburbanAreas, Exposure.ScatteredObstructions, Exposure.FlatOpenTerrain);
            ListPicker south = picker.South;
            south.SelectedItem = picker.Source.Cast<EnumItem>().Last();
            picker.South = south;

            DirectionalEnums written = picker.SelectedEnumDirections;
            Assert.Equal(Exposure.AboveTreeline, written.North);
            Assert.Equal(Exposure.FlatOpenTerrain, written.South);
        }

        // Part 331: a step floor's grid without a level, whose drop has no cap however often the
        // grid reads its visibility checks.
        [Fact]
        public void AStepFloorWithoutALevelKeepsItsDropUncappedAfterTheGridReadsItsChecks()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            var sheet = new FloorProps.DisplayStepFloorProperties(FloorProps.StepFloorProperties.New());

            // The grid reads a visibility check that measures against the level's chords.
            _ = sheet.IsDropDistanceTopChordDepthIncrement;

            Assert.False(sheet.EdittingProperties);
            Assert.True(sheet.DisplayStepOffset.MaxValue > Daldaren.Shared.UnitsFactory.DefaultInstance.DistanceToInternal(1000f, Daldaren.Shared.Units.LengthUnits.Inches));
        }

        // Part 331: a floor truss's interior step condition copied (as the grid copies it) still
        // measures the step against the truss's span, so a step near the end runs to it.
        [Fact]
        public void ACopiedInteriorStepConditionStillRunsANearStepToTheTrussEnd()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            var condition = new FloorProps.DisplayFloorInteriorConditionProperties(new FloorProps.DescriptiveSupporterProperties(), new FloorProps.TrussFramingProperties(), 100f);
            condition.DisplayDetailType = new EnumPicker(FloorProps.DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.TopChordStepIntermediate);
            condition.ContainedProperties.DistanceToBearingX = 96f;

            var copy = new FloorProps.DisplayFloorInteriorConditionProperties(condition);
            var step = (FloorProps.TopChordStepFloorDetailProperties)((FloorProps.FloorDesignDetail)copy.Detail()).DisplayProperties.ContainedDetailProperties;

            Assert.False(step.LeftDetail);
            Assert.True(step.IsNearTrussEnd);
            Assert.Equal(4f, step.StepFloorLength);
        }
    }
}
