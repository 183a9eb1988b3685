using System;

using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs
{
    /// <summary>
    /// All of the boolean variables are being used as bit flags.
    /// </summary>
    [Serializable]
    public sealed class JointType : IJointType, ICloneable, ISpecializedUndoRedoMemento
    {
        #region Member Fields

        private bool _load;
        private bool _wood;
        private bool _splice;
        private bool _bearing;
        private bool _physical;
        private bool _free;
        private bool _heel;
        private bool _fictitious;
        private bool _nonStructural;
        private bool _siteCut;
        private bool _platable;
        private bool _dadoCut;

        #endregion Member Fields

        #region Public Properties

        /// <summary>
        /// Gets or sets the load flag.
        /// </summary>
        public bool IsLoad
        {
            get { return _load; }
            set { _load = value; }
        }

        /// <summary>
        /// Gets or sets the wood flag.
        /// </summary>
        public bool IsWood
        {
            get { return _wood; }
            set { _wood = value; }
        }

        /// <summary>
        /// Gets or sets the splice flag.
        /// </summary>
        public bool IsSplice
        {
            get { return _splice; }
            set { _splice = value; }
        }

        /// <summary>
        /// Gets or sets the bearing flag.
        /// </summary>
        public bool IsBearing
        {
            get { return _bearing; }
            set { _bearing = value; }
        }

        /// <summary>
        /// Gets or sets the physical flag.
        /// </summary>
        public bool IsPhysical
        {
            get { return _physical; }
            set { _physical = value; }
        }

        /// <summary>
        /// Gets or sets the free flag.
        /// </summary>
        public bool IsFree
        {
            get { return _free; }
            set { _free = value; }
        }

        /// <summary>
        /// Gets or sets the heel flag.
        /// </summary>
        public bool IsHeel
        {
            get { return _heel; }
            set { _heel = value; }
        }

        /// <summary>    
        /// Gets or sets the fictitious flag
        /// </summary>            
        public bool IsFictitious
        {
            get { return _fictitious; }
            set { _fictitious = value; }
        }

        /// <summary>    
        /// Gets or sets the non structural flag
        /// </summary>            
        public bool IsNonStructural
        {
            get { return _nonStructural; }
            set { _nonStructural = value; }
        }

        
        /// <summary>
        /// Gets or sets the siteCut flag.
        /// </summary>
        public bool IsSiteCut
        {
            get { return _siteCut; }
            set { _siteCut = value; }
        }

        /// <summary>
        /// Gets or sets the platable flag.
        /// </summary>
        public bool IsPlatable
        {
            get { return _platable; }
            set { _platable = value; }
        }

        public bool IsDadoCut
        {
            get { return _dadoCut; }
            set { _dadoCut = value; }
        }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public JointType()
        {
            Initialize();
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Initializes this joint type.
        /// </summary>
        public void Initialize()
        {
            IsLoad = false;
            IsWood = false;
            IsSplice = false;
            IsBearing = false;
            IsPhysical = false;
            IsFree = false;
            IsHeel = false;
            IsFictitious = false;
            IsNonStructural = false;
            IsSiteCut = false;
            IsPlatable = false;
            IsDadoCut = false;
        }

        #endregion Methods

        #region IJointType Members

        /// <summary>
        /// A null source or copying onto itself does nothing.
        /// </summary>
        public void Copy(JointType from)
        {
            if (from == null || this == from)
                return;

            this.IsLoad = from.IsLoad;
            this.IsWood = from.IsWood;
            this.IsSplice = from.IsSplice;
            this.IsBearing = from.IsBearing;
            this.IsPhysical = from.IsPhysical;
            this.IsFree = from.IsFree;
            this.IsHeel = from.IsHeel;
            this.IsFictitious = from.IsFictitious;
            this.IsNonStructural = from.IsNonStructural;
            this.IsSiteCut = from.IsSiteCut;
            this.IsPlatable = from.IsPlatable;
            this.IsDadoCut = from.IsDadoCut;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion IJointType Members

        #region Memento Methods

        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            //Pack the member fields information into an array, and pass that.
            bool[] stateData = new bool[]
            {
                _load,
                _wood,
                _splice,
                _bearing,
                _physical,
                _free,
                _heel,
                _fictitious,
                _nonStructural,
                _siteCut,
                _platable,
                _dadoCut
            };

            // A single bool array, so a 12-entry array restores all twelve flags.
            return new UndoRedoMemento(new object[] { stateData }, true);
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            //Unpack. Assumption is that no index re-ordering has occured in the array.
            bool[] stateData = (bool[])((object[])memento.StateData)[0];
            _load = stateData[0];
            _wood = stateData[1];
            _splice = stateData[2];
            _bearing = stateData[3];
            _physical = stateData[4];
            _free = stateData[5];
            _heel = stateData[6];
            _fictitious = stateData[7];
            _nonStructural = stateData[8];
            _siteCut = stateData[9];
            _platable = stateData[10];
            _dadoCut = stateData[11];
        }
        #endregion Memento Methods
    }
}
