using LormeNix.Analogs;
using LormeNix.Defaults;
using LormeNix.Geometry;
using LormeNix.Parts;
using LormeNix.Persistence.Utilities;
using Xunit;

namespace Suite.Tests
{
    // Parts 222+274 (LormeNix.Analog.Objects.dll): the truss analog, its joints, chords and panels.
    public class AnalogTests
    {
        private static Joint2 NewJoint(int id, float x, float y)
        {
            return new Joint2 { iID = id, fpt = new Point2D(x, y) };
        }

        // Three joints and a top chord of two panels (numbered 1 and 2) between them.
        private static AnalogModel NewAnalog(out Joint2[] joints, out Chord2 chord)
        {
            var analog = new AnalogModel();
            joints = new[] { NewJoint(1, 0, 0), NewJoint(2, 60, 30), NewJoint(3, 120, 0) };
            foreach (Joint2 joint in joints)
                analog.Add(joint);
            chord = new Chord2 { iID = 1, iType = ChordType.CT_TOP_CHORD, jpStart = joints[0], jpEnd = joints[2] };
            chord.Add(new Panel2 { iPanelNo = 1, jpStart = joints[0], jpEnd = joints[1] });
            chord.Add(new Panel2 { iPanelNo = 2, jpStart = joints[1], jpEnd = joints[2] });
            analog.Add(chord);
            return analog;
        }

        [Fact]
        public void An_analog_finds_its_joints_panels_and_chords()
        {
            AnalogModel analog = NewAnalog(out Joint2[] joints, out Chord2 chord);

            Assert.Same(joints[1], analog.GetJoint(2));
            Assert.Same(joints[2], analog.GetJoint((int?)3));
            Assert.Equal(2, analog.GetJointIndex(joints[2]));
            Assert.Same(chord.panels[1], analog.GetPanel(2));
            Assert.Same(chord, analog.FindFirstChord(ChordType.CT_TOP_CHORD));
            Assert.Equal(new[] { 3, 1, 2 }, new[] { analog.nJoints, analog.nChords, analog.nPanels });
            // A chord's joints are its start and then each panel's end.
            Assert.Equal(joints, chord.GetJoints());
        }

        [Fact]
        public void Lookups_that_match_nothing_give_null_or_minus_one()
        {
            AnalogModel analog = NewAnalog(out _, out Chord2 chord);

            Assert.Null(analog.GetJoint((int?)null));
            Assert.Null(analog.GetJoint(4));
            // Joints are found by reference: another joint with the same number is not in the analog.
            Assert.Equal(-1, analog.GetJointIndex(NewJoint(1, 0, 0)));
            Assert.Null(analog.GetPanel(3));
            Assert.Null(analog.FindFirstChord(ChordType.CT_BOT_CHORD));
            Assert.Null(analog.FindNextChord(ChordType.CT_TOP_CHORD, chord));
        }

        [Fact]
        public void A_joint_comes_back_from_its_undo_memento()
        {
            Joint2 joint = NewJoint(7, 10, 20);
            joint.iMend.Add(1);
            joint.HingeAndFieldDetails.Add(HingeFieldDetail.FIELD_SPLICE_HFD);
            ISpecializedUndoRedoMemento undo = joint;
            UndoRedoMemento memento = undo.GetData();

            joint.iID = 8;
            joint.iMend.Add(0);
            joint.fpt = new Point2D(0, 0);
            joint.HingeAndFieldDetails.Clear();
            undo.SetData(memento);

            Assert.Equal(7, joint.iID);
            Assert.Equal(new[] { 1 }, joint.iMend);
            Assert.Equal(new Point2D(10, 20), joint.fpt);
            Assert.Equal(new[] { HingeFieldDetail.FIELD_SPLICE_HFD }, joint.HingeAndFieldDetails.ToArray());
        }

        [Fact]
        public void A_joints_undo_memento_keeps_its_bearings_when_a_copy_refills_the_lists()
        {
            Joint2 joint = NewJoint(7, 10, 20);
            BearingInfo bearing = new BearingInfo();
            joint.brgInfo.Add(bearing);
            ISpecializedUndoRedoMemento undo = joint;
            UndoRedoMemento memento = undo.GetData();

            joint.Copy(NewJoint(8, 0, 0));
            undo.SetData(memento);

            Assert.Same(bearing, Assert.Single(joint.brgInfo));
        }
    }
}
