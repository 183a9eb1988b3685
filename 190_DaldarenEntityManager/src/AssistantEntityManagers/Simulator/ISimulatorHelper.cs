using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LormeNix.DisplayProperties;
using Daldaren.EntityManager.Assistant.InteractiveSelection;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DrawingUtilities;
using Daldaren.Shared.GraphicsAbstraction;
using Daldaren.Shared.Icons;
using Strings = Daldaren.LocalizedStrings.Strings;

namespace AssistantEntityManagers.Simulator
{
    /// <summary>
    /// Limits which candidate lines the simulator offers as highlights; the member name spelling is
    /// public API and must be kept.
    /// </summary>
    public enum SimulatorHighlightRestraint
    {
        VerticalOnly,
        HoriztonalOnly,
        NonVertical,
        HorizontalOrVertical
    }

    /// <summary>
    /// Called before a member is redefined; the Enum names the link being dragged.
    /// </summary>
    public delegate bool BeginSimulatorRedefine(IDisplayInSimulatorMember memberBeingRedefined, Enum linkBeingDragged);
    public delegate IDisplayInSimulatorContainer CreateSimulatorCopy(IDisplayInSimulatorContainer original);
    public delegate bool ForceSimulatorTemplateSave(IDisplayInSimulatorContainer templateToSave);

    public interface ISimulatorHelper : IManageConditionalModify, 
        IManageSimpleModify, ICanOverrideCommandState, IManageTemplateView
    {
        /// <summary>
        /// This is the way to get anything other than the generic DisplayProperties.
        /// See <para>ISimulatorHelper.SetDisplayProperties</para>
        /// </summary>
        DisplayPropertiesBase GetDisplayProperties(IEntity entity);

        /// <summary>
        /// Provides the AutoEditInfo given to the line entry just before the line
        /// entry command starts.
        /// </summary>
        SimulatorAutoEditInfo AutoEditInfo { get; set; }

        /// <summary>
        /// This function is to be called at the beginning of each refersh/draw,
        /// to cull down highlight knowledge to only that which is possible (connects
        /// directly to the current selected entities).
        /// </summary>
        void FilterDependenciesFromLineSelection(IDisplayInSimulatorMember memToCheck);

        /// <summary>
        /// The Simulator Helper can decide a restriction on some possible highlight
        /// cases to help clean up the results.  This allows it to be requested
        /// and set, in case the outside user know what mode it really wants.
        /// EX - Eave line entry only wants a line that is Non-Vertical, to snap to
        /// a member like the Top chord
        /// EX - Member line entry wants a vertical only, to set the horizontal
        /// distance between 2 points
        /// </summary>
        SimulatorHighlightRestraint CurrentRestraint { get; set; }

        /// <summary>
        /// Begins highlight tracking; EndHighlights closes it again.
        /// </summary>
        void StartHighlights();

        /// <summary>
        /// Returns the candidate highlight nearest the input position.
        /// </summary>
        HighlightInSimulator GetClosestLine(UserInput input);

        /// <summary>This function is called whenver the UDLRManager wants to perform work based on a mouse button.</summary>
        /// <param name="info">The UserInput from the mouse.</param>
        /// <returns>True if we handled the input and want to overwrite it, false if we do not want to actually
        /// change the UserInput's info.</returns>
        bool MouseButton(UserInput info);

        /// <summary>
        /// This is the way to set anything other than the generic DisplayProperties.
        /// See <para>ISimulatorHelper.GetDisplayProperties</para>
        /// </summary>
        bool SetDisplayProperties(IEntity entity,
            DisplayPropertiesBase displayProperties);

        /// <summary>
        /// Brings the cached copy of the template up to date with the given container.
        /// </summary>
        void UpdateCachedTemplate(IDisplayInSimulatorContainer simToUpdate);

        void ChangeToSimulatorView(IJobPortalEx jobPortal, IDisplayInSimulatorContainer t, CommandStep step);

        string GetDefaultMemberName(PropertiesBase propertiesToApplyNameTo);

        void EndHighlights();

        void RemoveAllSelectedLines();

        void RemoveHighlight(SimulatorLink linkToRemove);

        void AddSelectedLine(LineSeg lineToHighlight, bool isEquation);

        List<HighlightInSimulator> CurrentPossibleHighlights { get; set; }

        IDisplayInSimulatorContainer CurrentTemplate { get; }

        bool MouseMove(UserInput info);

        void OnCommandIsComplete();


        /// <summary>This function gets called just before a view is closed.</summary>
        /// <param name="args">A description of the view that's closing and whether the app is currently quitting.</param>
        /// <returns>True if this object no longer needs to be notified of when a view is closed. False if this object
        /// needs to be notified of when a view is closed in the future.</returns>
        bool ViewIsClosing(ViewIsClosingArgs args);

        /// <summary>
        /// Entity types whose drawing is changed after the main draw by LateModifyDrawingBuffer.
        /// </summary>
        Type[] TypesToLateDrawModify { get; }

        void LateModifyDrawingBuffer(IEntityChangeToken token);
    }

    /// <summary>
    /// Contract for hosts that drive a simulator helper and supply its selection manager, cursor
    /// and interference display.
    /// </summary>
    public interface IUtilizeSimulatorHelper : IManageConditionalModify,
        IManageSimpleModify, ICanOverrideCommandState, IManagePropertyActionViewChange,
        IManagePropertyActions, IManageTemplateView, Daldaren.ServiceInterfaces.DependencyTracking.IManageDependOnOthers
    {
        IInteractiveSelectionManager InteractiveSelectionManager { get; }
        void SetInteractiveCursor(InteractiveCursorSettings settings);
        void RestoreInteractiveCursor();
        EntityManagerBase SimulatorManagerToUse { get; }
        bool AbortCommand();

        /// <summary>
        /// Clears all interference polygons recorded for the given template.
        /// </summary>
        void ClearInterference(IDisplayInSimulatorContainer containerToClear);
        void AddInterference(IDisplayInSimulatorContainer parentTemplate, IDisplayInSimulatorMember firstMem, IDisplayInSimulatorMember secondMem, PolygonN interference);
    }
}
