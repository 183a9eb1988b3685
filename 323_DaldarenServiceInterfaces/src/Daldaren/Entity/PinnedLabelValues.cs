/*
 * Keeps a pinned label's anchor point, tether point, leader-display flag and pinned properties
 * together, and moves them as one unit under a geometric transform. The constructor sets all four
 * values, the properties only read them, and GeometricTransform changes them in place.
 */
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity {
    public class PinnedLabelValues {
        private FPoint _anchor;
        private FPoint _tether;
        private bool _displayLeader;
        private LabelProperties.PinnedProps _pinnedProps;

        public FPoint Anchor => _anchor;

        public FPoint Tether => _tether;

        public bool DisplayLeader => _displayLeader;

        public LabelProperties.PinnedProps PinnedProps => _pinnedProps;

        public PinnedLabelValues(FPoint anchor, FPoint tether, bool displayLeader, LabelProperties.PinnedProps pinnedProps) {
            _anchor = anchor;
            _tether = tether;
            _displayLeader = displayLeader;
            _pinnedProps = pinnedProps;
        }

        /// <summary>
        /// Applies the same transform to both points and passes it on to the pinned properties, so
        /// the label geometry stays consistent. It always returns true.
        /// </summary>
        public bool GeometricTransform(ITransform transform) {
            _anchor = transform.TransformPoint(_anchor);
            _tether = transform.TransformPoint(_tether);
            _pinnedProps.GeometricTransform(transform);
            return true;
        }
    }
}
