#if SILVERLIGHT
namespace LormeNix.Objects.Defaults
#else
namespace LormeNix.Defaults
#endif
{
    [System.Serializable]
    public class AllowStressCRTableItem : System.ICloneable
    {
        private float _fSpan;
        private float _fPitch;
        private AllowStress _fLoadSharing;

        public float fSpan
        {
            get { return _fSpan; }
            set { _fSpan = value; }
        }

        public float fPitch
        {
            get { return _fPitch; }
            set { _fPitch = value; }
        }

        public AllowStress fLoadSharing
        {
            get { return _fLoadSharing; }
            set { _fLoadSharing = value; }
        }

        public AllowStressCRTableItem()
        {
            Initialize();
        }

        public void Initialize()
        {
            this.fSpan = 0F;
            this.fPitch = 0F;
            this.fLoadSharing = new AllowStress();
        }

        #region ICloneable Members

        public object Clone()
        {
            AllowStressCRTableItem cloned = (AllowStressCRTableItem)this.MemberwiseClone();
            cloned.fLoadSharing = (AllowStress)this.fLoadSharing.Clone();
            return cloned;
        }

        #endregion

        #region Copy
        public void Copy(AllowStressCRTableItem from)
        {
            if (null == from || this == from)
            {
                return;
            }
            this.fSpan = from.fSpan;
            this.fPitch = from.fPitch;
            this.fLoadSharing.Copy(from.fLoadSharing);
        }
        #endregion
    }
}
