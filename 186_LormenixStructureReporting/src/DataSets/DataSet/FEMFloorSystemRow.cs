/*
 * Defines one row of the FEM floor systems report data set as a typed view over the base row's
 * containedFields collection. The constructor registers seventeen string fields. Each has a header
 * string ID, a description string ID and an empty-string default, and every property reads or
 * writes the entry with the matching key. The copy constructor first runs the default constructor
 * so all seventeen entries exist, then copies each value through the properties. The fields form a
 * floor-system group, a parallel decking group, a level name and two totals.
 */
using System;
using System.Data;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
   /// <summary>
   /// Holds no state of its own beyond the base class; each value lives in containedFields. Adding
   /// a column therefore means registering it in the default constructor and adding a property that
   /// uses the same key.
   /// </summary>
   public class FEMFloorSystemRow : BaseReportingRow
   {
      /// <summary>
      /// Each getter casts the stored Value to String, so a null value comes back as null, and a
      /// value of any other type would throw InvalidCastException. The key string in both accessors
      /// must match the one registered in the constructor.
      /// </summary>
      public string FloorSystems
      {
         get { return (String)containedFields["FloorSystems"].Value; }
         set { containedFields["FloorSystems"].Value = value; }
      }
      public string ModeledMaterials
      {
         get { return (String)containedFields["ModeledMaterials"].Value; }
         set { containedFields["ModeledMaterials"].Value = value; }
      }
      public string Rating
      {
         get { return (String)containedFields["Rating"].Value; }
         set { containedFields["Rating"].Value = value; }
      }
      public string SelectedMaterials
      {
         get { return (String)containedFields["SelectedMaterials"].Value; }
         set { containedFields["SelectedMaterials"].Value = value; }
      }
      /// <summary>
      /// The key here is SelectedMaterialRating, in the singular, although the header and
      /// description string IDs registered for it use SelectedMaterialsRating. Code that reads the
      /// field by name must use the key.
      /// </summary>
      public string SelectedMaterialRating
      {
         get { return (String)containedFields["SelectedMaterialRating"].Value; }
         set { containedFields["SelectedMaterialRating"].Value = value; }
      }
      public string CostChange
      {
         get { return (String)containedFields["CostChange"].Value; }
         set { containedFields["CostChange"].Value = value; }
      }
      public string PercentChange
      {
         get { return (String)containedFields["PercentChange"].Value; }
         set { containedFields["PercentChange"].Value = value; }
      }
      public string Notes
      {
         get { return (String)containedFields["Notes"].Value; }
         set { containedFields["Notes"].Value = value; }
      }

      /// <summary>
      /// These six mirror the first floor-system properties with a Decking suffix, so one row
      /// carries a second set of material, rating and cost-change values. Notes has no decking
      /// counterpart.
      /// </summary>
      public string ModeledMaterialsDecking
      {
         get { return (String)containedFields["ModeledMaterialsDecking"].Value; }
         set { containedFields["ModeledMaterialsDecking"].Value = value; }
      }
      public string RatingDecking
      {
         get { return (String)containedFields["RatingDecking"].Value; }
         set { containedFields["RatingDecking"].Value = value; }
      }
      public string SelectedMaterialsDecking
      {
         get { return (String)containedFields["SelectedMaterialsDecking"].Value; }
         set { containedFields["SelectedMaterialsDecking"].Value = value; }
      }
      public string SelectedMaterialRatingDecking
      {
         get { return (String)containedFields["SelectedMaterialRatingDecking"].Value; }
         set { containedFields["SelectedMaterialRatingDecking"].Value = value; }
      }
      public string CostChangeDecking
      {
         get { return (String)containedFields["CostChangeDecking"].Value; }
         set { containedFields["CostChangeDecking"].Value = value; }
      }
      public string PercentChangeDecking
      {
         get { return (String)containedFields["PercentChangeDecking"].Value; }
         set { containedFields["PercentChangeDecking"].Value = value; }
      }
      /// <summary>
      /// LevelName and the two totals are stored as strings like the rest, so cost and percentage
      /// values must be supplied as text. This class does no arithmetic on them.
      /// </summary>
      public string LevelName
      {
         get { return (String)containedFields["LevelName"].Value; }
         set { containedFields["LevelName"].Value = value; }
      }
      public string TotalCostChange
      {
         get { return (String)containedFields["TotalCostChange"].Value; }
         set { containedFields["TotalCostChange"].Value = value; }
      }
      public string TotalPercentageChange
      {
         get { return (String)containedFields["TotalPercentageChange"].Value; }
         set { containedFields["TotalPercentageChange"].Value = value; }
      }
      
      /// <summary>
      /// Calling base() first lets the base class set up containedFields before entries are added
      /// to it. Each entry gets the internal key, a header string ID, a description string ID, the
      /// column type string and string.Empty as its starting value. A fresh row therefore reads as
      /// empty strings rather than null.
      /// </summary>
      public FEMFloorSystemRow()
         : base()
      {
         containedFields.Add("FloorSystems", new DataSetInternalField("FloorSystems", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_FloorSystems, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_FloorSystems, typeof(string), string.Empty));
         containedFields.Add("ModeledMaterials", new DataSetInternalField("ModeledMaterials", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_ModeledMaterials, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_ModeledMaterials, typeof(string), string.Empty));
         containedFields.Add("Rating", new DataSetInternalField("Rating", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_Rating, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_Rating, typeof(string), string.Empty));
         containedFields.Add("SelectedMaterials", new DataSetInternalField("SelectedMaterials", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_SelectedMaterials, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_SelectedMaterials, typeof(string), string.Empty));
         containedFields.Add("SelectedMaterialRating", new DataSetInternalField("SelectedMaterialRating", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_SelectedMaterialsRating, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_SelectedMaterialsRating, typeof(string), string.Empty));
         containedFields.Add("CostChange", new DataSetInternalField("CostChange", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_CostChange, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_CostChange, typeof(string), string.Empty));
         containedFields.Add("PercentChange", new DataSetInternalField("PercentChange", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_PercentChange, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_PercentChange, typeof(string), string.Empty));
         containedFields.Add("Notes", new DataSetInternalField("Notes", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_Notes, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_Notes, typeof(string), string.Empty));

         containedFields.Add("ModeledMaterialsDecking", new DataSetInternalField("ModeledMaterialsDecking", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_ModeledMaterialsDecking, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_ModeledMaterialsDecking, typeof(string), string.Empty));
         containedFields.Add("RatingDecking", new DataSetInternalField("RatingDecking", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_RatingDecking, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_RatingDecking, typeof(string), string.Empty));
         containedFields.Add("SelectedMaterialsDecking", new DataSetInternalField("SelectedMaterialsDecking", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_SelectedMaterialsDecking, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_SelectedMaterialsDecking, typeof(string), string.Empty));
         containedFields.Add("SelectedMaterialRatingDecking", new DataSetInternalField("SelectedMaterialRatingDecking", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_SelectedMaterialsRatingDecking, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_SelectedMaterialsRatingDecking, typeof(string), string.Empty));
         containedFields.Add("CostChangeDecking", new DataSetInternalField("CostChangeDecking", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_CostChangeDecking, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_CostChangeDecking, typeof(string), string.Empty));
         containedFields.Add("PercentChangeDecking", new DataSetInternalField("PercentChangeDecking", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_PercentChangeDecking, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_PercentChangeDecking, typeof(string), string.Empty));

         containedFields.Add("LevelName", new DataSetInternalField("LevelName", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_LevelName, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_LevelName, typeof(string), string.Empty));

         containedFields.Add("TotalCostChange", new DataSetInternalField("TotalCostChange", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_TotalCostChange, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_TotalCostChange, typeof(string), string.Empty));
         containedFields.Add("TotalPercentageChange", new DataSetInternalField("TotalPercentageChange", ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Header_TotalPercentageChange, ReportStrings.ID.ReportTemplate_DataSet_FEMFloorSystems_Desc_TotalPercentageChange, typeof(string), string.Empty));
      }

      /// <summary>
      /// Builds a separate row with the same values as rowToCopy. The chained this() call must run
      /// first, because it registers all seventeen entries; without it, each setter below would
      /// look up a key that had not been added. The copy gets its own field objects holding the
      /// same immutable strings, so later edits to either row do not affect the other. A null
      /// rowToCopy throws NullReferenceException at the first property read.
      /// </summary>
      public FEMFloorSystemRow(FEMFloorSystemRow rowToCopy)
         : this()
      {
         this.FloorSystems = rowToCopy.FloorSystems;
         this.ModeledMaterials = rowToCopy.ModeledMaterials;
         this.Rating = rowToCopy.Rating;
         this.SelectedMaterials = rowToCopy.SelectedMaterials;
         this.SelectedMaterialRating = rowToCopy.SelectedMaterialRating;
         this.CostChange = rowToCopy.CostChange;
         this.PercentChange = rowToCopy.PercentChange;
         this.Notes = rowToCopy.Notes;

         // Decking values are copied separately from the main group. A field added to the
         // constructor but not listed here would stay at string.Empty in the copy.
         this.ModeledMaterialsDecking = rowToCopy.ModeledMaterialsDecking;
         this.RatingDecking = rowToCopy.RatingDecking;
         this.SelectedMaterialsDecking = rowToCopy.SelectedMaterialsDecking;
         this.SelectedMaterialRatingDecking = rowToCopy.SelectedMaterialRatingDecking;
         this.CostChangeDecking = rowToCopy.CostChangeDecking;
         this.PercentChangeDecking = rowToCopy.PercentChangeDecking;

         this.LevelName = rowToCopy.LevelName;

         // The totals are copied as the same text, not recomputed from the copied cost changes.
         this.TotalCostChange = rowToCopy.TotalCostChange;
         this.TotalPercentageChange = rowToCopy.TotalPercentageChange;
      }
   }
}
