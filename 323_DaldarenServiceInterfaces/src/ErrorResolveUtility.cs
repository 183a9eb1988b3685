using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// Utility class for error resolve commands.
    /// </summary>
    internal static class ErrorResolveUtility
    {
        /// <summary>
        /// Sets clues in UI (enabling/visible) for error resolve commands.
        /// </summary>
        internal static void UpdateUICluesForErrorResolveCommands(HitTestDetailCollection selectedEntities, Daldaren.Shared.ErrorResolveCommand currCmd)
        {
            //Hashset to hold the structural types for enabling this command
            HashSet<StructuralType> enabledStructuralTypes = new HashSet<StructuralType>();

            //Boolean to determine if we have a CommonUIMessage or InterferenceOccurrence
            bool isCommonUIMessage = false;
            bool isInterferenceOccurrence = false;

            // More than one message or interference selected at once leaves the command untouched,
            // so no resolve command shows for a mixed or multiple error selection.
            if (selectedEntities.GetAllOfTypes(typeof(Daldaren.Shared.UIMessages.IUIMessage), typeof(IConnectionInterferenceOccurrence)).Count() > 1)
                return;

            // Go through all selected entities
            foreach (HitTestDetail currHitTestDetail in selectedEntities)
            {
                if (currHitTestDetail.Entity is IStructural)
                {
                    IStructural structuralEntity = (IStructural)currHitTestDetail.Entity;
                    enabledStructuralTypes.Add(structuralEntity.StructureType);
                }
                else if (currHitTestDetail.Entity is Daldaren.Shared.UIMessages.IUIMessage)
                {
                    isCommonUIMessage = true;
                }
                else if (currHitTestDetail.Entity is IConnectionInterferenceOccurrence)
                {
                    isInterferenceOccurrence = true;
                    //Save all structural types
                    IConnectionInterferenceOccurrence currInterferenceOccurence = currHitTestDetail.Entity as IConnectionInterferenceOccurrence;
                    // Both interfering entities are cast to IStructural without a check, so an
                    // interference between non-structural entities throws here.
                    enabledStructuralTypes.Add(((IStructural)currInterferenceOccurence.Entity1).StructureType);
                    enabledStructuralTypes.Add(((IStructural)currInterferenceOccurence.Entity2).StructureType);
                    // Stopping at the first interference keeps its two entity types as the whole
                    // set.
                    break; //interferences only allow one-at-a-time entity selection
                }
            }

            // A structural entity alone, or a message alone, enables nothing; both kinds of
            // selection are needed.
            if( enabledStructuralTypes.Count > 0 && (isCommonUIMessage || isInterferenceOccurrence))
            {
                // AttachWalls is enabled for any structural type, message or interference alike.
                if (currCmd.ErrorType == Shared.ErrorResolveCommand.ErrorSolutions.AttachWalls)
                {
                    currCmd.Visible = true;
                    currCmd.Enabled = true;
                }
                else if(isCommonUIMessage)
                    EnableErrorCommands(currCmd, enabledStructuralTypes);
                else if (isInterferenceOccurrence)
                    EnableInterferenceCommands(currCmd, enabledStructuralTypes);
            }
        }

        /// <summary>
        /// Evaluates the current error resolve command and determines if it can become
        /// activated based on the structural types.
        /// </summary>
        /// <param name="currCmd"><see cref="ErrorResolveCommand"/> to evaluate.</param>
        /// <param name="structuralTypes">Structural types of selected entities.</param>
        private static void EnableErrorCommands(Daldaren.Shared.ErrorResolveCommand currCmd, HashSet<StructuralType> structuralTypes)
        {
            // StudConnected needs exactly one structural type, and it must be a wood or base wall.
            if( currCmd.ErrorType == Shared.ErrorResolveCommand.ErrorSolutions.StudConnected &&
                structuralTypes.Count == 1)
            {
                if (structuralTypes.Contains(StructuralType.WoodWall) || structuralTypes.Contains(StructuralType.BaseWall))
                {
                    currCmd.Enabled = true;
                    currCmd.Visible = true;
                }
            }
        }

        /// <summary>
        /// Evaluates the current interference resolve command and determines if it can become
        /// activate based on the structural types.
        /// </summary>
        /// <param name="currCmd"><see cref="ErrorResolveCommand"/> to evaluate.</param>
        /// <param name="structuralTypes">Structural types of selected entities.</param>
        private static void EnableInterferenceCommands(Daldaren.Shared.ErrorResolveCommand currCmd, HashSet<StructuralType> structuralTypes)
        {
            //Post interference must be with a stud, to enable command.
            if (currCmd.ErrorType == Shared.ErrorResolveCommand.ErrorSolutions.PostInterferenceWithStud
                && structuralTypes.Contains(StructuralType.Post))
            {
                // Both a post and a wall type must be among the collected types.
                if (structuralTypes.Contains(StructuralType.WoodWall) || structuralTypes.Contains(StructuralType.BaseWall))
                {
                    currCmd.Enabled = true;
                    currCmd.Visible = true;
                }
            }
        }
    }
}
