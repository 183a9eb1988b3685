using System;
using System.Linq;

namespace LormeNix.Defaults
{
    #region DeflectionTest Class
    /// <summary>
    /// This class contains the values used to record deflection limits to be applied to certain panel type.
    /// </summary>
    [Serializable]
    public class DeflectionTest
    {
        private DeflectionPanelType _deflectionPanelType;
        private float? _absoluteValue;
        private int? _ratioValue;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="deflectionPanelType">The panel type to which to apply this test</param>
        /// <param name="absoluteValue">The absolute value for the test</param>
        /// <param name="ratioValue">The ratio specified by this test</param>
        public DeflectionTest(DeflectionPanelType deflectionPanelType, float? absoluteValue, int? ratioValue)
        {
            // A null absolute or ratio value means that part of the test was not given.
            _deflectionPanelType = deflectionPanelType;
            _absoluteValue = absoluteValue;
            _ratioValue = ratioValue;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="test">The test to copy this instance values from.</param>
        public DeflectionTest(DeflectionTest test)
        {
            // Copying from null leaves the default panel type and both values null.
            Copy(test);
        }

        /// <summary>
        /// The panel type for this test.
        /// </summary>
        public DeflectionPanelType DeflectionPanelType
        {
            get { return _deflectionPanelType; }
        }

        /// <summary>
        /// The absolute (inches) deflection value for this test.
        /// </summary>
        public float? AbsoluteValue
        {
            get { return _absoluteValue; }
        }

        /// <summary>
        /// The ratio value for this test.
        /// </summary>
        public int? RatioValue
        {
            get { return _ratioValue; }
        }

        /// <summary>
        /// Copy the from test to this instance.
        /// </summary>
        /// <param name="from">The test to copy this instance values from.</param>
        public void Copy(DeflectionTest from)
        {
            // A null source is ignored, so the current values stay.
            if (from == null)
                return;

            _deflectionPanelType = from._deflectionPanelType;
            _absoluteValue = from._absoluteValue;
            _ratioValue = from._ratioValue;
        }
    }
    #endregion //class DeflectionTest
}
