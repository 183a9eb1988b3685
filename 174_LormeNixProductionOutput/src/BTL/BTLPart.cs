using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.DriverControlInterfaces.TransferData;

namespace LormeNix.Production.Output.BTL
{
    /// <summary>
    /// Represents the BTLPart class.
    /// </summary>
    public class BTLPart
    {
        /// <summary>
        /// Initializes a new empty instance of the <see cref="BTLPart"/> class.
        /// </summary>
        public BTLPart()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BTLPart"/> class.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="member">The member (member).</param>
        /// <param name="helper">The helper.</param>
        /// <param name="scheme">The scheme.</param>
        /// <param name="reliefValue"></param>
        public BTLPart(IOutputAssemblyRecord assembly, IOutputCuttingMember member, BTLHelpers helper, BTLScheme scheme, float reliefValue)
        {
            var materialName = member.MemberRecord.MaterialName;
            // Keeps only the text before the first '(' and trims it, so "LP performance (5000
            // psl)" becomes "LP performance"; a grade with no '(' is kept whole.
            var materialGrade = new string(member.MemberRecord.Grade.TakeWhile(ch => ch != '(').ToArray()).Trim(); // There can be anything in the grade container. LP performance (5000 psl)

            // An alias replaces both the material name and the grade, so both fields then hold the
            // same text; an empty or null alias leaves the derived values in place.
            if (scheme.UseMaterialAlias && !string.IsNullOrEmpty(member.MemberRecord.MaterialAlias))
            {
                materialName = member.MemberRecord.MaterialAlias;
                materialGrade = member.MemberRecord.MaterialAlias;
            }

            // Trademark symbols are removed after the alias choice, so the alias text is cleaned
            // the same way as the record values.
            materialName = helper.RemoveTrademarkSymbol(materialName);
            materialGrade = helper.RemoveTrademarkSymbol(materialGrade);

            SingleMemberNumber = member.MemberRecord.MemberRecordId;
            AssemblyNumber = assembly.NameExternal;
            OrderNumber = assembly.OrderRecord.OrderTransactionName;
            Designation = member.MemberRecord.MemberTypeDisplayName;
            Annotation = member.MemberRecord.NameExternal;
            LevelName = assembly.Level;
            LevelType = string.Empty; // This will not be used
            
            // Only wall panel bundle assemblies carry a bundle name; any other assembly gets an
            // empty group id instead of null.
            var walls = assembly as IOutputWallPanelBundleDataRecord;
            if (walls != null)
            {
                GroupId = walls.BundleName;
            }
            else
            {
                GroupId = string.Empty;
            }

            ElementNumber = 0; // This will not be used
            LayerNumber = 0;            // This most likely will not be used
            ModuleNumber = "";           // This will not be used  
            MaterialType = "Wall";
            PackageName = string.Empty; //This most likely will not be used
            Material = materialName;
            MaterialGrade = materialGrade;
            QualityGrade = member.MemberRecord.Treatment;
            // The relief value is subtracted from the overall length here and in PlaningLength and
            // EndOffset, so the three stay equal, e.g. 2400 with relief 3 gives 2397 for each.
            Length = member.MemberRecord.OverallLength - reliefValue;
            // A horizontal saw swaps the section, with member width as height and thickness as
            // width; any other orientation keeps thickness as height.
            if (scheme.SawOrientation == Enums.BTLSawOrientation.Hundegger)
            {
                Height = member.MemberRecord.Width;
                Width = member.MemberRecord.Thickness;
            }
            else
            {
                Height = member.MemberRecord.Thickness;
                Width = member.MemberRecord.Width;
            }
            // The label face width is always the member thickness, whatever the saw orientation.
            LabelFaceWidth = member.MemberRecord.Thickness;
            PlaningLength = member.MemberRecord.OverallLength - reliefValue;
            // Together with EndOffset this spans the whole reduced length from zero.
            StartOffset = 0;
            EndOffset = member.MemberRecord.OverallLength - reliefValue;
            MatchId = member.MatchingId;
            ProcessingQuality = BtlProcessingQuality.Automatic;  //This will not be used
            // The lists start empty rather than null so callers can add processings, ids and
            // outlines straight away; the parameterless constructor leaves them null.
            UIds = new List<BTLPartUID>();
            Processings = new List<BTLProcessing>();
            Outlines = new List<BTLOutline>();
        }

        /// <summary>
        /// Gets or sets the single member number - Member Record Id.
        /// </summary>
        /// <value>The single member number.</value>
        public long SingleMemberNumber { get; set; }

        /// <summary>
        /// Gets or sets the assembly number - Name External.
        /// </summary>
        /// <value>The assembly number.</value>
        public string AssemblyNumber { get; set; }

        /// <summary>
        /// Gets or sets the order number - Transaction Name.
        /// </summary>
        /// <value>The order number.</value>
        public string OrderNumber { get; set; }

        /// <summary>
        /// Gets or sets the designation - Member Type.
        /// </summary>
        /// <value>The designation.</value>
        public string Designation { get; set; }

        /// <summary>
        /// Gets or sets the annotation - Name External.
        /// </summary>
        /// <value>The annotation.</value>
        public string Annotation { get; set; }

        /// <summary>
        /// Gets or sets the assembly level.
        /// </summary>
        /// <value>The assembly level.</value>
        public string LevelName { get; set; }

        /// <summary>
        /// Gets or sets the group id.
        /// </summary>
        /// <value>The group id.</value>
        public string GroupId { get; set; }

        /// <summary>
        /// Gets or sets the level type.
        /// </summary>
        /// <value>The level type.</value>
        public string LevelType { get; set; }

        /// <summary>
        /// Gets or sets the element number.
        /// </summary>
        /// <value>The element number.</value>
        public int ElementNumber { get; set; }

        /// <summary>
        /// Gets or sets the layer number.
        /// </summary>
        /// <value>The layer number.</value>
        public int LayerNumber { get; set; }

        /// <summary>
        /// Gets or sets the module number.
        /// </summary>
        /// <value>The module number.</value>
        public string ModuleNumber { get; set; }

        /// <summary>
        /// Gets or sets the type of the material.
        /// </summary>
        /// <value>The type of the material.</value>
        public string MaterialType { get; set; }

        /// <summary>
        /// Gets or sets the name of the package.
        /// </summary>
        /// <value>The name of the package.</value>
        public string PackageName { get; set; }

        /// <summary>
        /// Gets or sets the material.
        /// </summary>
        /// <value>The material.</value>
        public string Material { get; set; }

        /// <summary>
        /// Gets or sets the material grade.
        /// </summary>
        /// <value>The material grade.</value>
        public string MaterialGrade { get; set; }

        /// <summary>
        /// Gets or sets the quality grade.
        /// </summary>
        /// <value>The quality grade.</value>
        public string QualityGrade { get; set; }

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        /// <value>The length.</value>
        public double Length { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>The height.</value>
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>The width.</value>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the width of the label face.
        /// </summary>
        /// <value>The width of the label face.</value>
        public double LabelFaceWidth { get; set; }

        /// <summary>
        /// Gets or sets the planing length.
        /// </summary>
        /// <value>The planing length.</value>
        public double PlaningLength { get; set; }

        /// <summary>
        /// Gets or sets the start offset.
        /// </summary>
        /// <value>The start offset.</value>
        public double StartOffset { get; set; }

        /// <summary>
        /// Gets or sets the end offset.
        /// </summary>
        /// <value>The end offset.</value>
        public double EndOffset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [automatic recess].
        /// </summary>
        /// <value><c>true</c> if [automatic recess]; otherwise, <c>false</c>.</value>
        public bool AutomaticRecess { get; set; }

        /// <summary>
        /// Gets or sets the processing quality.
        /// </summary>
        /// <value>The processing quality.</value>
        public BtlProcessingQuality ProcessingQuality { get; set; }

        /// <summary>
        /// Gets or sets the u ids.
        /// </summary>
        /// <value>The u ids.</value>
        public List<BTLPartUID> UIds { get; set; }

        /// <summary>
        /// Gets or sets the processings.
        /// </summary>
        /// <value>The processings.</value>
        public List<BTLProcessing> Processings { get; set; }

        /// <summary>
        /// Gets or sets the match CutPiece identifier.
        /// </summary>
        /// <value>The match CutPiece identifier.</value>
        public long MatchId { get; set; }

        /// <summary>
        /// Gets or sets the outlines.
        /// </summary>
        /// <value>The outlines.</value>
        public List<BTLOutline> Outlines { get; set; }
    }
}
