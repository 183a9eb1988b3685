/*
 * Extends OutputAssemblyRecord with floor-panel settings: cantilever and cutoff lengths, nailing
 * spacings, decking choices, container details, a plan angle in radians, a minimum plan point and
 * joist spacing. The parameterless constructor fills in usable defaults, including empty
 * collections. The copy constructor relies on the base for inherited members and copies the
 * panel's own fields. Because Clone overrides the base method, cloning through an
 * IOutputAssemblyRecord reference still yields a floor panel.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.Constants;
using System;
using System.Collections.Generic;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputFloorPanelRecord : OutputAssemblyRecord, IOutputFloorPanelRecord
    {
        /// <summary>
        /// After the base constructor runs, this body sets inherited members as well as
        /// MinPlanPoint. Every collection starts empty rather than null, so callers can add to them
        /// without checks.
        /// </summary>
        public OutputFloorPanelRecord() : base()
        {
            MinPlanPoint = new Point2();
            AssemblyRun = 0;
            AssemblyFeatures = new List<IOutputAssemblyFeature>();
            AssemblyList = new List<IOutputAssemblyRecord>();
            MemberList = new List<OutputMemberRecord>();
            PlateList = new List<IOutputPlateRecord>();
            // A new panel starts as one to make, none made yet and a single ply.
            NumberToBeMade = 1;
            NumberOfMade = 0;
            NumberOfPlies = 1;
        }

        /// <summary>
        /// None of the defaults from the parameterless constructor are applied here. Inherited
        /// members, including the collections, come only from the base constructor, which receives
        /// the same source, and the source must not be null.
        /// </summary>
        public OutputFloorPanelRecord(OutputFloorPanelRecord floorPanelRecord) : base(floorPanelRecord)
        {
            CantileverRight = floorPanelRecord.CantileverRight;
            CutoffLeft = floorPanelRecord.CutoffLeft;
            CutoffRight = floorPanelRecord.CutoffRight;
            FieldSpacing = floorPanelRecord.FieldSpacing;
            EdgeSpacing = floorPanelRecord.EdgeSpacing;
            DistanceFromMemberEnd = floorPanelRecord.DistanceFromMemberEnd;
            ProvideNailingForBlocking = floorPanelRecord.ProvideNailingForBlocking;
            CombineDecking = floorPanelRecord.CombineDecking;
            FloorContainer = floorPanelRecord.FloorContainer;
            AngleRadians = floorPanelRecord.AngleRadians;
            // MinPlanPoint is the only member rebuilt as a new object. The others are numbers,
            // booleans or strings assigned directly, and a null point stays null.
            MinPlanPoint = floorPanelRecord.MinPlanPoint == null ? null : new Point2(floorPanelRecord.MinPlanPoint);
            FloorContainerType = floorPanelRecord.FloorContainerType;
            DeckingOrientation = floorPanelRecord.DeckingOrientation;
            JoistMemberSpacing = floorPanelRecord.JoistMemberSpacing;
        }

        public double CantileverRight { get; set; }

        public double CutoffLeft { get; set; }

        public double CutoffRight { get; set; }

        public float FieldSpacing { get; set; }

        public float EdgeSpacing { get; set; }

        public float DistanceFromMemberEnd { get; set; }

        public bool ProvideNailingForBlocking { get; set; }

        public bool CombineDecking { get; set; }

        public string FloorContainer { get; set; }

        public double AngleRadians { get; set; }

        public Point2 MinPlanPoint { get; set; }

        public string FloorContainerType { get; set; }

        public string DeckingOrientation { get; set; }

        public double JoistMemberSpacing { get; set; }

        /// <summary>
        /// Overriding the base Clone ensures the floor-panel fields are kept even when the caller
        /// only knows the base type.
        /// </summary>
        public override IOutputAssemblyRecord Clone()
        {
            return new OutputFloorPanelRecord(this);
        }
    }
}
