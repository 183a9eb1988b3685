/*
 * Root of the validation configuration: a list of ValidationObjects, each found by name, at the
 * top of the object, property, group and rule chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Foundation.UI.Validation.Configuration
{
    [Serializable]
    public class ValidationSettings
    {
        #region Public Properties

        [System.Xml.Serialization.XmlArrayItem(typeof(ValidationObject))]
        public List<ValidationObject> ValidationObjects
        {
            get { return _validationObjects; }
        }

        public ValidationObject this[string validationObjectName]
        {
            get
            {
                // Returns the first ValidationObject whose Name matches exactly (ordinal,
                // case-sensitive), or null when none does.
                return _validationObjects.FirstOrDefault((vo) =>
                {
                    return vo.Name.Equals(validationObjectName);
                });
            }
        }

        #endregion Public Properties

        #region Private Data
        private List<ValidationObject> _validationObjects = new List<ValidationObject>();
        #endregion Private Data
    }
}
