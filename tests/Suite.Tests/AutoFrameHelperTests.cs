extern alias autoFrame;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Daldaren.Autoframe;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using Xunit;
using Daldaren.ServiceInterfaces;
using AutoFrameHelper = autoFrame::Daldaren.EntityManager.AutoFrameHelper;
using AutoFrameManager = autoFrame::Daldaren.EntityManager.AutoFrameManager;

namespace Suite.Tests
{
    /// <summary>
    /// Part 088 (ManagerAutoFrame.dll): the fill-gap command's spacing checks, a new truss
    /// against the parallel trusses already placed, and the side a gable or first truss is set to.
    /// </summary>
    public class AutoFrameHelperTests
    {
        static readonly LineSeg Candidate = new LineSeg(new FPoint(0f, 0f), new FPoint(10f, 0f));

        static List<TrussDataCache> PlacedAt(float y)
            => new List<TrussDataCache> { new TrussDataCache(new LineSeg(new FPoint(0f, y), new FPoint(10f, y)), TrussEdge.MiddleOfLine, 1) };

        [Fact]
        public void ACentredTrussOverlapsAParallelOneWithinItsWidthOnly()
        {
            Assert.True(AutoFrameHelper.DoesSegmentResultInOverlapOfExistingTruss(Candidate, TrussEdge.MiddleOfLine, 1.5f, 0.001f, PlacedAt(1.0f)));
            Assert.False(AutoFrameHelper.DoesSegmentResultInOverlapOfExistingTruss(Candidate, TrussEdge.MiddleOfLine, 1.5f, 0.001f, PlacedAt(5.0f)));
            Assert.False(AutoFrameHelper.DoesSegmentResultInOverlapOfExistingTruss(Candidate, TrussEdge.MiddleOfLine, 1.5f, 0.001f, new List<TrussDataCache>()));
        }

        [Fact]
        public void AGableOnTheBuildLineTakesTheSideOfTheGapDirection()
        {
            var props = new FillGapsProperties { GableOffsetLine = FillGapsProperties.OffsetLine.TrussBuildLine };

            Assert.Equal(TrussEdge.Right, AutoFrameHelper.CalculateGableTrussJustification(1, props, true));
            Assert.Equal(TrussEdge.Left, AutoFrameHelper.CalculateGableTrussJustification(-1, props, true));
            // The first truss reads its own offset line, the centre by default.
            Assert.Equal(TrussEdge.MiddleOfLine, AutoFrameHelper.CalculateGableTrussJustification(1, props, false));
        }

        [Fact]
        public void TheNearestTrussCrossingOnAClickedStretchNamesTheLineItMeets()
        {
            // The truss's first line runs at y 0, its second at y 1: from above, the second is met first.
            var trusses = new EntityCollection(new IEntity[] { new EntityTrussTests.PlacedRoofTruss(96) });
            var manager = FormatterServices.GetUninitializedObject(typeof(AutoFrameManager));
            MethodInfo nearest = typeof(AutoFrameManager).GetMethod("GetNearestIntersectedEntity", BindingFlags.NonPublic | BindingFlags.Instance);

            var fromAbove = (EntitySegment)nearest.Invoke(manager, new object[] { trusses, new FPoint(48f, 5f), new FPoint(48f, -5f) });
            var fromBelow = (EntitySegment)nearest.Invoke(manager, new object[] { trusses, new FPoint(48f, -5f), new FPoint(48f, 5f) });

            Assert.Equal(TrussLineID.TLineB, fromAbove.SelectedEntityDetail);
            Assert.Equal(TrussLineID.TLineA, fromBelow.SelectedEntityDetail);
        }

        [Fact]
        public void ARuleOnTwoLinesPlanesGivesNoCornerWithoutFailing()
        {
            // The text after each name is neither an end nor a start: the rule gives no corner.
            var recognizer = new RoofscapeRecognizer();
            foreach (string name in new[] { "v1", "h1" })
                recognizer.Entities.Add(new RoofscapeRecognizerEntity { Properties = { Name = name } });
            recognizer.Rules.Add(new CommonRule { Properties = { Text = "v1.planeref1=h1.planeref1" } });
            object permutations = Activator.CreateInstance(typeof(AutoFrameHelper).Assembly.GetType("Daldaren.EntityManager.AutoframeLinePermutations"), recognizer);

            var combos = (ArrayList)permutations.GetType().GetMethod("GetLineCombos").Invoke(permutations, new object[] { new PointContainerCollection() });

            Assert.Empty(combos);
        }
    }
}
