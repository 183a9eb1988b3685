using System;
using System.Collections.Generic;
using System.Linq;

using Daldaren.Shared;
using Shared_UnitsFactory = Daldaren.Shared.UnitsFactory;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.UndoRedo;
using Daldaren.Geometry;

using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.TrussDesignEngine.Commands;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;

using Daldaren.Shared.DisplayProperties;
using Daldaren.Engineering;
using Daldaren.Entity;
using LormeNix.EntityType.BusinessEntities;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Handles the editing of a dado cut
    /// </summary>
    internal sealed class DadoCutEditHandler
    {
        #region lead member variables
        private IDadoCut _dadoCut;
        private TrussDesignDadoCut _dadoCutEntity;
        private IModeledTrussFrame _modeledTrussFrame;
        private ITrussProfile _trussProfile;
        private EditDadoCutCommand _editDadoCutCommand;
        #endregion

        /// <summary>
        /// Constructor for the DadoCutEditHandler
        /// </summary>
        /// <param name="dadoCutEntity">Dado Cut Entity</param>
        /// <param name="trussProfile">Truss Profile</param>
        /// <param name="editDadoCutCommand">Edit Dado Cut COmmand</param>
        public DadoCutEditHandler(
            TrussDesignDadoCut dadoCutEntity,
            ITrussProfile trussProfile,
            EditDadoCutCommand editDadoCutCommand)
        {
            _dadoCut = dadoCutEntity.InternalDadoCut;
            _dadoCutEntity = dadoCutEntity ?? throw new ArgumentNullException("dadoCutEntity");
            _trussProfile = trussProfile ?? throw new ArgumentNullException("trussProfile");
            _modeledTrussFrame = trussProfile.ModeledTrussFrame() ?? throw new ArgumentNullException("trussProfile");
            _editDadoCutCommand = editDadoCutCommand ?? throw new ArgumentNullException("editDadoCutCommand");
        }

        #region Properties

        /// <summary>
        /// Dado Cut Entity
        /// </summary>
        public TrussDesignDadoCut DadoCutEntity
        {
            get { return _dadoCutEntity; }
        }

        /// <summary>
        /// Truss Profile
        /// </summary>
        public ITrussProfile TrussProfile
        {
            get { return _trussProfile; }
        }

        /// <summary>
        /// Modeled Truss Frame
        /// </summary>
        public IModeledTrussFrame ModeledTrussFrame
        {
            get { return _modeledTrussFrame; }
        }
        #endregion

        #region public interface
        /// <summary>
        /// Handles the edit of the property page
        /// </summary>
        /// <param name="updatedProperties">Updated properties</param>
        public bool HandlePropertiesEdit(DadoCutProperties updatedProperties, out List<string> errors)
        {
            errors = new List<String>();
            // Sanity check
            if (updatedProperties == null)
            {
                throw new System.ArgumentNullException("updatedProperties");
            }

            // While using both commands put in check
            if (_editDadoCutCommand.CanExecute(
                _modeledTrussFrame,
                _dadoCutEntity.Member.Member,
                _dadoCut))
            {
                // Snapshot of every value this method can change, used for the rollback below.
                float oldDepth = _dadoCut.CutDepth;
                float oldCutLength = _dadoCut.CutLength;
                DadoCutEdgePlacement oldEdgePlacement = _dadoCut.CutEdgePlacement;
                float oldOffset = _dadoCut.CutOffsetDistance;
                DadoCutOffsetDirection oldDirection = _dadoCut.CutOffsetDirection;
                Point2D center = _dadoCut.CutCenter;

                _dadoCut.CutDepth = updatedProperties.CutDepth;
                // A new length or edge placement changes the reference edge and the half-length,
                // so the offset is recomputed for the existing centre before it is compared with
                // the requested offset.
                if (updatedProperties.CutLength != _dadoCut.CutLength ||
                    updatedProperties.CutEdgePlacement != _dadoCut.CutEdgePlacement)
                {
                    _dadoCut.CutLength = updatedProperties.CutLength;
                    _dadoCut.CutEdgePlacement = updatedProperties.CutEdgePlacement;
                    _dadoCut.CutOffsetDistance = UpdateOffsetDistance(_dadoCut, _dadoCutEntity.Member.Member);
                }

                // If the offset or direction still differs, the user's values win and the centre
                // is moved to match them. If they are equal, the centre stays where it was.
                if (updatedProperties.CutOffsetDistance != _dadoCut.CutOffsetDistance ||
                    updatedProperties.CutOffsetDirection != _dadoCut.CutOffsetDirection)
                {
                    _dadoCut.CutOffsetDistance = updatedProperties.CutOffsetDistance;
                    _dadoCut.CutOffsetDirection = updatedProperties.CutOffsetDirection;
                    // update cut center
                    _dadoCut.CutCenter = UpdateDadoCutCenter(_trussProfile, _dadoCut, _dadoCutEntity.Member.Member);
                }

                // Update the engine state after changing the four properties
                if (_editDadoCutCommand.Execute(
                _modeledTrussFrame,
                _dadoCutEntity.Member.Member,
                _dadoCut))
                {
                    // After a successful execute, the offset is derived again from the centre the
                    // engine now holds, so the two stay consistent.
                    _dadoCut.CutOffsetDistance = UpdateOffsetDistance(_dadoCut, _dadoCutEntity.Member.Member);
                    if (_editDadoCutCommand.IsValidAgainstParentChord(
                        _modeledTrussFrame,
                        _dadoCutEntity.Member.Member,
                        _dadoCut,
                        ref errors))
                    {
                        // Dado cut edit was applied to the truss without caused validation errors
                        return true;
                    }
                    else
                    {
                        // Rollback restores the values in full, including the centre.
                        _dadoCut.CutDepth = oldDepth;
                        _dadoCut.CutLength = oldCutLength;
                        _dadoCut.CutEdgePlacement = oldEdgePlacement;
                        _dadoCut.CutOffsetDistance = oldOffset;
                        _dadoCut.CutOffsetDirection = oldDirection;
                        _dadoCut.CutCenter = center;
                        _editDadoCutCommand.Execute(
                        _modeledTrussFrame,
                        _dadoCutEntity.Member.Member,
                        _dadoCut);
                        // Dado cut edit was applied to the truss
                        // the update of the cut entities performed validation checking
                        // and caused the split cut to be in an invalid state
                        // ie. outside of the truss surface area
                        return false;
                    }
                }
                else
                {
                    // The engine did not accept the edit, so the cut keeps its previous values.
                    _dadoCut.CutDepth = oldDepth;
                    _dadoCut.CutLength = oldCutLength;
                    _dadoCut.CutEdgePlacement = oldEdgePlacement;
                    _dadoCut.CutOffsetDistance = oldOffset;
                    _dadoCut.CutOffsetDirection = oldDirection;
                    _dadoCut.CutCenter = center;
                }
            }

            // Either the command could not be executed
            // or updates applied to truss design engine cause a problem detected in validation checking
            return false;
        }

        /// <summary>
        /// Moves the cut centre to follow a changed member, keeping the same offset and direction.
        /// Returns false if nothing moved, so callers can skip redundant updates.
        /// </summary>
        public bool HandleEditDueToMemberChange()
        {
            if (_editDadoCutCommand.CanExecute(
                _modeledTrussFrame,
                _dadoCutEntity.Member.Member,
                _dadoCut))
            {
                // update cut center
                Point2D updatedCenter = UpdateDadoCutCenter(_trussProfile, _dadoCut, _dadoCutEntity.Member.Member);
                Point2D oldCenter = _dadoCut.CutCenter;

                // don't edit the cut center if the calculated cut center is the same as what is being used
                if (!Tolerance.IsNearEqual(updatedCenter.X, _dadoCut.CutCenter.X) ||
                    !Tolerance.IsNearEqual(updatedCenter.Y, _dadoCut.CutCenter.Y))
                {
                    _dadoCut.CutCenter = updatedCenter;
                }
                else
                {
                    return false;
                }

                if (_editDadoCutCommand.Execute(
                       _modeledTrussFrame,
                       _dadoCutEntity.Member.Member,
                       _dadoCut))
                {
                    _dadoCut.CutOffsetDistance = UpdateOffsetDistance(_dadoCut, _dadoCutEntity.Member.Member);
                    return true;
                }
                else
                {
                    _dadoCut.CutCenter = oldCenter;
                }
            }
            return false; // the command could not be executed
        }

        /// <summary>
        /// Entities that are not TrussDesignMember always fail validation, and the error list comes
        /// back empty.
        /// </summary>
        public bool HandleAuxiliaryMemberValidation(IEntity auxiliaryEntity, out List<string> errors)
        {
            errors = new List<String>();
            TrussDesignMember auxMember = auxiliaryEntity as TrussDesignMember;
            if (auxMember != null)
            {
                if (_editDadoCutCommand.IsValidAgainstAuxiliaryMember(
                    _modeledTrussFrame,
                    _dadoCutEntity.Member.Member,
                    auxMember.Member,
                    _dadoCut,
                    ref errors))
                    return true;
            }
            return false;
        }

        public bool HandleParentMemberValidation(out List<string> errors)
        {
            errors = new List<String>();
            return _editDadoCutCommand.IsValidAgainstParentChord(
                _modeledTrussFrame,
                _dadoCutEntity.Member.Member,
                _dadoCut,
                ref errors);
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Measures how far the cut's near end lies from the chosen end of the target edge, in
        /// suite units. The centre is converted from inches into elevation space and projected onto
        /// the edge first.
        /// </summary>
        private float UpdateOffsetDistance(IDadoCut dadoCut, ITrussMember member)
        {
            // Calculate elevation point
            FPoint elevationProfileOffset = _trussProfile.MessyOffset + _trussProfile.CapOriginOffset;
            LineSeg targetLineSeg = DadoCutHandlerHelpers.GetTargetLineSeg(member, elevationProfileOffset, dadoCut.CutEdgePlacement);
            // Update the new yInterceptDistance
            FPoint centerPoint1 = new FPoint(
                Shared_UnitsFactory.DefaultInstance.DistanceToInternal(dadoCut.CutCenter.X, Units.LengthUnits.Inches) + elevationProfileOffset.X,
                Shared_UnitsFactory.DefaultInstance.DistanceToInternal(dadoCut.CutCenter.Y, Units.LengthUnits.Inches) + elevationProfileOffset.Y);
            FPoint center1_ProjectedOntoTargetLineSeg = (new LineEq(targetLineSeg).Project(centerPoint1));
            float offsetDistance = DadoCutHandlerHelpers.GetOffsetDistance(dadoCut, member, targetLineSeg, center1_ProjectedOntoTargetLineSeg);
            return offsetDistance;
        }

        /// <summary>
        /// Inverse of UpdateOffsetDistance. It finds the point offset + length/2 inches from the
        /// chosen edge end, then projects it onto the member centreline. For example, an offset of
        /// 2 and a length of 4 put the centre 4 inches along the edge.
        /// </summary>
        private Point2D UpdateDadoCutCenter(
            ITrussProfile trussProfile,
            IDadoCut dadoCut,
            ITrussMember member)
        {
            // Update the new CutCenter depending on the relation with Target
            FPoint profileOffset = _trussProfile.MessyOffset + _trussProfile.CapOriginOffset;

            float upStreamDistance = dadoCut.CutOffsetDistance + dadoCut.CutLength / 2.0F;
            DadoCutOffsetDirection offsetDirection = dadoCut.CutOffsetDirection;

            LineSeg targetLineSeg = DadoCutHandlerHelpers.GetTargetLineSeg(member, profileOffset, dadoCut.CutEdgePlacement);

            // If we are using direction of up stream on a target that would be Left to Right, we need to swap between start and end points
            FPoint referencePoint;
            Units units = UnitsFactory.DefaultInstance;
            // The edge end that counts as the starting end depends on whether the segment runs
            // vertically or horizontally, and in which direction.
            Boolean isTargetVertical = targetLineSeg.IsVertical(Units.ToleranceDistance);
            Boolean isUpRightHandOriented = isTargetVertical
                ? targetLineSeg.StartPoint.Y > targetLineSeg.EndPoint.Y // Is top-to-bottom
                : targetLineSeg.StartPoint.X < targetLineSeg.EndPoint.X; // Is left-to-right
            Boolean isDownRightHandOriented = isTargetVertical
                ? targetLineSeg.StartPoint.Y < targetLineSeg.EndPoint.Y // Is bottom-to-top
                : targetLineSeg.StartPoint.X > targetLineSeg.EndPoint.X; // Is right-to-left
            Boolean getUpstreamPoint = offsetDirection == DadoCutOffsetDirection.UpStream;
            Boolean getRightHandPoint = getUpstreamPoint ? isUpRightHandOriented : isDownRightHandOriented;
            referencePoint = targetLineSeg.FindPointDistFromEnd(units.DistanceToInternal(upStreamDistance, Units.LengthUnits.Inches), !getRightHandPoint ? StartVertex.End : StartVertex.Start);

            // CutCenter in modeled truss coordinate system
            referencePoint = new LineEq(member.MLine.First(m => m.Where == LineLocn.Center).ToStructureLineEq(profileOffset)).Project(referencePoint);

            // Convert to internal Suite
            return DadoCutHandlerHelpers.ConvertElevationPointToInternalPoint(referencePoint, profileOffset);
        }
        #endregion
    }
}
