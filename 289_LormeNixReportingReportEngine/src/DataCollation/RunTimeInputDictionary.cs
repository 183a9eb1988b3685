using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataCollation
{
  /// <summary>
  /// A utility class that must be used to store run-time input values 
  /// </summary>
  public class RunTimeInputDictionary : Dictionary<string, List<string>>
  {
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="RunTimeInputDictionary"/> class.
    /// </summary>
    public RunTimeInputDictionary() { }

    /// <summary>
    /// Copy constructor. Initializes a new instance of the <see cref="RunTimeInputDictionary"/> class.
    /// </summary>
    /// <param name="originalDictionary">The original dictionary.</param>
    /// <remarks>This dictionary will contain the same key and value pointers from the source dictionary, but a different collection pointer.</remarks>
    public RunTimeInputDictionary(RunTimeInputDictionary originalDictionary)
      : base(originalDictionary)
    {
    }

    #endregion

    #region Methods
    /// <summary>
    /// Make key to add to dictionary
    /// </summary>
    /// <param name="nodeId">The node id.</param>
    /// <param name="currentDataSelection">The current data selection.</param>
    /// <returns>Key</returns>
    public static string MakeKey(Guid nodeId, ReadOnlyCollection<DataContextPart> currentDataSelection)
    {
      // The key combines the node id with the secondary parts of the selection, so the same node
      // with different selections keeps separate inputs.
      return DataContextHelper.AppendSecondaryContextParts(nodeId.ToString(), currentDataSelection);
    }

    /// <summary>
    /// Makes the value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <returns>Make value to add to dictionary</returns>
    public static List<string> MakeValue(string value)
    {
      // Wraps a single value, including null, into a one-item list.
      return MakeValue(new[] { value });
    }

    public static List<string> MakeValue(string[] values)
    {
      // Copies the array into a new list; a null array throws ArgumentNullException.
      return new List<string>(values);
    }
    #endregion
  }
}
