/*
 * Compares wind pressure zone output from the job or the selection with an XML baseline. Validate
 * gathers the zones, builds a comparable XML root from them and, when a baseline path is set,
 * loads the baseline and checks content equality. On a mismatch it writes the result, a difference
 * report and an error naming the baseline. Without a baseline it only writes the result file, when
 * a path is set, and passes.
 */
using LormeNix.Utilities.XmlComparison;
using Daldaren.ServiceInterfaces;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace MacroHelpers.Validation
{
   public class XmlWindZoneValidation : BaseValidation
   {
      public override Visualization Visualization => Visualization.Plane;

      /// <summary>
      /// The same flags both pick which zones are included and are handed to each zone's XML
      /// output.
      /// </summary>
      [XmlElement]
      public XmlWindZoneOutputTypes OutputFilters { get; set; }

      /// <summary>
      /// Part of IsSame, so two validations that differ only here are distinct.
      /// </summary>
      [XmlElement]
      public WindZoneType TypeFilter { get; set; }

      [XmlElement]
      public bool SelectedOnly { get; set; }

      private XmlWindZoneValidation() { }

      public XmlWindZoneValidation(string baselineFilePath, XmlWindZoneOutputTypes outputFilters, WindZoneType typeFilter,
         string displayName, bool selectedItems)
         : base(displayName)
      {
         BaselineFilePath = baselineFilePath;
         OutputFilters = outputFilters;
         TypeFilter = typeFilter;
         SelectedOnly = selectedItems;
      }

      protected override bool IsSame(BaseValidation otherValidation)
      {
         return otherValidation is XmlWindZoneValidation temp &&
             OutputFilters == temp.OutputFilters &&
             SelectedOnly == temp.SelectedOnly &&
             TypeFilter == temp.TypeFilter;
      }

      public override bool Validate(IJobPortalEx jobPortal, out string error)
      {
         error = string.Empty;

         IEnumerable<IAutomationXmlPressureZoneOutput> windZones;

         if (SelectedOnly)
            windZones = EntitiesToValidate_SelectedOnly<IAutomationXmlPressureZoneOutput>(jobPortal);
         else
            windZones = EntitiesToValidate_JobOnly<IAutomationXmlPressureZoneOutput>(jobPortal);

         var data = CreateXmlData(windZones, TypeFilter, OutputFilters);

         // An existing DisplayName is kept; otherwise a name from the entities is tried, and the
         // fixed name is the fallback.
         if (string.IsNullOrEmpty(DisplayName) && !TrySetDisplayNameFromEntities(windZones))
            DisplayName = "Validate Wind Zones";

         if (string.IsNullOrWhiteSpace(data.Name))
            data.Name = DisplayName;

         // An empty baseline path means record only, so this check cannot fail.
         if (!string.IsNullOrEmpty(BaselineFilePath))
         {
            var baseline = XmlComparableRootItem.Load(BaselineFilePath);
            if (!data.ContentEquals(baseline))
            {
               if (!string.IsNullOrEmpty(ResultFilePath))
                  data.WriteToFile(ResultFilePath);
               var diff = data.GenerateDifferencesReport(baseline);
               // The difference report is always written to DifferenceFilePath, while the result
               // file is written only when a path is set.
               diff.WriteToFile(DifferenceFilePath);

               error = "Differences, does not match with: " + BaselineFilePath;
               WriteResults(data);
            }
         }
         else
         {
            WriteResults(data);
         }

         return string.IsNullOrEmpty(error);
      }

      /// <summary>
      /// A zone is included only when every bit of its output type is set in filters, as HasFlag
      /// requires; filters holding types A and B keep zones of type A or B but drop type C.
      /// </summary>
      internal static XmlComparableRootItem CreateXmlData(IEnumerable<IAutomationXmlPressureZoneOutput> windZones,
         WindZoneType type, XmlWindZoneOutputTypes filters)
      {
         var root = new XmlComparableRootItem("Validate Wind Zones", "Wind Zones Differences");

         foreach (var windZone in windZones)
         {
            if (filters.HasFlag(windZone.OutputType))
            {
               var windZoneData = windZone.GetXmlPressureZoneOutput(filters);
               root.Children.Add(windZoneData);
            }
         }

         return root;
      }

      /// <summary>
      /// Does nothing when no result path is set.
      /// </summary>
      private void WriteResults(XmlComparableRootItem root)
      {
         if (!string.IsNullOrEmpty(ResultFilePath))
         {
            root.WriteToFile(ResultFilePath);
         }
      }
      /// <summary>
      /// Each member is its own bit, so several zone types can be combined into one mask.
      /// </summary>
      [System.Flags]
      public enum WindZoneType
      {
         Zero = 1 << 0,
         RoofWindward = 1 << 1,
         RoofLeeward = 1 << 2,
         RoofParallelGable = 1 << 3,
         RoofParallelHip = 1 << 4,
         EaveOverhangWindward = 1 << 5,
         EaveOverhangLeeward = 1 << 6,
         EaveOverhangParallel = 1 << 7,
         NonEaveOverhang = 1 << 8,
         InternalPressure = 1 << 9,
         VerticalWindward = 1 << 10,
         VerticalLeeward = 1 << 11,
         VerticalParallel = 1 << 12
      }
   }
}
