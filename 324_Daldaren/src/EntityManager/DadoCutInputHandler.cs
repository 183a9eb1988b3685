/*
 * Places a new dado cut on a wood member at a clicked point and checks its depth. HandleInput
 * projects the click onto the member's target edge to measure the offset, and onto the member's
 * center line to get the cut center. It writes that center into the shared display properties,
 * asks the add command whether it can run, and executes it. On success it copies the engine's
 * center back and stores an offset measured from the end of the target edge chosen by the offset
 * direction. ValidateCutDepth compares the displayed depth with the material's maximum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Shared;
using Daldaren.Shared.UndoRedo;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.Pieces;
using LormeNix.TrussDesignEngine.Commands;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using Daldaren.MaterialManager;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Handles the input for the DadoCutDesignContextMode and provides 
    /// methods for the DadoCuts InputContextState to use for validation
    /// and execution.
    /// </summary>
    internal sealed class DadoCutInputHandler
    {
        #region fields

        private TrussDesignWoodMember _member;
        private AddDadoCutCommand _addDadoCutCommand;
        private IModeledTrussFrame _modeledTrussFrame;
        private ITrussProfile _trussProfile;
        /// <summary>
        /// HandleInput writes CutCenter, IsMemberVertical and CutNotPlaced into these properties
        /// before the command runs, so they stay changed even when it returns false.
        /// </summary>
        private DisplayDadoCutProperties _displayProperties;
        #endregion

        public DadoCutInputHandler(
            TrussDesignWoodMember member,
            AddDadoCutCommand addDadoCutCommand,
            ITrussProfile trussProfile,
            DisplayDadoCutProperties displayProperties)
        {
            _member = member ?? throw new ArgumentNullException("member");
            _addDadoCutCommand = addDadoCutCommand ?? throw new ArgumentNullException("addDadoCutCommand");
            _trussProfile = trussProfile ?? throw new ArgumentNullException("trussProfile");
            _displayProperties = displayProperties ?? throw new ArgumentNullException("displayProperties");

            // The frame is not null-checked here; it is passed as is to the add command.
            _modeledTrussFrame = trussProfile.ModeledTrussFrame();
        }

        #region properties
        public TrussDesignWoodMember Member
        {
            get { return _member; }
        }

        public ITrussProfile TrussProfile
        {
            get { return _trussProfile; }
        }

        public IModeledTrussFrame ModeledTrussFrame
        {
            get { return _modeledTrussFrame; }
        }
        #endregion

        #region public interface

        /// <summary>
        /// Handles the execution of a left mouse click (possible failure)
        /// </summary>
        /// <param name="clickedElevationPoint">Point the input item is sketched on</param>
        public bool HandleInput(FPoint clickedElevationPoint, out List<string> errors)
        {
            // Find the target profile information
            FPoint elevationProfileOffset = _trussProfile.MessyOffset + _trussProfile.CapOriginOffset;
            ITrussMember member = _member.Member;
            // For a vertical member, Left placement selects the bottom line and any other
            // placement the top line; otherwise Top selects the top line and any other placement
            // the bottom line.
            LineSeg targetLineSeg = DadoCutHandlerHelpers.GetTargetLineSeg(_member.Member, elevationProfileOffset, _displayProperties.ContainedProperties.CutEdgePlacement);
            // The click projected onto the target edge; used later only for the offset distance.
            FPoint adjustedPoint = new LineEq(targetLineSeg).Project(clickedElevationPoint);

            // Adjust Point and update display properties from edge cursor
            clickedElevationPoint = new LineEq(_member.Member.MLine.First(m => m.Where == LineLocn.Center).ToStructureLineEq(elevationProfileOffset)).Project(clickedElevationPoint);
            // Converts the centerline point to suite units relative to the profile offset.
            Point2D internalPoint = DadoCutHandlerHelpers.ConvertElevationPointToInternalPoint(clickedElevationPoint, elevationProfileOffset);

            _displayProperties.ContainedProperties.CutCenter = internalPoint;
            _displayProperties.ContainedProperties.IsMemberVertical = Angles.IsAngleVertical(member.Angle);
            // Marks the cut as placed before the engine is asked.
            _displayProperties.CutNotPlaced = false;

            // Perform logic through design engine
            if (_addDadoCutCommand.CanExecute(
                this._modeledTrussFrame,
                member,
                _displayProperties.ContainedProperties,
                out errors))
            {
                // Execute the command
                IDadoCut dadoCut = _addDadoCutCommand.Execute(
                    this._modeledTrussFrame,
                    member,
                    _displayProperties.ContainedProperties);

                // When Execute returns null the method returns false, and the display properties
                // keep the click-derived center.
                if (dadoCut != null) // if it worked
                {
                    _displayProperties.ContainedProperties.CutCenter = dadoCut.CutCenter;

                    // Offset is the distance from the chosen edge end to the projected click minus
                    // half the cut length, e.g. 10 minus half of 4 gives 8, converted back to
                    // suite units.
                    dadoCut.CutOffsetDistance = DadoCutHandlerHelpers.GetOffsetDistance(dadoCut, member, targetLineSeg, adjustedPoint);
                    _displayProperties.ContainedProperties.CutOffsetDistance = dadoCut.CutOffsetDistance;
                    return true;
                }
            }
            // If the command failed
            return false;
        }

        /// <summary>
        /// A depth equal to the maximum passes; only a larger depth returns false.
        /// </summary>
        public bool ValidateCutDepth()
        {
            // The maximum depth is looked up from the member material's name.
            float maxAllowedDepth = DisplayDadoCutProperties.GetMaxDadoDepthBasedOnMember(_member.Member.Material.Name);
      
            if (_displayProperties.ContainedProperties.CutDepth > maxAllowedDepth)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
