namespace LormeNix.Reporting.Helper.DataCollation {
  using LormeNix.Reporting.ReportEngine.DataContext;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;

  /// <summary>
  /// Flyweight object that provides a easy create access to specific RuntimeInputNode data
  /// </summary>
  public class RunTimeInputDictionary : Dictionary<string, List<string>> {
    #region Construction 

    /// <summary>
    /// Initializes a new instance of the RunTimeInputDictionary class.
    /// </summary>
    public RunTimeInputDictionary() : base() {
    }

    /// <summary>
    /// Initializes a new instance of the RunTimeInputDictionary class as a copy of the supplied object.
    /// </summary>
    /// <param name="originalDictionary">Object from which to copy.</param>
    public RunTimeInputDictionary(RunTimeInputDictionary originalDictionary) : base(originalDictionary) {
    }
    #endregion

    #region Static Methods 

    /// <summary>
    /// Helper method for creating a key as used to cache RuntimeInputNode user choice data.
    /// </summary>
    /// <param name="nodeId">Id of a RuntimeInputNode.</param>
    /// <param name="currentDataSelection">Data context selection at time of the RuntimeInputNode operation.</param>
    /// <returns>Dictionary key.</returns>
    public static string MakeKey(System.Guid nodeId, ReadOnlyCollection<DataContextPart> currentDataSelection) {
      // The key is the node id text followed by whatever the data context selection adds, so one
      // node caches a separate choice for each distinct selection it runs under.
      return DataContextHelper.AppendSecondaryContextParts(nodeId.ToString(), currentDataSelection);
    }


    /// <summary>
    /// Helper method for creating a List of one or more string values.
    /// </summary>
    /// <param name="value">Value from which to create an object.</param>
    /// <returns>Object including the supplied value.</returns>
    public static List<string> MakeValue(string value) {
      // A single value is wrapped in a one-element array so both overloads build the list the same
      // way.
      return MakeValue(new string[] { value });
    }


    /// <summary>
    /// Helper method for creating a List of one or more string values.
    /// </summary>
    /// <param name="values">Values from which to create an object.</param>
    /// <returns>Object including the supplied values.</returns>
    public static List<string> MakeValue(string[] values) {
      // The list is a copy, so later changes to the array do not reach the cached choices.
      return new List<string>(values);
    }
    #endregion
  }
}
