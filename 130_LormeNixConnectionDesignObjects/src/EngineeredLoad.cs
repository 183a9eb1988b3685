/*
 * Describes a load at a connection as six optional directional forces plus a duration, a reference
 * text, a load case number, a reaction modification factor and a validated flag, all exposed as
 * XML elements. Every instance draws a fresh Guid when created, and the Guid property has no
 * setter, so that identity cannot be assigned. Constructors cover an empty load, a four-direction
 * load, a six-direction load and a copy of another load. A small immutable pair type,
 * MinimumSideNailingValue, is also defined here.
 */
using System;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Objects
{
    [Serializable]
    [XmlRepresentable]
    public class EngineeredLoad
    {
        /// <summary>
        /// Assigned at construction and readonly, so each instance, copies included, keeps its own
        /// identity.
        /// </summary>
        private readonly Guid _guid = Guid.NewGuid();

        /// <summary>
        /// Nullable, so a force can be left unset; the parameterless constructor leaves all six
        /// null.
        /// </summary>
        private Nullable<Single> _forceUp;
        private Nullable<Single> _forceDown;
        private Nullable<Single> _forceLeft;
        private Nullable<Single> _forceRight;
        private Nullable<Single> _forceFront;
        private Nullable<Single> _forceBack;
        /// <summary>
        /// Defaults are duration 1, load case -1 and reaction factor 1 whenever a constructor does
        /// not set them.
        /// </summary>
        private float _duration = 1;
        private string _reference = String.Empty;
        private int _loadCaseNo = -1;
        private int _reactionModFactor = 1;
        private Boolean _validated = false;

        public EngineeredLoad()
        {
        }

        /// <summary>
        /// In this four-direction form, front and back are set to 0 rather than left null, and the
        /// load case stays at -1.
        /// </summary>
        public EngineeredLoad(float forceUp, float forceDown, float forceLeft, float forceRight, float duration, string reference)
        {
            _forceUp = forceUp;
            _forceDown = forceDown;
            _forceLeft = forceLeft;
            _forceRight = forceRight;
            _forceFront = 0;
            _forceBack = 0;
            _duration = duration;
            _reference = reference;
        }

        public EngineeredLoad(float forceUp, float forceDown, float forceLeft, float forceRight, float forceFront, float forceBack, float duration, string reference)
        {
            _forceUp = forceUp;
            _forceDown = forceDown;
            _forceLeft = forceLeft;
            _forceRight = forceRight;
            _forceFront = forceFront;
            _forceBack = forceBack;
            _duration = duration;
            _reference = reference;
        }

        /// <summary>
        /// Copies the forces, duration, reference and load case. The copy gets its own new Guid,
        /// and ReactionModFactor and Validated take their defaults of 1 and false instead of the
        /// source's values.
        /// </summary>
        public EngineeredLoad(EngineeredLoad loadCopy)
        {
            if (loadCopy == null) { throw new ArgumentNullException("loadCopy"); }
            _forceUp = loadCopy._forceUp;
            _forceDown = loadCopy._forceDown;
            _forceLeft = loadCopy._forceLeft;
            _forceRight = loadCopy._forceRight;
            _forceFront = loadCopy._forceFront;
            _forceBack = loadCopy._forceBack;
            _duration = loadCopy._duration;
            _reference = loadCopy._reference;
            _loadCaseNo = loadCopy.LoadCaseNo;
        }

        [XmlElement]
        public Guid Guid
        {
            get { return _guid; }
        }

        [XmlElement]
        public Nullable<Single> ForceUp
        {
            get { return _forceUp; }
            set { _forceUp = value; }
        }

        [XmlElement]
        public Nullable<Single> ForceDown
        {
            get { return _forceDown; }
            set { _forceDown = value; }
        }

        [XmlElement]
        public Nullable<Single> ForceLeft
        {
            get { return _forceLeft; }
            set { _forceLeft = value; }
        }

        [XmlElement]
        public Nullable<Single> ForceRight
        {
            get { return _forceRight; }
            set { _forceRight = value; }
        }

        [XmlElement]
        public Nullable<Single> ForceFront
        {
            get { return _forceFront; }
            set { _forceFront = value; }
        }

        [XmlElement]
        public Nullable<Single> ForceBack
        {
            get { return _forceBack; }
            set { _forceBack = value; }
        }

        [XmlElement]
        public float Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        [XmlElement]
        public string Reference
        {
            get { return _reference; }
            set { _reference = value; }
        }

        [XmlElement]
        public int LoadCaseNo
        {
            get { return _loadCaseNo; }
            set { _loadCaseNo = value; }
        }

        [XmlElement]
        public int ReactionModFactor
        {
            get { return _reactionModFactor; }
            set { _reactionModFactor = value; }
        }

        [XmlElement]
        public bool Validated
        {
            get { return _validated; }
            set { _validated = value; }
        }
    }
    /// <summary>
    /// Pairs a contact length with a minimum side-nailing capacity; both fields are readonly and
    /// set only by the constructor, so a value never changes once built.
    /// </summary>
    [Serializable]
    public class MinimumSideNailingValue
    {
        private readonly float _contactLength;
        private readonly float _minimumSideNailingCapacity;

        /// <summary>
        /// Construct with two values
        /// </summary>
        public MinimumSideNailingValue(float contactLength, float minimumSideNailingCapacity)
        {
            _contactLength = contactLength;
            _minimumSideNailingCapacity = minimumSideNailingCapacity;
        }

        public float ContactLength
        {
            get { return _contactLength; }
        }

        public float MinimumSideNailingCapacity
        {
            get { return _minimumSideNailingCapacity; }
        }

    }
}
