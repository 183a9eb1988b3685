using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Defaults
{
    #region FixityToken class
    /// <summary>
    /// The fixity token is used to form fixity selections. This can be referred to as "distilled fixity".
    /// </summary>
    /// <remarks>
    /// The FixityToken is an immutable singleton. To produce a new FixityToken just call the one of the
    /// new instance methods to create a new fixity token with modified values.
    /// </remarks>
    [Serializable]
    [FlyweightApproved()]
    public class FixityToken : ISerializable, IObjectReference
    {
        #region Construction

        /// <summary>
        /// Default constructor for FixityToken
        /// </summary>
        private FixityToken()
        {
            // The default has an open upper bound of 999.99 for depth and thickness and minimums
            // of 0.
            _fixityEnumValue = default(MAT_FIXITY);
            _maxDepth = 999.99f;
            _maxThickness = 999.99f;
            _minDepth = 0f;
            _minThickness = 0f;
        }

        /// <summary>
        /// Specific constructor for FixityToken
        /// </summary>
        /// <param name="fixityEnumValue">Indicates the type of fixity for this fixity token</param>
        /// <param name="maxDepth">The maximum depth used to specify the fixity of the token</param>
        /// <param name="maxThickness">Maximum thickness used to specify the thickness of the token</param>
        /// <param name="minDepth">Minumum depth used to specify the fixity of the token</param>
        /// <param name="minThickness">Minumum thickness used to specify the thickness of the token</param>
        private FixityToken(MAT_FIXITY fixityEnumValue, float maxDepth, float maxThickness, float minDepth, float minThickness)
        {
            _fixityEnumValue = fixityEnumValue;
            _maxDepth = maxDepth;
            _maxThickness = maxThickness;
            _minDepth = minDepth;
            _minThickness = minThickness;
        }

        /// <summary>
        /// Fixity type with maximum depth and thickness (minimums set to zero).
        /// </summary>
        /// <param name="fixityEnumValue">Indicates the type of fixity for this fixity token</param>
        /// <param name="maxDepth">The maximum depth of the token</param>
        /// <param name="maxThickness">The maximum thickness of the token</param>
        private FixityToken(MAT_FIXITY fixityEnumValue, float maxDepth, float maxThickness)
            : this(fixityEnumValue, maxDepth, maxThickness, 0f, 0f) // fall through to 4-float constructor
        { }


        /// <summary>
        /// Initial fixity type. May be expanded after.
        /// </summary>
        /// <param name="fixityEnumValue">Indicates the type of fixity for this fixity token</param>
        /// <param name="maxDepth">The maximum depth of the token</param>
        private FixityToken(MAT_FIXITY fixityEnumValue, float maxDepth)
            : this(fixityEnumValue, maxDepth, 0f, 0f, 0f) // fall through to 4-float constructor
        { }


        /// <summary>
        ///FixityType only (other member values to defaults)
        /// </summary>
        /// <param name="fixityEnumValue">Indicates the type of fixity for this fixity token</param>
        private FixityToken(MAT_FIXITY fixityEnumValue)
            : this(fixityEnumValue, 0f, 0f, 0f, 0f) // fall through to 4-float constructor
        {   }

        /// <summary>
        /// fixity must not be null. Only its type and four size bounds are kept.
        /// </summary>
        private FixityToken(IFixity fixity)
            : this(fixity.FixityEnumValue, fixity.MaxDepth, fixity.MaxThickness, fixity.MinDepth, fixity.MinThickness)
        { }

        #endregion


        #region Properties

        /// <summary>
        /// The Fixity from the token.
        /// </summary>
        public Fixity Fixity
        {
            // Each call builds a new Fixity, so every Is* property below allocates one. Changing
            // the returned object never changes the token.
            get { return new Fixity(_fixityEnumValue, _maxDepth, _maxThickness, _minDepth, _minThickness); }
        }
        /// <summary>
        /// The Fixity value for this fixity token
        /// </summary>
        public MAT_FIXITY FixityEnumValue
        {
            get { return _fixityEnumValue; }
        }

        /// <summary>
        /// Checks to see if there is a fixity criteria.
        /// </summary>
        public bool IsFixCondition
        {
            get { return Fixity.IsFixCondition; }
        }

        /// <summary>
        /// Checks to see if fix depth has been set.
        /// </summary>
        public bool IsFixDepth
        {
            get { return Fixity.IsFixDepth; }
        }

        /// <summary>
        /// Checks to see if fix edgewise has been set.
        /// </summary>
        public bool IsFixEdgewise
        {
            get { return Fixity.IsFixEdgewise; }
        }

        /// <summary>
        /// Checks to see if fix flatwise has been set.
        /// </summary>
        public bool IsFixFlatwise
        {
            get { return Fixity.IsFixFlatwise; }
        }

        /// <summary>
        /// Checks to see if fix grade has been set.
        /// </summary>
        public bool IsFixGrade
        {
            get { return Fixity.IsFixGrade; }
        }

        /// <summary>
        /// Checks to see if fix size has been set.
        /// </summary>
        public bool IsFixSize
        {
            get { return Fixity.IsFixSize; }
        }

        /// <summary>
        /// Checks to see if fix species has been set.
        /// </summary>
        public bool IsFixSpecies
        {
            get { return Fixity.IsFixSpecies; }
        }

        /// <summary>
        /// Checks to see if fix thickness has been set.
        /// </summary>
        public bool IsFixThickness
        {
            get { return Fixity.IsFixThickness; }
        }

        /// <summary>
        /// Checks to see if fix treatment has been set.
        /// </summary>
        public bool IsFixTreatment
        {
            get { return Fixity.IsFixTreatment; }
        }

        /// <summary>
        /// Check to see if the max depth has been set.
        /// </summary>
        public bool IsMaxDepth
        {
            get { return Fixity.IsMaxDepth; }
        }

        /// <summary>
        /// Check to see if the max thickness has been set.
        /// </summary>
        public bool IsMaxThickness
        {
            get { return Fixity.IsMaxThickness; }
        }

        /// <summary>
        /// Check to see if the min depth has been set.
        /// </summary>
        public bool IsMinDepth
        {
            get { return Fixity.IsMinDepth; }
        }

        /// <summary>
        /// Check to see if the min thickness has been set.
        /// </summary>
        public bool IsMinThickness
        {
            get { return Fixity.IsMinThickness; }
        }

        /// <summary>
        /// Max depth of token
        /// </summary>
        public float MaxDepth
        {
            get { return _maxDepth; }
        }

        /// <summary>
        /// Max Thickness of token
        /// </summary>
        public float MaxThickness
        {
            get { return _maxThickness; }
        }

        /// <summary>
        /// Min Depth of token
        /// </summary>
        public float MinDepth
        {
            get { return _minDepth; }
        }

        /// <summary>
        /// Min Thickness of token.
        /// </summary>
        public float MinThickness
        {
            get { return _minThickness; }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Determines if the token is the same as the other
        /// </summary>
        /// <param name="otherSelection">The token to compare with</param>
        /// <returns>True if all values are equal</returns>
        public bool Equivalent(FixityToken otherSelection)
        {
            // The size bounds are compared exactly as floats. A null otherSelection throws.
            if (FixityEnumValue != otherSelection.FixityEnumValue)
                return false;

            if (MaxDepth != otherSelection.MaxDepth)
                return false;

            if (MinDepth != otherSelection.MinDepth)
                return false;

            if (MaxThickness != otherSelection.MaxThickness)
                return false;

            if (MinThickness != otherSelection.MinThickness)
                return false;

            return true;
        }

        /// <summary>
        /// Interns the token. Use this method to create a new fixity token instead of
        /// using the constructor.
        /// </summary>
        /// <param name="instance">The token instance to intern</param>
        /// <returns>The interned fixity token</returns>
        public static FixityToken Intern(FixityToken instance)
        {
            // Null passes through. Otherwise the pooled instance equal in value is returned, which
            // may be a different reference from the argument.
            if (instance == null)
                return null;

            instance = pool.Intern(instance);

            return instance;
        }

        /// <summary>
        /// Creates a new (interned) fixity token instance using the parameters from the
        /// source token.
        /// </summary>
        /// <param name="source">the token to use for the new token's parameters</param>
        /// <returns>a new interned fixity token singleton </returns>
        public static FixityToken NewInstance(FixityToken source)
        {
            // Returns the pooled equivalent of source, not a distinct copy.
            return FixityToken.Intern(source);
        }

        /// <summary>
        /// Create token for fixity type.
        /// </summary>
        /// <param name="fixtyType">The new fixity to use for this instance.</param>
        public static FixityToken NewInstance(MAT_FIXITY fixtyType)
        {
            return Intern(new FixityToken(fixtyType));
        }

        /// <summary>
        /// Creates a new fixity token from a fixity.
        /// </summary>
        /// <param name="fixityType">The type of fixity to use</param>
        /// <param name="maxDepth">The max depth to use for the new token</param>
        /// <param name="maxThickness">The max thickness to use for the new token</param>
        /// <param name="minDepth">The min depth to use for the new token</param>
        /// <param name="minThickness">The min thickness to use for the new token</param>
        /// <returns>The new token singleton</returns>
        public static FixityToken NewInstance(MAT_FIXITY fixityType, float maxDepth, float maxThickness, float minDepth, float minThickness)
        {
            return Intern(new FixityToken(fixityType, maxDepth, maxThickness, minDepth, minThickness));
        }

        /// <summary>
        /// Returns the default fixity token.
        /// </summary>
        public static  FixityToken NewInstance()
        {
            // The default token is a static and never goes through the pool here, so a pooled
            // token with the same values may be a different reference.
            return DefaultFixityToken;
        }

        /// <summary>
        /// Create token from fixity
        /// </summary>
        /// <param name="fixity">The fixity to take the values from</param>
        public static  FixityToken NewInstance(IFixity fixity)
        {
            return Intern(new FixityToken(fixity));
        }

        /// <summary>
        /// Create token for fixity type.
        /// </summary>
        public static FixityToken NewInstance_FixityType(FixityToken selection, MAT_FIXITY fixityType)
        {
            // Only the fixity type changes; all four bounds are carried over from selection.
            return Intern(new FixityToken(fixityType, selection.MaxDepth, selection.MaxThickness, selection.MinDepth, selection.MinThickness));
        }


        /// <summary>
        /// Create token with max depth
        /// </summary>
        /// <param name="maxDepth">depth</param>
        public static FixityToken NewInstance_MaxDepth(FixityToken selection, float maxDepth)
        {
            return Intern(new FixityToken(selection.FixityEnumValue, maxDepth, selection.MaxThickness, selection.MinDepth, selection.MinThickness));
        }

        /// <summary>
        /// Create token with min depth
        /// </summary>
        /// <param name="minDepth">depth</param>
        public static FixityToken NewInstance_MinDepth(FixityToken selection, float minDepth)
        {
            return Intern(new FixityToken(selection.FixityEnumValue, selection.MaxDepth, selection.MaxThickness, minDepth, selection.MinThickness));
        }

        /// <summary>
        /// Create token with max thickness
        /// </summary>
        /// <param name="maxThickness">thickness</param>
        public static FixityToken NewInstance_MaxThickness(FixityToken selection, float maxThickness)
        {
            return Intern(new FixityToken(selection.FixityEnumValue, selection.MaxDepth, maxThickness, selection.MinDepth, selection.MinThickness));
        }
        /// <summary>
        /// Create token with min thickness
        /// </summary>
        /// <param name="minThickness">thickness</param>
        public static FixityToken NewInstance_MinThickness(FixityToken selection, float minThickness)
        {
            return Intern(new FixityToken(selection.FixityEnumValue, selection.MaxDepth, selection.MaxThickness, selection.MinDepth, minThickness));
        }

        /// <summary>
        /// Specify fix grade on token.
        /// </summary>
        /// <param name="fixGrade">True or False</param>
        public static FixityToken NewInstance_FixGrade(FixityToken selection, bool fixGrade)
        {
            // Fixity returns a fresh object, so setting the flag does not touch selection. The new
            // token keeps only what the Fixity then exposes as type and bounds.
            Fixity fixity = selection.Fixity;
            fixity.IsFixGrade = fixGrade;
            return Intern(new FixityToken(fixity));
        }

        /// <summary>
        /// Specify if fix species is true or false.
        /// </summary>
        /// <param name="fixSpecies">True or False</param>
        public static FixityToken NewInstance_FixSpecies(FixityToken selection, bool fixSpecies)
        {
            Fixity fixity = selection.Fixity;
            fixity.IsFixSpecies = fixSpecies;
            return Intern(new FixityToken(fixity));
        }

        /// <summary>
        /// Specify if fix treatment is true or false.
        /// </summary>
        /// <param name="fixTreatment">True or False</param>
        public static FixityToken NewInstance_FixTreatment(FixityToken selection, bool fixTreatment)
        {
            Fixity fixity = selection.Fixity;
            fixity.IsFixTreatment = fixTreatment;
            return Intern(new FixityToken(fixity));
        }

        #endregion


        #region Serialization

        /// <summary>
        /// Serializes a FixityToken to .NET binary format
        /// </summary>
        /// <param name="info">The state to serialize</param>
        /// <param name="context">The streaming context</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        /// <summary>
        /// Deserializes a FixityToken from .NET binary format
        /// </summary>
        /// <param name="info">The state to serialize</param>
        /// <param name="context">The streaming context</param>
        public FixityToken(SerializationInfo info, StreamingContext context)
        {
            // Readonly fields are filled by the helper, and GetRealObject then swaps the result
            // for the pooled instance.
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Allow the new instance to be interned instead of the new instance itself.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        /// <returns>Returns a interned fixity token.</returns>
        public Object GetRealObject(StreamingContext context)
        {
            // Returning the interned token keeps one shared instance per value after
            // deserialization.
            return Intern(this);
        }

        #endregion


        #region Fields

        /// <summary>
        /// The value of the current fixity
        /// </summary>
        private readonly MAT_FIXITY _fixityEnumValue;

        /// <summary>
        /// The max depth of the token
        /// </summary>
        private readonly float _maxDepth = 0f;
        /// <summary>
        /// Max thickness of the token
        /// </summary>
        private readonly float _maxThickness = 0f;

        /// <summary>
        /// Min depth of the token
        /// </summary>
        private readonly float _minDepth = 0f;
        /// <summary>
        /// Min thickness of the token
        /// </summary>
        private readonly float _minThickness = 0f;

        #endregion

        #region Pool Implementation
        [NonSerialized()]
        private static FixityToken DefaultFixityToken = new FixityToken();
        /// <summary>
        /// The pool compares tokens by value through Equivalent, not by reference.
        /// </summary>
        private static FlyweightPool<FixityToken> pool = new FlyweightPool<FixityToken>(new FlyweightComparer(), false);

        private class FlyweightComparer : System.Collections.Generic.IEqualityComparer<FixityToken>
        {
            public bool Equals(FixityToken x, FixityToken y)
            {
                return x.Equivalent(y);
            }

            public int GetHashCode(FixityToken selection)
            {
                // XOR of the field hashes. Tokens equal under Equivalent always hash the same;
                // different tokens may collide.
                return selection.FixityEnumValue.GetHashCode() ^
                       selection.MaxDepth.GetHashCode() ^
                       selection.MinDepth.GetHashCode() ^
                       selection.MaxThickness.GetHashCode() ^
                       selection.MinThickness.GetHashCode();
            }
        }
        #endregion

    }
    #endregion
}
