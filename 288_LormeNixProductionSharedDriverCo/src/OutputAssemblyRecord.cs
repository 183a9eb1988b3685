/*
 * Holds the production data for one assembly: identity, counts, dimensions, level and position,
 * child assemblies, members, plates, features, order, client, site and production tracking. The
 * default constructor starts with empty child lists and one item to build, while the copy
 * constructor produces a deep copy in which every child list and nested object is cloned through
 * its own Clone method. Clone is virtual, and the derived layer and grouping records override it
 * and chain their copy constructors to this one, so a copy keeps its concrete type at every level
 * of a nested assembly tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [Serializable]
    public class OutputAssemblyRecord : IOutputAssemblyRecord
    {
        #region Construction
        
        /// <summary>
        /// Sets defaults so callers can add to the lists without null checks: one item to make,
        /// none made yet, a single ply, run 0 and an empty workstation name.
        /// </summary>
        public OutputAssemblyRecord()
        {
            Workstation = string.Empty;
            AssemblyRun = 0;
            AssemblyFeatures = new List<IOutputAssemblyFeature>();
            AssemblyList = new List<IOutputAssemblyRecord>();
            MemberList = new List<OutputMemberRecord>();
            PlateList = new List<IOutputPlateCommon>();
            ProductionList = new List<IOutputProductionTracking>();
            NumberToBeMade = 1;
            NumberOfMade = 0;
            NumberOfPlies = 1;
        
        }

        /// <summary>
        /// The source must not be null. Value types and strings are copied as they are; collections
        /// and nested objects are cloned, so the copy and the source can be changed independently.
        /// </summary>
        public OutputAssemblyRecord( OutputAssemblyRecord assemblyRecord )
        {
            AssemblyId = assemblyRecord.AssemblyId;
            TrussPanelType = assemblyRecord.TrussPanelType;
            NumberToBeMade = assemblyRecord.NumberToBeMade;
            NameExternal = assemblyRecord.NameExternal;
            NumberOfMade = assemblyRecord.NumberOfMade;
            NumberOfPlies = assemblyRecord.NumberOfPlies;
            Span = assemblyRecord.Span;
            Height = assemblyRecord.Height;
            Level = assemblyRecord.Level;
            LevelNumber = assemblyRecord.LevelNumber;
            Workstation = assemblyRecord.Workstation;
            Subtype = assemblyRecord.Subtype;
            AssemblyRun = assemblyRecord.AssemblyRun;
            AssemblyPosition = assemblyRecord.AssemblyPosition;
            Weight = assemblyRecord.Weight;
            Camber = assemblyRecord.Camber;
            Thickness = assemblyRecord.Thickness;
            Volume = assemblyRecord.Volume;
            LevelId = assemblyRecord.LevelId;
            // Each child calls its own Clone, which is virtual on assembly records, so a nested
            // layer record comes back as a layer record; the recursion follows the whole child
            // tree. A null list stays null rather than becoming empty, and ToList turns any source
            // sequence into a new List.
            AssemblyList = assemblyRecord.AssemblyList?.Select( assembly => assembly.Clone() ).ToList();
            MemberList = assemblyRecord.MemberList?.Select( member => member.Clone() ).ToList();
            PlateList = assemblyRecord.PlateList?.Select( plate => plate.Clone() ).ToList();
            AssemblyFeatures = assemblyRecord.AssemblyFeatures?.Select( feature => feature.Clone() ).ToList();
            // The box, order, client and site objects are cloned only when present; a missing one
            // stays null.
            Box = assemblyRecord.Box?.Clone();
            OrderRecord = assemblyRecord.OrderRecord?.Clone();
            ParentAssemblyId = assemblyRecord.ParentAssemblyId;
            AssemblyType = assemblyRecord.AssemblyType;
            AssemblyTypeTier = assemblyRecord.AssemblyTypeTier;
            ItemType = assemblyRecord.ItemType;
            LocationLeft = assemblyRecord.LocationLeft;
            LocationRight = assemblyRecord.LocationRight;
            WorkRequired = assemblyRecord.WorkRequired;
            ProductionList = assemblyRecord.ProductionList?.Select( production => production.Clone() ).ToList();
            ClientData = assemblyRecord.ClientData?.Clone();
            SiteData = assemblyRecord.SiteData?.Clone();
            AssemblyTypeDisplayName = assemblyRecord.AssemblyTypeDisplayName;
            FirstLocationOnSpacing = assemblyRecord.FirstLocationOnSpacing;
            // A new Point3 keeps the copy's center of gravity separate from the source.
            CenterOfGravity = assemblyRecord.CenterOfGravity == null ? null : new Point3(assemblyRecord.CenterOfGravity);
            ParentAssemblyNameExternal = assemblyRecord.ParentAssemblyNameExternal;
        }

        #endregion

        #region IOutputAssemblyRecord Driver Implementation

        public long AssemblyId { get; set; }
        
        public string TrussPanelType { get; set; }
        
        public string NameExternal { get; set; }

        public int NumberToBeMade { get; set; }
        
        public int NumberOfMade { get; set; }

        public int NumberOfPlies { get; set; }

        public double Span { get; set; }

        public double Height { get; set; }

        public string Level { get; set; }

        public int LevelNumber { get; set; }

        public string Workstation { get; set; }

        public string Subtype { get; set; }

        public int AssemblyRun { get; set; }

        public int AssemblyPosition { get; set; }

        public double Weight { get; set; }

        public double Camber { get; set; }

        public double Thickness { get; set; }

        public double Volume { get; set; }

        public Guid? LevelId { get; set; }

        public IEnumerable<IOutputAssemblyRecord> AssemblyList { get; set; }

        public IEnumerable<IOutputMemberRecord> MemberList { get; set; }

        public IEnumerable<IOutputPlateCommon> PlateList { get; set; }

        public IEnumerable<IOutputAssemblyFeature> AssemblyFeatures { get; set; }

        public IBoundingBox Box { get; set; }

        public IOutputOrderRecord OrderRecord { get; set; }

        public long ParentAssemblyId { get; set; }

        public OutputAssemblyType AssemblyType { get; set; }

        public int AssemblyTypeTier { get; set; }

        public OutputItemType ItemType { get; set; }

        public double LocationLeft { get; set; }

        public double LocationRight { get; set; }

        public ProductionWorkType WorkRequired { get; set; }

        public IEnumerable<IOutputProductionTracking> ProductionList { get; set; }

        public IOutputClientRecord ClientData { get; set; }

        public IOutputSiteRecord SiteData { get; set; }

        public string AssemblyTypeDisplayName { get; set; }

        public double FirstLocationOnSpacing { get; set; }

        public Point3 CenterOfGravity { get; set; }

        public string ParentAssemblyNameExternal { get; set; }

        /// <summary>
        /// Subclasses override this so a clone through the interface keeps their extra fields; a
        /// subclass that does not override it would be cloned as a plain OutputAssemblyRecord.
        /// </summary>
        public virtual IOutputAssemblyRecord Clone( )
        {
            return new OutputAssemblyRecord( this );
        }
        
        #endregion

    }
}
