/*
 * Holds one joint, one member and a float ratio as a serializable value that can be duplicated
 * either as a new shallow copy or by overwriting an existing instance.
 */
using LormeNix.Analogs.Analysis;
using LormeNix.Pieces;

namespace LormeNix.Truss
{
    [System.Serializable]
    public class VerticalTransferItem : System.ICloneable
    {
        private EngrJoint _node;
        private Member _mbr;
        private float _ratio;

        public EngrJoint Node
        {
            get { return _node; }
            set { _node = value; }
        }

        public Member Mbr
        {
            get { return _mbr; }
            set { _mbr = value; }
        }

        public float Ratio
        {
            get { return _ratio; }
            set { _ratio = value; }
        }

        public VerticalTransferItem() { Initialize(); }

        public VerticalTransferItem(EngrJoint n, Member m, float r)
        {
            // Initialize runs first here too, although all three fields are then overwritten by
            // the arguments.
            Initialize();
            _node = n;
            _mbr = m;
            _ratio = r;
        }

        private void Initialize()
        {
            _mbr = null;
            _node = null;
            _ratio = 0;
        }

        public object Clone()
        {
            // MemberwiseClone copies fields shallowly, so the clone refers to the same joint and
            // member objects as this one.
            return this.MemberwiseClone();
        }

        public virtual void Copy(VerticalTransferItem from)
        {
            // Returns without change on null input or when copying onto itself.
            if(from == null || this == from) return;

            this.Node = from.Node;
            this.Mbr = from.Mbr;
            this.Ratio = from.Ratio;
        }
    }
}
