using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Foundation.Units;
using LormeNix.ModeledTruss.Details;
using Xunit;

namespace Suite.Tests
{
    // Part 318 (PropertiesTruss.dll): comparing beam-pocket details, whether a pocket takes a
    // filler and whether two details are the same.
    public sealed partial class PropertiesTrussTests
    {
        private static float Inches(float value)
        {
            return UnitsFactory.DefaultInstance.DistanceToInternal(value, Units.LengthUnits.Inches);
        }

        private static BeamPocketDetailProperties Pocket(RoofBeamPocketTypes type, float width, float maximumWidth = 12f)
        {
            return new BeamPocketDetailProperties { BeamPocketType = type, WidthWithoutBearing = Inches(width), BeamPocketMaximumWidth = Inches(maximumWidth) };
        }

        [Fact]
        public void APocketUnderItsMaximumWidthTakesAFiller()
        {
            var pocket = new BeamPocketDetailProperties();
            Assert.True(pocket.UseFiller(Pocket(RoofBeamPocketTypes.Standard, 10f)));
            Assert.False(pocket.UseFiller(Pocket(RoofBeamPocketTypes.Standard, 13f)));
            // A maximum of about nothing limits nothing.
            Assert.True(pocket.UseFiller(Pocket(RoofBeamPocketTypes.Standard, 13f, 0f)));
        }

        [Fact]
        public void PocketsCompareOnlyWhileThereIsAPocket()
        {
            Assert.True(Pocket(RoofBeamPocketTypes.None, 10f).SameDetailProperties(Pocket(RoofBeamPocketTypes.None, 13f)));
            Assert.False(Pocket(RoofBeamPocketTypes.Standard, 10f).SameDetailProperties(Pocket(RoofBeamPocketTypes.Standard, 13f)));
            Assert.True(Pocket(RoofBeamPocketTypes.Standard, 10f).SameDetailProperties(Pocket(RoofBeamPocketTypes.Standard, 10f)));
            Assert.False(Pocket(RoofBeamPocketTypes.None, 10f).SameDetailProperties("not a pocket"));
        }

        [Fact]
        public void APocketOfNoTypeDiffersFromAStandardPocketEitherWay()
        {
            var none = Pocket(RoofBeamPocketTypes.None, 10f);
            var standard = Pocket(RoofBeamPocketTypes.Standard, 10f);
            Assert.False(none.SameDetailProperties(standard));
            Assert.False(standard.SameDetailProperties(none));
        }

        [Fact]
        public void CustomDetailsWithoutLibraryDataCompareWithoutThrowing()
        {
            // A custom detail whose library had no template keeps no detail data.
            var properties = new VerticalPitchBreakDetailProperties { EndDetailType = VerticalPitchBreakDetailTypes.Custom };
            Assert.True(properties.SameDetailProperties(new VerticalPitchBreakDetailProperties { EndDetailType = VerticalPitchBreakDetailTypes.Custom }));
            var settings = new VerticalPitchBreakDetailSettings { EndDetailType = VerticalPitchBreakDetailTypes.Custom };
            Assert.True(settings.SameDetailProperties(new VerticalPitchBreakDetailSettings { EndDetailType = VerticalPitchBreakDetailTypes.Custom }));
        }

        [Fact]
        public void ASetdownCopiedWhileItRetainsEarsKeepsItsEndCutsAndEqualsItsSource()
        {
            // As a truss's properties copy their setdown: ears retained hide the bevel cuts.
            var setdown = new TrussSetdownProperties
            {
                ChordEndType = SetdownInfo.ChordExtension.RetainEars,
                LeftEndCutType = TrussProperties.TrussEndCut.SingleBevel,
                RightEndCutType = TrussProperties.TrussEndCut.DoubleBevel,
            };

            var copy = new TrussSetdownProperties(setdown);

            Assert.True(copy.ArePropertiesEqual(setdown));
            copy.ChordEndType = SetdownInfo.ChordExtension.NoExtensions;
            Assert.Equal(TrussProperties.TrussEndCut.SingleBevel, copy.LeftEndCutType);
        }

        [Fact]
        public void ACopiedCustomPitchBreakDetailStaysCustom()
        {
            var settings = new VerticalPitchBreakDetailSettings { EndDetailType = VerticalPitchBreakDetailTypes.Custom };

            var copy = (VerticalPitchBreakDetailSettings)settings.Copy();

            Assert.Equal(VerticalPitchBreakDetailTypes.Custom, copy.EndDetailType);
            Assert.True(copy.IsCustomDetail);
        }

        [Fact]
        public void AnIntermediateBearingReadFromItsDetailDataKeepsItsSettingsThroughSaveAndLoad()
        {
            // The detail's data is in suite units.
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            // As the detail factory does: the properties come from the detail's data, then the
            // bearing's place is set on them.
            var data = (IRoofPosiStrutBottomChordBearingIntermediateData)new DisplayBottomChordBearingIntermediateDetailProperties(new BottomChordBearingIntermediateDetailProperties());
            var read = new BottomChordBearingIntermediateDetailProperties(data);
            Assert.Equal(EndVerticalPlyCount.One, read.NumberOfVerticals);
            read.IntermediateDetailProps = BottomChordIntermediateDetailProperties.New_Location(read.IntermediateDetailProps, Inches(30f));

            BottomChordBearingIntermediateDetailProperties loaded;
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, read);
                stream.Position = 0;
                loaded = (BottomChordBearingIntermediateDetailProperties)new BinaryFormatter().Deserialize(stream);
            }
            Assert.Equal(Inches(30f), loaded.IntermediateDetailProps.Location);
            Assert.True(loaded.SameDetailProperties(read));
        }
    }
}
