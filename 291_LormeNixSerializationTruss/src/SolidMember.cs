/*
 * Records everything stored about a solid truss member: the LineMember it is built on, and its
 * material identity as several nullable Guid values plus a default material and fixity token. It
 * also keeps the outline as points and line points, the joints at its ends, lengths, ply count and
 * various state flags. The type holds LineMember and Parent as properties rather than deriving
 * from LineMember, so line data is reached through the LineMember property. It has no behaviour.
 * The parameterless constructor leaves every property null so it can be filled one property at a
 * time, and the other constructor sets all 28 at once.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Class for SolidMember, extension of LineMember.
    /// </summary>
    public sealed class SolidMember
    {
        #region constructors

        public SolidMember() { }

        /// <summary>
        /// Takes twenty-eight positional parameters in the same order as the properties. Same-typed
        /// runs sit next to each other, such as the Guid? identifiers on either side of
        /// materialFixityToken, the bool? flags and the float? lengths. A swapped argument still
        /// compiles and lands in the wrong property, so named arguments avoid that.
        /// </summary>
        public SolidMember(
            LineMember lineMember,
            EntityTypeMember defaultMaterial,
            Guid? originalMaterialID,
            Guid? materialID,
            FixityToken materialFixityToken,
            Guid? oldMaterialID,
            Guid? tempMaterialID,
            Guid? considerListID,
            int? fpolyEnd0,
            List<Point2D> memberPolygon,
            List<MLinePoint> memberPolygonLines,
            bool? structural,
            MemberEnds? infiniteEnd,
            InputGroupType? inputGroup,
            bool? createdByAnalysis,
            bool? materialUpdated,
            int? layer,
            Member parent,
            bool? stackMember,
            bool? notAligned,
            AdjustedDefaultMaterialEnum? adjustedDefaultMaterial,
            int? continuity,
            int? plies,
            bool? isOnFlat,
            float? centerLineLength,
            float? overallLength,
            PosiStyle? posiStyle,
            List<Joint2> fromToJoints)
        {
            this.LineMember = lineMember;
            this.DefaultMaterial = defaultMaterial;
            this.OriginalMaterialID = originalMaterialID;
            this.MaterialID = materialID;
            this.MaterialFixityToken = materialFixityToken;
            this.OldMaterialID = oldMaterialID;
            this.TempMaterialID = tempMaterialID;
            this.ConsiderListID = considerListID;
            this.FpolyEnd0 = fpolyEnd0;
            // Both lists are stored as passed, not copied, so the caller and this object share
            // them.
            this.MemberPolygon = memberPolygon;
            this.MemberPolygonLines = memberPolygonLines;
            this.Structural = structural;
            this.InfiniteEnd = infiniteEnd;
            this.InputGroup = inputGroup;
            this.CreatedByAnalysis = createdByAnalysis;
            this.MaterialUpdated = materialUpdated;
            this.Layer = layer;
            this.Parent = parent;
            this.StackMember = stackMember;
            this.NotAligned = notAligned;
            this.AdjustedDefaultMaterial = adjustedDefaultMaterial;
            this.Continuity = continuity;
            this.Plies = plies;
            this.IsOnFlat = isOnFlat;
            this.CenterLineLength = centerLineLength;
            this.OverallLength = overallLength;
            this.PosiStyle = posiStyle;
            this.FromToJoints = fromToJoints;
        }
        #endregion //constructors

        #region properties
        public LineMember LineMember { get; set; }
        public EntityTypeMember DefaultMaterial { get; set; }
        public Guid? OriginalMaterialID { get; set; }
        public Guid? MaterialID { get; set; }
        public FixityToken MaterialFixityToken { get; set; }
        public Guid? OldMaterialID { get; set; }
        public Guid? TempMaterialID { get; set; }
        public Guid? ConsiderListID { get; set; }
        public int? FpolyEnd0 { get; set; }
        public List<Point2D> MemberPolygon { get; set; }
        public List<MLinePoint> MemberPolygonLines { get; set; }
        public bool? Structural { get; set; }
        public MemberEnds? InfiniteEnd { get; set; }
        public InputGroupType? InputGroup { get; set; }
        public bool? CreatedByAnalysis { get; set; }
        public bool? MaterialUpdated { get; set; }
        public int? Layer { get; set; }
        /// <summary>
        /// Parent holds a Member object reference rather than an ID, so the member and its parent
        /// are linked directly.
        /// </summary>
        public Member Parent { get; set; }
        public bool? StackMember { get; set; }
        public bool? NotAligned { get; set; }
        public AdjustedDefaultMaterialEnum? AdjustedDefaultMaterial { get; set; }
        public int? Continuity { get; set; }
        public int? Plies { get; set; }
        public bool? IsOnFlat { get; set; }
        /// <summary>
        /// CenterLineLength and OverallLength are independent stored values; nothing here derives
        /// one from the other or from MemberPolygon.
        /// </summary>
        public float? CenterLineLength { get; set; }
        public float? OverallLength { get; set; }
        public PosiStyle? PosiStyle { get; set; }
        public List<Joint2> FromToJoints { get; set; }
        #endregion //properties
    }
}
