using System;
using System.Collections.Generic;
using Daldaren.Shared;

// What part 020's views ask of the router of their job's view (the program's view routers
// implement it; written from part 020's callers, no part declares these members).
namespace Daldaren.Interfaces
{
    using Units = Daldaren.Shared.Units; // a namespace Daldaren.Units would hide the class here

    public partial interface IViewRouter
    {
        /// <summary>
        /// The id of the entity the view shows (Guid.Empty for the job).
        /// </summary>
        Guid ViewedEntityID { get; }

        /// <summary>
        /// The name of the entity the view shows, and a second name shown beside it (or empty).
        /// </summary>
        string EntityName { get; }

        string EntityExtraName { get; }

        /// <summary>
        /// The container (an assembly, a simulator) the view is opened in, or null.
        /// </summary>
        object CurrentContainer { get; }

        /// <summary>
        /// The job's units.
        /// </summary>
        Units Units { get; }

        /// <summary>
        /// The grid the cursor snaps to, in the job's internal units (0: no grid snap).
        /// </summary>
        float GridSnapSize { get; }

        /// <summary>
        /// The number of entities selected.
        /// </summary>
        int SelectedItemCount { get; }

        /// <summary>
        /// Whether the router has a view subscribed to it.
        /// </summary>
        bool IsSubscribed { get; }

        /// <summary>
        /// Whether the router routes a view within another router's (its closing is its parent's).
        /// </summary>
        bool IsSubViewRouter { get; }

        /// <summary>
        /// Whether the job is open in draft mode.
        /// </summary>
        bool InDraftMode { get; }

        bool IsEntitySelected(Guid entityID);

        /// <summary>
        /// The bounds of the selected entities in the view type (empty with none selected).
        /// </summary>
        CubeF GetSelectedEntityBounds(ViewType viewType);

        /// <summary>
        /// Whether the job's collaboration rules limit what the view type shows.
        /// </summary>
        bool RespectCollaborationRules(ViewType viewType);

        /// <summary>
        /// Orders two levels (by elevation): less than 0 when the first is below.
        /// </summary>
        int CompareLevelIDs(Guid levelID1, Guid levelID2);

        /// <summary>
        /// Shows or hides an entity in the job's views.
        /// </summary>
        void SetEntityVisibility(Guid entityID, bool visible);

        void SetEntityVisibility(IEntityID entity, bool visible);

        /// <summary>
        /// The visibility switches the job keeps for the view type, or null.
        /// </summary>
        SwitchInfoCollection GetJobVisibilitySwitches(ViewType viewType);

        /// <summary>
        /// Applies the job's switches to the view's drawing data.
        /// </summary>
        void ApplyJobVisibilitySwitches(SwitchInfoCollection switches, ref RuntimeDrawingData[] lookupData);

        /// <summary>
        /// Puts back the visibility switches saved with the view (saved ones only when
        /// savedOnly).
        /// </summary>
        void RestoreVisibilitySwitches(bool savedOnly);

        /// <summary>
        /// Drops the visibility the user gave single levels.
        /// </summary>
        void RemoveCustomLevelVisibility();

        /// <summary>
        /// Sets the view type's switches to the named scheme's.
        /// </summary>
        void UpdateSwitchesToMatchScheme(ViewType viewType, string schemeName);

        /// <summary>
        /// The names of the visibility switch schemes of the view type.
        /// </summary>
        List<string> GetVisibilitySwitchSchemeNames(ViewType viewType);

        /// <summary>
        /// Records a layout sheet viewport's switches and entity visibility.
        /// </summary>
        void UpdateEntityVisibility(Guid viewportID, SwitchInfoCollection switches, EntityVisibilitySwitches entityVisibility);

        /// <summary>
        /// The editor forms open for the view type.
        /// </summary>
        IList<Daldaren.Shared.DesignedDialogs.BaseEditorForm> UIEditorForms(ViewType viewType);

        /// <summary>
        /// What is under the cursor (an expensive call).
        /// </summary>
        EntityInfo GetEntityInfo(UserInput input);

        /// <summary>
        /// Hands an input event to the viewed entity's manager.
        /// </summary>
        void HandleInputEventForViewedEntity(UserInput input);

        /// <summary>
        /// Whether the job may close now (asks to save changes).
        /// </summary>
        bool JobAllowedToClose();
    }
}
