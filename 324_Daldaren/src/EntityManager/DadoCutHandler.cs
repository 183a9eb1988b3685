using LormeNix.DisplayProperties;
using LormeNix.FabricatedItems;
using LormeNix.Geometry.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.TrussDesignEngine;
using LormeNix.TrussDesignEngine.Commands;
using Daldaren.Entity;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Manages entity operations specific to TrussDesign dado cuts within the truss design management system.
    /// </summary>
    /// <remarks>
    /// This handler coordinates deletion, property retrieval, display property setting, and response to job-level entity changes 
    /// for TrussDesignDadoCut instances. All operations reference dado cut geometry based on wood members (<see cref="TrussDesignWoodMember"/>) as well 
    /// as the full modeled truss frame with member geometry.
    /// 
    /// <b>Coordinate System Behavior</b>
    /// <para>
    /// Truss design dado cuts operate in two distinct coordinate systems depending on operation context:
    /// 
    /// <b>Local Coordinates</b> - Used during command entry and interactive editing:
    /// 
    /// - <b>Commands</b>: Calculations based on user–input are computed using the local bounds of affected members, allowing the user's edit operation
    ///   to be recorded relative to the individual member.  This ensures the edit can be undone robustly in scenarios where another member is 
    ///   moved/flipped in relation to the member being edited
    /// 
    /// <b>Global Coordinates</b> - Used for modeled truss frame operations and persistent storage:
    /// 
    /// - <b>IInternalDadoCut.Matrix</b>: Internal dado cuts that exist within Truss Design projects operate on member identifiers and matrix 
    ///   transformations relative to the modeled truss frame coordinate system, meaning all edits must first be converted back to global space 
    ///   before being updated in the modeled truss frame maintained internally in Truss Design.
    ///   
    /// </para>
    /// </remarks>
    internal class DadoCutHandler : TrussDesignEntityHandlerBase
    {
        #region members

        /// <summary>
        /// Delete truss design dado cut command.
        /// </summary>
        private DeleteDadoCutCommand deleteDadoCutCommand;

        /// <summary>
        /// Edit truss design dado cut command.
        /// </summary>
        private EditDadoCutCommand editDadoCutCommand;

        #endregion members

        #region methods

        /// <summary>
        /// Initializes a new instance of the <see cref="DadoCutHandler"/> class with
        /// the specified parent truss design manager.
        /// </summary>
        /// <param name="parent">The parent truss design manager.</param>
        public DadoCutHandler(TrussDesignManager parent)
            : base(parent)
        {
        }

        #region overrides

        /// <summary>
        /// Determines whether the specified entity is a TrussDesignDadoCut.
        /// </summary>
        /// <param name="entity">The entity to examine.</param>
        /// <returns><c>true</c> if the entity is a TrussDesignDadoCut; otherwise, <c>false</c>.</returns>
        public override bool IsMyEntity(IEntity entity)
        {
            return entity is TrussDesignDadoCut;
        }

        /// <summary>
        /// Initializes default manager settings and binds to the job's entity changed events.
        /// </summary>
        public override void InitializeManagerDefaults()
        {
            ParentManager.JobPortal.AddEntityChangedHandler(JobEntityChanged);

            ITrussDesignEngine truss = TrussDesignEngineUtility.Engine;

            if (truss != null)
            {
                // Cache commands used by this handler to avoid repeated engine lookups
                this.deleteDadoCutCommand = truss.GetCommand<DeleteDadoCutCommand>(TrussDesignEngineCommandIdentifier.DeleteDadoCut);
                this.editDadoCutCommand = truss.GetCommand<EditDadoCutCommand>(TrussDesignEngineCommandIdentifier.EditDadoCut);
            }
        }

        /// <summary>
        /// Gets the displayed properties for the given dado cut entity when appropriate.
        /// </summary>
        /// <param name="entity">The entity to retrieve display properties for.</param>
        /// <returns>Display properties for the dado cut, or null when not applicable.</returns>
        public override DisplayPropertiesBase GetDisplayProperties(IEntity entity)
        {
            TrussDesignDadoCut dadoCut = entity as TrussDesignDadoCut;

            // Display dado cut properties only when the dado cut's parent truss is active in Truss Elevation
            if (dadoCut != null && TrussElevationCommand.InTrussElevation(ParentManager.JobPortal,
                out ITrussProfile truss,
                out LormeNix.ModeledTruss.IModeledTrussFrame trussFrame))
            {
                if (trussFrame.TrussDesign == null || dadoCut.ParentTruss != truss)
                {
                    return null;
                }

                // Built only after confirming the cut belongs to the truss open in Truss Elevation
                // and that the frame has a truss design; the second argument reports whether the
                // cut's member lies at a vertical angle.
                return new DisplayDadoCutProperties(dadoCut.InternalDadoCut, dadoCut.Member.Member.Angle.IsAngleVertical(), dadoCut.Member.Member);
            }

            return null;
        }

        /// <summary>
        /// Applies the provided display properties to the given dado cut entity and propagates changes as needed.
        /// </summary>
        /// <param name="entity">The dado cut entity being updated.</param>
        /// <param name="displayProperties">The display properties collection containing the updated values.</param>
        /// <returns><c>true</c> if changes were applied; otherwise, <c>false</c>.</returns>
        public override bool SetDisplayProperties(IEntity entity, DisplayPropertiesBase displayProperties)
        {
            bool changesApplied = false;
            TrussDesignDadoCut dadoCut = entity as TrussDesignDadoCut;

            if (dadoCut != null)
            {
                DisplayDadoCutProperties displayDadoCutProperties = displayProperties as DisplayDadoCutProperties;

                // only applicable if dado cut is in Truss Elevation
                if (displayDadoCutProperties != null && TrussElevationCommand.InTrussElevation(ParentManager.JobPortal,
                    out ITrussProfile truss,
                    out LormeNix.ModeledTruss.IModeledTrussFrame trussFrame))
                {
                    if (trussFrame.TrussDesign == null || dadoCut.ParentTruss != truss)
                    {
                        return false;
                    }

                    // Fetched fresh from the engine here rather than using the cached
                    // editDadoCutCommand, so this path still works if the engine was unavailable
                    // when defaults were initialized.
                    var editCommand = TrussDesignEngineUtility.Engine.GetCommand<EditDadoCutCommand>(TrussDesignEngineCommandIdentifier.EditDadoCut);
                    var dadoHandler = new DadoCutEditHandler(dadoCut, truss, editCommand);
                    if (dadoHandler.HandlePropertiesEdit(displayDadoCutProperties.ContainedProperties, out List<string> errors))
                    {
                        // if this object is part of selection, remove it from selection
                        ParentManager.JobPortal.Job.SelectedItems.Remove(dadoCut);

                        // The drawing buffer is rebuilt and stored before hit testing, so the hit
                        // test below runs against the edited outline rather than the previously
                        // drawn one.
                        var drawingBufferToDrawNow = dadoCut.GetDrawingBuffer(
                            dadoCut.ViewTypeCreatedIn, DrawingBufferArgs.Default);
                        dadoCut.LastDrawnPrimitives.SetBuffer(dadoCut.ViewTypeCreatedIn, drawingBufferToDrawNow);

                        // Hit testing at the centre of the display polygon with all mask bits
                        // accepts any part of the cut, so a selectable segment can be found for
                        // the edited shape.
                        HitTestDetail ht = new HitTestDetail(
                            dadoCut.ViewTypeCreatedIn, dadoCut.DisplayPolygon.Centre(), new Mask[] { Mask.ALL });

                        dadoCut.HitTest(ref ht);

                        // When the centre point misses every segment, a segment at index 0 is made
                        // so the cut can still be re-added to the selection.
                        if (ht.ClosestEntitySegment == null)
                        {
                            ht.ClosestEntitySegment = new EntitySegment(dadoCut, Types.LocalMask(ht.ClosestTypeMask), 0, dadoCut.ViewTypeCreatedIn);
                        }

                        ParentManager.JobPortal.Job.SelectedItems.Add(ht);

                        // The truss is notified before the models so they read the updated cut
                        // when they refresh.
                        truss.EntityChanged(dadoCut, EntityChangeType.UPDATE);
                        TrussDesignEngineUtility.NotifyModelsOfTrussChanges(ParentManager.JobPortal,
                            truss.ModeledTrussFrame(), EntityChangeType.TrussInterior);

                        changesApplied = true;
                    }
                    else
                    {
                        // The update is raised even on failure so listeners see the current state
                        // before the revert flag is set.
                        truss.EntityChanged(dadoCut, EntityChangeType.UPDATE);
                        RevertInvalidDadoCutChange(truss, errors);
                    }
                }
            }

            return changesApplied;
        }

        /// <summary>
        /// Deletes the specified TrussDesignDadoCut entity from its parent truss profile and updates related models.
        /// </summary>
        /// <param name="myEntity">The entity to be deleted, expected to be a TrussDesignDadoCut.</param>
        /// <returns>True if the entity was successfully deleted; otherwise, false.</returns>
        public override bool Delete(ISimpleModify myEntity)
        {
            TrussDesignDadoCut myDadoCut = myEntity as TrussDesignDadoCut;

            if (myDadoCut != null)
            {
                // Found through the member rather than ParentTruss, so a cut whose member has no
                // truss profile, or whose profile has no modeled frame, is not deleted and the
                // method returns false.
                var myTrussProfile = myDadoCut.Member.FindParent<ITrussProfile>();

                if (myTrussProfile?.ModeledTrussFrame() != null && deleteDadoCutCommand != null)
                {
                    var deleteHandler = new DadoCutDeleteHandler(myDadoCut,
                        deleteDadoCutCommand, myTrussProfile);

                    var jobPortal = ParentManager.JobPortal;
                    if (deleteHandler.HandleDelete(jobPortal))
                    {
                        // The whole selection is cleared, not just this cut, because the selection
                        // may still point at geometry that has just been removed.
                        ParentManager.JobPortal.Job.SelectedItems.ClearWithEntityDeselected(jobPortal);

                        TrussDesignEngineUtility.NotifyModelsOfTrussChanges(jobPortal,
                            myTrussProfile.ModeledTrussFrame(), EntityChangeType.TrussInterior);

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Handles job entity change notifications and updates dado cuts when an associated member changes.
        /// </summary>
        /// <param name="changedToken">The entity change token describing the type of change that occurred.</param>
        public override void JobEntityChanged(IEntityChangeToken changedToken)
        {
            // Registered on the job portal in InitializeManagerDefaults, so this runs for every
            // entity change in the job, not only dado cuts.
            UpdateDadoCutsAfterMemberChange(changedToken);
        }

        /// <summary>
        /// Analyzes a member modification and updates dependent dado cuts on
        /// related chords when the change impacts their connectivity or geometry.
        /// </summary>
        /// <param name="changedToken">The job entity change token describing which member was modified.</param>
        private void UpdateDadoCutsAfterMemberChange(IEntityChangeToken changedToken)
        {
            //check if current operation is an undo operation
            if (ParentManager.JobPortal.UndoPreviousAction == true)
                return;

            // Determine if the change meaningfully affects dado cuts on associated chords:
            // 1) Chord member changed directly: its own dado cuts are updated and validated.
            // 2) Other member changed: dado cuts on chords connected to it are validated against the changed member.
            if (!IsValidDadoMemberChangeToken(changedToken, out List<TrussDesignWoodMember> associatedChordWithDados))
            {
                // Nothing to check: the change is below Modify, or it touches neither a chord with
                // dado cuts nor a member that can interfere with one.
                return;
            }

            if (editDadoCutCommand == null)
            {
                editDadoCutCommand = TrussDesignEngineUtility.Engine?.GetCommand<EditDadoCutCommand>(TrussDesignEngineCommandIdentifier.EditDadoCut);
                if (editDadoCutCommand == null)
                    return;
            }

            foreach (var chord in associatedChordWithDados)
            {
                var trussProfile = chord.ParentTrussProfile;
                if (trussProfile != null)
                {
                    // True only when the changed entity is this chord itself; otherwise the chord
                    // was reached through a web, vertical, brace or hip member and its cuts are
                    // only validated.
                    var matchingChordWithDados = changedToken.EntityChanged == chord && HasDadoCutOnMember(chord);

                    // Find regular dado cuts on this chord
                    var matchingDadoCuts = trussProfile.TrussDesignEntities
                        .OfType<TrussDesignDadoCut>()
                        .Where(dado =>
                            dado.Member != null
                            && dado.Member == chord
                            && editDadoCutCommand.IsDadoCutRegular(chord.Member, dado.InternalDadoCut)
                        ).ToList(); // leave the original collection intact and iterate over a copy

                    // Errors are gathered over every cut on the chord, so a single warning lists
                    // them all and the revert happens at most once per chord.
                    var errors = new List<string>();

                    foreach (var dadoCutToUpdate in matchingDadoCuts)
                    {
                        var errorsList = new List<string>();
                        var dadoHandler = new DadoCutEditHandler(dadoCutToUpdate, trussProfile, editDadoCutCommand);

                        // Apply edits reflecting member changes; when an auxiliary member changes,
                        // validate the dado cut against that member
                        if (matchingChordWithDados)
                        {
                            // The cut is re-fitted to the changed chord first, and then checked
                            // against it, so the check sees the adjusted geometry.
                            dadoHandler.HandleEditDueToMemberChange();
                            dadoHandler.HandleParentMemberValidation(out errorsList);
                        }
                        else
                        {
                            dadoHandler.HandleAuxiliaryMemberValidation(changedToken.EntityChanged, out errorsList);
                        }

                        errors.AddRange(errorsList);
                    }

                    // any validation error reverts the change and informs the user
                    if (errors.Any())
                    {
                        // A revert is triggered per chord; if several chords fail in one change,
                        // the user sees one message for each.
                        RevertInvalidDadoCutChange(trussProfile, errors);
                    }
                }
            }
        }

        /// <summary>
        /// Reverts an invalid dado cut edit caused by a member change and notifies the user.
        /// </summary>
        /// <param name="trussProfile">The truss profile context being modified.</param>
        /// <param name="errors">Messages describing why the edit was deemed invalid.</param>
        private void RevertInvalidDadoCutChange(ITrussProfile trussProfile, List<string> errors)
        {
            // Errors are joined one per line. The trailing identifier names the message so its
            // display can be tracked apart from other warnings.
            DisplayPropertiesBaseMessaging.ShowMessage(WarningProperties.PriorityLevel.WarningRoutine,
                string.Join("\n", errors), "Invalid Input",
                CommandStep.MessageSettings.MessageButtons.OK, "TrussDesignDadoCut_InvalidAfterMemberChange");

            // set the revert action flag to true for future operations
            ParentManager.JobPortal.UndoPreviousAction = true;
        }

        /// <summary>
        /// Determines whether the changed token corresponds to an operation that
        /// requires verifying or updating matching dado cuts based on a member change.
        /// </summary>
        /// <param name="changedToken">The job entity change token describing which member changed and why.</param>
        /// <param name="associatedChordWithDados">Outputs a list of chords affected in the scenario.</param>
        /// <returns><c>true</c> when the change involves chords or members connected to chords; otherwise, <c>false</c>.</returns>
        private bool IsValidDadoMemberChangeToken(IEntityChangeToken changedToken, out List<TrussDesignWoodMember> associatedChordWithDados)
        {
            associatedChordWithDados = null;

            // Relies on the enum order: change types ordered below Modify never affect dado cuts.
            if (changedToken == null || changedToken.EntityChanged == null || changedToken.ChangeType < EntityChangeType.UPDATE)
            {
                return false;
            }

            IEntity entityToHandle = changedToken.EntityChanged;

            var trussDesignWoodMember = entityToHandle as TrussDesignWoodMember;

            // Case 1: Editing a chord member directly
            if (trussDesignWoodMember != null && (trussDesignWoodMember.Member.MemberType == MemberType.TopChord || trussDesignWoodMember.Member.MemberType == MemberType.BottomChord))
            {
                // A chord with no dado cuts returns false right away; it is not treated as a Case
                // 2 member.
                if (HasDadoCutOnMember(trussDesignWoodMember))
                {
                    associatedChordWithDados = new List<TrussDesignWoodMember>() { trussDesignWoodMember };
                    return true;
                }
                return false;
            }

            // Case 2: Editing another member that may be connected to a chord with dado cuts.
            if (entityToHandle is TrussDesignMember trussDesignMember
                    && trussDesignMember.Member != null && trussDesignMember.ParentTrussProfile != null)
            {
                var memberType = trussDesignMember.Member.MemberType;

                switch (memberType)
                {
                    case MemberType.WebMember:
                    case MemberType.VERT:
                    case MemberType.Brace:
                        // Web members, verticals and braces check every chord with dado cuts in
                        // the truss, whatever joints they share.
                        var webMembersGroupedById = GetChordsWithDadoById(trussDesignMember.ParentTrussProfile);

                        if (webMembersGroupedById.Count > 0)
                        {
                            // all chords with dado cuts in this truss are checked against the changed member
                            associatedChordWithDados = webMembersGroupedById.Values.ToList();
                            return true;
                        }
                        break;

                    case MemberType.Hip:
                        // only chords sharing a joint with this member are checked
                        var hipsGroupedById = GetChordsWithDadoById(trussDesignMember.ParentTrussProfile);

                        // The list is allocated before the check because
                        // IsConnectedToChordWithDado fills it rather than returning a new one.
                        associatedChordWithDados = new List<TrussDesignWoodMember>();
                        if (IsConnectedToChordWithDado(trussDesignMember, hipsGroupedById, associatedChordWithDados))
                        {
                            return true;
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if a member is connected to a chord with dado cuts by examining the truss joints.
        /// </summary>
        /// <param name="trussDesignMember">The member to evaluate.</param>
        /// <param name="chordById">Dictionary of chords with dado cuts keyed by member ID.</param>
        /// <param name="associatedChords">Output list of chords associated with the member.</param>
        /// <returns>True if a joint holds at least one chord with dado cuts; otherwise false.</returns>
        private bool IsConnectedToChordWithDado(TrussDesignMember trussDesignMember, Dictionary<Guid, TrussDesignWoodMember> chordById, 
            List<TrussDesignWoodMember> associatedChords)
        {
            // Returns false for a null member or one without a profile, so callers treat
            // incomplete members as not connected.
            if (trussDesignMember == null || trussDesignMember.Member == null || trussDesignMember.ParentTrussProfile == null)
            {
                return false;
            }

            if (chordById == null || chordById.Count == 0)
            {
                return false;
            }

            // Get joints from the truss profile that contain this member
            var associatedJointById = trussDesignMember.ParentTrussProfile.Entities.OfType<TrussDesignJoint>()
                .Where(joint => joint.Joint.Members.Any(member => member.ID == trussDesignMember.Member.ID));

            foreach (var hipJoint in associatedJointById)
            {
                // Check if any chord in this joint matches our matching dado cut chords
                var matchingChordInJoint = hipJoint.Joint.Members
                    .FirstOrDefault(member => chordById.ContainsKey(member.ID));

                // Stops at the first match, so at most one chord is added even if the member
                // touches several chords with dado cuts.
                if (matchingChordInJoint != null && chordById.TryGetValue(matchingChordInJoint.ID, out var chordWithDado))
                {
                    associatedChords.Add(chordWithDado);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Retrieves all unique chords that have dado cuts in the specified truss profile, keyed by their unique ID.
        /// </summary>
        /// <param name="trussProfile">The truss profile to search for chords with dado cuts.</param>
        /// <returns>Dictionary where key is the chord's unique ID and value is the first TrussDesignWoodMember instance with that ID.</returns>
        private Dictionary<Guid, TrussDesignWoodMember> GetChordsWithDadoById(ITrussProfile trussProfile)
        {
            // Cuts are grouped by the underlying member ID, so several cuts on one chord give one
            // entry, keeping the first wrapper found. Cuts whose member is not a
            // TrussDesignWoodMember are dropped.
            return trussProfile.TrussDesignEntities
                .OfType<TrussDesignDadoCut>()
                .Where(dado => dado.Member != null && dado.Member.Member != null)
                .Select(dado => dado.Member)
                .OfType<TrussDesignWoodMember>()
                .GroupBy(member => member.Member.ID)
                .ToDictionary(group => group.Key, group => group.First());
        }

        /// <summary>
        /// Determines whether the specified TrussDesignWoodMember has any dado cuts.
        /// </summary>
        /// <param name="woodMember">The wood member to check for dado cuts.</param>
        /// <returns>True if the member has at least one dado cut; otherwise, false.</returns>
        private bool HasDadoCutOnMember(TrussDesignWoodMember woodMember)
        {
            if (woodMember == null || woodMember.Member == null || woodMember.ParentTrussProfile == null)
            {
                return false;
            }

            // Check if there are any dado cuts associated with this specific member
            var dadoCuts = woodMember.ParentTrussProfile.TrussDesignEntities
                .OfType<TrussDesignDadoCut>()
                .Any(dado => dado.Member != null && dado.Member == woodMember);

            return dadoCuts;
        }

        #endregion overrides

        #endregion methods
    }
}
