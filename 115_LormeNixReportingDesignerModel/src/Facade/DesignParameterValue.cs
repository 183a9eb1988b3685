using System.ComponentModel;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
  /// <summary>
  /// Wraps one ParameterValue so its Value and Label can be edited as expressions and written back
  /// as report XML.
  /// </summary>
  public class DesignParameterValue : BaseDesignItem
  {
    private ParameterValue _rdlParameterValue;

    private DesignExpression _value;
    private DesignExpression _label;
    
    internal DesignParameterValue(BaseDesignItem parent, ParameterValue rdlParameterValue)
      : base(parent, rdlParameterValue)
    {
      _rdlParameterValue = rdlParameterValue;

      // Missing Value and Label are created on the wrapped element itself, so building this
      // wrapper changes the underlying definition and both fields are never null afterwards.
      if (_rdlParameterValue.Value == null)
      {
        _rdlParameterValue.Value = CreateRDLExpression(ExpressionType.Variant);
      }
      _value = new DesignExpression(this, _rdlParameterValue.Value);

      if (_rdlParameterValue.Label == null)
      {
        _rdlParameterValue.Label = CreateRDLExpression(ExpressionType.String);
      }
      _label = new DesignExpression(this, _rdlParameterValue.Label);
    }

    [DisplayNameKey("DesignerModel_PropertyName_DesignParameterValue_Label")]
    public DesignExpression Label
    {
      get { return _label; }
    }

    public DesignExpression Value
    {
      get { return _value; }
    }

    [Expandable(ExpansionMode.NotVisible)]
    public override string ObjectTypeText
    {
      get
      {
        // return Designer specific names
        DesignEmbeddedValueList realParent;
        // Checked in this order: inside an embedded value list takes precedence over inside active
        // preview values if both ancestors exist.
        if (this.TryFindAncestor(out realParent))
        {
          return ReportingResourceHelper.GetResourceString("DesignParameterValue_TypeText_DesignEmbeddedValueList");
        }

        DesignActivePreviewValues activePreviewParent;
        if (this.TryFindAncestor(out activePreviewParent))
        {
          return ReportingResourceHelper.GetResourceString("DesignParameterValue_TypeText_DesignActivePreviewValues");
        }

        // return default values
        return base.ObjectTypeText;
      }
    }

    [Expandable(ExpansionMode.NotVisible)]
    internal override bool IsPopulated
    {
      // Either part being set is enough for the value to count as populated.
      get { return _value.IsPopulated || _label.IsPopulated; }
    }

    internal override void ToXml(XmlWriter writer)
    {
      // Value is written before Label; keep this order if the reader of the XML depends on element
      // order.
      writer.WriteStartElement("ParameterValue");

      RdlPersistenceHelper.Serialize(writer, "Value", _value);
      RdlPersistenceHelper.Serialize(writer, "Label", _label);

      writer.WriteEndElement();
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <returns>
    /// true if the specified object  is equal to the current object; otherwise, false.
    /// </returns>
    /// <param name="obj">The object to compare with the current object. </param><filterpriority>2</filterpriority>
    public override bool Equals(object obj)
    {
      DesignParameterValue dp = obj as DesignParameterValue;
      // Equality compares only Label and Value, not the parent, so two values in different lists
      // can be equal.
      return (dp != null && _label.Equals(dp.Label) && _value.Equals(dp.Value));
    }

    /// <summary>
    /// Serves as a hash function for a particular type. 
    /// </summary>
    /// <returns>
    /// A hash code for the current <see cref="T:System.Object"/>.
    /// </returns>
    /// <filterpriority>2</filterpriority>
    public override int GetHashCode()
    {
      // Must stay consistent with Equals: built only from Label and Value hashes, so swapping the
      // two gives the same hash.
      return (_label.GetHashCode() ^ _value.GetHashCode());
    }
  }
}
