extern alias autoFrame;

using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Autoframe;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using Xunit;
using AutoFrameHelper = autoFrame::Daldaren.EntityManager.AutoFrameHelper;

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
