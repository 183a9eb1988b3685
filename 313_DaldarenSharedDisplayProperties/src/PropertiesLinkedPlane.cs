namespace Daldaren.Shared.DisplayProperties
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using LormeNix.DisplayProperties;

    /// <summary>
    /// A plane put in as a chain of linked segments, each with its own pitch; the first
    /// segment's pitch is the plane's (part 313's plane input grid).
    /// </summary>
    [Serializable]
    public class PropertiesLinkedPlane : PropertiesBase
    {
        public PropertiesLinkedPlane()
        {
            InitializeDefaultValues();
        }

        public PropertiesLinkedPlane(PropertiesLinkedPlane source)
            : base(source)
        {
            SegmentPitches = new List<float>(source.SegmentPitches);
        }

        /// <summary>
        /// The segments' pitches, from the root segment on.
        /// </summary>
        public List<float> SegmentPitches { get; set; }

        public int SegmentCount
        {
            get { return SegmentPitches.Count; }
        }

        /// <summary>
        /// The root segment's pitch; 0 with no segments.
        /// </summary>
        public float RootPitch
        {
            get { return SegmentCount > 0 ? SegmentPitches[0] : 0f; }
        }

        public override void InitializeDefaultValues()
        {
            SegmentPitches = new List<float>();
        }
    }

    /// <summary>
    /// The grid's value of a linked plane's segments: a copy of the segments to edit, and the
    /// plane's pitch, which a root segment added by the user starts from.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class LinkedPlaneControl
    {
        public LinkedPlaneControl(PropertiesLinkedPlane linkedPlaneProperties, float pitch)
        {
            LinkedPlaneProperties = new PropertiesLinkedPlane(linkedPlaneProperties);
            Pitch = pitch;
        }

        [Browsable(false)]
        public PropertiesLinkedPlane LinkedPlaneProperties { get; }

        [Browsable(false)]
        public float Pitch { get; }

        public override string ToString()
        {
            return LinkedPlaneProperties.SegmentCount.ToString();
        }
    }
}
