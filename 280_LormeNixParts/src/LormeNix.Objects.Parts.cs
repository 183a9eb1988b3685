/*
 * Models a truss carried by a girder, the fixing options for hangers, girder section data and
 * hanger loads. CarriedTruss can be built from modeled connection info or from a plan angle; it
 * keeps that angle in step with a horizontal direction, a skew side and a skew angle, and builds a
 * rectangular heel polygon from its depth, plies and slope. FixingGroup's static constructor reads
 * a category configuration file for manufacturer names, then one fixing file per name, and fills a
 * static table that maps hanger IDs to lists of Fixing records. Each Fixing holds one girder Fix
 * and a list of truss Fix records, and each Fix holds nail locations and a condition string.
 * Girder and HangerLoad are data holders with clone and copy support.
 */
namespace LormeNix.Parts {
    using LormeNix.Defaults;
    using LormeNix.Pieces;
    using System;

    [Serializable]
    public class CarriedTruss : FramingTruss, ICloneable, System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Loads applied at the hanger; Initialize starts it as an empty list, and Copy copies into
        /// it, so it must exist before Copy runs.
        /// </summary>
        private LormeNix.Pieces.ExternalConnectionLoadList _hangerloadList;
        private bool loadingIsCorrupted;
        [NonSerialized]
        private LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList _considerList;
        private System.Guid _considerListID = System.Guid.Empty;
        private bool _isFlat;
        private float bearingModFactor = 1f;

        public CarriedTruss()
        {
        }

        public CarriedTruss(Guid id) : base(id)
        {
        }

        public CarriedTruss(Guid id, Guid modeledTrussID) : base(id, modeledTrussID)
        {
        }

        /// <summary>
        /// Builds the truss from modeled connection info. Skew, direction and slope are set before
        /// ConvertSkewInfoToAngle and InitializeHeelMemberInfo run, because both read them.
        /// </summary>
        public CarriedTruss(LormeNix.ModeledTruss.ITrussCarriedTrussInfo connectionInfo, TrussHorzDir horizDir, ChordType chordType)
        {
            this._considerListID = Guid.Empty;
            this.bearingModFactor = 1f;
            base.Name = connectionInfo.TrussName;
            base.Skew = TrussSkew.None;
            if (connectionInfo.TrussSkewSetting == LormeNix.ModeledTruss.SkewEnum.Left)
            {
                base.Skew = TrussSkew.Left;
            }
            if (connectionInfo.TrussSkewSetting == LormeNix.ModeledTruss.SkewEnum.Right)
            {
                base.Skew = TrussSkew.Right;
            }
            base.IsSkewed = Skew != TrussSkew.None;
            base.SkewAngle = connectionInfo.TrussSkew;
            // Any direction other than None gives LeftOriginApprox; only None gives
            // RightOriginApprox.
            base.TrussPos = (horizDir != TrussHorzDir.None) ? TrussPosition.LeftOriginApprox : TrussPosition.RightOriginApprox;
            base.HorzDir = horizDir;
            // Derives Angle from HorzDir, Skew and SkewAngle, so those three must already be
            // assigned.
            this.ConvertSkewInfoToAngle();
            base.IsSloped = connectionInfo.TrussSlopeSetting != LormeNix.ModeledTruss.SlopeEnum.None;
            // A slope given as a pitch is converted to degrees; any other unit is stored as given.
            base.VerticalAngle = (connectionInfo.TrussSlopeUnits == LormeNix.ModeledTruss.SlopeUnitsEnum.Pitch) ? (float)LormeNix.Foundation.Units.UnitsAPI.Convert<LormeNix.Foundation.Units.AngleMeasurementUnit, float>(connectionInfo.TrussSlope, LormeNix.Foundation.Units.AngleMeasurementUnit.Pitch, LormeNix.Foundation.Units.AngleMeasurementUnit.Degrees) : connectionInfo.TrussSlope;
            base.VertDir = TrussVertDir.None;
            if (connectionInfo.TrussSlopeSetting == LormeNix.ModeledTruss.SlopeEnum.Down)
            {
                base.VertDir = TrussVertDir.Down;
            }
            if (connectionInfo.TrussSlopeSetting == LormeNix.ModeledTruss.SlopeEnum.Up)
            {
                base.VertDir = TrussVertDir.Up;
            }
            base.GirderChordType = chordType;
            this._considerListID = connectionInfo.InventoryID;
            // The material is looked up by connectionInfo.MaterialID and must be in place before
            // the wood-specific sizes below are read from it.
            base.MemberMaterial = (LormeNix.MaterialManagement.BusinessInterfaces.IMemberMaterial)LormeNix.Utilities.MaterialDeserializeUtils.GetSerializedMaterial((LormeNix.MaterialManagement.BusinessInterfaces.IMaterial)base.MemberMaterial, connectionInfo.MaterialID, null, null, null);
            this.IsFlat = connectionInfo.IsFlat;
            base.Plies = connectionInfo.NumPlies;
            LormeNix.MaterialManagement.BusinessInterfaces.IWoodMaterial memberMaterial = base.MemberMaterial as LormeNix.MaterialManagement.BusinessInterfaces.IWoodMaterial;
            if (memberMaterial != null)
            {
                base.Species = memberMaterial.Species;
                // A positive heel height overrides the material size. Otherwise, a flat member
                // swaps the axes: for a material of width 1.5 and depth 3.5, a flat truss gets
                // Depth 1.5 and Thickness 3.5, an upright one Depth 3.5 and Thickness 1.5.
                if (connectionInfo.HeelHeight > 0f)
                {
                    base.Depth = connectionInfo.HeelHeight;
                }
                else
                {
                    base.Depth = this.IsFlat ? memberMaterial.Width : memberMaterial.Depth;
                }
                base.Thickness = this.IsFlat ? memberMaterial.Depth : memberMaterial.Width;
            }
            // Runs last because the heel polygon uses Depth, Thickness, Plies, VerticalAngle and
            // GirderChordType, all set above.
            this.InitializeHeelMemberInfo();
        }

        /// <summary>
        /// Builds the truss from a plan angle in degrees and derives the skew fields from it.
        /// </summary>
        public CarriedTruss(Guid id, string trussName, float angle) : base(id)
        {
            base.Name = trussName;
            base.Angle = angle;
            this.ConvertAngleToSkewInfo();
        }

        public CarriedTruss(Guid id, Guid modeledTrussID, string trussName, float angle) : base(id, modeledTrussID)
        {
            base.Name = trussName;
            base.Angle = angle;
            this.ConvertAngleToSkewInfo();
        }

        /// <summary>
        /// Resets the truss to defaults. Assigning null to ConsiderList also sets the stored list
        /// ID to Guid.Empty through the setter.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            HangerLoadList = new LormeNix.Pieces.ExternalConnectionLoadList();
            LoadingIsCorrupt = false;
            ConsiderList = null;
            IsFlat = false;
            BearingModFactor = 1f;
            base.TrussLoc = new LormeNix.Geometry.Point2D(float.MaxValue, float.MaxValue);
        }

        /// <summary>
        /// Initialize runs before SerializationHelper.SetFields, so every field holds its default
        /// before the stored data is applied.
        /// </summary>
        public CarriedTruss(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            this.Initialize();
            LormeNix.Foundation.Utilities.Serialization.SerializationHelper.SetFields(this, info, context);
        }

        public LormeNix.Pieces.ExternalConnectionLoadList HangerLoadList {
            get {
                return this._hangerloadList;
            }
            set {
                this._hangerloadList = value;
            }
        }

        /// <summary>
        /// Combined width of all plies, for example thickness 1.5 with 3 plies gives 4.5.
        /// TotalThickness returns the same value.
        /// </summary>
        public float TotalWidth {
            get {
                return (base.Thickness * base.Plies);
            }
        }

        public float TotalThickness {
            get {
                return this.TotalWidth;
            }
        }

        public bool OnGirderBottomChord {
            get {
                return (base.GirderChordType == ChordType.CT_BOT_CHORD);
            }
        }

        public bool LoadingIsCorrupt {
            get {
                return this.loadingIsCorrupted;
            }
            set {
                this.loadingIsCorrupted = value;
            }
        }

        /// <summary>
        /// Loads the list lazily from _considerListID with the Hangers category when no instance is
        /// held. The setter keeps the ID in step, storing the list's Id or Guid.Empty when given
        /// null.
        /// </summary>
        public LormeNix.MaterialManagement.BusinessInterfaces.IConsiderList ConsiderList
        {
            get
            {
                if (this._considerList == null)
                {
                    this._considerList = LormeNix.Utilities.MaterialDeserializeUtils.GetSerializedConsiderList(this._considerList, this._considerListID, LormeNix.MaterialManagement.BusinessInterfaces.ApplicationCategoryEnum.Hangers);
                }
                return this._considerList;
            }
            set {
                this._considerList = value;
                if (this._considerList != null)
                {
                    this._considerListID = this._considerList.Id;
                }
                else
                {
                    this._considerListID = Guid.Empty;
                }
            }
        }

        public Guid ConsiderListID
        {
            get
            {
                return this._considerListID;
            }
        }
        
        public bool IsFlat {
            get {
                return this._isFlat;
            }
            set {
                this._isFlat = value;
            }
        }

        public float BearingModFactor {
            get {
                return this.bearingModFactor;
            }
            set {
                this.bearingModFactor = value;
            }
        }

        /// <summary>
        /// Maps Angle to HorzDir, Skew, SkewAngle and IsSkewed. Angles of 360 and above are first
        /// reduced, so 450 becomes 90. Exactly 90 (within 0.1) and 270 are square and not skewed; 0
        /// and 180 give a 90-degree skew. In between, for example, 120 gives Right direction, Left
        /// skew, 30 degrees, and 200 gives Left direction, Right skew, 70 degrees.
        /// </summary>
        public void ConvertAngleToSkewInfo()
        {
            base.IsSkewed = true;
            while (base.Angle >= 360f)
            {
                base.Angle -= 360f;
            }
            if (LormeNix.Geometry.Utilities.Tolerance.IsNearEqual((double)base.Angle, 0.0, 0.0))
            {
                base.HorzDir = TrussHorzDir.Right;
                base.SkewAngle = 90f;
                base.Skew = TrussSkew.Right;
            }
            else if (LormeNix.Geometry.Utilities.Tolerance.IsNearEqual((double)base.Angle, 90.0, 0.10000000149011612))
            {
                base.HorzDir = TrussHorzDir.Right;
                base.SkewAngle = 0f;
                base.Skew = TrussSkew.Right;
                base.IsSkewed = false;
            }
            else if (LormeNix.Geometry.Utilities.Tolerance.IsNearEqual((double)base.Angle, 270.0, 0.0))
            {
                base.HorzDir = TrussHorzDir.Left;
                base.SkewAngle = 0f;
                base.Skew = TrussSkew.Right;
                base.IsSkewed = false;
            }
            else if (LormeNix.Geometry.Utilities.Tolerance.IsNearEqual((double)base.Angle, 180.0, 0.0))
            {
                base.HorzDir = TrussHorzDir.Right;
                base.SkewAngle = 90f;
                base.Skew = TrussSkew.Left;
            }
            else if ((base.Angle > 0f) && (base.Angle < 90f))
            {
                base.HorzDir = TrussHorzDir.Right;
                base.SkewAngle = 90f - base.Angle;
                base.Skew = TrussSkew.Right;
            }
            else if ((base.Angle > 90f) && (base.Angle < 180f))
            {
                base.HorzDir = TrussHorzDir.Right;
                base.SkewAngle = base.Angle - 90f;
                base.Skew = TrussSkew.Left;
            }
            else if ((base.Angle > 180f) && (base.Angle < 270f))
            {
                base.HorzDir = TrussHorzDir.Left;
                base.SkewAngle = 270f - base.Angle;
                base.Skew = TrussSkew.Right;
            }
            else if ((base.Angle > 270f) && (base.Angle < 360f))
            {
                base.HorzDir = TrussHorzDir.Left;
                base.SkewAngle = base.Angle - 270f;
                base.Skew = TrussSkew.Left;
            }
        }

        /// <summary>
        /// The inverse of ConvertAngleToSkewInfo. An unskewed truss counts as skew 0, so Right
        /// gives 90 and Left gives 270. Left direction with Right skew of 70 gives 270 - 70 = 200,
        /// which converts back to the same skew. A direction of None always gives 90.
        /// </summary>
        public void ConvertSkewInfoToAngle()
        {
            if (!base.IsSkewed)
            {
                base.SkewAngle = 0f;
            }
            if (base.HorzDir == TrussHorzDir.Left)
            {
                if (base.Skew == TrussSkew.Right)
                {
                    base.Angle = 270f - base.SkewAngle;
                }
                else
                {
                    base.Angle = 270f + base.SkewAngle;
                }
            }
            else if (base.HorzDir == TrussHorzDir.Right)
            {
                if (base.Skew == TrussSkew.Right)
                {
                    base.Angle = 90f - base.SkewAngle;
                }
                else
                {
                    base.Angle = 90f + base.SkewAngle;
                }
            }
            else
            {
                base.Angle = 90f;
            }
        }

        /// <summary>
        /// Mirrors the truss about a vertical line: with offset 100, X = 30 becomes 70. Adding 180
        /// turns the angle around (120 becomes 300, Left direction, Left skew of 30), and the skew
        /// fields are recomputed from it.
        /// </summary>
        public void Flip(float offset)
        {
            LormeNix.Geometry.Point2D trussLoc = base.TrussLoc;
            trussLoc.X = offset - trussLoc.X;
            base.TrussLoc = trussLoc;
            base.Angle += 180f;
            this.ConvertAngleToSkewInfo();
        }

        /// <summary>
        /// Rebuilds the single heel polygon. It returns true when the new member is added, false if
        /// the collection already holds a member after clearing.
        /// </summary>
        private bool InitializeHeelMemberInfo()
        {
            base.MemberPolyCollection.Clear();
            float r;
            // A slope at 90 degrees is treated as 89, so the cosine below never reaches zero and
            // the height stays finite.
            if(LormeNix.Geometry.Utilities.Tolerance.IsNearEqual(base.VerticalAngle, 90.0, LormeNix.Geometry.Utilities.Tolerance.Angle))
            {
                r = LormeNix.Geometry.Utilities.Tolerance.DegreesToRadians(89f);
            }
            else
            {
                r = LormeNix.Geometry.Utilities.Tolerance.DegreesToRadians(base.VerticalAngle);
            }
            // The vertical height of a sloped member of the given depth: depth 10 at 0 degrees
            // gives 10; at 60 degrees it gives 20.
            float height = base.Depth / (float)(Math.Cos((double)r));
            // On a top chord the polygon extends downward from TrussLoc, so the height is negated.
            if (base.GirderChordType == ChordType.CT_TOP_CHORD)
            {
                height *= -1f;
            }
            LormeNix.Pieces.MemberPoly item = new LormeNix.Pieces.MemberPoly(base.MemberMaterial, base.ChordType, null)
            {
                End0 = 2
            };
            // The polygon is centred on TrussLoc.X across the full ply width: 2 plies of 1.5 give
            // half-width 1.5. The points run bottom-left, top-left, top-right, bottom-right, with
            // the base at TrussLoc.Y.
            float halfWidth = (base.Plies * base.Thickness) / 2f;
            item.Polygon.Add(new LormeNix.Geometry.Point2D(base.TrussLoc.X - halfWidth, base.TrussLoc.Y));
            item.Polygon.Add(new LormeNix.Geometry.Point2D(base.TrussLoc.X - halfWidth, base.TrussLoc.Y + height));
            item.Polygon.Add(new LormeNix.Geometry.Point2D(base.TrussLoc.X + halfWidth, base.TrussLoc.Y + height));
            item.Polygon.Add(new LormeNix.Geometry.Point2D(base.TrussLoc.X + halfWidth, base.TrussLoc.Y));
            item.MemberName = base.MemberLabel;
            if (base.MemberPolyCollection.Count != 0)
            {
                return false;
            }
            base.MemberPolyCollection.Add(item);
            return true;
        }

        /// <summary>
        /// Uses the base clone, then replaces the hanger load list with the list's own Clone, so
        /// the copy does not hold this instance's list reference.
        /// </summary>
        public override object Clone()
        {
            CarriedTruss local1 = (CarriedTruss)base.Clone();
            local1.HangerLoadList = (this.HangerLoadList == null) ? null : ((LormeNix.Pieces.ExternalConnectionLoadList)((ExtendedList<LormeNix.Pieces.ExternalConnectionLoad>)this.HangerLoadList).Clone());
            return local1;
        }

        /// <summary>
        /// Copies from another truss unless it is null or this same instance. from must be a
        /// CarriedTruss, because its members are read through the cast. ConsiderList goes through
        /// the source's getter, which may load it, and this setter, which updates the ID.
        /// </summary>
        public override void Copy(FramingTruss from)
        {
            if ((from != null) && (this != from))
            {
                base.Copy(from);
                CarriedTruss local1 = from as CarriedTruss;
                this.loadingIsCorrupted = local1.loadingIsCorrupted;
                this.ConsiderList = local1.ConsiderList;
                this.IsFlat = local1.IsFlat;
                this.BearingModFactor = local1.BearingModFactor;
                // Copies into the existing list rather than replacing it, so this truss's
                // HangerLoadList must not be null.
                this.HangerLoadList.Copy(local1.HangerLoadList);
            }
        }

        /// <summary>
        /// Serialization is delegated to SerializationHelper; the matching constructor above reads
        /// the data back.
        /// </summary>
        void System.Runtime.Serialization.ISerializable.GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            LormeNix.Foundation.Utilities.Serialization.SerializationHelper.GetFieldData(this, info, context);
        }
    }

    /// <summary>
    /// One set of nail locations, with the condition text that Fixing.SetConditions assigns.
    /// </summary>
    [Serializable]
    public class Fix
    {
        private ExtendedList<NailLocation> nailLocArray = new ExtendedList<NailLocation>();
        private string condition = "";

        public Fix()
        {
        }

        public ExtendedList<NailLocation> NailLocArray
        {
            get
            {
                return this.nailLocArray;
            }
            set
            {
                this.nailLocArray = value;
            }
        }

        public string Condition
        {
            get
            {
                return this.condition;
            }
            set
            {
                this.condition = value;
            }
        }
    }
    
    /// <summary>
    /// One fixing option for a hanger, read by FixingGroup.Read: a girder nail set plus one nail
    /// set per truss, each carrying a condition.
    /// </summary>
    [Serializable]
    public class Fixing
    {
        private string id = "";
        private string description = "";
        private int supportMaterial = -1;
        private float effectiveHeight = 0;
        private Fix girderFix = new Fix();
        private ExtendedList<Fix> trussFixArray = new ExtendedList<Fix>();
        private string solutionNotes = string.Empty;

        public Fixing()
        {
        }

        public string ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        public int SupportMaterial
        {
            get
            {
                return this.supportMaterial;
            }
            set
            {
                this.supportMaterial = value;
            }
        }

        public Fix GirderFix
        {
            get
            {
                return this.girderFix;
            }
            set
            {
                this.girderFix = value;
            }
        }

        public ExtendedList<Fix> TrussFixArray
        {
            get
            {
                return this.trussFixArray;
            }
            set
            {
                this.trussFixArray = value;
            }
        }

        public float EffectiveHeight
        {
            get
            {
                return this.effectiveHeight;
            }
            set
            {
                this.effectiveHeight = value;
            }
        }

        public string SolutionNotes
        {
            get
            {
                return this.solutionNotes;
            }
            set
            {
                this.solutionNotes = value;
            }
        }

        /// <summary>
        /// Splits on commas: entry 0 goes to the girder set, and entry i+1 to truss set i. With
        /// "A,B,C" and two truss sets, the girder gets A and the truss sets get B and C. The line
        /// needs at least one entry more than TrussFixArray.Count.
        /// </summary>
        public void SetConditions(string conditionLine)
        {
            string[] strArray1 = conditionLine.Split(new char[] { ',' });
            this.girderFix.Condition = strArray1[0];
            for (int num1 = 0; num1 < this.trussFixArray.Count; num1++)
            {
                this.trussFixArray[num1].Condition = strArray1[num1 + 1];
            }
        }
    }

    [Serializable]
    public class FixingGroup
    {
        /// <summary>
        /// Maps a hanger ID string to an ArrayList of Fixing records. It is filled once by the
        /// static constructor and then only read.
        /// </summary>
        private static System.Collections.Hashtable fixingTable = new System.Collections.Hashtable();

        public FixingGroup()
        {
        }

        /// <summary>
        /// Runs once, before first use of the class. The category file must contain a
        /// "[Manufacturer]" line. Each following line beginning "Man" provides a name between the
        /// first '=' and the first ','; for example "Man1=ABC,x" gives "ABC". The list ends at the
        /// first line without that prefix or at end of file.
        /// </summary>
        static FixingGroup()
        {
            // This instance serves only to call Read; the parsed fixings go into the static table.
            FixingGroup local1 = new FixingGroup();
            LormeNix.Configuration.ConfigAreaEnum area = LormeNix.Configuration.ConfigAreaEnum.Fabricated;
            string file = "hngCategory.dat";
            System.IO.StreamReader reader = new System.IO.StreamReader(LormeNix.Configuration.ConfigLibrary.BuildConfigurationPath(area, file));
            string str3 = reader.ReadLine();
            while (!str3.StartsWith("[Manufacturer]"))
            {
                str3 = reader.ReadLine();
            }
            str3 = reader.ReadLine();
            string[] strArray = new string[10];
            int num1 = 0;
            while ((str3 != null) && str3.StartsWith("Man"))
            {
                int num2 = str3.IndexOf('=') + 1;
                int num3 = str3.IndexOf(',') - num2;
                strArray[num1] = str3.Substring(num2, num3);
                num1++;
                str3 = reader.ReadLine();
            }
            reader.Close();
            // Each name gives a file "hngFix.<name>.dat". An exception while reading one file is
            // swallowed, so later files still load, and fixings already added from that file stay
            // in the table.
            for (int num4 = 0; num4 < num1; num4++)
            {
                string str4 = "hngFix." + strArray[num4] + ".dat";
                string str2 = LormeNix.Configuration.ConfigLibrary.BuildConfigurationPath(area, str4);
                try
                {
                    // Each reader is closed after reading.
                    using (System.IO.StreamReader streamFix = new System.IO.StreamReader(str2))
                    {
                        local1.Read(streamFix);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Scans for header lines of the form "[hangerID,...]". After a header it expects, in this
        /// order: description, ID, effective height, support material and condition line, each as
        /// key=value. These are followed by NailG_ lines and then NailT sets. float.Parse and
        /// int.Parse follow the current culture and throw on malformed values.
        /// </summary>
        private void Read(System.IO.StreamReader streamFix)
        {
            string str5;
            string buffer = streamFix.ReadLine();
            while (buffer != null)
            {
                // Lines outside a bracketed header are skipped. After a section, buffer already
                // holds the line that ended the nail lists, so that line is checked here as a
                // possible next header without being read again.
                if (!buffer.StartsWith("[") || !buffer.EndsWith("]"))
                {
                    buffer = streamFix.ReadLine();
                    continue;
                }
                string str3;
                Fixing f = new Fixing();
                // The hanger ID is the header text between '[' and the first comma.
                str5 = buffer.Substring(1, buffer.IndexOf(',') - 1);
                f.Description = this.GetValue(streamFix.ReadLine());
                f.ID = this.GetValue(streamFix.ReadLine());
                f.EffectiveHeight = float.Parse(this.GetValue(streamFix.ReadLine()));
                f.SupportMaterial = int.Parse(this.GetValue(streamFix.ReadLine()));
                string conditionLine = this.GetValue(streamFix.ReadLine());
                string defaultKey = "NailG_";
                buffer = streamFix.ReadLine();
                this.SetNailLocInfo(f.GirderFix, ref buffer, streamFix, defaultKey);
                int num1 = 0;
                // The truss fix number comes from the count, not from the line. Sets must appear
                // in order NailT0, NailT1, and so on, or the key will not match and the remaining
                // sets are skipped.
                while ((buffer != null) && buffer.StartsWith("NailT"))
                {
                    Fix nfix2 = new Fix();
                    str3 = "NailT" + num1.ToString() + "_";
                    this.SetNailLocInfo(nfix2, ref buffer, streamFix, str3);
                    // A line starting with NailT that does not match the expected key adds no
                    // locations and does not advance buffer, so the loop stops here instead of
                    // repeating.
                    if (nfix2.NailLocArray.Count == 0)
                    {
                        break;
                    }
                    f.TrussFixArray.Add(nfix2);
                    num1++;
                }
                // Conditions are assigned after all truss sets are read, because the split depends
                // on TrussFixArray.Count.
                f.SetConditions(conditionLine);
                this.AddFixingToHashtable(str5, f);
            }
        }

        /// <summary>
        /// Returns the shared list of Fixing objects for the hanger, in file order, or null for an
        /// unknown ID.
        /// </summary>
        public static System.Collections.ArrayList FindFixings(string hangerID)
        {
            if (fixingTable.Contains(hangerID))
            {
                return (fixingTable[hangerID] as System.Collections.ArrayList);
            }
            return null;
        }

        /// <summary>
        /// Linear search for the first fixing whose ID equals fixingID, using ordinal string
        /// equality. Returns null when the hanger or the fixing is not found.
        /// </summary>
        public static Fixing FindFixing(string hangerID, string fixingID)
        {
            if (fixingTable.Contains(hangerID))
            {
                System.Collections.ArrayList list = FindFixings(hangerID);
                int num = 0;
                while (num < (list.Count))
                {
                    if (((Fixing)list[num]).ID == fixingID)
                    {
                        return (Fixing)list[num];
                    }
                    num++;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the trimmed text after the first '='; "Height = 12 " gives "12". A line without
        /// '=' makes IndexOf return -1, so the whole line is returned trimmed.
        /// </summary>
        private string GetValue(string line)
        {
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Reads keys defaultKey+"0", defaultKey+"1" and so on in sequence, so numbering must start
        /// at 0 with no gaps. Lines starting with ';' or a space are skipped. buffer is passed by
        /// ref so the caller gets the first line that ended the list, or null at end of file.
        /// </summary>
        private void SetNailLocInfo(Fix fix, ref string buffer, System.IO.StreamReader sr, string defaultKey)
        {
            int num = 0;
            while (true)
            {
                string str = defaultKey + num.ToString();
                if (((buffer != null) && buffer.StartsWith(str)))
                {
                    NailLocation loc = new NailLocation(this.GetValue(buffer));
                    fix.NailLocArray.Add(loc);
                    num++;
                    buffer = sr.ReadLine();
                    continue;
                }
                if (((buffer != null) && (buffer.StartsWith(";") || buffer.StartsWith(" "))))
                {
                    buffer = sr.ReadLine();
                    continue;
                }
                break;
            }
        }

        /// <summary>
        /// Appends to the hanger's existing list or creates it, so fixings for one hanger from
        /// several sections or files build up in reading order.
        /// </summary>
        private void AddFixingToHashtable(string hangerID, Fixing fixing)
        {
            System.Collections.ArrayList list = null;
            if (fixingTable.Contains(hangerID))
            {
                list = (fixingTable[hangerID] as System.Collections.ArrayList);
                list.Add(fixing);
            }
            else
            {
                list = new System.Collections.ArrayList();
                list.Add(fixing);
                fixingTable.Add(hangerID, list);
            }
        }
    }
    
    /// <summary>
    /// Section and strength data for the supporting girder, with member polygons and a reference to
    /// its first chord.
    /// </summary>
    [Serializable]
    public class Girder : ICloneable
    {
        private float thick;
        private float depth;
        private float angle;
        private int plies;
        private int woodGroup;
        private float fv;
        private float fcp;
        private bool pitchBreak;
        private ChordType chordType;
        private bool infill;
        private ExtendedList<MemberPoly> memberPolyArray;
        private string trussName;
        private LormeNix.Analogs.IChord2 firstChord;
        private float effBrgLength;

        public Girder()
        {
            this.Initialize();
        }

        /// <summary>
        /// Resets every field. The parameterless constructor calls this, so each new instance
        /// starts with an empty MemberPolyArray.
        /// </summary>
        public virtual void Initialize()
        {
            this.Thick = 0f;
            this.Depth = 0f;
            this.Angle = 0f;
            this.Plies = 0;
            this.WoodGroup = 0;
            this.Fv = 0f;
            this.Fcp = 0f;
            this.PitchBreak = false;
            this.ChordType = ChordType.CT_BOT_CHORD;
            this.Infill = false;
            this.MemberPolyArray = new ExtendedList<MemberPoly>();
            this.TrussName = "ThisTre";
            this.FirstChord = null;
            this.EffBrgLength = 0f;
        }

        public float Thick {
            get {
                return this.thick;
            }
            set {
                this.thick = value;
            }
        }
        
        public float Depth {
            get
            {
                return this.depth;
            }
            set {
                this.depth = value;
            }
        }
        public float EffBrgLength {
            get {
                return this.effBrgLength;
            }
            set {
                this.effBrgLength = value;
            }
        }
        public float Angle {
            get {
                return this.angle;
            }
            set {
                this.angle = value;
            }
        }
        
        public int Plies {
            get {
                return this.plies;
            }
            set {
                this.plies = value;
            }
        }
        
        public int WoodGroup {
            get {
                return this.woodGroup;
            }
            set {
                this.woodGroup = value;
            }
        }
        
        public float Fv {
            get {
                return this.fv;
            }
            set {
                this.fv = value;
            }
        }
        
        public float Fcp {
            get {
                return this.fcp;
            }
            set {
                this.fcp = value;
            }
        }
        
        public bool PitchBreak {
            get {
                return this.pitchBreak;
            }
            set {
                this.pitchBreak = value;
            }
        }
        
        public ChordType ChordType {
            get {
                return this.chordType;
            }
            set {
                this.chordType = value;
            }
        }
        
        public bool Infill {
            get {
                return this.infill;
            }
            set {
                this.infill = value;
            }
        }
        
        public ExtendedList<MemberPoly> MemberPolyArray {
            get {
                return this.memberPolyArray;
            }
            set {
                this.memberPolyArray = value;
            }
        }
        
        public string TrussName {
            get {
                return this.trussName;
            }
            set {
                this.trussName = value;
            }
        }

        public LormeNix.Analogs.IChord2 FirstChord {
            get {
                return this.firstChord;
            }
            set {
                this.firstChord = value;
            }
        }
        
        /// <summary>
        /// Thickness of one ply: thick 3 with 2 plies gives 1.5. Math.Max keeps the divisor off
        /// zero, so with Plies at 0 the divisor is Tolerance.Distance instead.
        /// </summary>
        public float PlyThickness {
            get {
                return (this.thick / Math.Max(this.plies, LormeNix.Geometry.Utilities.Tolerance.Distance));
            }
        }
        
        public bool OnBottomChord {
            get {
                return (this.chordType == ChordType.CT_BOT_CHORD);
            }
        }

        /// <summary>
        /// MemberwiseClone leaves FirstChord and other reference fields shared with the original.
        /// Only MemberPolyArray is replaced, with the list's own Clone.
        /// </summary>
        public virtual object Clone()
        {
            Girder local1 = (Girder)base.MemberwiseClone();
            local1.MemberPolyArray = (this.MemberPolyArray == null) ? null : (ExtendedList<MemberPoly>)this.MemberPolyArray.Clone();
            return local1;
        }

        /// <summary>
        /// FirstChord is assigned by reference. MemberPolyArray is copied into this instance's
        /// existing list, so that list must not be null.
        /// </summary>
        public virtual void Copy(Girder from)
        {
            if ((from != null) && (this != from))
            {
                this.Thick = from.Thick;
                this.Depth = from.Depth;
                this.Angle = from.Angle;
                this.Plies = from.Plies;
                this.WoodGroup = from.WoodGroup;
                this.Fv = from.Fv;
                this.Fcp = from.Fcp;
                this.PitchBreak = from.PitchBreak;
                this.ChordType = from.ChordType;
                this.Infill = from.Infill;
                this.TrussName = from.TrussName;
                this.FirstChord = from.FirstChord;
                this.EffBrgLength = from.EffBrgLength;
                this.MemberPolyArray.Copy(from.MemberPolyArray);
            }
        }
    }
    
    /// <summary>
    /// An external connection load with an integer ID added.
    /// </summary>
    [Serializable]
    public class HangerLoad : ExternalConnectionLoad, ICloneable
    {
        private int id;

        /// <summary>
        /// Unlike the other constructors, this one does not call Initialize.
        /// </summary>
        public HangerLoad()
        {
        }

        public HangerLoad(int id, float load, float dol, LoadDirection eDir)
        {
            this.Initialize();
            this.ID = id;
            base.Load = load;
            base.DOL = dol;
            base.Dir = eDir;
        }

        public HangerLoad(int id, float loadX, float load, float dol, LoadDirection eDir)
        {
            this.Initialize();
            this.ID = id;
            base.LoadX = loadX;
            base.Load = load;
            base.DOL = dol;
            base.Dir = eDir;
        }

        public override void Initialize()
        {
            base.Initialize();
            this.ID = 0;
        }

        public int ID {
            get {
                return this.id;
            }
            set {
                this.id = value;
            }
        }

        public override object Clone()
        {
            return base.Clone();
        }

        /// <summary>
        /// from must be a HangerLoad, because its ID is read through the cast. Null and self are
        /// ignored.
        /// </summary>
        public override void Copy(ExternalConnectionLoad from)
        {
            if ((from != null) && (this != from))
            {
                base.Copy(from);
                HangerLoad load1 = from as HangerLoad;
                this.ID = load1.ID;
            }
        }
    }
}
