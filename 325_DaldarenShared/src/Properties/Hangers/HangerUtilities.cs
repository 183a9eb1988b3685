/*
 * Looks up the LormeNix equivalent of a hanger by parsing its hanger ID as a Guid and reading the
 * inventory material, and uses that lookup to build display names for the solution list. The
 * equivalent is added to a name only when a license option is selected and the lookup reports the
 * match as LormeNix-to-competitive.
 */
using LormeNix.Settings;
using Daldaren.Computation;
using Daldaren.Materials;
using Daldaren.Security;
using Daldaren.SuiteHelpers;
using System;

namespace Daldaren.Shared.Properties.Hangers
{
  using Materials = Daldaren.SuiteHelpers.Materials;

  public static class HangerUtilities
  {
    internal static string GetLormenixEquivalent(IConnectorList solutionList)
    {
      string lormenixEquivalent = string.Empty;
      // A null list, or a list with no selected design, yields an empty string.
      if ((solutionList != null) && (solutionList.SelectedDesign != null))
      {
        bool? ambiguityRemoved;
        // The ambiguity flag is ignored here, so an equivalent is returned even when
        // isLormeNixToCompetitive is false or null.
        lormenixEquivalent = LormeNixEquivalentLookup(solutionList.SelectedDesign.HangerID, out ambiguityRemoved);
      }
      return lormenixEquivalent;
    }

    private static string LormeNixEquivalentLookup(string hangerID, out bool? isLormeNixToCompetitive)
    {
      String lormenixEquivalent = String.Empty;
      Guid hangerGuid = Guid.Empty;
      isLormeNixToCompetitive = null;
      // An ID that is not a Guid, or a Guid with no inventory material, leaves the result empty
      // and the flag null.
      if (Guid.TryParse(hangerID, out hangerGuid))
      {
        IInventoryMaterial selectedHanger = Materials.GetInventoryMaterial(hangerGuid);

        if (selectedHanger != null)
        {
          lormenixEquivalent = Materials.LormeNixEquivalentMaterialName(selectedHanger, ApplicationConfiguration.CurrentConfiguration, out isLormeNixToCompetitive);
        }
      }
      return lormenixEquivalent;
    }

    internal static string GetConnectorNameForSolutionList(ConnectorDesign connector)
    {
      var connectorName = connector.HangerName;
      if (SecurityChecker.IsOptionSelected(LicenseCategory.MiscHangerList))
      {
        bool? isLormeNixToCompetitive;
        string lormeNixEquivalent;

        //determine if the connector has LormeNix Equivalent
        lormeNixEquivalent = LormeNixEquivalentLookup(connector.HangerID, out isLormeNixToCompetitive);

        //show the LormeNix Equivalent if there was no ambiguity in the replacement
        if (!(string.IsNullOrEmpty(lormeNixEquivalent) ||
              !(isLormeNixToCompetitive ?? false)))
        {
          // PadRight(10) lines the names up: a four-character name gets six spaces before the
          // bracketed equivalent, and a name of ten or more characters is not padded.
          connectorName = connectorName.PadRight(10) + " (" + lormeNixEquivalent + ")";
        }
      }
      return connectorName;
    }
  }
}
