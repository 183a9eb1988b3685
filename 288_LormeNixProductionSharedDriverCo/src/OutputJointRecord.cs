/*
 * Records one joint as a serializable assembly feature: its type, label, splice indicator, and
 * cambered, not-cambered and reference points. Clone returns a copy through IOutputAssemblyFeature
 * that shares none of the source's point objects.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using System;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputJointRecord : IOutputJointRecord
    {
        public OutputJointRecord()
        {
        }

        /// <summary>
        /// The source must not be null. Strings and integers are assigned directly, while each of
        /// the three points is rebuilt as its own object.
        /// </summary>
        public OutputJointRecord(OutputJointRecord jointRecord)
        {
            JointType = jointRecord.JointType;
            Label = jointRecord.Label;
            SpliceIndicator = jointRecord.SpliceIndicator;
            // Each point is checked for null on its own, so a joint that lacks any one of them
            // still copies, with that point left null.
            JointPointCambered = jointRecord.JointPointCambered == null ? null : new Point2(jointRecord.JointPointCambered);
            JointPointNotCambered = jointRecord.JointPointNotCambered == null ? null : new Point2(jointRecord.JointPointNotCambered);
            ReferencePoint = jointRecord.ReferencePoint == null ? null : new Point2(jointRecord.ReferencePoint);
            Id = jointRecord.Id;
            MatchingId = jointRecord.MatchingId;
        }

        public string JointType { get; set; }

        public string Label { get; set; }

        public int SpliceIndicator { get; set; }

        public Point2 JointPointCambered { get; set; }

        public Point2 JointPointNotCambered { get; set; }

        public Point2 ReferencePoint { get; set; }

        public long Id { get; set; }

        public int MatchingId { get; set; }

        /// <summary>
        /// Goes through the copy constructor, so a member added to the class but not to that
        /// constructor would be lost from every clone.
        /// </summary>
        public IOutputAssemblyFeature Clone()
        {
            return new OutputJointRecord(this);
        }
    }
}
