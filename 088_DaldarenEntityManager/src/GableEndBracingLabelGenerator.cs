/*
 * Creates labels for gable end bracing and for its brace members, resolving label settings from
 * the entity's settings type. Brace members get labels with empty masks, while the bracing itself
 * gets masks and multi-line text built from its lower and upper ledger options.
 */
using LormeNix.Utilities;
using Daldaren.Entity;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;

namespace Daldaren.EntityManager
{
  internal class GableEndBracingLabelGenerator
  {
    /// <summary>
    /// The subgroup settings type is built per entity type and usage category; any other type is
    /// created directly and becomes null if it is not label settings.
    /// </summary>
    private static ILabelSettings GetLabelSettings(IEntityLabel entity, IJobPortalEx jobPortal)
    {
      ILabelSettings labelSettings = null;
      if (entity.LabelSettingsType == typeof (DisplayEntityTypeSubGroupLabelSettings))
        labelSettings = jobPortal.Job.CreatePropertiesType<DisplayLabelManagerProperties>().ContainedProperties.CreateDisplayEntityTypeSubGroupLabelSettings(((IDynamicTypedEntity) entity).EntityTypeID, true, ((IDynamicTypedEntity) entity).ApplicationUsageCategory);
      else
        labelSettings = jobPortal.Job.CreatePropertiesFromType(entity.LabelSettingsType) as ILabelSettings;
      return labelSettings;
    }

    internal static void CreateGableFramingLabel(IEntityLabel entityLabel, IJobPortalEx jobPortal)
    {
      // An existing label is kept as is, so later changes to the options do not refresh its text
      // here.
      if (entityLabel.Label != null)
        return;
      CreateLabel(entityLabel, jobPortal);
    }

    private static void CreateLabel(IEntityLabel entityLabel, IJobPortalEx jobPortal)
    {
      ILabelManager labelManager = jobPortal.Managers.LabelManager;
      ILabelSettings labelSettings = GableEndBracingLabelGenerator.GetLabelSettings(entityLabel, jobPortal);
      entityLabel.Label = labelManager.NewInstance(labelSettings, entityLabel);
      if (entityLabel is IAddinRoofSolid)
      {
        entityLabel.Label.ColorMask = Mask.Empty;
        entityLabel.Label.DesignTagMask = Mask.Empty;
      }
      else
      {
        // Entities that are neither members nor gable bracing still get a label, but with no masks
        // or text set.
        if (!(entityLabel is GableEndBracing gableEndBracing))
          return;
        gableEndBracing.Label.ColorMask = gableEndBracing.Label.Mask = gableEndBracing.GetLabelMask();
        if (gableEndBracing is IDesignTag)
          gableEndBracing.Label.DesignTagMask = gableEndBracing.GetDesignTagMask();
        GableEndBracingProperties gableEndBracingProps = gableEndBracing.GableTruss.Properties.GableEndBracingProps;
        bool ledger1 = gableEndBracingProps.LowerBracingOption != GableEndBracingLedgerOptions.None;
        bool ledger2 = gableEndBracingProps.UpperBracingOption != GableEndBracingLedgerOptions.None;
        gableEndBracing.Label.Text = Strings.Text(Strings.ID.STRID_GABLE_BRACING_LBL);
        // Each ledger line carries the lower or upper prefix only when both ledgers exist; with
        // only a lower LedgerLeft, the text is the bracing label plus one line with that option's
        // display name.
        GableEndBracingLabelGenerator.AddLabelText(gableEndBracing.Label, ledger1, ledger2, gableEndBracingProps.LowerBracingOption, Strings.Text(Strings.ID.STRID_LOWER));
        GableEndBracingLabelGenerator.AddLabelText(gableEndBracing.Label, ledger2, ledger1, gableEndBracingProps.UpperBracingOption, Strings.Text(Strings.ID.STRID_UPPER));
        gableEndBracing.Label.ViewTypeCreatedIn = ViewType.Framing;
      }
    }

    private static void AddLabelText(
      ILabel label,
      bool ledger,
      bool otherLedger,
      GableEndBracingLedgerOptions options,
      string identifier)
    {
      // A ledger whose option is None adds no line at all.
      if (!ledger)
        return;
      label.Text += "\r\n";
      if (otherLedger)
        label.Text += identifier;
      label.Text += EnumDataExtractor.ExtractDisplayName((System.Enum) options);
    }
  }
}
