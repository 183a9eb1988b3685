using System;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.ModeledTruss.Details;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    // Part 331 (PropertiesFloorContainer.dll): a step floor taking its level's floor settings, the
    // drop limit of its grid, and a floor truss's interior step detail made from the level's
    // floor container (where the step runs to the truss end).
    public sealed class PropertiesFloorContainerTests
    {
        public PropertiesFloorContainerTests()
        {
            // The program's internal units: lengths here are inches.
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
        }

        private static float Inches(float value)
        {
            return UnitsFactory.DefaultInstance.DistanceToInternal(value, Units.LengthUnits.Inches);
        }

        // The level as the model program hands it in: its floor container settings.
        private sealed class Level : ISettingsContainer<ICommonLevelSettings>
        {
            private readonly DisplayFloorContainerProperties floorContainer = new DisplayFloorContainerProperties();
            public Guid Id => Guid.Empty;
            public string Name => "Level 1";
            public T GetSettings<T>() where T : class, IDisplayProperties, ICommonLevelSettings => floorContainer as T;
            public bool SetSettings<T>(T settings) where T : class, IDisplayProperties, ICommonLevelSettings => false;
        }

        [Fact]
        public void AStepFloorTakesTheLevelsFloorLoadsAndKeepsItsStep()
        {
            StepFloorProperties step = StepFloorProperties.New();
            Assert.Equal(StepFloorProperties.StepOptions.TopStep, step.StepOption);
            Assert.Equal(Inches(1f), step.StepDropDistance);
            step = StepFloorProperties.New_StepDropDistance(step, Inches(3f));
            step = StepFloorProperties.New_LeftVerticals(step, 2);

            var floor = new PropertiesFloor { FloorLiveLoad = 40f, FloorDeadLoad = 10f };
            var set = (StepFloorProperties)step.SetProperties(floor, Guid.Empty);

            Assert.Equal(40f, set.LoadingProps.LiveLoadMag);
            Assert.Equal(10f, set.LoadingProps.DeadLoadTopChrdMag);
            Assert.False(set.DeckingProps.OverrideSheathing);
            Assert.Equal(Inches(3f), set.StepDropDistance);
            Assert.Equal(2, set.LeftVerticals);
            Assert.Equal(1, set.RightVerticals);
            // The source keeps its own loads.
            Assert.Equal(0f, step.LoadingProps.LiveLoadMag);
        }

        [Fact]
        public void TheDropStopsThreeEighthsShortOfTheContainersMembers()
        {
            var display = new DisplayStepFloorProperties(StepFloorProperties.New(), new FloorContainerProperties());
            Assert.Equal(Inches(12f - 0.375f), display.DisplayStepOffset.MaxValue, 4);
            // Without a level there is no limit.
            Assert.True(new DisplayStepFloorProperties(StepFloorProperties.New()).DisplayStepOffset.MaxValue > Inches(1000f));

            // A drop of whole chord depths (1.5 in) is an increment; one that is not, is not.
            display.ContainedProperties = StepFloorProperties.New_StepDropDistance(display.ContainedProperties, Inches(3f));
            Assert.True(display.IsDropDistanceTopChordDepthIncrement);
            display.ContainedProperties = StepFloorProperties.New_StepDropDistance(display.ContainedProperties, Inches(3.1f));
            Assert.False(display.IsDropDistanceTopChordDepthIncrement);
        }

        [Fact]
        public void AnExistingStepIsMadeSlopedOnlyWhenAskedTo()
        {
            var sloped = new EnumPicker(StepFloorProperties.StepOptions.Sloped);
            // A new step takes any option.
            var added = new DisplayStepFloorProperties(StepFloorProperties.New());
            added.DisplayStepOption = sloped;
            Assert.Equal(StepFloorProperties.StepOptions.Sloped, added.ContainedProperties.StepOption);

            // A step of a level being edited keeps its option, unless the sloped edit is asked for.
            var edited = new DisplayStepFloorProperties(StepFloorProperties.New(), new FloorContainerProperties()) { EdittingProperties = true };
            edited.DisplayStepOption = sloped;
            Assert.Equal(StepFloorProperties.StepOptions.TopStep, edited.ContainedProperties.StepOption);
            edited.DisplayStepOption = new EnumPicker(StepFloorProperties.StepOptions.NoStep);
            Assert.Equal(StepFloorProperties.StepOptions.NoStep, edited.ContainedProperties.StepOption);
            edited.EditingIsSloped = true;
            edited.DisplayStepOption = sloped;
            Assert.Equal(StepFloorProperties.StepOptions.Sloped, edited.ContainedProperties.StepOption);
        }

        private static TopChordStepFloorDetailProperties StepAt(float location)
        {
            var parameters = new DescriptiveSupporterPropertiesParams { Span = 100f, IncludeBearingOption = true, Level = new Level() };
            var condition = (DisplayFloorInteriorConditionProperties)new DisplayDescriptiveFloorTrussPropertiesFactory().GetInitialProperties(parameters);
            Assert.Equal(DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.BottomChordIntermediate, condition.DetailType);

            condition.DisplayDetailType = new EnumPicker(DisplayFloorInteriorConditionProperties.FloorInteriorDetailTypes.TopChordStepIntermediate);
            Assert.True(condition.ContainedProperties.IncludeBearing);
            condition.ContainedProperties.DistanceToBearingX = location;

            var detail = (FloorDesignDetail)condition.Detail();
            Assert.Equal(TrussDetailType.FloorTopChordStep, detail.DetailType);
            Assert.Equal(0f, detail.Location.Y);
            return (TopChordStepFloorDetailProperties)detail.DisplayProperties.ContainedDetailProperties;
        }

        [Fact]
        public void AStepNearATrussEndRunsToIt()
        {
            TopChordStepFloorDetailProperties right = StepAt(96f);
            Assert.False(right.LeftDetail);
            Assert.True(right.IsNearTrussEnd);
            Assert.Equal(4f, right.StepFloorLength);

            TopChordStepFloorDetailProperties left = StepAt(3f);
            Assert.True(left.LeftDetail);
            Assert.True(left.IsNearTrussEnd);
            Assert.Equal(3f, left.StepFloorLength);

            TopChordStepFloorDetailProperties middle = StepAt(50f);
            Assert.False(middle.IsNearTrussEnd);
            Assert.Equal(0f, middle.StepFloorLength);
        }
    }
}
