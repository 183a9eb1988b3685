using System.Collections.Generic;
using System.Linq;
using LormeNix.Analogs.Analysis;
using LormeNix.Defaults;
using LormeNix.Foundation.Units;
using LormeNix.Persistence.Utilities;
using Xunit;

namespace Suite.Tests
{
    // Parts 221+275 (LormeNix.Analog.Analysis.Objects.dll): the analysis results of the truss analog.
    public class AnalysisResultsTests
    {
        [Fact]
        public void JointLabelsRunAToZZThenStars()
        {
            Assert.Equal("A", JointLabelConversionUtils.GetJointLabel(1, JointLabelOptions.Letters));
            Assert.Equal("AZ", JointLabelConversionUtils.GetJointLabel(52, JointLabelOptions.Letters));
            Assert.Equal("ZZ", JointLabelConversionUtils.GetJointLabel(702, JointLabelOptions.Letters));
            Assert.Equal("52", JointLabelConversionUtils.GetJointLabel(52, JointLabelOptions.Numbers));
            Assert.Equal("**", JointLabelConversionUtils.GetJointLabel(703, JointLabelOptions.Letters));
        }

        // A joint with one deflection pair and one reaction per load case; case c of joint j
        // deflects by (j + c) / 10 and reacts with 100 j + c.
        private static EngrJoint Joint(int j, int cases)
        {
            EngrJoint joint = new EngrJoint { iID = j };
            for (int c = 0; c < cases; c++)
            {
                JntDeflections deflns = new JntDeflections();
                deflns.Deflections.Add(new JntDeflection((j + c) / 10f, -(j + c) / 10f, 0f));
                deflns.Deflections.Add(new JntDeflection(0f, 0f, 0f));
                joint.jntDeflnsOP.Add(deflns);
                JntForces forces = new JntForces();
                forces.forces.Add(new JntForce(100 * j + c, 0f, 0f));
                joint.jntForcesOP.Add(forces);
            }
            return joint;
        }

        private static AnalysisModel Model(int cases)
        {
            // The suite sets its internal units at start; a joint's loads are held in them.
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            AnalysisModel model = new AnalysisModel();
            model.joints.Add(Joint(1, cases));
            model.joints.Add(Joint(2, cases));
            return model;
        }

        private static float Reaction(EngrJoint joint, int lc)
        {
            return joint.jntForcesOP[lc].Forces[0].ReactionX;
        }

        [Fact]
        public void ResultsKeptPerLoadCaseComeBack()
        {
            AnalysisModel model = Model(2);
            ILoadCaseDataSerialization map = model.Dessicate(new List<int>(), SaveAnalysisModelMode.All);
            foreach (EngrJoint joint in model.joints)
            {
                joint.jntForcesOP.Clear();
                joint.jntDeflnsOP.Clear();
            }

            model.ReHydrate(map);

            Assert.Equal(100f, Reaction(model.joints[0], 0));
            EngrJoint second = model.joints[1];
            Assert.Equal(2, second.jntForcesOP.Count);
            Assert.Equal(200f, Reaction(second, 0));
            Assert.Equal(201f, Reaction(second, 1));
            Assert.Equal(0.3f, second.JntDeflectionsOP[1].Deflections[0].DeflectionX, 3);
            Assert.Equal(-0.3f, second.JntDeflectionsOP[1].Deflections[0].DeflectionY, 3);
        }

        // A panel's buckling length and joint CSI per load case come back each in its own list.
        [Fact]
        public void APanelsBucklingLengthAndJointCsiComeBackInTheirOwnLists()
        {
            AnalysisModel model = Model(1);
            EngrPanel panel = new EngrPanel();
            panel.AllowedGlobalDeflection.Add(new DeflnValues());
            panel.AllowedLocalDeflection.Add(new DeflnValues());
            panel.MaximumGlobalDeflection.Add(new DeflnPoints());
            panel.MaximumLocalDeflection.Add(new DeflnValues());
            panel.BucklingLengthByLoadCase.Add(48f);
            panel.JointCSI.Add(0.75f);
            EngrChord chord = new EngrChord();
            chord.Add(panel);
            model.chords.Add(chord);

            model.ReHydrate(model.Dessicate(new List<int>(), SaveAnalysisModelMode.All));

            Assert.Equal(new[] { 48f }, panel.BucklingLengthByLoadCase);
            Assert.Equal(new[] { 0.75f }, panel.JointCSI);
        }

        // A joint copied from another takes its load-case deflections, as a clone does.
        [Fact]
        public void ACopiedJointKeepsTheLoadCaseDeflections()
        {
            EngrJoint source = Model(1).joints[0];
            source.jntDeflectionsLC.Add(new JntDeflection(0.1f, -0.2f, 0f));
            EngrJoint copy = new EngrJoint();

            copy.Copy(source);

            Assert.Equal(source.jntDeflectionsLC, copy.jntDeflectionsLC);
        }

        [Fact]
        public void ReportingDropsTheListedCases()
        {
            AnalysisModel model = Model(2);
            ILoadCaseDataSerialization map = model.Dessicate(new List<int> { 1 }, SaveAnalysisModelMode.Reporting);

            model.ReHydrate(map);

            Assert.Equal(new[] { 100f }, model.joints[0].jntForcesOP.Select(f => f.Forces[0].ReactionX));
        }

        [Fact]
        public void NoJointsGiveAnEmptyMap()
        {
            ILoadCaseDataSerialization map = new AnalysisModel().Dessicate(new List<int>(), SaveAnalysisModelMode.All);
            AnalysisModel model = Model(2);

            model.ReHydrate(map);

            Assert.Equal(2, model.joints[0].jntForcesOP.Count);
        }

        [Fact]
        public void A_member_restored_from_its_undo_memento_can_be_copied()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            EngrMember source = new EngrMember();
            ISpecializedUndoRedoMemento undo = source;
            undo.SetData(undo.GetData());

            EngrMember copy = new EngrMember();
            copy.Copy(source);

            Assert.Empty(copy.pActionStartLC);
        }

        [Fact]
        public void CopyingATrussAgainLeavesTheModelItTookEarlierIntact()
        {
            var source = new LormeNix.Trusses.Analysis.AnalysisTruss(Model(1), null, null, false);
            var truss = new LormeNix.Trusses.Analysis.AnalysisTruss();
            truss.Copy(source);
            truss.Copy(new LormeNix.Trusses.Analysis.AnalysisTruss());

            Assert.Equal(new[] { 1, 2 }, source.Model.joints.Select(j => j.iID));
        }
    }
}
