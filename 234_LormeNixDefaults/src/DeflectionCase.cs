using System;
using System.Collections.Generic;

namespace LormeNix.Defaults
{
    // Encapsulate common data for (de)serializing Deflection Cases

    #region DeflectionCase Class
    /// <summary>
    /// Deflection Case definition of limits
    /// </summary>
    [Serializable]
    public class DeflectionCase
    {
        #region Fields
        /// <summary>
        /// Deflection Limit collection by panel type
        /// </summary>
        private Dictionary<DeflectionPanelType, DeflectionTest> _deflectionTests;
        /// <summary>
        /// Identifier
        /// </summary>
        private String _id = string.Empty;
        /// <summary>
        /// Textual description
        /// </summary>
        private String _description = string.Empty;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Keyed collection of deflection tests
        /// </summary>
        public Dictionary<DeflectionPanelType, DeflectionTest> DeflectionTests
        {
            // The dictionary is handed out and replaced by reference, so callers that change it
            // change this case. Nothing here creates it, so it is null until assigned.
            get { return _deflectionTests; }
            set { _deflectionTests = value; }
        }

        /// <summary>
        /// Identifier
        /// </summary>
        public String ID
        {
            // ID and Description start as empty strings rather than null.
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Description
        /// </summary>
        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }
        #endregion Properties

    }

    #endregion DeflectionCase Class
}
