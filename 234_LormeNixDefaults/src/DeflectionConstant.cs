using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using System;
using System.Runtime.Serialization;

namespace LormeNix.Defaults
{
    #region DeflectionConstant Class

    /// <summary>
    /// Instances of this class contain deflection data used by member allowable tests.
    /// </summary>
    [Serializable]
    [FlyweightApproved]
    public class DeflectionConstant : IEquatable<DeflectionConstant>, IObjectReference
    {

        #region Construction
        /// <summary>
        /// Pool of DeflectionConstant instances.
        /// </summary>
        private static FlyweightPool<DeflectionConstant> _pool = new FlyweightPool<DeflectionConstant>(new DeflectionConstantComparer(), false);

        #region Constructors and Initializers
        /// <summary>
        /// Generates a DeflectionConstant object and initializes all fields to default values.
        /// </summary>
        public static DeflectionConstant New()
        {
            // The default is built on first use and interned, and every later call returns that
            // same shared instance. The null check takes no lock.
            if (_defaultInstance == null)
            {
                _defaultInstance = _pool.Intern(new DeflectionConstant());
            }
            return _defaultInstance;
        }

        /// <summary>
        /// Constructor that assigns the fields to the passed in values.
        /// </summary>
        /// <param name="source">Reference to object whose values should be used when one of the passed-in values is null.</param>
        /// <param name="allowableMaxDeflectionLimit">Maximum deflection limit imposed by the AHJ.</param>
        /// <param name="allowableLR">Ratio Deflection limit.</param>
        /// <returns>Fully constructed deflection constant.</returns>
        public static DeflectionConstant New(int allowableLR, float allowableMaxDeflectionLimit, DeflectionConstant source)
        {
            // A null source falls back to the default instance, so MinimumForRatioTest then comes
            // out as 0.
            DeflectionConstant defaultSource = source ?? New();
            return _pool.Intern(new DeflectionConstant(allowableMaxDeflectionLimit, allowableLR, defaultSource.MinimumForRatioTest));
        }

        /// <summary>
        /// Generates a new instance assigning values from the specified DeflectionConstant instance.
        /// </summary>
        /// <param name="toCopy">DeflectionConstant instance containing values to be copied.</param>
        /// <returns>A new, fully-constructed instance.</returns>
        public static DeflectionConstant New(DeflectionConstant toCopy)
        {
            // toCopy must not be null. Interning returns the pooled instance of equal value, so
            // the result may be the very reference passed in.
            return _pool.Intern(new DeflectionConstant(toCopy.AllowableMaxDeflectionLimit, toCopy.AllowableLR, toCopy.MinimumForRatioTest));
        }

        /// <summary>
        /// Constructor that assigns the fields to the passed in values.
        /// </summary>
        /// <param name="allowableLR">Ratio Deflection limit</param>
        /// <param name="allowableMaxDeflectionLimit">Maximum deflection limit imposed by the AHJ.</param>
        /// <param name="minimumForRatioTest">Minimum span for using the ratio test.</param>
        /// <returns>Fully constructed deflection constant.</returns>
        public static DeflectionConstant New(int allowableLR, float allowableMaxDeflectionLimit, float minimumForRatioTest)
        {
            // The private constructor takes limit, ratio, minimum, unlike the public order of
            // ratio, limit, minimum; keep the arguments swapped as shown.
            return _pool.Intern(new DeflectionConstant(allowableMaxDeflectionLimit, allowableLR, minimumForRatioTest));
        }

        /// <summary>
        /// Constructor that assigns the fields to the passed in values.
        /// </summary>
        /// <param name="allowableLR">Ratio Deflection limit</param>
        /// <param name="allowableMaxDeflectionLimit">Maximum deflection limit imposed by the AHJ.</param>
        /// <param name="minimumForRatioTest">Minimum span for using the ratio test.</param>
        /// <param name="source">Reference to object whose values should be used when one of the passed-in values is null.</param>
        /// <returns>Fully constructed deflection constant.</returns>
        public static DeflectionConstant New(int allowableLR, float allowableMaxDeflectionLimit, float minimumForRatioTest, DeflectionConstant source)
        {
            DeflectionConstant defaultSource = source ?? New();
            return _pool.Intern(new DeflectionConstant(allowableMaxDeflectionLimit, allowableLR, minimumForRatioTest));
        }


        /// <summary>
        /// Create a copy of the source instance and change its AllowableMaxDeflectionLimit value.
        /// </summary>
        /// <param name="allowableMaxDeflectionLimit">The new allowable maximum deflection limit value.</param>
        /// <param name="source">The DeflectionConstant instance from which to deep copy (define default invariant values).</param>
        public static DeflectionConstant New_AllowableMaxDeflectionLimit(float allowableMaxDeflectionLimit, DeflectionConstant source)
        {
            DeflectionConstant defaultSource = source ?? New();
            // Only the limit changes and the rest comes from source, or from the default when
            // source is null.
            return _pool.Intern(new DeflectionConstant(allowableMaxDeflectionLimit, defaultSource.AllowableLR, defaultSource.MinimumForRatioTest));
        }

        /// <summary>
        /// Creates a new instance with the specified AllowableLR, but takes other data from the passed in object.
        /// </summary>
        /// <param name="allowableLR">The LR test value to be in the new returned instance.</param>
        /// <param name="source">Object from which to take other values.</param>
        /// <returns>Fully constructed DeflectionConstant.</returns>
        public static DeflectionConstant New_AllowableLR(int allowableLR, DeflectionConstant source)
        {
            DeflectionConstant defaultSource = source ?? New();
            // Example: with source (limit 99, ratio 360, minimum 0), New_AllowableLR(240, source)
            // yields (99, 240, 0).
            return _pool.Intern(new DeflectionConstant(defaultSource.AllowableMaxDeflectionLimit, allowableLR, defaultSource.MinimumForRatioTest));
        }

        /// <summary>
        /// Create a copy of the source instance and change its MinimumForRatioTest value.
        /// </summary>
        /// <param name="minimumForRatioTest">The new minimum for ratio test value.</param>
        /// <param name="source">The DeflectionConstant instance from which to deep copy (define default invariant values).</param>
        public static DeflectionConstant New_MinimumForRatioTest(float minimumForRatioTest, DeflectionConstant source)
        {
            DeflectionConstant defaultSource = source ?? New();
            // Only the minimum span changes and the rest comes from source, or from the default
            // when source is null.
            return _pool.Intern(new DeflectionConstant(defaultSource.AllowableMaxDeflectionLimit, defaultSource.AllowableLR, minimumForRatioTest));
        }

        /// <summary>
        /// Constructor that assigns fields to default values.
        /// </summary>
        private DeflectionConstant()
        {
            // Defaults are limit 99, ratio 0 and minimum 0. A ratio of 0 means the ratio limit is
            // not checked.
            _allowableMaxDeflectionLimit = 99.0f;
            _allowableLR = 0;
            _minimumForRatioTest = 0.0f;
        }

        /// <summary>
        /// Constructor that assigns the fields to the passed in values.
        /// </summary>
        /// <param name="allowableMaxDeflectionLimit">Maximum deflection limit imposed by the AHJ.</param>
        /// <param name="allowableLR">Ratio Deflection limit</param>
        /// <param name="minimumForRatioTest">Minimum span for using the ratio test.</param>
        private DeflectionConstant(float allowableMaxDeflectionLimit, int allowableLR, float minimumForRatioTest)
        {
            _allowableMaxDeflectionLimit = allowableMaxDeflectionLimit;
            _allowableLR = allowableLR;
            _minimumForRatioTest = minimumForRatioTest;
        }
        #endregion  Constructors and Initializers

        #region DeflectionConstantComparer Class
        /// <summary>
        /// Comparison operator for determining equality between two DeflectionConstant objects.
        /// </summary>
        private class DeflectionConstantComparer : System.Collections.Generic.IEqualityComparer<DeflectionConstant>
        {
            bool System.Collections.Generic.IEqualityComparer<DeflectionConstant>.Equals(DeflectionConstant x, DeflectionConstant y)
            {
                // Pool equality uses the value comparison over all three fields.
                return x.Equals(y);
            }

            int System.Collections.Generic.IEqualityComparer<DeflectionConstant>.GetHashCode(DeflectionConstant obj)
            {
                // The hash uses only the ratio. Constants that differ only in limit or minimum
                // share a bucket, but equal values still hash equally.
                return obj._allowableLR.GetHashCode();
            }
        }
        #endregion DeflectionConstantComparer Class

        #endregion Construction

        #region Properties
        /// <summary>
        /// The maximum deflection value imposed by the AHJ. Values greater than this should be checked against manufacturer limits.
        /// </summary>
        public float AllowableMaxDeflectionLimit
        {
            get { return _allowableMaxDeflectionLimit; }
        }


        /// <summary>
        /// LR: ratio limit.  Zero indicates the ratio limit shouldn't be checked; otherwise, checks use this ratio imposed by AHJ.
        /// </summary>
        public int AllowableLR
        {
            get { return _allowableLR; }
        }


        /// <summary>
        /// Minimum span for using the ratio test. Spans less than this value are limited by AllowableMaxDeflectionLimit only.
        /// </summary>
        public float MinimumForRatioTest
        {
            get { return _minimumForRatioTest; }
        }


        /// <summary>
        /// The maximum deflection value imposed by the AHJ.  Values greater than this should be checked against manufacturer limits.
        /// </summary>
        private readonly float _allowableMaxDeflectionLimit;

        /// <summary>
        /// AHJ Ratio limit.
        /// </summary>
        private readonly int _allowableLR;

        /// <summary>
        /// Minimum span for using the ratio test. Spans less than this value are limited by AllowableMaxDeflectionLimit only.
        /// </summary>
        private readonly float _minimumForRatioTest;
        #endregion Properties

        #region FullySpecifiedDefaultInstance
        /// <summary>
        /// Statically-constructed default-valued DeflectionConstant instance, used as default 
        /// value for constructors needing ability to specify their own DeflectionConstant value.
        /// </summary>
        private static DeflectionConstant _defaultInstance;
        #endregion FullySpecifiedDefaultInstance

        #region Methods
        /// <summary>
        /// Determines whether the specified DeflectionConstant is equal to the current
        /// instance, based on value.
        /// </summary>
        /// <param name="other">A reference to the DeflectionConstant with which to compare.</param>
        /// <returns>True if all the fields of both DeflectionConstant are equal, otherwise false</returns>
        public bool Equals(DeflectionConstant other)
        {
            // With no operator overload this is reference equality, a fast path for pooled
            // instances.
            if (this == other)
            {
                return true;
            }

            if (this._allowableLR != other._allowableLR)
            {
                return false;
            }

            // Floats are compared exactly, so values that differ in the last bit become separate
            // pool entries.
            if (this._allowableMaxDeflectionLimit != other._allowableMaxDeflectionLimit)
            {
                return false;
            }

            if (this._minimumForRatioTest != other._minimumForRatioTest)
            {
                return false;
            }

            return true;
        }
        #endregion Methods

        #region ISerializable Methods
        /// <summary>
        /// Replaces internal instance with value-identical interned instance when deserialized
        /// </summary>
        /// <param name="context">The current streaming context.</param>
        /// <returns>An interned instance value-identical to the deserialized instance</returns>
        Object IObjectReference.GetRealObject(StreamingContext context)
        {
            // Deserialization produces a fresh object. Returning the pooled equal one keeps one
            // shared instance per value after loading.
            return _pool.Intern(this);
        }
        #endregion ISerializable Methods
    }
    #endregion DeflectionConstant Class

}
