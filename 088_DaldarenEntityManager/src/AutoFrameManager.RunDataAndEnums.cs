/*
 * Supplies read-only accessors on the run data and defines the enumerations of autoframe commands,
 * input states and shared-valley roofscape kinds that the manager switches on.
 */
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.Shared;

namespace Daldaren.EntityManager
{
  public partial class AutoFrameManager : EntityManagerBase, IManageSimpleModify, ICanOverrideCommandState, IManageLabels, IManageDependOnOthers, IManageSmartMove, IManageModify, IManageAdjustRoofMember, IManagePropertyActions, IManageCustomSelectionFilters, IManageSelectionFilters, IManageRecognizeRoofscapes, IManageEntitiesWithReportSorting, IAutoFrameManager, IManageSchemedInputCommands, IManagePropertiesChanged, IManagePropertiesUpdate, IOverrideLibraryFavorites
  {
    private partial class FramingRunData
    {
      /// <summary>
      /// True only for a repeater whose numberOfRuns is zero and whose IncludeLastTruss value is
      /// false; the value is unboxed as bool, so anything other than a boxed bool throws.
      /// </summary>
      private bool IsFirstSameAsLast => fte.Properties.Repeater && numberOfRuns == 0 && !(bool)fte.Properties.IncludeLastTruss.Value;
      public Daldaren.Autoframe.FramingTemplateEntityEntity FramingTemplateEntityEntity => ftee;

      public Daldaren.Autoframe.RoofscapeRecognizer Recognizer => recognizer;

      public IAutoFrame AutoFrameEntity => autoFrameEntity;

      public int NumberOfRuns => numberOfRuns;

      public float Spacing => spacing;

      public LineSeg FirstRefSeg => firstRefSeg;

      public LineSeg PerpSeg => perpSeg;

      public LineEq StartLine => sLine;

      public LineEq EndLine => eLine;

      public bool IsRepeater => fte.Properties.Repeater;

      /// <summary>
      /// Example: a repeater with numberOfRuns 0 and IncludeLastTruss false gets
      /// firstAndLastContainer; any other combination gets firstContainer.
      /// </summary>
      public TrussCreationDataContainer FirstContainer
      {
        get
        {
          return !IsFirstSameAsLast ? firstContainer : firstAndLastContainer;
        }
      }

      public TrussCreationDataContainer MiddleContainer => middleContainer;

      public TrussCreationDataContainer LastContainer => lastContainer;
    }

    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting or reordering members
    /// changes the number of every later member, which matters wherever these values are stored or
    /// compared as integers.
    /// </summary>
    public enum AutoFrameCommand
    {
      NoCommand,
      AutoFrame,
      IdentifySetTypes,
      InputRoofscapeManual,
      ExplodeTemplate,
      AssociateJobToTemplate,
      FillGaps,
      RecalculateGap,
      NextAutoFrame,
      PreviousAutoFrame,
      AbortAutoFrame,
      InputOutlookers,
      AutoValleyBlocking,
      InputFlatRoofTrusses,
      SelectFramingGap,
      DynamicRoofscapeSelect,
    }

    /// <summary>
    /// Steps of the manager's input state machine; Done is value 0, so it is the default of any
    /// field of this type that is not assigned.
    /// </summary>
    private enum AutoFrameInputState
    {
      Done,
      DoIdentifySetTypes,
      DoInputRoofscapeManual,
      DoManualInputGetFramingTemplate,
      DoManualInputGetLines,
      DoManualInputWrongLine,
      DoExplode,
      DoAssociateGetTemplate,
      DoAssociateGetLines,
      DoAssociateWrongLine,
      DoAssociateGotRectangle,
      DoAssociateCompleted,
      DoAutoframeRemoveRoofFraming,
      DoIdentifySetTypesCont,
      DoInteractiveSetTypes,
      DoAutoframeCompleted,
      InteractiveStandBy,
      DoRecalculateGap,
      DoPreviousAutoFrame,
      DoNextAutoFrame,
      DoCreateAutoframeSection,
      DoUpdateAutoframeSelection,
      DoCompleteAutoframeRemoval,
      DoAutoframeLineSelection,
      DoAutoframeLineSelectionWrongLine,
      DoManualInputPreview,
      DoUpdateManualInput,
      DoPlacementAfterManulPreview,
      DoReversePlanes,
      ProcessAutoValleyBlocking,
      DoDynamicRoofscapeSelect,
    }

    /// <summary>
    /// StandardValley is value 0 and therefore the default of an unassigned field of this type.
    /// </summary>
    private enum SharedValleysRoofscapeType
    {
      StandardValley,
      SlopedValley,
      GabledValley,
    }
  }
}
