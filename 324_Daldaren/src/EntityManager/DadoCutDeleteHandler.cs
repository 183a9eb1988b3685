/*
 * Deletes one dado cut from its member in the modeled truss frame through the engine's delete
 * command and reports whether the deletion ran. The constructor rejects null arguments and caches
 * the modeled frame taken from the truss profile. HandleDelete asks the command's CanExecute first
 * and only calls Execute when a frame exists and the engine accepts the cut.
 */
using System;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using LormeNix.ModeledTruss;
using LormeNix.TrussDesignEngine.Commands;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Class that handles the deletion of a dado cut
    /// </summary>
    internal sealed class DadoCutDeleteHandler
    {
        #region lead member variables
        private TrussDesignDadoCut dadoCutEntity;
        private DeleteDadoCutCommand deleteDadoCutCommand;
        private IModeledTrussFrame modeledTrussFrame;
        private ITrussProfile truss;
        #endregion

        /// <summary>
        /// Constructor for DadoCutDeleteHandler
        /// </summary>
        /// <param name="dadoCutEntity">Dado Cut Entity</param>
        /// <param name="deleteDadoCutCommand">Delete Dado Cut Command</param>
        /// <param name="truss">Truss Profile</param>
        public DadoCutDeleteHandler(
            TrussDesignDadoCut dadoCutEntity,
            DeleteDadoCutCommand deleteDadoCutCommand,
            ITrussProfile truss)
        {
            if (dadoCutEntity == null)
            {
                throw new ArgumentNullException("spliceMember");
            }
            if (deleteDadoCutCommand == null)
            {
                throw new ArgumentNullException("deleteSpliceCommand");
            }
            if (truss == null)
            {
                throw new ArgumentNullException("truss");
            }

            this.dadoCutEntity = dadoCutEntity;
            this.deleteDadoCutCommand = deleteDadoCutCommand;
            this.truss = truss;
            // The frame is read once here; if ModeledTrussFrame() returns null the handler is
            // still built, but HandleDelete then always returns false.
            this.modeledTrussFrame = truss.ModeledTrussFrame();
        }

        #region public interface
        /// <summary>
        /// Handles the deletion of a dado cut
        /// </summary>
        /// <param name="jobPortal">Job Portal</param>
        /// <returns></returns>
        public bool HandleDelete(IJobPortalEx jobPortal)
        {
            // The same engine member and InternalDadoCut are passed to CanExecute and Execute, so
            // the check covers exactly what gets executed.
            LormeNix.FabricatedItems.ITrussMember member = dadoCutEntity.Member.Member;
            if (modeledTrussFrame != null &&
                deleteDadoCutCommand.CanExecute(
                modeledTrussFrame,
                member,
                dadoCutEntity.InternalDadoCut))
            {
                deleteDadoCutCommand.Execute(
                    modeledTrussFrame,
                    member,
                    dadoCutEntity.InternalDadoCut);

                // True means Execute was called after CanExecute accepted this member and cut.
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
    }
}
