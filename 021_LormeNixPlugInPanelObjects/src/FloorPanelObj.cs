/*
 * Gathers all the data for one floor panel: its level, its labels, its size and start/stop box,
 * and its plan outline. It also holds the members, markings, connectors, openings, lifting points,
 * saw and router lines and cassette perimeters that belong to it. The constructor creates every
 * list empty so callers can append straight away. It leaves SpacingAndOffsets, PlanPolygon and
 * CenterOfGravity null, and the level and panel ID, description and label strings unset.
 */
using Daldaren.Entity;
using Daldaren.Geometry;
using System.Collections.Generic;
using LormeNix.PlugIn.PanelObjects;

namespace LormeNix.PlugIn.PanelObjects
{
    public  class FloorPanelObj 
    {
		public int LevelNo { get; set; }
		public string LevelID {get;set;}
		public string LevelDescription {get;set;}
        public string PanelID {get;set;}
        public string PanelLabel {get;set;} 
		public float PanelHeight {get;set;}
		public float PanelWidth {get;set;}
		public float PanelThickness {get;set;}
		public float PanelExtentThickness {get;set;}
		public float PanelLength {get;set;}
		public float CoordXStart {get;set;}
		public float CoordYStart {get;set;}
		public float CoordZStart {get;set;}
		public float CoordXStop {get;set;}
		public float CoordYStop {get;set;}
		public float CoordZStop {get;set;}
		public float Spacing {get;set;}
		public string Category {get;set;}
        public PolygonN PlanPolygon { get; set; }
        public Daldaren.Entity.SpacingAndOffsets SpacingAndOffsets { get; set; }

        /// <summary>
        /// Joists, trusses, beams, accessories and decking all hold the same FloorMemberObj type,
        /// so only the list a member sits in tells these groups apart.
        /// </summary>
        public List<Daldaren.Entity.FloorMemberObj> Joists { get; set; }
		public List<Daldaren.Entity.FloorMemberObj> Trusses { get; set; }
		public List<Daldaren.Entity.FloorMemberObj> Beams { get; set; }
		public List<Daldaren.Entity.FloorMemberObj> Accessories { get; set; }
		public List<Daldaren.Entity.FloorMemberObj> Decking { get; set; }
		/// <summary>
		/// Wall markings use the richer WallMarkingObj, while post markings use the base
		/// MarkingObj, which has no exterior flag and no primary side.
		/// </summary>
		public List<WallMarkingObj> WallMarkings { get; set; }
		public List<MarkingObj> PostMarkings { get; set; }
		public List<ConnectorObj> Connectors { get; set; }
		public List<ObstructionObj> Obstructions { get; set; }
		public List<LiftingPointObj> LiftingPoints { get; set; }
		public List<SawLineObj> SawLines { get; set; }
		public List<RoutLineObj> RouterLines { get; set; }
		public Point3DObj CenterOfGravity { get; set; } // Panel center of gravity
        public List<CassettePerimeterObj> CassettePerimeters { get; set; }

        public FloorPanelObj()
		{
			Category = "";
			Joists = new List<FloorMemberObj>();
			Trusses = new List<FloorMemberObj>();
			Accessories = new List<FloorMemberObj>();
			Beams = new List<FloorMemberObj>();
			Decking = new List<FloorMemberObj>();
			WallMarkings = new List<WallMarkingObj>();
			PostMarkings = new List<MarkingObj>();
			Connectors = new List<ConnectorObj>();
			Obstructions = new List<ObstructionObj>();
			LiftingPoints = new List<LiftingPointObj>();
            // Unlike the lists, SpacingAndOffsets is set to null, so any code that reads it must
            // check for null first.
            SpacingAndOffsets = null;
			SawLines = new List<SawLineObj>();
			RouterLines = new List<RoutLineObj>();
            CassettePerimeters = new List<CassettePerimeterObj>();
        }
    }
}
