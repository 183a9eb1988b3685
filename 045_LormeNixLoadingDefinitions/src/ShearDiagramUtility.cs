/*
 * Builds a piecewise shear diagram for a member analog from its node reaction solutions and
 * applied loads. GetMemberSections files every reaction, point load and distributed-load endpoint
 * under its position along the member, which is the horizontal position divided by the slope
 * cosine, and returns those positions sorted. CreateShearDiagram walks the positions in ascending
 * order. At each one, GetShearEquation turns the previous segment's polynomial into the next by
 * adding point forces as constants and by adding or retiring the running integral of each
 * distributed load. A dictionary of active line loads carries that state from one call to the
 * next.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LormeNix.Analysis;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Structure.SingleMemberAnalysis;
using LormeNix.Support;
using LormeNix.Utilities;

namespace LormeNix.LoadingDefinitions
{
    public static class ShearDiagramUtility
    {
        /// <summary>
        /// The returned diagram uses every sorted section position as a breakpoint and has one
        /// fewer equation, so equation i spans keys[i] to keys[i+1]. Forces at the last position
        /// are never applied, because no segment follows it. Example: sections at 0, 1, 5, 7 and 10
        /// give four equations.
        /// </summary>
        public static Diagram<Polynomial> CreateShearDiagram(
            MemberAnalog analog,
            IEnumerable<IAnalogLoad> loads,
            IEnumerable<AnalysisNodeSolution> analysisNodeSolutions)
        {
            var shearEquations = new List<Polynomial>();

            // Dividing by this converts horizontal positions into distances along the member; a
            // slope of zero gives 1 and leaves positions unchanged.
            float cosSlope = (float)Math.Cos(analog.Slope(AngleMeasurementUnit.Radians));

            List<float> memberSectionsKeys;
            FloatDictionary<IList<IAnalogForce>> memberSections = GetMemberSections(loads, analysisNodeSolutions, analog.Length(LengthMeasurementUnit.USFeet), cosSlope, out memberSectionsKeys);

            // Maps each distributed load that has started but not yet ended to the integral
            // polynomial added for it, so that exactly that polynomial can be subtracted at the
            // load's end. This state persists across iterations, so positions must be visited in
            // ascending order.
            Dictionary<IDistributedAnalogLoad, Polynomial> activeLineLoads = new Dictionary<IDistributedAnalogLoad, Polynomial>();
            // Shear is zero to the left of the first section.
            Polynomial currentEquation = new Polynomial(new float[] { 0.0f });
            // Each step starts from the previous equation, so every segment accumulates all forces
            // at or to the left of its start.
            for (int key_i = 0; key_i < memberSectionsKeys.Count - 1; ++key_i)
            {
                float location = memberSectionsKeys[key_i];

                IEnumerable<IAnalogForce> forcesAppliedAtLoc = memberSections.GetValues(location);

                currentEquation = GetShearEquation(currentEquation, forcesAppliedAtLoc, location, activeLineLoads, cosSlope);
                shearEquations.Add(currentEquation);
            }

            return new Diagram<Polynomial>(memberSectionsKeys, shearEquations);
        }

        /// <summary>
        /// Calls are kept only in DEBUG builds. The method finds the first and last node solutions,
        /// and the first and last solutions whose normal force exceeds the force tolerance. If any
        /// of the four is missing, for example with an empty list, nothing is checked.
        /// </summary>
        [Conditional("DEBUG")]
        private static void DEBUG_VerifyShearExtents_UNIFINISHED(IList<AnalysisNodeSolution> analysisNodeSolutions, Diagram<Polynomial> shearDiagram, float horizontalLength, float cosSlope)
        {
            AnalysisNodeSolution firstSolution_node = analysisNodeSolutions.FirstOrDefault();
            AnalysisNodeSolution lastSolution_node = analysisNodeSolutions.LastOrDefault();

            AnalysisNodeSolution firstSolutionToIgnore_node = analysisNodeSolutions.FirstOrDefault(r => Math.Abs(r.ForceNormal) > FragmentUtility.ToleranceForce_Pounds);
            AnalysisNodeSolution lastSolutionToIgnore_node = analysisNodeSolutions.LastOrDefault(r => Math.Abs(r.ForceNormal) > FragmentUtility.ToleranceForce_Pounds);

            if (firstSolution_node != null && lastSolution_node != null && firstSolutionToIgnore_node != null && lastSolutionToIgnore_node != null)
            {
                // Length along the member; for example, 20 ft at a slope cosine of about 0.894
                // gives about 22.36.
                float memberLength_analog = (float)(horizontalLength / cosSlope);

                float firstNodeLocation_analog = firstSolution_node.Location;
                float lastNodeLocation_analog = lastSolution_node.Location;

                // With the first node at the member start, this evaluates at zero the segment just
                // past the first loaded node and asserts it is within tolerance of that node's
                // normal force; otherwise it asserts that the shear at zero is near zero.
                if (Math.Abs(firstNodeLocation_analog) < FragmentUtility.ToleranceDistance_Feet)
                {
                    float firstNodeForceNormal_lb_diff = (float)Math.Abs(firstSolutionToIgnore_node.ForceNormal - shearDiagram.GetEquationAtX(FragmentUtility.ToleranceDistance_Feet + (firstSolutionToIgnore_node.Location / cosSlope)).Y(0.0f));
                    Debug.Assert(firstNodeForceNormal_lb_diff < FragmentUtility.ToleranceDistance_Feet, @"");
                }
                else
                {
                    float firstNodeShearForce_lf_diff = (float)Math.Abs(shearDiagram.Y(0.0f));
                    Debug.Assert(firstNodeShearForce_lf_diff < FragmentUtility.ToleranceDistance_Feet, @"");
                }

                // At the far end, the reaction and the shear at the member length should cancel,
                // so their sum is compared with zero; otherwise that shear alone should be near
                // zero.
                if (Math.Abs(lastNodeLocation_analog - horizontalLength) < FragmentUtility.ToleranceDistance_Feet)
                {
                    float lastNodeForceNormal_lb_diff = (float)Math.Abs(lastSolutionToIgnore_node.ForceNormal + shearDiagram.GetEquationAtX((lastSolutionToIgnore_node.Location / cosSlope)).Y(memberLength_analog));
                    Debug.Assert(lastNodeForceNormal_lb_diff < FragmentUtility.ToleranceDistance_Feet, @"");
                }
                else
                {
                    float lastNodeShearForce_lf_diff = (float)Math.Abs(shearDiagram.Y(memberLength_analog));
                    Debug.Assert(lastNodeShearForce_lf_diff < FragmentUtility.ToleranceDistance_Feet, @"");
                }
            }
        }

        /// <summary>
        /// Files every force under its position along the member in a FloatDictionary built with
        /// ToleranceDistance_Feet as its key tolerance. Reactions are wrapped as ReactionForce at
        /// node location divided by the slope cosine. Point loads go in once. Each distributed load
        /// goes in twice, under its start and under its end, so the walk reaches it at both. The
        /// key list is sorted here to give the caller the ascending order its walk depends on.
        /// </summary>
        private static FloatDictionary<IList<IAnalogForce>> GetMemberSections(IEnumerable<IAnalogLoad> loads, IEnumerable<AnalysisNodeSolution> analysisNodeSolutions, float horizontalLength, float cosSlope, out List<float> sortedKeys)
        {
            FloatDictionary<IList<IAnalogForce>> memberSections = new FloatDictionary<IList<IAnalogForce>>(FragmentUtility.ToleranceDistance_Feet);
            foreach (AnalysisNodeSolution solution in analysisNodeSolutions)
            {
                float location_analog = solution.Location / cosSlope;
                ReactionForce force = new ReactionForce(solution.ForceX, solution.ForceY, solution.ForceNormal, location_analog);
                memberSections.AddToMultiMap(location_analog, force);
            }

            foreach (IAnalogLoad load in loads)
            {
                // The two casts are separate checks, so a load matching neither interface is
                // skipped without being filed.
                IConcentratedAnalogLoad concentratedLoad = load as IConcentratedAnalogLoad;
                if (concentratedLoad != null)
                {
                    float loadLocation_analog = concentratedLoad.Location / cosSlope;
                    memberSections.AddToMultiMap(loadLocation_analog, concentratedLoad);
                }

                IDistributedAnalogLoad distributedLoad = load as IDistributedAnalogLoad;
                if (distributedLoad != null)
                {
                    float start_analog = distributedLoad.Start / cosSlope;
                    float end_analog = distributedLoad.End / cosSlope;

                    memberSections.AddToMultiMap(start_analog, distributedLoad);
                    memberSections.AddToMultiMap(end_analog, distributedLoad);
                }
            }

            // Sorting is what makes sortedKeys ascending, which GetShearEquation's
            // start-before-end bookkeeping relies on.
            sortedKeys = new List<float>(memberSections.Keys);
            sortedKeys.Sort();

            return memberSections;
        }

        /// <summary>
        /// Sums the normal magnitude filed at one position: each point force adds its
        /// MagnitudeNormal, and each distributed load filed there adds its StartMagnitudeNormal.
        /// The result is 0 when nothing is filed at that position.
        /// </summary>
        private static float ForceAtAnalogLocation(MultiMap<float, IAnalogForce> memberSections, float location)
        {
            float sumOfLocationForcesY = 0.0f;

            IEnumerable<IAnalogForce> loads = memberSections.GetValues(location);
            foreach (IAnalogForce load in loads)
            {
                IConcentratedAnalogForce concentratedForce = load as IConcentratedAnalogForce;
                if (concentratedForce != null)
                {
                    sumOfLocationForcesY += concentratedForce.MagnitudeNormal;
                }

                IDistributedAnalogLoad distributedLoad = load as IDistributedAnalogLoad;
                if (distributedLoad != null)
                {
                    sumOfLocationForcesY += distributedLoad.StartMagnitudeNormal;
                }
            }

            return sumOfLocationForcesY;
        }

        /// <summary>
        /// Starts from new Polynomial(previousEq) and adjusts it for every force filed at this
        /// position. Coefficient arrays run in ascending power with the constant first, as the test
        /// cases show: {29, -5} means 29 − 5x.
        /// </summary>
        private static Polynomial GetShearEquation(Polynomial previousEq, IEnumerable<IAnalogForce> forcesAppliedAtLoc, float location, Dictionary<IDistributedAnalogLoad, Polynomial> activeLineLoads, float cosSlope)
        {
            Polynomial shearEquation = new Polynomial(previousEq);

            foreach (var force in forcesAppliedAtLoc)
            {
                IConcentratedAnalogForce concentratedAnalogForce = force as IConcentratedAnalogForce;
                if (concentratedAnalogForce != null)
                {
                    float rxForceNormal = concentratedAnalogForce.MagnitudeNormal;
                    // A point force is a jump in shear: for example, 29 − 5x plus a −20 lb load
                    // becomes 9 − 5x.
                    shearEquation += new Polynomial(new float[] { rxForceNormal });
                }

                IDistributedAnalogLoad distributedAnalogLoad = force as IDistributedAnalogLoad;
                if (distributedAnalogLoad != null)
                {
                    float distributedLoadNormalStart = distributedAnalogLoad.StartMagnitudeNormal;
                    float distributedLoadNormalEnd = distributedAnalogLoad.EndMagnitudeNormal;
                    float distributedLoadStart = distributedAnalogLoad.Start / cosSlope;
                    float distributedLoadEnd = distributedAnalogLoad.End / cosSlope;

                    // At the start of a line load, the integral of its linear intensity from its
                    // start to x is added, so from here on the shear's slope follows the load.
                    if (Math.Abs(location - distributedLoadStart) < FragmentUtility.ToleranceDistance_Feet)
                    {
                        // When start and end lie closer than the tolerance, slope and intercept
                        // are set to zero so nothing is divided by a near-zero span, and the added
                        // polynomial is zero.
                        bool distributedLoadZeroSpan = Math.Abs(distributedLoadEnd - distributedLoadStart) < FragmentUtility.ToleranceDistance_Feet;
                        // The intensity is the line w(x) = m·x + b through (start, wStart) and
                        // (end, wEnd); this value is m/2, the x² coefficient of its integral.
                        float distributedEquIntegMb = distributedLoadZeroSpan ? 0.0f : 0.5f * (distributedLoadNormalEnd - distributedLoadNormalStart)
                                                                / (distributedLoadEnd - distributedLoadStart);
                        // This is the intercept b = (wStart·end − wEnd·start)/(end − start),
                        // chosen so that w(start) = wStart.
                        float distributedEquIntegBb = distributedLoadZeroSpan ? 0.0f : ((distributedLoadNormalStart * distributedLoadEnd) - (distributedLoadNormalEnd * distributedLoadStart))
                                                                / (distributedLoadEnd - distributedLoadStart);
                        // This constant makes the integral zero at the load's start, keeping the
                        // shear continuous there. Example: −5 lb/ft from 1 to 7 gives m = 0, b =
                        // −5 and a = 5, so the added 5 − 5x is 0 at x = 1.
                        float distributedEquIntegAb = -((distributedEquIntegMb * distributedLoadStart * distributedLoadStart) + (distributedEquIntegBb * distributedLoadStart));
                        Polynomial distributedIntegEquPolynomial = new Polynomial(new float[] { distributedEquIntegAb, distributedEquIntegBb, distributedEquIntegMb });

                        shearEquation += distributedIntegEquPolynomial;
                        // Dictionary.Add throws if the same load object is already active, so a
                        // load must end before it can start again.
                        activeLineLoads.Add(distributedAnalogLoad, distributedIntegEquPolynomial);
                    }

                    // At the end of a line load, its running integral is replaced by a constant
                    // equal to its whole resultant. Both branches can run in one call when start
                    // and end share a section, and the start branch comes first so the entry
                    // exists here.
                    if (Math.Abs(location - distributedLoadEnd) < FragmentUtility.ToleranceDistance_Feet)
                    {
                        // The indexer throws KeyNotFoundException if this load's start was never
                        // processed, which cannot happen when positions are walked in ascending
                        // order.
                        Polynomial distributedIntegEquPolynomial = activeLineLoads[distributedAnalogLoad];
                        shearEquation -= distributedIntegEquPolynomial;

                        float avgLoadMagnitudeNormal = 0.5f * (distributedLoadNormalStart + distributedLoadNormalEnd);
                        // The resultant is the trapezoid area, span times average intensity.
                        // Example: −5 lb/ft over 1 to 7 gives 6 × −5 = −30. Subtracting 5 − 5x
                        // from 9 − 5x leaves 4, and adding −30 gives −26.
                        float resultantPointForceY = (distributedLoadEnd - distributedLoadStart) * avgLoadMagnitudeNormal;

                        shearEquation += new Polynomial(new float[] { resultantPointForceY });

                        // Removing the entry keeps the dictionary limited to loads still in
                        // progress.
                        activeLineLoads.Remove(distributedAnalogLoad);
                    }
                }
            }

            return shearEquation;
        }

        /// <summary>
        /// A DEBUG-only hand-worked case on a 10 ft horizontal member. Reactions of 24 and 26 at
        /// its ends balance 30 lb from −5 lb/ft over 1 to 7 ft plus −20 lb at 5 ft. The expected
        /// diagram has five keys and four equations.
        /// </summary>
        [Conditional("DEBUG")]
        private static void DEBUG_UnitTest_HorizAnalog_DistributedAndPointLoads()
        {
            float rotationAngle_rad = 0.0f;

            float analogLength_lf = 10.0f;
            MemberAnalog analog = MemberAnalog.NewInstance(analogLength_lf, (float)rotationAngle_rad, new INode[]
            {
                Node.NewInstance(0, SupportFixity.NoneFree, false, LengthMeasurementUnit.USFeet),
                Node.NewInstance(10, SupportFixity.NoneFree, false, LengthMeasurementUnit.USFeet),
            }, LengthMeasurementUnit.USFeet, AngleMeasurementUnit.Radians);

            DistributedAnalogLoad distributedLoad = new DistributedAnalogLoad(1, 7, LoadApplicationDirection.Normal, 1, -5.0f, -5.0f);
            ConcentratedAnalogLoad concentratedLoad = new ConcentratedAnalogLoad(5, -20, 0);

            AnalysisNodeSolution solution1 = new AnalysisNodeSolution(0, 0, 24, 0, 24, 0, 0);
            AnalysisNodeSolution solution2 = new AnalysisNodeSolution(10, 0, 26, 0, 26, 0, 0);

            Diagram<Polynomial> diagram = CreateShearDiagram(analog, new IAnalogLoad[] { distributedLoad, concentratedLoad }, new AnalysisNodeSolution[] { solution1, solution2 });

            // Expected shear: 24 up to 1 ft, 29 − 5x up to 5, 9 − 5x up to 7, and −26 to the end.
            List<float> keys = new List<float>(new float[] { 0f, 1f, 5f, 7f, 10f });
            List<Polynomial> equations = new List<Polynomial>();
            equations.Add(new Polynomial(new float[] { 24 }));
            equations.Add(new Polynomial(new float[] { 29, -5 }));
            equations.Add(new Polynomial(new float[] { 9, -5 }));
            equations.Add(new Polynomial(new float[] { -26 }));

            Diagram<Polynomial> testDiagram_shouldBeEquiv = new Diagram<Polynomial>(keys, equations);
        }

        /// <summary>
        /// A DEBUG-only case where two line loads overlap between 4 and 7 ft, so both are active
        /// there and the shear's slope is −7. The reactions of 24 and 34 balance 30 + 8 + 20 lb of
        /// load.
        /// </summary>
        [Conditional("DEBUG")]
        private static void DEBUG_UnitTest_HorizAnalog_OverlappingDistLoads()
        {
            float rotationAngle_rad = 0.0f;
            float cos = FragmentUtility.CosSlope(rotationAngle_rad);

            float analogLength_lf = 10.0f;
            MemberAnalog analog = MemberAnalog.NewInstance(analogLength_lf, (float)rotationAngle_rad, new INode[]
            {
                Node.NewInstance(0, SupportFixity.NoneFree, false, LengthMeasurementUnit.USFeet),
                Node.NewInstance(10, SupportFixity.NoneFree, false, LengthMeasurementUnit.USFeet)
            }, LengthMeasurementUnit.USFeet, AngleMeasurementUnit.Radians);

            DistributedAnalogLoad distributedLoad1 = new DistributedAnalogLoad(1, 7, LoadApplicationDirection.Normal, cos, -5.0f, -5.0f);
            DistributedAnalogLoad distributedLoad2 = new DistributedAnalogLoad(4, 8, LoadApplicationDirection.Normal, cos, -2.0f, -2.0f);
            ConcentratedAnalogLoad concentratedLoad = new ConcentratedAnalogLoad(5, -20, 0);

            AnalysisNodeSolution solution1 = new AnalysisNodeSolution(0, 0, 24, 0, 24, 0, 0);
            AnalysisNodeSolution solution2 = new AnalysisNodeSolution(10, 0, 34, 0, 34, 0, 0);

            Diagram<Polynomial> diagram = CreateShearDiagram(analog, new IAnalogLoad[] { distributedLoad1, distributedLoad2, concentratedLoad }, new AnalysisNodeSolution[] { solution1, solution2 });

            // Trace: at 4 the −2 lb/ft load adds 8 − 2x, turning 29 − 5x into 37 − 7x; at 7 the
            // first load retires, giving −18 − 2x; at 8 the term 8 − 2x is swapped for 4 × −2 =
            // −8, leaving −34.
            List<float> keys = new List<float>(new float[] { 0f, 1f, 4f, 5f, 7f, 8f, 10f });
            List<Polynomial> equations = new List<Polynomial>();
            equations.Add(new Polynomial(new float[] { 24 }));
            equations.Add(new Polynomial(new float[] { 29, -5 }));
            equations.Add(new Polynomial(new float[] { 37, -7 }));
            equations.Add(new Polynomial(new float[] { 17, -7 }));
            equations.Add(new Polynomial(new float[] { -18, -2 }));
            equations.Add(new Polynomial(new float[] { -34 }));

            Diagram<Polynomial> testDiagram_shouldBeEquiv = new Diagram<Polynomial>(keys, equations);
        }

        /// <summary>
        /// A DEBUG-only sloped case with four nodes and a vertical line load going from 0 to −50
        /// lb/ft between 7 and 13 ft horizontally. With a slope cosine of about 0.894, positions
        /// are divided by it, so 7 becomes about 7.826 and 20 becomes about 22.36.
        /// </summary>
        [Conditional("DEBUG")]
        private static void DEBUG_UnitTest_SlopedAnalog_DistributedLoad()
        {
            float rotationAngle_rad = 0.4636476f;
            float cosSlope = FragmentUtility.CosSlope(rotationAngle_rad);

            float analogLength_lf = 20.0f;
            MemberAnalog analog = MemberAnalog.NewInstance(analogLength_lf, (float)rotationAngle_rad, new INode[]
            {
                Node.NewInstance(0, SupportFixity.NoneXFree, false, LengthMeasurementUnit.USFeet),
                Node.NewInstance(0.20833388f, SupportFixity.NoneFree, false, LengthMeasurementUnit.USFeet),
                Node.NewInstance(19.791668f, SupportFixity.NoneFree, false, LengthMeasurementUnit.USFeet),
                Node.NewInstance(20.0f, SupportFixity.NoneXFree, false, LengthMeasurementUnit.USFeet)
            }, LengthMeasurementUnit.USFeet, AngleMeasurementUnit.Radians);

            // The direction and slope cosine go to GetVectorMagnitudes, which splits each end
            // value into normal and axial parts.
            DistributedAnalogLoad distributedLoad = new DistributedAnalogLoad(7.0f, 13.0f, LoadApplicationDirection.Vertical, cosSlope, 0.0f, -50.0f);

            List<AnalysisNodeSolution> solutions = new List<AnalysisNodeSolution>();
            solutions.Add(new AnalysisNodeSolution(0.0f, 0f, 0.0f, 0.0f, 0.0f, 0.00454f, -0.0195f));
            solutions.Add(new AnalysisNodeSolution(0.20833388f, 0f, 92.41621f, 0f, 82.65957f, 0f, -0.019499166f));
            solutions.Add(new AnalysisNodeSolution(19.791668f, 0f, 75.28888f, 0f, 67.340416f, 0f, 0.018247383f));
            solutions.Add(new AnalysisNodeSolution(20.0f, 0f, 0.0f, 0f, 0f, 0.0042502615f, 0.018247383f));

            Diagram<Polynomial> diagram = CreateShearDiagram(analog, new IAnalogLoad[] { distributedLoad }, solutions);

            List<float> keys = new List<float>(new float[] { 0f, 0.233f, 7.826f, 14.142f, 22.128f, 22.360682f });
            List<Polynomial> equations = new List<Polynomial>();
            // Expected shear: zero before the first loaded node, a constant 82.66, a quadratic
            // under the linearly growing load, then −67.34 and zero.
            equations.Add(new Polynomial(new float[] { 0 }));
            equations.Add(new Polynomial(new float[] { 82.66f }));
            equations.Add(new Polynomial(new float[] { -121.51f, 52.175f, -3.3333f }));
            equations.Add(new Polynomial(new float[] { -67.34f }));
            equations.Add(new Polynomial(new float[] { 0 }));

            Diagram<Polynomial> testDiagram_ShouldBeEquiv = new Diagram<Polynomial>(keys, equations);
        }

        /// <summary> Compares two diagrams equation by equation. </summary>
        [Conditional("DEBUG")]
        private static void DiagramsEqual(Diagram<Polynomial> diagram1, Diagram<Polynomial> diagram2)
        {
            // Proceeds only for two different, non-null diagrams with the same number of
            // equations. For each equation it takes the difference of the start positions against
            // 1e-4, then the difference of the end positions, then calls SameEquation.
            if (diagram1 != diagram2 && diagram1 != null && diagram2 != null && diagram1.NumberOfEquations == diagram2.NumberOfEquations)
            {
                for (int j = 0; j < diagram1.NumberOfEquations; j++)
                {
                    if (!(Math.Abs(diagram1.GetEquationStartLocation(j) - diagram2.GetEquationStartLocation(j)) > 1e-4f))
                    {
                        Math.Abs(diagram1.GetEquationEndLocation(j) - diagram2.GetEquationEndLocation(j));
                    }
                    diagram1.GetEquation(j).SameEquation(diagram2.GetEquation(j));
                }
            }
        }

        /// <summary>
        /// Calls are kept only when DEBUG_SHEAR_DIAGRAM is defined.
        /// </summary>
        [Conditional("DEBUG_SHEAR_DIAGRAM")]
        private static void DEBUG_WriteShearDiagram(Diagram<Polynomial> shearDiagram)
        {
            for (int j = 0; j < shearDiagram.NumberOfEquations; j++)
            {
                float diagramEquationStart = shearDiagram.GetEquationStartLocation(j);
                float diagramEquationEnd = shearDiagram.GetEquationEndLocation(j);
                Polynomial diagramEquation = shearDiagram.GetEquation(j);

                // "{0:0.###}" keeps at most three decimals and drops trailing zeros, so 7.8262
                // becomes "7.826" and 1.0 becomes "1".
                string formattedDiagramEquationStart = string.Format("{0:0.###}", diagramEquationStart);
                string formattedDiagramEquationEnd = string.Format("{0:0.###}", diagramEquationEnd);
            }
        }
    }
}
