/*
 * Holds one DeflectionConstant limit for each member kind, nineteen in all, covering trusses,
 * chords, cantilevers, overhangs, webs, walls, studs, lintels, floor joists and others. Every
 * value comes from DeflectionConstant's flyweight pool through its New factories, so fields point
 * at shared, value-interned instances that expose only getters. Setters re-intern the incoming
 * values, Copy and Clone pass the same references along, and Initialize points every field back at
 * the pooled default. Serialization is delegated to SerializationHelper field by field, and after
 * deserialization the two floor joist fields are filled from the top chord and cantilever limits
 * when the stream did not supply them.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Defaults
{
    #region DeflectionParameter Class
    /// <summary>
    /// Because the class also implements ISerializable, the formatter writes state through
    /// GetObjectData and rebuilds instances through the private (SerializationInfo,
    /// StreamingContext) constructor rather than by plain field copying.
    /// </summary>
    [Serializable]
    public class DeflectionParameter : ICloneable, ISerializable
    {
        #region Construction

        /// <summary>
        /// Only the field initializers run here, so seventeen fields start at the pooled default
        /// constant while the two floor joist fields, which have no initializer, stay null until
        /// Initialize, a setter, Copy or deserialization assigns them.
        /// </summary>
        public DeflectionParameter()
        {
        }

        /// <summary>
        /// Resets all nineteen fields, including the two floor joist fields left null by the
        /// constructor, to the pooled default (AllowableMaxDeflectionLimit 99.0, AllowableLR 0,
        /// MinimumForRatioTest 0.0). DeflectionLimits.Initialize calls this when it already owns a
        /// parameter instead of building a new one.
        /// </summary>
        public void Initialize()
        {
            // New() interns the default on its first call and caches it in a static field, so
            // every field assigned here ends up referencing that one shared object.
            _trussDeflectionConstant = DeflectionConstant.New();
            _topChordPanelDeflectionConstant = DeflectionConstant.New();
            _botChordPanelDeflectionConstant = DeflectionConstant.New();
            _cantileverDeflectionConstant = DeflectionConstant.New();
            _trafficableCantileverDeflectionConstant = DeflectionConstant.New();
            _overhangDeflectionConstant = DeflectionConstant.New();
            _trafficableOverhangDeflectionConstant = DeflectionConstant.New();
            _webDeflectionConstant = DeflectionConstant.New();
            _collarDeflectionConstant = DeflectionConstant.New();
            _wallDeflectionConstant = DeflectionConstant.New();
            _horizontalDeflectionConstant = DeflectionConstant.New();
            _parapetEndVerticalDeflectionConstant = DeflectionConstant.New();
            _coveDeflectionConstant = DeflectionConstant.New();
            _wallPlateDeflectionConstant = DeflectionConstant.New();
            _wallStudDeflectionConstant = DeflectionConstant.New();
            _lintelDeflectionConstant = DeflectionConstant.New();
            _wallTrimmerDeflectionConstant = DeflectionConstant.New();
            _floorJoistDeflectionConstant = DeflectionConstant.New();
            // This line and the one before it are what give the floor joist fields a value on the
            // non-deserialization path.
            _floorJoistCantileverDeflectionConstant = DeflectionConstant.New();
        }

        /// <summary>
        /// Used only by the formatter; field initializers still run first, then the stored values
        /// overwrite them, and any field absent from the stream keeps its initializer value or
        /// null.
        /// </summary>
        private DeflectionParameter(SerializationInfo info, StreamingContext context)
        {
            // The helper restores the fields that GetFieldData wrote in GetObjectData, so field
            // names act as the serialized keys.
            SerializationHelper.SetFields(this, info, context);
        }
        #endregion // Construction

        #region Fields
        /// <summary>
        /// Truss deflection
        /// </summary>
        private DeflectionConstant _trussDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Top Chord deflection
        /// </summary>
        private DeflectionConstant _topChordPanelDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Bottom Chord deflection
        /// </summary>
        private DeflectionConstant _botChordPanelDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Cantilever deflection
        /// </summary>
        private DeflectionConstant _cantileverDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Overhang deflection
        /// </summary>
        private DeflectionConstant _overhangDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Web deflection
        /// </summary>
        private DeflectionConstant _webDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Collar deflection
        /// </summary>
        private DeflectionConstant _collarDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Wall deflection
        /// </summary>
        private DeflectionConstant _wallDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Horizontal deflection
        /// </summary>
        private DeflectionConstant _horizontalDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Parapet end vertical deflection (read by the North American building codes, part 226)
        /// </summary>
        private DeflectionConstant _parapetEndVerticalDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Cove deflection
        /// </summary>
        private DeflectionConstant _coveDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Wall plate deflection
        /// </summary>
        private DeflectionConstant _wallPlateDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Wall stud deflection
        /// </summary>
        private DeflectionConstant _wallStudDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Lintel deflection
        /// </summary>
        private DeflectionConstant _lintelDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Wall trimmer deflection
        /// </summary>
        private DeflectionConstant _wallTrimmerDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Trafficable cantilever deflection
        /// </summary>
        private DeflectionConstant _trafficableCantileverDeflectionConstant = DeflectionConstant.New();

        /// <summary>
        /// Trafficable overhang deflection
        /// </summary>
        private DeflectionConstant _trafficableOverhangDeflectionConstant = DeflectionConstant.New();
        #endregion // Fields

        #region Properties
        /// <summary>
        /// Truss deflection
        /// </summary>
        public DeflectionConstant TrussDeflectionConstant
        {
            get { return _trussDeflectionConstant; }
            // The incoming object is not stored; its three values are re-interned, so the field
            // always holds the pooled instance equal by value. Example: a value with LR 360, limit
            // 0.5 and minimum 0 becomes New(360, 0.5f, 0f), which passes them to the constructor
            // as (0.5f, 360, 0f). A null value throws NullReferenceException when its properties
            // are read.
            set { _trussDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Top Chord deflection
        /// </summary>
        public DeflectionConstant TopChordPanelDeflectionConstant
        {
            get { return _topChordPanelDeflectionConstant; }
            set { _topChordPanelDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Bottom Chord deflection
        /// </summary>
        public DeflectionConstant BottomChordPanelDeflectionConstant
        {
            get { return _botChordPanelDeflectionConstant; }
            set { _botChordPanelDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Cantilever deflection
        /// </summary>
        public DeflectionConstant CantileverDeflectionConstant
        {
            get { return _cantileverDeflectionConstant; }
            set { _cantileverDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Trafficable Cantilever deflection
        /// </summary>
        public DeflectionConstant TrafficableCantileverDeflectionConstant
        {
            get { return _trafficableCantileverDeflectionConstant; }
            set { _trafficableCantileverDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Overhang deflection
        /// </summary>
        public DeflectionConstant OverhangDeflectionConstant
        {
            get { return _overhangDeflectionConstant; }
            set { _overhangDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Trafficable Overhang deflection
        /// </summary>
        public DeflectionConstant TrafficableOverhangDeflectionConstant
        {
            get { return _trafficableOverhangDeflectionConstant; }
            set { _trafficableOverhangDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Web deflection
        /// </summary>
        public DeflectionConstant WebDeflectionConstant
        {
            get { return _webDeflectionConstant; }
            set { _webDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Collar deflection
        /// </summary>
        public DeflectionConstant CollarDeflectionConstant
        {
            get { return _collarDeflectionConstant; }
            set { _collarDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Wall deflection
        /// </summary>
        public DeflectionConstant WallDeflectionConstant
        {
            get { return _wallDeflectionConstant; }
            set { _wallDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Horizontal deflection
        /// </summary>
        public DeflectionConstant HorizontalDeflectionConstant
        {
            get { return _horizontalDeflectionConstant; }
            set { _horizontalDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Parapet end vertical deflection
        /// </summary>
        public DeflectionConstant ParapetEndVerticalDeflectionConstant
        {
            get { return _parapetEndVerticalDeflectionConstant; }
            set { _parapetEndVerticalDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Cove deflection
        /// </summary>
        public DeflectionConstant CoveDeflectionConstant
        {
            get { return _coveDeflectionConstant; }
            set { _coveDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Wall plate deflection
        /// </summary>
        public DeflectionConstant WallPlateDeflectionConstant
        {
            get { return _wallPlateDeflectionConstant; }
            set { _wallPlateDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Wall stud deflection
        /// </summary>
        public DeflectionConstant WallStudDeflectionConstant
        {
            get { return _wallStudDeflectionConstant; }
            set { _wallStudDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Lintel deflection
        /// </summary>
        public DeflectionConstant LintelDeflectionConstant
        {
            get { return _lintelDeflectionConstant; }
            set { _lintelDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Wall trimmer deflection
        /// </summary>
        public DeflectionConstant WallTrimmerDeflectionConstant
        {
            get { return _wallTrimmerDeflectionConstant; }
            set { _wallTrimmerDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Floor joist deflection
        /// </summary>
        public DeflectionConstant FloorJoistDeflectionConstant
        {
            get { return _floorJoistDeflectionConstant; }
            // Setting this property is one of the ways the field leaves its initial null state.
            set { _floorJoistDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// Floor joist cantilever deflection
        /// </summary>
        public DeflectionConstant FloorJoistCantileverDeflectionConstant
        {
            get { return _floorJoistCantileverDeflectionConstant; }
            set { _floorJoistCantileverDeflectionConstant = DeflectionConstant.New(value.AllowableLR, value.AllowableMaxDeflectionLimit, value.MinimumForRatioTest); }
        }

        /// <summary>
        /// These two backing fields have no initializer, unlike the seventeen above; OnDeserialized
        /// fills them for streams that lack them.
        /// </summary>
        private DeflectionConstant _floorJoistDeflectionConstant;
        private DeflectionConstant _floorJoistCantileverDeflectionConstant;
        #endregion Properties

        #region Methods
        /// <summary>
        /// Copy from the specified deflection parameter to this deflection parameter.
        /// </summary>
        /// <param name="from">The deflection parameter to copy from.</param>
        public virtual void Copy(DeflectionParameter from)
        {
            // Null or self copy returns without touching any field; copying onto itself would
            // otherwise just reassign each field to its own value.
            if (from == null || ReferenceEquals(this, from))
                return;

            // copy defined types
            this._trussDeflectionConstant = from.TrussDeflectionConstant;
            // Assignments take references, not new instances; because the constants only have
            // getters, both parameters can hold the same objects.
            this._topChordPanelDeflectionConstant = from.TopChordPanelDeflectionConstant;
            this._botChordPanelDeflectionConstant = from.BottomChordPanelDeflectionConstant;
            this._cantileverDeflectionConstant = from.CantileverDeflectionConstant;
            this._trafficableCantileverDeflectionConstant = from.TrafficableCantileverDeflectionConstant;
            this._overhangDeflectionConstant = from.OverhangDeflectionConstant;
            this._trafficableOverhangDeflectionConstant = from.TrafficableOverhangDeflectionConstant;
            this._webDeflectionConstant = from.WebDeflectionConstant;
            this._collarDeflectionConstant = from.CollarDeflectionConstant;
            this._wallDeflectionConstant = from.WallDeflectionConstant;
            this._horizontalDeflectionConstant = from.HorizontalDeflectionConstant;
            // Reading the private field of the other instance gives the same reference as its
            // getter would, since each getter returns its field unchanged.
            this._parapetEndVerticalDeflectionConstant = from._parapetEndVerticalDeflectionConstant;
            this._coveDeflectionConstant = from.CoveDeflectionConstant;
            this._wallPlateDeflectionConstant = from._wallPlateDeflectionConstant;
            this._wallStudDeflectionConstant = from._wallStudDeflectionConstant;
            this._lintelDeflectionConstant = from._lintelDeflectionConstant;
            this._wallTrimmerDeflectionConstant = from._wallTrimmerDeflectionConstant;
            // If the source was constructed but never initialized, its null floor joist fields are
            // copied as null here.
            this._floorJoistDeflectionConstant = from._floorJoistDeflectionConstant;
            this._floorJoistCantileverDeflectionConstant = from._floorJoistCantileverDeflectionConstant;
        }
        #endregion // Methods 

        #region Cloning

        /// <summary>
        /// Clone this instance. The new instance does not share references with the original.
        /// </summary>
        /// <returns>The new instance.</returns>
        public object Clone()
        {
            // MemberwiseClone already copies every reference field, so the clone starts out
            // pointing at the same DeflectionConstant instances as this object, without running
            // any constructor.
            DeflectionParameter clone = (DeflectionParameter)this.MemberwiseClone();

            // Each of these lines reassigns the reference MemberwiseClone already copied, so after
            // them the clone still shares every constant with the original.
            clone._trussDeflectionConstant = this._trussDeflectionConstant;
            clone._topChordPanelDeflectionConstant = this._topChordPanelDeflectionConstant;
            clone._botChordPanelDeflectionConstant = this._botChordPanelDeflectionConstant;
            clone._cantileverDeflectionConstant = this._cantileverDeflectionConstant;
            clone._trafficableCantileverDeflectionConstant = this._trafficableCantileverDeflectionConstant;
            clone._overhangDeflectionConstant = this._overhangDeflectionConstant;
            clone._trafficableOverhangDeflectionConstant = this._trafficableOverhangDeflectionConstant;
            clone._webDeflectionConstant = this._webDeflectionConstant;
            clone._collarDeflectionConstant = this._collarDeflectionConstant;
            clone._wallDeflectionConstant = this._wallDeflectionConstant;
            clone._horizontalDeflectionConstant = this._horizontalDeflectionConstant;
            clone._parapetEndVerticalDeflectionConstant = this._parapetEndVerticalDeflectionConstant;
            clone._coveDeflectionConstant = this._coveDeflectionConstant;
            clone._wallPlateDeflectionConstant = this._wallPlateDeflectionConstant;
            clone._wallStudDeflectionConstant = this._wallStudDeflectionConstant;
            clone._lintelDeflectionConstant = this._lintelDeflectionConstant;
            clone._wallTrimmerDeflectionConstant = this._wallTrimmerDeflectionConstant;
            clone._floorJoistDeflectionConstant = this._floorJoistDeflectionConstant;
            clone._floorJoistCantileverDeflectionConstant = this._floorJoistCantileverDeflectionConstant;
            return clone;
        }

        #endregion Cloning

        #region ISerializable Implementation
        /// <summary>
        /// Serializes to .NET binary format the complete state of this instance.
        /// </summary>
        /// <param name="info">Container for all serialized state needed for deserialization.</param>
        /// <param name="context">Streaming context for serialization.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The helper writes this object's fields into info; the private constructor reads them
            // back, so the two must stay in step when fields are added or renamed.
            SerializationHelper.GetFieldData(this, info, context);
        }

        #region IOnDeserializedHandler Implementation
        /// <summary>
        /// This method is called back by the deserializer (isn't part of the ISerializable interface)
        /// </summary>
        /// <param name="context">streaming context</param>
        [OnDeserialized()]
        private void OnDeserialized(StreamingContext context)
        {
            // backwards compat.
            if (_floorJoistDeflectionConstant == null)
            {
                // Only the floor joist limit falls back, and only when the top chord limit exists;
                // if both are null the floor joist field stays null.
                if (_topChordPanelDeflectionConstant != null)
                {
                    // New(toCopy) interns a value-equal constant, so the result may be the very
                    // instance the top chord field already holds.
                    _floorJoistDeflectionConstant = DeflectionConstant.New(_topChordPanelDeflectionConstant);
                }
            }

            // backwards compat.
            if (_floorJoistCantileverDeflectionConstant == null)
            {
                // Same fallback pattern: a missing floor joist cantilever limit is taken from the
                // general cantilever limit when that one is present.
                if (_cantileverDeflectionConstant != null)
                {
                    // The copy carries over AllowableMaxDeflectionLimit, AllowableLR and
                    // MinimumForRatioTest from the cantilever constant and returns the pooled
                    // instance with those values.
                    _floorJoistCantileverDeflectionConstant = DeflectionConstant.New(_cantileverDeflectionConstant);
                }
            }
        }
        #endregion IOnDeserializedHandler Implementation

        #endregion ISerializable Implementation
    }
    #endregion DeflectionParameter Class
}
