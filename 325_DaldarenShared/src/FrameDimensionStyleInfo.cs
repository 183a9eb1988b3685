using System;
using System.Collections.Generic;

namespace Daldaren.Shared
{
    /// <summary>
    /// The style the wireframe (frame image) dimensions of a truss are drawn with: the report
    /// diagram style's id and the groupings of its dimensions.
    /// </summary>
    [Serializable]
    public class FrameDimensionStyleInfo
    {
        /// <summary>
        /// The diagram style's id; empty picks the last style that has dimension sets.
        /// </summary>
        public Guid ID { get; set; }

        public List<FrameDimensionGroupingInfo> DimensionGroupings { get; set; }

        /// <summary>
        /// One frame dimension: its id, its label and the direction it runs in.
        /// </summary>
        [Serializable]
        public class FrameDimensionGroupingInfo
        {
            public FrameDimensionGroupingInfo(Guid id, string label, DimensioningOrientation orientation)
            {
                ID = id;
                Label = label;
                Orientation = orientation;
            }

            public Guid ID { get; private set; }

            public string Label { get; private set; }

            public DimensioningOrientation Orientation { get; set; }
        }
    }
}
