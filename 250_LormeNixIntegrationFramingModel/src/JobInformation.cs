/*
 * Collects job-wide summary figures: a job class value, plain integer counts of roof elements,
 * categorized counts, and lists of unique pitch and height values. Every collection starts out
 * empty and can be reached two ways. The explicit IJobInformation members return the current field
 * as an enumerable, and the public properties return or replace the concrete collection. Because
 * the interface getters read the field on every call, a collection replaced through a setter is
 * what later interface reads return.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Integration.FramingModel
{
  [Serializable]
  public class JobInformation : IJobInformation
  {
		/// <summary>
		/// Defaults to 1, while every other numeric field starts at 0.
		/// </summary>
		private double _jobClassValue = 1;

    /// <summary>
    /// Plain tallies whose setters accept any int, negative values included.
    /// </summary>
    private int _numberOfRoofPlanes;
    private int _numberOfCeilingPlanes;
    private int _numberOfAtticObjects;
    private int _numberOfAtticTrusses;
    private int _numberOfTrays;
    private int _numberOfValleys;
    private int _numberOfHips;
    private int _numberOfRidges;
    private int _numberOfFramingSets;

    /// <summary>
    /// Each entry pairs a category with a count. The category type depends on the list: int for the
    /// truss lists, float for the spacing lists, and string for containers, openings and
    /// multi-family units. Nothing here merges repeated categories, so adding the same category
    /// twice gives two entries.
    /// </summary>
    private List<CategorizedCount<int>> _categorizedCountOfRoofTrusses = new List<CategorizedCount<int>>();
    private List<CategorizedCount<int>> _categorizedCountOfFloorTrusses = new List<CategorizedCount<int>>();
    private List<CategorizedCount<string>> _categorizedCountOfFloorContainers = new List<CategorizedCount<string>>();
    private List<CategorizedCount<float>> _categorizedCountOfRoofTrussSpacing = new List<CategorizedCount<float>>();
    private List<CategorizedCount<float>> _categorizedCountOfFloorTrussSpacing = new List<CategorizedCount<float>>();
    private List<CategorizedCount<float>> _categorizedCountOfFloorJoistSpacing = new List<CategorizedCount<float>>();
    private List<CategorizedCount<string>> _categorizedCountOfOpennings = new List<CategorizedCount<string>>();
    private List<CategorizedCount<string>> _categorizedCountOfMultiFamilyUnits = new List<CategorizedCount<string>>();
    /// <summary>
    /// Uniqueness depends on the code that fills these lists, because List&lt;float&gt; itself
    /// accepts repeated values.
    /// </summary>
    private List<float> _uniqueHeelHeights = new List<float>();
    private List<float> _uniqueRoofPlanePitches = new List<float>();
    private List<float> _uniqueCeilingPlanePitches = new List<float>();
    /// <summary>
    /// Maps a string key to its list of float differences. Each key's list must be created and
    /// stored before values are added, because the Dictionary indexer throws KeyNotFoundException
    /// for a missing key.
    /// </summary>
    private Dictionary<string,List<float>> _uniqueLevelWallHeightDifferences = new Dictionary<string,List<float>>();

		/// <summary>
		/// The List&lt;CategorizedCount&lt;int&gt;&gt; is returned as
		/// IEnumerable&lt;ICategorizedCount&lt;int&gt;&gt;. This compiles through
		/// IEnumerable&lt;T&gt; covariance, because CategorizedCount&lt;T&gt; is a class that
		/// implements the interface.
		/// </summary>
		IEnumerable<ICategorizedCount<int>> IJobInformation.CategorizedCountOfRoofTrusses
    {
      get { return _categorizedCountOfRoofTrusses; }
    }

		IEnumerable<ICategorizedCount<int>> IJobInformation.CategorizedCountOfFloorTrusses
	  {
	    get { return _categorizedCountOfFloorTrusses; }
	  }

		IEnumerable<ICategorizedCount<float>> IJobInformation.CategorizedCountOfRoofTrussSpacing
    {
      get { return _categorizedCountOfRoofTrussSpacing; }
    }

		IEnumerable<ICategorizedCount<float>> IJobInformation.CategorizedCountOfFloorTrussSpacing
	  {
	    get { return _categorizedCountOfFloorTrussSpacing; }
	  }

		IEnumerable<ICategorizedCount<float>> IJobInformation.CategorizedCountOfFloorJoistSpacing
	  {
	    get { return _categorizedCountOfFloorJoistSpacing; }
	  }

		IEnumerable<ICategorizedCount<string>> IJobInformation.CategorizedCountOfFloorContainers
	  {
	    get { return _categorizedCountOfFloorContainers; }
	  }

		IEnumerable<ICategorizedCount<string>> IJobInformation.CategorizedCountOfOpennings
	  {
	    get { return _categorizedCountOfOpennings; }
	  }

		IEnumerable<ICategorizedCount<string>> IJobInformation.CategorizedCountOfMultiFamilyUnits
	  {
	    get { return _categorizedCountOfMultiFamilyUnits; }
	  }

		/// <summary>
		/// This is a plain reference conversion, so casting the result back to List&lt;float&gt;
		/// gives write access to the same list.
		/// </summary>
		IEnumerable<float> IJobInformation.UniqueHeelHeights
	  {
	    get { return _uniqueHeelHeights; }
	  }

	  IEnumerable<float> IJobInformation.UniqueRoofPlanePitches
	  {
	    get { return _uniqueRoofPlanePitches; }
	  }

	  IEnumerable<float> IJobInformation.UniqueCeilingPlanePitches
	  {
	    get { return _uniqueCeilingPlanePitches; }
	  }

	  /// <summary>
	  /// Unlike the other interface members, this one hands out the mutable Dictionary itself, so
	  /// interface users can add, remove or change entries.
	  /// </summary>
	  Dictionary<string, List<float>> IJobInformation.UniqueLevelWallHeightDifferences
	  {
	    get { return _uniqueLevelWallHeightDifferences; }
	  }

		public double JobClassValue
		{
			get { return _jobClassValue; }
			set { _jobClassValue = value; }
		}

    public int NumberOfRoofPlanes
    {
      get { return _numberOfRoofPlanes; }
      set { _numberOfRoofPlanes = value; }
    }

    public int NumberOfCeilingPlanes
    {
      get { return _numberOfCeilingPlanes; }
      set { _numberOfCeilingPlanes = value; }
    }

    public int NumberOfAtticObjects
    {
      get { return _numberOfAtticObjects; }
      set { _numberOfAtticObjects = value; }
    }

    public int NumberOfAtticTrusses
    {
      get { return _numberOfAtticTrusses; }
      set { _numberOfAtticTrusses = value; }
    }

    public int NumberOfTrays
    {
      get { return _numberOfTrays; }
      set { _numberOfTrays = value; }
    }

    public int NumberOfValleys
    {
      get { return _numberOfValleys; }
      set { _numberOfValleys = value; }
    }

    public int NumberOfHips
    {
      get { return _numberOfHips; }
      set { _numberOfHips = value; }
    }

    public int NumberOfRidges
    {
      get { return _numberOfRidges; }
      set { _numberOfRidges = value; }
    }

    public int NumberOfFramingSets
    {
      get { return _numberOfFramingSets; }
      set { _numberOfFramingSets = value; }
    }

    /// <summary>
    /// The setter swaps the whole list; assigning null makes the matching interface member return
    /// null as well.
    /// </summary>
    public List<CategorizedCount<int>> CategorizedCountOfRoofTrusses
    {
      get { return _categorizedCountOfRoofTrusses; }
      set { _categorizedCountOfRoofTrusses = value; }
    }

    public List<CategorizedCount<int>> CategorizedCountOfFloorTrusses
    {
      get { return _categorizedCountOfFloorTrusses; }
      set { _categorizedCountOfFloorTrusses = value; }
    }

    public List<CategorizedCount<string>> CategorizedCountOfFloorContainers
    {
      get { return _categorizedCountOfFloorContainers; }
      set { _categorizedCountOfFloorContainers = value; }
    }

    public List<CategorizedCount<float>> CategorizedCountOfRoofTrussSpacing
    {
      get { return _categorizedCountOfRoofTrussSpacing; }
      set { _categorizedCountOfRoofTrussSpacing = value; }
    }

    public List<CategorizedCount<float>> CategorizedCountOfFloorTrussSpacing
    {
      get { return _categorizedCountOfFloorTrussSpacing; }
      set { _categorizedCountOfFloorTrussSpacing = value; }
    }

    public List<CategorizedCount<float>> CategorizedCountOfFloorJoistSpacing
    {
      get { return _categorizedCountOfFloorJoistSpacing; }
      set { _categorizedCountOfFloorJoistSpacing = value; }
    }

    public List<CategorizedCount<string>> CategorizedCountOfOpennings
    {
      get { return _categorizedCountOfOpennings; }
      set { _categorizedCountOfOpennings = value; }
    }

    public List<CategorizedCount<string>> CategorizedCountOfMultiFamilyUnits
    {
      get { return _categorizedCountOfMultiFamilyUnits; }
      set { _categorizedCountOfMultiFamilyUnits = value; }
    }

    public List<float> UniqueHeelHeights
    {
      get { return _uniqueHeelHeights; }
      set { _uniqueHeelHeights = value; }
    }

    public List<float> UniqueRoofPlanePitches
    {
      get { return _uniqueRoofPlanePitches; }
      set { _uniqueRoofPlanePitches = value; }
    }

    public List<float> UniqueCeilingPlanePitches
    {
      get { return _uniqueCeilingPlanePitches; }
      set { _uniqueCeilingPlanePitches = value; }
    }

    /// <summary>
    /// Replacing the dictionary here also changes what the interface member returns, because both
    /// read the same field.
    /// </summary>
    public Dictionary<string, List<float>> UniqueLevelWallHeightDifferences
    {
      get { return _uniqueLevelWallHeightDifferences; }
      set { _uniqueLevelWallHeightDifferences = value; }
    }
  }
}
