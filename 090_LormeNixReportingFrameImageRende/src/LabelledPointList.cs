/*
 * Holds an ordered list of points, each paired with a text label. It is built on List, so
 * insertion order and duplicate entries are kept. The two-argument Add wraps a point and its label
 * into one pair and appends it.
 */
using System.Collections.Generic;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    internal class LabelledPointList : List<KeyValuePair<Vector2, string>>
    {
        #region Public Constructor(s)

        public LabelledPointList() : base() { }
        public LabelledPointList(int capacity) : base(capacity) { }
        public LabelledPointList(IEnumerable<KeyValuePair<Vector2, string>> values) : base(values) { }

        #endregion Public Constructor(s)

        #region Public Method(s)

        public virtual void Add(Vector2 point, string label)
        {
            this.Add(new KeyValuePair<Vector2, string>(point, label));
        }

        #endregion Public Method(s)
    }
}
