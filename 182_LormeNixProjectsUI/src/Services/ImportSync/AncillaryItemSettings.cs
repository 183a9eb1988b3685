/*
 * Holds an immutable set of flags that control how hanger, holddown and multi-ply fasteners are
 * brought in during import. Each flag is fixed at construction, from defaults or from one of three
 * settings nodes. The fastener node supplies the fastener options directly. Connector and holddown
 * nodes reuse the hanger-fastener flags to carry their attached-item options, while the multi-ply
 * options are pinned to attached-only with no parent sets.
 */
using LormeNix.Administration.BusinessEntities.Integration;

namespace LormeNix.Projects.UI.Services.ImportSync
{
   public sealed class AncillaryItemSettings
   {
      /// <summary>
      /// Only AreHangerFastenersEnabled is switched on, so every other flag keeps the bool default
      /// of false.
      /// </summary>
      public AncillaryItemSettings()
      {
         AreHangerFastenersEnabled = true;
      }

      /// <summary>
      /// Every flag is read from the fastener node except two: custom user-defined hangers are
      /// always imported and nailed connections are never imported as fasteners. A null node throws
      /// NullReferenceException on the first property read.
      /// </summary>
      public AncillaryItemSettings(FastenerSettingsNode node)
      {
         AreHangerFastenersEnabled = node.IncludeHangerFasteners;
         AreMultiPlyFastenersEnabled = node.IncludeMultiPlyFasteners;
         ImportAttachedHangerFastenersOnly = node.ImportAttachedFastenersOnly;
         IncludeAttachedHangerFastenersFromParentSets = node.IncludeAttachedFastenersFromParentSets;
         ImportAttachedMultiPlyFastenersOnly = node.ImportAttachedMultiPlyFastenersOnly;
         IncludeAttachedMultiPlyFastenersFromParentSets = node.IncludeAttachedMultiPlyFastenersFromParentSets;
         PlaceSupportedFastenersWithHanger = node.PlaceSupportedFastenersWithHanger;
         ImportCustomUserDefinedHangers = true;
         ImportNailedConnectionsAsFasteners = false;
      }

      /// <summary>
      /// Both fastener kinds are forced on. The node's attached-hanger options are carried in the
      /// hanger-fastener properties, so readers of those properties get hanger behaviour, not
      /// fastener behaviour.
      /// </summary>
      public AncillaryItemSettings(ConnectorSettingsNode node)
      {
         AreHangerFastenersEnabled = true;
         AreMultiPlyFastenersEnabled = true;
         ImportAttachedHangerFastenersOnly = node.ImportAttachedHangersOnly;
         IncludeAttachedHangerFastenersFromParentSets = node.IncludeAttachedHangersFromParentSets;
         ImportAttachedMultiPlyFastenersOnly = true;
         IncludeAttachedMultiPlyFastenersFromParentSets = false;
         PlaceSupportedFastenersWithHanger = false;
         ImportCustomUserDefinedHangers = node.ImportCustomUserDefinedHangers;
         ImportNailedConnectionsAsFasteners = node.ImportNailedConnectionsAsFasteners;
      }

      /// <summary>
      /// Built the same way as the connector overload, except that the holddown options fill the
      /// hanger-named properties.
      /// </summary>
      public AncillaryItemSettings(HolddownSettingsNode node)
      {
         AreHangerFastenersEnabled = true;
         AreMultiPlyFastenersEnabled = true;
         ImportAttachedHangerFastenersOnly = node.ImportAttachedHolddownsOnly;
         IncludeAttachedHangerFastenersFromParentSets = node.IncludeAttachedHolddownsFromParentSets;
         ImportAttachedMultiPlyFastenersOnly = true;
         IncludeAttachedMultiPlyFastenersFromParentSets = false;
         PlaceSupportedFastenersWithHanger = false;
         ImportCustomUserDefinedHangers = node.ImportCustomUserDefinedHolddowns;
         ImportNailedConnectionsAsFasteners = node.ImportNailedConnectionsAsFasteners;
      }

      public bool AreHangerFastenersEnabled { get; }

      public bool AreMultiPlyFastenersEnabled { get; }

      public bool ImportAttachedHangerFastenersOnly { get; }

      public bool IncludeAttachedHangerFastenersFromParentSets { get; }

      public bool ImportAttachedMultiPlyFastenersOnly { get; }

      public bool IncludeAttachedMultiPlyFastenersFromParentSets { get; }

      public bool PlaceSupportedFastenersWithHanger { get; }

      public bool ImportCustomUserDefinedHangers { get; }

      public bool ImportNailedConnectionsAsFasteners { get; }
   }
}
