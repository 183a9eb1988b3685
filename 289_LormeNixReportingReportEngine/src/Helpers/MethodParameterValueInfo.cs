namespace LormeNix.Reporting.ReportEngine.Helpers
{
  /// <summary>
  /// A wrapper object to hold method parameters in .Net. This allows us to seed the parameter 
  /// option dialog as well as for any other windows dialog to create a list of every method 
  /// being called by a datasource.
  /// </summary>
  public class MethodParameterValueInfo
  {
    private string _displayValue;
    private string _exprValue;
    private string _description;

    public string ExpressionValue
    {
      get { return _exprValue; }
    }

    public string DisplayValue
    {
      get { return _displayValue; }
    }

    public string Description
    {
      get {return _description; }
    }

    public MethodParameterValueInfo(string exprValue)
      : this(exprValue, null, null)
    { }

    public MethodParameterValueInfo(string exprValue, string description)
      : this(exprValue, description, null)
    { }

    /// <summary>
    /// Null or blank values become empty strings, and a blank display value falls back to the
    /// expression value.
    /// </summary>
    public MethodParameterValueInfo(string exprValue, string description, string displayValue)
    {
      _exprValue = string.IsNullOrWhiteSpace(exprValue) ? string.Empty : exprValue;
      _description = string.IsNullOrWhiteSpace(description) ? string.Empty : description;
      _displayValue = string.IsNullOrWhiteSpace(displayValue) ? _exprValue : displayValue;
    }

    public override string ToString()
    {
      var simpleDescription = string.IsNullOrEmpty(_displayValue) ? _exprValue : _displayValue;
      if (string.IsNullOrEmpty(_description))
      {
        return simpleDescription;
      }
      // Gives "display: description", or only the display text when there is no description.
      return string.Format("{0}: {1}", simpleDescription, _description);
    }
  }
}
