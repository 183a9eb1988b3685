/*
 * Stores a connector entry for a hanger member as an XmlDatabaseObject: a title, a float named
 * SupportingValue and a float named SupportedValue. DataEquals compares two entries by those three
 * values.
 */
namespace LormeNix.ConnectionDesign.Data {
    using System;
    using LormeNix.ConnectionDesign.XmlDatabase;
    using LormeNix.Geometry.Utilities;

    public class HangerMemberConnector : XmlDatabaseObject {

        #region Constants and Fields

        private string _title;
        private float _supportingValue;
        private float _supportedValue;

        #endregion Constants and Fields

        #region Public Properties

        public string Title {
            get {
                return _title;
            }
            set {
                _title = value;
            }
        }

        public float SupportingValue {
            get {
                return _supportingValue;
            }
            set {
                _supportingValue = value;
            }
        }

        public float SupportedValue {
            get {
                return _supportedValue;
            }
            set {
                _supportedValue = value;
            }
        }

        #endregion Public Properties
        #region Public Methods

        #region XmlDatabaseObject Members

        public override bool DataEquals(Object obj)
        {
            if((object) this == null || obj == null) {
                return false;
            }

            if(this.GetType() != obj.GetType()) {
                return false;
            }

            HangerMemberConnector member = (HangerMemberConnector) obj;
            // object.Equals lets two null titles match and compares strings by ordinal value. The
            // floats must then be exactly equal, with no tolerance, and obj must have exactly this
            // runtime type.
            if(object.Equals(this.Title, member.Title)) {
                if(this.SupportingValue.Equals(member.SupportingValue)) {
                    if(this.SupportedValue.Equals(member.SupportedValue)) {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion XmlDatabaseObject Members
        #endregion Public Methods
    }
}
