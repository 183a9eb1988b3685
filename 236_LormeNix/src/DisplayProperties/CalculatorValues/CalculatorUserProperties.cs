/*
 * Persists the user's list of calculator entries as a settings object derived from PropertiesBase.
 * The default constructor starts with an empty list. The copy constructor gives the new object its
 * own list holding the same entries. Custom serialization passes field reading and writing to a
 * shared helper in both directions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.DisplayProperties.CalculatorValues {
  [Serializable]
  public class CalculatorUserProperties : PropertiesBase, ISerializable {

    private List<CalculatorDataValue> _userValues;

    public List<CalculatorDataValue> UserValues {
      get { return _userValues; }
    }

    public CalculatorUserProperties()
      : base() {
      InitializeDefaultValues();
    }

    public CalculatorUserProperties(CalculatorUserProperties props) {
      // A new list is built, so adding or removing entries here leaves the source object's list
      // unchanged; a null props throws.
      _userValues = new List<CalculatorDataValue>(props._userValues);
    }

    public override void InitializeDefaultValues() {
      _userValues = new List<CalculatorDataValue>();
    }

    #region ISerializable Members
    public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      LormeNix.Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this,
        info, context);
    }
    /// <summary>
    /// The runtime serializer calls this private constructor to rebuild an instance; the helper
    /// fills the fields from info, mirroring GetObjectData.
    /// </summary>
    private CalculatorUserProperties(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
      LormeNix.Foundation.Utilities.Serialization.SerializationHelper.SetFields(this,
        info, context);
    }
    #endregion
  }
}
