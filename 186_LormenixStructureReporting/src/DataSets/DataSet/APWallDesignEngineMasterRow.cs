using System.Linq;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;
using LormeNix.BuildingCode;
using LormeNix.Utilities;
using LormeNix.Foundation.Units;
using System.Drawing.Imaging;
using MemberManager = LormeNix.Structure.Reporting.Panel.CRIUtil;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Strongly typed row class for the dataset master table APWallDesignEngineMaster.
    /// </summary>
    public class APWallDesignEngineMasterRow : BaseReportingRow
    {
        #region Binding Properties
        /// <summary>
        /// Gets or sets the value of the joint id.
        /// </summary>
        /// <value>The joint id.</value>
        public int JointID
        {
            // Each getter unboxes with an exact cast. The stored value must keep the declared
            // type: a boxed double or long in a float or int field throws InvalidCastException
            // here. The key must also match the name registered in the constructor.
            get { return (int)containedFields["JointID"].Value; }
            set { containedFields["JointID"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the joint location.
        /// </summary>
        /// <value>The joint location.</value>
        public float JointLocationX
        {
            get { return (float)containedFields["JointLocationX"].Value; }
            set { containedFields["JointLocationX"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the joint location.
        /// </summary>
        /// <value>The joint location.</value>
        public float JointLocationY
        {
            get { return (float)containedFields["JointLocationY"].Value; }
            set { containedFields["JointLocationY"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the member list.
        /// </summary>
        /// <value>The member list.</value>
        public string MembersInChord
        {
            get { return (string)containedFields["MembersInChord"].Value; }
            set { containedFields["MembersInChord"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the message list.
        /// </summary>
        /// <value>The message list.</value>
        public string MessageList
        {
            get { return (string)containedFields["MessageList"].Value; }
            set { containedFields["MessageList"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the building class.
        /// </summary>
        /// <value>The building class.</value>
        public string BuildingClass
        {
            get { return (string)containedFields["BuildingClass"].Value; }
            set { containedFields["BuildingClass"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the importance level.
        /// </summary>
        /// <value>The importance level.</value>
        public string ImportanceLevel
        {
            get { return (string)containedFields["ImportanceLevel"].Value; }
            set { containedFields["ImportanceLevel"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the k 6.
        /// </summary>
        /// <value>The k 6.</value>
        public bool k6
        {
            get { return (bool)containedFields["k6"].Value; }
            set { containedFields["k6"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the component design type.
        /// </summary>
        /// <value>The component design type.</value>
        public string ComponentDesignType
        {
            get { return (string)containedFields["ComponentDesignType"].Value; }
            set { containedFields["ComponentDesignType"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the stud spacing.
        /// </summary>
        /// <value>The stud spacing.</value>
        public float StudSpacing
        {
            get { return (float)containedFields["StudSpacing"].Value; }
            set { containedFields["StudSpacing"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the member span.
        /// </summary>
        /// <value>The member span.</value>
        public float MemberSpan
        {
            get { return (float)containedFields["MemberSpan"].Value; }
            set { containedFields["MemberSpan"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the grid factor
        /// </summary>
        /// <value>The Grid Factor</value>
        public string GridFactor
        {
            get { return (string)containedFields["GridFactor"].Value; }
            set { containedFields["GridFactor"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the live load category
        /// </summary>
        /// <value>The Live load category</value>
        public string LiveLoadCategory
        {
            get { return (string)containedFields["LiveLoadCategory"].Value; }
            set { containedFields["LiveLoadCategory"].Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the value of the live load concentrated
        /// </summary>
        /// <value>The Live load concentrated</value>
        public float LiveLoadConcentrated
        {
            get { return (float)containedFields["LiveLoadConcentrated"].Value; }
            set { containedFields["LiveLoadConcentrated"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the live load distributed
        /// </summary>
        /// <value>The Live load distributed</value>
        public float LiveLoadDistributed
        {
            get { return (float)containedFields["LiveLoadDistributed"].Value; }
            set { containedFields["LiveLoadDistributed"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the load set.
        /// </summary>
        /// <value>The load set.</value>
        public string LoadSet
        {
            get { return (string)containedFields["LoadSet"].Value; }
            set { containedFields["LoadSet"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the load label.
        /// </summary>
        /// <value>The load label.</value>
        public string LoadLabel
        {
            get { return (string)containedFields["LoadLabel"].Value; }
            set { containedFields["LoadLabel"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the load location start.
        /// </summary>
        /// <value>The load location start.</value>
        public float LoadLocationStart
        {
            get { return (float)containedFields["LoadLocationStart"].Value; }
            set { containedFields["LoadLocationStart"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the load magnitude start.
        /// </summary>
        /// <value>The load magnitude start.</value>
        public float LoadMagnitudeStart
        {
            get { return (float)containedFields["LoadMagnitudeStart"].Value; }
            set { containedFields["LoadMagnitudeStart"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the load is distributed.
        /// </summary>
        /// <value>The load is distributed.</value>
        public bool LoadIsDistributed
        {
            get { return (bool)containedFields["LoadIsDistributed"].Value; }
            set { containedFields["LoadIsDistributed"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the load location end.
        /// </summary>
        /// <value>The load location end.</value>
        public float LoadLocationEnd
        {
            get { return (float)containedFields["LoadLocationEnd"].Value; }
            set { containedFields["LoadLocationEnd"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the load magnitude end.
        /// </summary>
        /// <value>The load magnitude end.</value>
        public float LoadMagnitudeEnd
        {
            get { return (float)containedFields["LoadMagnitudeEnd"].Value; }
            set { containedFields["LoadMagnitudeEnd"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the load direction.
        /// </summary>
        /// <value>The load direction.</value>
        public string LoadDirection
        {
            get { return (string)containedFields["LoadDirection"].Value; }
            set { containedFields["LoadDirection"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the load case number.
        /// </summary>
        /// <value>The load case number.</value>
        public int LoadCaseNumber
        {
            get { return (int)containedFields["LoadCaseNumber"].Value; }
            set { containedFields["LoadCaseNumber"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the load case name.
        /// </summary>
        /// <value>The load case name.</value>
        public string LoadCaseName
        {
            get { return (string)containedFields["LoadCaseName"].Value; }
            set { containedFields["LoadCaseName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the Wood DOL factor.
        /// </summary>
        /// <value>The Wood DOL.</value>
        public float DOLWoodDry
        {
            get { return (float)containedFields["DOLWoodDry"].Value; }
            set { containedFields["DOLWoodDry"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the roof material name.
        /// </summary>
        /// <value>The roof material name.</value>
        public string RoofMaterialName
        {
            get { return (string)containedFields["RoofMaterialName"].Value; }
            set { containedFields["RoofMaterialName"].Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the value of the roof material deadload.
        /// </summary>
        /// <value>The roof material deadload.</value>
        public float RoofMaterialDeadLoad
        {
            get { return (float)containedFields["RoofMaterialDeadLoad"].Value; }
            set { containedFields["RoofMaterialDeadLoad"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the roof restrait spacing.
        /// </summary>
        /// <value>The roof restrait spacing.</value>
        public float RoofRestraintSpacing
        {
            get { return (float)containedFields["RoofRestraintSpacing"].Value; }
            set { containedFields["RoofRestraintSpacing"].Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the value of the roof fixing method.
        /// </summary>
        /// <value>The roof fixing method.</value>
        public string RoofFixingMethod
        {
            get { return (string)containedFields["RoofFixingMethod"].Value; }
            set { containedFields["RoofFixingMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the roof restraint method.
        /// </summary>
        /// <value>The roof restraint method.</value>
        public int RoofRestraintMethod
        {
            get { return (int)containedFields["RoofRestraintMethod"].Value; }
            set { containedFields["RoofRestraintMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the roof spacing method.
        /// </summary>
        /// <value>The roof spacing method.</value>
        public string RoofSpacingMethod
        {
            get { return (string)containedFields["RoofSpacingMethod"].Value; }
            set { containedFields["RoofSpacingMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the ceiling material name.
        /// </summary>
        /// <value>The ceiling material name.</value>
        public string CeilingMaterialName
        {
            get { return (string)containedFields["CeilingMaterialName"].Value; }
            set { containedFields["CeilingMaterialName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the ceiling material deadload.
        /// </summary>
        /// <value>The ceiling material deadload.</value>
        public float CeilingMaterialDeadLoad
        {
            get { return (float)containedFields["CeilingMaterialDeadLoad"].Value; }
            set { containedFields["CeilingMaterialDeadLoad"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the Ceiling restrait spacing.
        /// </summary>
        /// <value>The Ceiling restrait spacing.</value>
        public float CeilingRestraintSpacing
        {
            get { return (float)containedFields["CeilingRestraintSpacing"].Value; }
            set { containedFields["CeilingRestraintSpacing"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the ceiling fixing method.
        /// </summary>
        /// <value>The ceiling fixing method.</value>
        public string CeilingFixingMethod
        {
            get { return (string)containedFields["CeilingFixingMethod"].Value; }
            set { containedFields["CeilingFixingMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the Ceiling Spacing method.
        /// </summary>
        /// <value>The Ceiling spacing method.</value>
        public string CeilingSpacingMethod
        {
            get { return (string)containedFields["CeilingSpacingMethod"].Value; }
            set { containedFields["CeilingSpacingMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the Ceiling restraiint method.
        /// </summary>
        /// <value>The Ceiling restraint method.</value>
        public int CeilingRestraintMethod
        {
            get { return (int)containedFields["CeilingRestraintMethod"].Value; }
            set { containedFields["CeilingRestraintMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the floor material name.
        /// </summary>
        /// <value>The floor material name.</value>
        public string FloorMaterialName
        {
            get { return (string)containedFields["FloorMaterialName"].Value; }
            set { containedFields["FloorMaterialName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the floor material deadload.
        /// </summary>
        /// <value>The floor material deadload.</value>
        public float FloorMaterialDeadLoad
        {
            get { return (float)containedFields["FloorMaterialDeadLoad"].Value; }
            set { containedFields["FloorMaterialDeadLoad"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the floor restrait spacing.
        /// </summary>
        /// <value>The floor restrait spacing.</value>
        public float FloorRestraintSpacing
        {
            get { return (float)containedFields["FloorRestraintSpacing"].Value; }
            set { containedFields["FloorRestraintSpacing"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the floor fixing method.
        /// </summary>
        /// <value>The floor fixing method.</value>
        public string FloorFixingMethod
        {
            get { return (string)containedFields["FloorFixingMethod"].Value; }
            set { containedFields["FloorFixingMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the floor restraint method.
        /// </summary>
        /// <value>The floor restraint method.</value>
        public int FloorRestraintMethod
        {
            get { return (int)containedFields["FloorRestraintMethod"].Value; }
            set { containedFields["FloorRestraintMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the floor spacing method.
        /// </summary>
        /// <value>The floor spacing method.</value>
        public string FloorSpacingMethod
        {
            get { return (string)containedFields["FloorSpacingMethod"].Value; }
            set { containedFields["FloorSpacingMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the wall material name.
        /// </summary>
        /// <value>The wall material name.</value>
        public string WallMaterialName
        {
            get { return (string)containedFields["WallMaterialName"].Value; }
            set { containedFields["WallMaterialName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the wall material deadload.
        /// </summary>
        /// <value>The wall material deadload.</value>
        public float WallMaterialDeadLoad
        {
            get { return (float)containedFields["WallMaterialDeadLoad"].Value; }
            set { containedFields["WallMaterialDeadLoad"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the wall restrait spacing.
        /// </summary>
        /// <value>The wall restrait spacing.</value>
        public float WallRestraintSpacing
        {
            get { return (float)containedFields["WallRestraintSpacing"].Value; }
            set { containedFields["WallRestraintSpacing"].Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the value of the wall fixing method.
        /// </summary>
        /// <value>The wall fixing method.</value>
        public string WallFixingMethod
        {
            get { return (string)containedFields["WallFixingMethod"].Value; }
            set { containedFields["WallFixingMethod"].Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the value of the wall spacing method.
        /// </summary>
        /// <value>The wall spacing method.</value>
        public string WallSpacingMethod
        {
            get { return (string)containedFields["WallSpacingMethod"].Value; }
            set { containedFields["WallSpacingMethod"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the panel load case number.
        /// </summary>
        /// <value>The panel load case number.</value>
        public int PanelLoadCaseNumber
        {
            get { return (int)containedFields["PanelLoadCaseNumber"].Value; }
            set { containedFields["PanelLoadCaseNumber"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the axial force.
        /// </summary>
        /// <value>The axial force.</value>
        public float AxialForce
        {
            get { return (float)containedFields["AxialForce"].Value; }
            set { containedFields["AxialForce"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the k12 XX.
        /// </summary>
        /// <value>The k12 XX.</value>
        public float k12XX
        {
            get { return (float)containedFields["k12XX"].Value; }
            set { containedFields["k12XX"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the k12 YY.
        /// </summary>
        /// <value>The k12 YY.</value>
        public float k12YY
        {
            get { return (float)containedFields["k12YY"].Value; }
            set { containedFields["k12YY"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the moment.
        /// </summary>
        /// <value>The moment.</value>
        public float Moment
        {
            get { return (float)containedFields["Moment"].Value; }
            set { containedFields["Moment"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the k12 bend.
        /// </summary>
        /// <value>The k12 bend.</value>
        public float k12Bend
        {
            get { return (float)containedFields["k12Bend"].Value; }
            set { containedFields["k12Bend"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the CSI.
        /// </summary>
        /// <value>The CSI.</value>
        public float CSI
        {
            get { return (float)containedFields["CSI"].Value; }
            set { containedFields["CSI"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the panel deflection.
        /// </summary>
        /// <value>The panel deflection.</value>
        public float PanelDeflection
        {
            get { return (float)containedFields["PanelDeflection"].Value; }
            set { containedFields["PanelDeflection"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the from joint deflection.
        /// </summary>
        /// <value>The from joint deflection.</value>
        public float JointDeflectionStart
        {
            get { return (float)containedFields["JointDeflectionStart"].Value; }
            set { containedFields["JointDeflectionStart"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the to joint deflection.
        /// </summary>
        /// <value>The to joint deflection.</value>
        public float JointDeflectionEnd
        {
            get { return (float)containedFields["JointDeflectionEnd"].Value; }
            set { containedFields["JointDeflectionEnd"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the panel number.
        /// </summary>
        /// <value>The panel number.</value>
        public int PanelNumber
        {
            get { return (int)containedFields["PanelNumber"].Value; }
            set { containedFields["PanelNumber"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the from joint.
        /// </summary>
        /// <value>The from joint.</value>
        public int FromJoint
        {
            get { return (int)containedFields["FromJoint"].Value; }
            set { containedFields["FromJoint"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the to joint.
        /// </summary>
        /// <value>The to joint.</value>
        public int ToJoint
        {
            get { return (int)containedFields["ToJoint"].Value; }
            set { containedFields["ToJoint"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the panel length.
        /// </summary>
        /// <value>The panel length.</value>
        public float PanelLength
        {
            get { return (float)containedFields["PanelLength"].Value; }
            set { containedFields["PanelLength"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the reaction joint id.
        /// </summary>
        /// <value>The reaction joint id.</value>
        public int ReactionJointID
        {
            get { return (int)containedFields["ReactionJointID"].Value; }
            set { containedFields["ReactionJointID"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the reaction load case number.
        /// </summary>
        /// <value>The reaction load case number.</value>
        public int ReactionLoadCaseNumber
        {
            get { return (int)containedFields["ReactionLoadCaseNumber"].Value; }
            set { containedFields["ReactionLoadCaseNumber"].Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the value of the reaction load case name.
        /// </summary>
        /// <value>The reaction load case name.</value>
        public string ReactionLoadCaseName
        {
            get { return (string)containedFields["ReactionLoadCaseName"].Value; }
            set { containedFields["ReactionLoadCaseName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the vertical reaction.
        /// </summary>
        /// <value>The vertical reaction.</value>
        public float VerticalReaction
        {
            get { return (float)containedFields["VerticalReaction"].Value; }
            set { containedFields["VerticalReaction"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the horizontal reaction.
        /// </summary>
        /// <value>The horizontal reaction.</value>
        public float HorizontalReaction
        {
            get { return (float)containedFields["HorizontalReaction"].Value; }
            set { containedFields["HorizontalReaction"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber label.
        /// </summary>
        /// <value>The timber label.</value>
        public string TimberLabel
        {
            get { return (string)containedFields["TimberLabel"].Value; }
            set { containedFields["TimberLabel"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber quantity.
        /// </summary>
        /// <value>The timber quantity.</value>
        public int TimberQuantity
        {
            get { return (int)containedFields["TimberQuantity"].Value; }
            set { containedFields["TimberQuantity"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber length.
        /// </summary>
        /// <value>The timber length.</value>
        public float TimberLength
        {
            get { return (float)containedFields["TimberLength"].Value; }
            set { containedFields["TimberLength"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber self weight.
        /// </summary>
        /// <value>The timber self weight.</value>
        public float TimberSelfWeight
        {
            get { return (float)containedFields["TimberSelfWeight"].Value; }
            set { containedFields["TimberSelfWeight"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber species.
        /// </summary>
        /// <value>The timber species.</value>
        public string TimberSpecies
        {
            get { return (string)containedFields["TimberSpecies"].Value; }
            set { containedFields["TimberSpecies"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber size.
        /// </summary>
        /// <value>The timber size.</value>
        public string TimberSize
        {
            get { return (string)containedFields["TimberSize"].Value; }
            set { containedFields["TimberSize"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber treatment.
        /// </summary>
        /// <value>The timber treatment.</value>
        public string TimberTreatment
        {
            get { return (string)containedFields["TimberTreatment"].Value; }
            set { containedFields["TimberTreatment"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber grade.
        /// </summary>
        /// <value>The timber grade.</value>
        public string TimberGrade
        {
            get { return (string)containedFields["TimberGrade"].Value; }
            set { containedFields["TimberGrade"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber strength Group.
        /// </summary>
        /// <value>The timber strength Group.</value>
        public string TimberStrengthGroup
        {
            get { return (string)containedFields["TimberStrengthGroup"].Value; }
            set { containedFields["TimberStrengthGroup"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber condition.
        /// </summary>
        /// <value>The timber condition.</value>
        public string TimberCondition
        {
            get { return (string)containedFields["TimberCondition"].Value; }
            set { containedFields["TimberCondition"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber inventory.
        /// </summary>
        /// <value>The timber inventory.</value>
        public string TimberInventory
        {
            get { return (string)containedFields["TimberInventory"].Value; }
            set { containedFields["TimberInventory"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber undersize depth.
        /// </summary>
        /// <value>The timber undersize depth.</value>
        public float TimberUndersizeDepth
        {
            get { return (float)containedFields["TimberUndersizeDepth"].Value; }
            set { containedFields["TimberUndersizeDepth"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber undersize width.
        /// </summary>
        /// <value>The timber undersize width.</value>
        public float TimberUndersizeWidth
        {
            get { return (float)containedFields["TimberUndersizeWidth"].Value; }
            set { containedFields["TimberUndersizeWidth"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the timber spacing.
        /// </summary>
        /// <value>The timber spacing.</value>
        public float MemberSpacing
        {
            get { return (float)containedFields["MemberSpacing"].Value; }
            set { containedFields["MemberSpacing"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the panel id.
        /// </summary>
        /// <value>The panel id.</value>
        public string PanelID
        {
            get { return (string)containedFields["PanelID"].Value; }
            set { containedFields["PanelID"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the design tag.
        /// </summary>
        /// <value>The design tag.</value>
        public string DesignTag
        {
            get { return (string)containedFields["DesignTag"].Value; }
            set { containedFields["DesignTag"].Value = value; }
        }
    
        /// <summary>
        /// Gets or sets the value of MemberDepth
        /// </summary>
        /// <value>The MembertDepth.</value>
        public float MemberDepth
        {
            get { return (float)containedFields["MemberDepth"].Value; }
            set { containedFields["MemberDepth"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of SoftwareVersion
        /// </summary>
        /// <value>The SoftwareVersion.</value>
        public string SoftwareVersion
        {
            get { return (string)containedFields["SoftwareVersion"].Value; }
            set { containedFields["SoftwareVersion"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the building code.
        /// </summary>
        /// <value>The building code.</value>
        public string BuildingCode
        {
            get { return (string)containedFields["BuildingCode"].Value; }
            set { containedFields["BuildingCode"].Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the value of the floor live load category.
        /// </summary>
        /// <value>The floor live load category.</value>
        public string FloorLiveLoadCategoryName
        {
            get { return (string)containedFields["FloorLiveLoadCategoryName"].Value; }
            set { containedFields["FloorLiveLoadCategoryName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the floor live load concentrated.
        /// </summary>
        /// <value>The floor live load concentrated.</value>
        public float FloorLiveLoadConcentrated
        {
            get { return (float)containedFields["FloorLiveLoadConcentrated"].Value; }
            set { containedFields["FloorLiveLoadConcentrated"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the floor live load distributed.
        /// </summary>
        /// <value>The floor live load distributed.</value>
        public float FloorLiveLoadDistributed
        {
            get { return (float)containedFields["FloorLiveLoadDistributed"].Value; }
            set { containedFields["FloorLiveLoadDistributed"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the image data of the design view.
        /// </summary>
        /// <value>The image data.</value>
        public object ImageData
        {
            get { return containedFields["ImageData"].Value; }
            set { containedFields["ImageData"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the wind load case name that includes wind pressure coefficient values.
        /// </summary>
        /// <value></value>
        public string WindLoadcaseName
        {
            get { return (string)containedFields["WindLoadcaseName"].Value; }
            set { containedFields["WindLoadcaseName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the wind pressure coefficient for the wind loadcase specified in the "WindLoadcaseName" field.
        /// </summary>
        /// <value></value>
        public string WindPressureCoefficientsInternal
        {
            get { return (string)containedFields["WindPressureCoefficientsInternal"].Value; }
            set { containedFields["WindPressureCoefficientsInternal"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the wind pressure coefficient for the wind loadcase specified in the "WindLoadcaseName" field.
        /// </summary>
        /// <value></value>
        public string WindPressureCoefficientsExternal
        {
            get { return (string)containedFields["WindPressureCoefficientsExternal"].Value; }
            set { containedFields["WindPressureCoefficientsExternal"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the design status.
        /// </summary>
        /// <value></value>
        public string DesignStatus
        {
            get { return (string)containedFields["DesignStatus"].Value; }   
            set { containedFields["DesignStatus"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the stud / lintel.
        /// </summary>
        /// <value></value>
        public string MemberType
        {
            get { return (string)containedFields["MemberType"].Value; }
            set { containedFields["MemberType"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the LintelLabel.
        /// </summary>
        /// <value></value>
        public string LintelLabel
        {
            get { return (string)containedFields["LintelLabel"].Value; }
            set { containedFields["LintelLabel"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the LintelPly.
        /// </summary>
        /// <value></value>
        public float LintelPly
        {
            get { return (float)containedFields["LintelPly"].Value; }
            set { containedFields["LintelPly"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the design windspeed.
        /// </summary>
        /// <value></value>
        public float DesignWindSpeed
        {
            get { return (float)containedFields["DesignWindSpeed"].Value; }
            set { containedFields["DesignWindSpeed"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the Wind Classification.
        /// </summary>
        /// <value></value>
        public string WindClassification
        {
            get { return (string)containedFields["WindClassification"].Value; }
            set { containedFields["WindClassification"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the MemberMaterial.
        /// </summary>
        /// <value></value>
        public string MemberMaterial
        {
            get { return (string)containedFields["MemberMaterial"].Value; }
            set { containedFields["MemberMaterial"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the  JobLevelName.
        /// </summary>
        /// <value></value>
        public string JobLevelName
        {
            get { return (string)containedFields["JobLevelName"].Value; }
            set { containedFields["JobLevelName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the StudHeight.
        /// </summary>
        /// <value></value>
        public string StudHeight
        {
            get { return (string)containedFields["StudHeight"].Value; }
            set { containedFields["StudHeight"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the PanelModelEntityId.
        /// </summary>
        /// <value></value>
        public string PanelModelEntityId
        {
            get { return (string)containedFields["PanelModelEntityId"].Value; }
            set { containedFields["PanelModelEntityId"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the PartType.
        /// </summary>
        /// <value></value>
        public string PartTypeName
        {
            get { return (string)containedFields["PartTypeName"].Value; }
            set { containedFields["PartTypeName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the StrengthRatio.
        /// </summary>
        /// <value></value>
        public float StrengthRatio
        {
            get { return (float)containedFields["StrengthRatio"].Value; }
            set { containedFields["StrengthRatio"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the ServiceabilityRatio.
        /// </summary>
        /// <value></value>
        public float ServiceabilityRatio
        {
            get { return (float)containedFields["ServiceabilityRatio"].Value; }
            set { containedFields["ServiceabilityRatio"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the CriticalLC.
        /// </summary>
        /// <value></value>
        public string CriticalLC
        {
            // CriticalLC is stored as text, while the other load case numbers in this row are
            // ints.
            get { return (string)containedFields["CriticalLC"].Value; }
            set { containedFields["CriticalLC"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the DLDeflection.
        /// </summary>
        /// <value></value>
        public float DLDeflection
        {
            get { return (float)containedFields["DLDeflection"].Value; }
            set { containedFields["DLDeflection"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the CalcID.
        /// </summary>
        /// <value></value>
        public string CalcID
        {
            get { return (string)containedFields["CalcID"].Value; }
            set { containedFields["CalcID"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the TimberSubComponentLabel.
        /// </summary>
        /// <value></value>
        public string TimberSubComponentLabel
        {
            get { return (string)containedFields["TimberSubComponentLabel"].Value; }
            set { containedFields["TimberSubComponentLabel"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the TimberSpeciesLong.
        /// </summary>
        /// <value></value>
        public string TimberSpeciesLong
        {
            get { return (string)containedFields["TimberSpeciesLong"].Value; }
            set { containedFields["TimberSpeciesLong"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the MaxLay.
        /// </summary>
        /// <value></value>
        public string MaxLay
        {
            get { return (string)containedFields["MaxLay"].Value; }
            set { containedFields["MaxLay"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the UserLoadNote.
        /// </summary>
        /// <value></value>
        public string UserLoadNote
        {
            get { return (string)containedFields["UserLoadNote"].Value; }
            set { containedFields["UserLoadNote"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the UserLoadName.
        /// </summary>
        /// <value></value>
        public string UserLoadName
        {
            get { return (string)containedFields["UserLoadName"].Value; }
            set { containedFields["UserLoadName"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the UpliftSupportingMemberLabels.
        /// </summary>
        /// <value></value>
        public string UpliftSupportingMemberLabels
        {
            get { return (string)containedFields["UpliftSupportingMemberLabels"].Value; }
            set { containedFields["UpliftSupportingMemberLabels"].Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the value of the UpliftLocationX.
        /// </summary>
        /// <value></value>
        public float UpliftLocationX
        {
            get { return (float)containedFields["UpliftLocationX"].Value; }
            set { containedFields["UpliftLocationX"].Value = value; }
        }
        
        /// <summary>
        /// Gets or sets the value of the UpliftLocationY.
        /// </summary>
        /// <value></value>
        public float UpliftLocationY
        {
            get { return (float)containedFields["UpliftLocationY"].Value; }
            set { containedFields["UpliftLocationY"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the UpliftVerticalReaction.
        /// </summary>
        /// <value></value>
        public float UpliftVerticalReaction
        {
            get { return (float)containedFields["UpliftVerticalReaction"].Value; }
            set { containedFields["UpliftVerticalReaction"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the UpliftLoadCaseNumber.
        /// </summary>
        /// <value></value>
        public int UpliftLoadCaseNumber
        {
            get { return (int)containedFields["UpliftLoadCaseNumber"].Value; }
            set { containedFields["UpliftLoadCaseNumber"].Value = value; }
        }

        /// <summary>
        /// Gets or sets the value of the UpliftLoadCaseName.
        /// </summary>
        /// <value></value>
        public string UpliftLoadCaseName
        {
            get { return (string)containedFields["UpliftLoadCaseName"].Value; }
            set { containedFields["UpliftLoadCaseName"].Value = value; }
        }

        /// <summary>
        /// Empty constructor - required by the DataSets.
        /// </summary>
        public APWallDesignEngineMasterRow()
        {
            // Each default is boxed with the same type as its field, such as (int)0 for int and 0f
            // for float. This lets the getters' exact unboxing casts succeed on a row that was
            // never filled.
            containedFields.Add("JointID", new DataSetInternalField("JointID", ReportStrings.ID.Field_JointID_Title, 
                                                                        ReportStrings.ID.Field_JointID_Description, typeof(int), (int)0));
            containedFields.Add("JointLocationX", new DataSetInternalField("JointLocationX", ReportStrings.ID.Field_JointLocationX_Title, 
                                                                        ReportStrings.ID.Field_JointLocationX_Description, typeof(float), 0f));
            containedFields.Add("JointLocationY", new DataSetInternalField("JointLocationY", ReportStrings.ID.Field_JointLocationY_Title, 
                                                                        ReportStrings.ID.Field_JointLocationY_Description, typeof(float), 0f));
            containedFields.Add("MembersInChord", new DataSetInternalField("MembersInChord", ReportStrings.ID.Field_MembersInChord_Title, 
                                                                        ReportStrings.ID.Field_MembersInChord_Description, typeof(string), string.Empty));
            containedFields.Add("MessageList", new DataSetInternalField("MessageList", ReportStrings.ID.Field_MessageList_Title, 
                                                                        ReportStrings.ID.Field_MessageList_Description, typeof(string), string.Empty));
            containedFields.Add("BuildingClass", new DataSetInternalField("BuildingClass", ReportStrings.ID.Field_BuildingClass_Title, 
                                                                        ReportStrings.ID.Field_BuildingClass_Description, typeof(string), string.Empty));
            containedFields.Add("ImportanceLevel", new DataSetInternalField("ImportanceLevel", ReportStrings.ID.Field_ImportanceLevel_Title, 
                                                                        ReportStrings.ID.Field_ImportanceLevel_Description, typeof(string), string.Empty));
            // k6 is the only flag in the row besides LoadIsDistributed, and both default to false.
            containedFields.Add("k6", new DataSetInternalField("k6", ReportStrings.ID.Field_k6_Title, 
                                                                        ReportStrings.ID.Field_k6_Description, typeof(bool), false));
            containedFields.Add("ComponentDesignType", new DataSetInternalField("ComponentDesignType", ReportStrings.ID.Field_ComponentDesignType_Title, 
                                                                        ReportStrings.ID.Field_ComponentDesignType_Description, typeof(string), string.Empty));
            containedFields.Add("StudSpacing", new DataSetInternalField("StudSpacing", ReportStrings.ID.Field_StudSpacing_Title, 
                                                                        ReportStrings.ID.Field_StudSpacing_Description, typeof(float), 0f));
            containedFields.Add("MemberSpan", new DataSetInternalField("MemberSpan", ReportStrings.ID.Field_MemberSpan_Title, 
                                                                        ReportStrings.ID.Field_MemberSpan_Description, typeof(float), 0f));
            containedFields.Add("GridFactor", new DataSetInternalField("GridFactor", ReportStrings.ID.Field_GridFactor_Title,
                                                                        ReportStrings.ID.Field_GridFactor_Description, typeof(string), string.Empty));
            containedFields.Add("LiveLoadCategory", new DataSetInternalField("LiveLoadCategory", ReportStrings.ID.Field_LiveLoadCategory_Title, 
                                                                        ReportStrings.ID.Field_LiveLoadCategory_Description, typeof(string), string.Empty));
            containedFields.Add("LiveLoadConcentrated", new DataSetInternalField("LiveLoadConcentrated", ReportStrings.ID.Field_LiveLoadConcentrated_Title,
                                                                        ReportStrings.ID.Field_LiveLoadConcentrated_Description, typeof(float), 0f));
            containedFields.Add("LiveLoadDistributed", new DataSetInternalField("LiveLoadDistributed", ReportStrings.ID.Field_LiveLoadDistributed_Title, 
                                                                        ReportStrings.ID.Field_LiveLoadDistributed_Description, typeof(float), 0f));
            containedFields.Add("LoadSet", new DataSetInternalField("LoadSet", ReportStrings.ID.Field_LoadSet_Title, 
                                                                        ReportStrings.ID.Field_LoadSet_Description, typeof(string), string.Empty));
            containedFields.Add("LoadLabel", new DataSetInternalField("LoadLabel", ReportStrings.ID.Field_LoadLabel_Title, 
                                                                        ReportStrings.ID.Field_LoadLabel_Description, typeof(string), string.Empty));
            containedFields.Add("LoadLocationStart", new DataSetInternalField("LoadLocationStart", ReportStrings.ID.Field_LoadLocationStart_Title, 
                                                                        ReportStrings.ID.Field_LoadLocationStart_Description, typeof(float), 0f));
            containedFields.Add("LoadMagnitudeStart", new DataSetInternalField("LoadMagnitudeStart", ReportStrings.ID.Field_LoadMagnitudeStart_Title,
                                                                        ReportStrings.ID.Field_LoadMagnitudeStart_Description, typeof(float), 0f));
            containedFields.Add("LoadIsDistributed", new DataSetInternalField("LoadIsDistributed", ReportStrings.ID.Field_LoadIsDistributed_Title, 
                                                                        ReportStrings.ID.Field_LoadIsDistributed_Description, typeof(bool), false));
            containedFields.Add("LoadLocationEnd", new DataSetInternalField("LoadLocationEnd", ReportStrings.ID.Field_LoadLocationEnd_Title, 
                                                                        ReportStrings.ID.Field_LoadLocationEnd_Description, typeof(float), 0f));
            containedFields.Add("LoadMagnitudeEnd", new DataSetInternalField("LoadMagnitudeEnd", ReportStrings.ID.Field_LoadMagnitudeEnd_Title, 
                                                                        ReportStrings.ID.Field_LoadMagnitudeEnd_Description, typeof(float), 0f));
            containedFields.Add("LoadDirection", new DataSetInternalField("LoadDirection", ReportStrings.ID.Field_LoadDirection_Title, 
                                                                        ReportStrings.ID.Field_LoadDirection_Description, typeof(string), string.Empty));
            containedFields.Add("LoadCaseNumber", new DataSetInternalField("LoadCaseNumber", ReportStrings.ID.Field_LoadCaseNumber_Title, 
                                                                        ReportStrings.ID.Field_LoadCaseNumber_Description, typeof(int), (int)0));
            containedFields.Add("LoadCaseName", new DataSetInternalField("LoadCaseName", ReportStrings.ID.Field_LoadCaseName_Title, 
                                                                        ReportStrings.ID.Field_LoadCaseName_Description, typeof(string), string.Empty));
            containedFields.Add("DOLWoodDry", new DataSetInternalField("DOLWoodDry", ReportStrings.ID.Field_DOLWoodDry_Title, 
                                                                        ReportStrings.ID.Field_DOLWoodDry_Description, typeof(float), 0f));
            containedFields.Add("RoofMaterialName", new DataSetInternalField("RoofMaterialName", ReportStrings.ID.Field_RoofMaterialName_Title, 
                                                                        ReportStrings.ID.Field_RoofMaterialName_Description, typeof(string), string.Empty));
            containedFields.Add("RoofMaterialDeadLoad", new DataSetInternalField("RoofMaterialDeadLoad", ReportStrings.ID.Field_RoofMaterialDeadLoad_Title, 
                                                                        ReportStrings.ID.Field_RoofMaterialDeadLoad_Description, typeof(float), 0f));
            containedFields.Add("RoofRestraintSpacing", new DataSetInternalField("RoofRestraintSpacing", ReportStrings.ID.Field_RoofRestraintSpacing_Title, 
                                                                        ReportStrings.ID.Field_RoofRestraintSpacing_Description, typeof(float), 0f));
            containedFields.Add("RoofFixingMethod", new DataSetInternalField("RoofFixingMethod", ReportStrings.ID.Field_RoofFixingMethod_Title, 
                                                                        ReportStrings.ID.Field_RoofFixingMethod_Description, typeof(string), string.Empty));
            containedFields.Add("RoofRestraintMethod", new DataSetInternalField("RoofRestraintMethod", ReportStrings.ID.Field_RoofRestraintMethod_Title, 
                                                                        ReportStrings.ID.Field_RoofRestraintMethod_Description, typeof(int), (int)0));
            containedFields.Add("RoofSpacingMethod", new DataSetInternalField("RoofSpacingMethod", ReportStrings.ID.Field_RoofSpacingMethod_Title, 
                                                                        ReportStrings.ID.Field_RoofSpacingMethod_Description, typeof(string), string.Empty));
            containedFields.Add("CeilingMaterialName", new DataSetInternalField("CeilingMaterialName", ReportStrings.ID.Field_CeilingMaterialName_Title, 
                                                                        ReportStrings.ID.Field_CeilingMaterialName_Description, typeof(string), string.Empty));
            containedFields.Add("CeilingMaterialDeadLoad", new DataSetInternalField("CeilingMaterialDeadLoad", ReportStrings.ID.Field_CeilingMaterialDeadLoad_Title, 
                                                                        ReportStrings.ID.Field_CeilingMaterialDeadLoad_Description, typeof(float), 0f));
            containedFields.Add("CeilingRestraintSpacing", new DataSetInternalField("CeilingRestraintSpacing", ReportStrings.ID.Field_CeilingRestraintSpacing_Title, 
                                                                        ReportStrings.ID.Field_CeilingRestraintSpacing_Description, typeof(float), 0f));
            containedFields.Add("CeilingFixingMethod", new DataSetInternalField("CeilingFixingMethod", ReportStrings.ID.Field_CeilingFixingMethod_Title, 
                                                                        ReportStrings.ID.Field_CeilingFixingMethod_Description, typeof(string), string.Empty));
            containedFields.Add("CeilingSpacingMethod", new DataSetInternalField("CeilingSpacingMethod", ReportStrings.ID.Field_CeilingSpacingMethod_Title, 
                                                                        ReportStrings.ID.Field_CeilingSpacingMethod_Description, typeof(string), string.Empty));
            containedFields.Add("CeilingRestraintMethod", new DataSetInternalField("CeilingRestraintMethod", ReportStrings.ID.Field_CeilingRestraintMethod_Title, 
                                                                        ReportStrings.ID.Field_CeilingRestraintMethod_Description, typeof(int), (int)0));
            containedFields.Add("FloorMaterialName", new DataSetInternalField("FloorMaterialName", ReportStrings.ID.Field_FloorMaterialName_Title, 
                                                                        ReportStrings.ID.Field_FloorMaterialName_Description, typeof(string), string.Empty));
            containedFields.Add("FloorMaterialDeadLoad", new DataSetInternalField("FloorMaterialDeadLoad", ReportStrings.ID.Field_FloorMaterialDeadLoad_Title, 
                                                                        ReportStrings.ID.Field_FloorMaterialDeadLoad_Description, typeof(float), 0f));
            containedFields.Add("FloorRestraintSpacing", new DataSetInternalField("FloorRestraintSpacing", ReportStrings.ID.Field_FloorRestraintSpacing_Title, 
                                                                        ReportStrings.ID.Field_FloorRestraintSpacing_Description, typeof(float), 0f));
            containedFields.Add("FloorFixingMethod", new DataSetInternalField("FloorFixingMethod", ReportStrings.ID.Field_FloorFixingMethod_Title, 
                                                                        ReportStrings.ID.Field_FloorFixingMethod_Description, typeof(string), string.Empty));
            containedFields.Add("FloorRestraintMethod", new DataSetInternalField("FloorRestraintMethod", ReportStrings.ID.Field_FloorRestraintMethod_Title, 
                                                                        ReportStrings.ID.Field_FloorRestraintMethod_Description, typeof(int), (int)0));
            containedFields.Add("FloorSpacingMethod", new DataSetInternalField("FloorSpacingMethod", ReportStrings.ID.Field_FloorSpacingMethod_Title, 
                                                                        ReportStrings.ID.Field_FloorSpacingMethod_Description, typeof(string), string.Empty));
            containedFields.Add("WallMaterialName", new DataSetInternalField("WallMaterialName", ReportStrings.ID.Field_WallMaterialName_Title, 
                                                                        ReportStrings.ID.Field_WallMaterialName_Description, typeof(string), string.Empty));
            containedFields.Add("WallMaterialDeadLoad", new DataSetInternalField("WallMaterialDeadLoad", ReportStrings.ID.Field_WallMaterialDeadLoad_Title, 
                                                                        ReportStrings.ID.Field_WallMaterialDeadLoad_Description, typeof(float), 0f));
            containedFields.Add("WallRestraintSpacing", new DataSetInternalField("WallRestraintSpacing", ReportStrings.ID.Field_WallRestraintSpacing_Title, 
                                                                        ReportStrings.ID.Field_WallRestraintSpacing_Description, typeof(float), 0f));
            containedFields.Add("WallFixingMethod", new DataSetInternalField("WallFixingMethod", ReportStrings.ID.Field_WallFixingMethod_Title, 
                                                                        ReportStrings.ID.Field_WallFixingMethod_Description, typeof(string), string.Empty));
            containedFields.Add("WallSpacingMethod", new DataSetInternalField("WallSpacingMethod", ReportStrings.ID.Field_WallSpacingMethod_Title, 
                                                                        ReportStrings.ID.Field_WallSpacingMethod_Description, typeof(string), string.Empty));
            containedFields.Add("PanelLoadCaseNumber", new DataSetInternalField("PanelLoadCaseNumber", ReportStrings.ID.Field_PanelLoadCaseNumber_Title, 
                                                                        ReportStrings.ID.Field_PanelLoadCaseNumber_Description, typeof(int), (int)0));
            containedFields.Add("AxialForce", new DataSetInternalField("AxialForce", ReportStrings.ID.Field_AxialForce_Title, 
                                                                        ReportStrings.ID.Field_AxialForce_Description, typeof(float), 0f));
            containedFields.Add("k12XX", new DataSetInternalField("k12XX", ReportStrings.ID.Field_k12XX_Title, 
                                                                        ReportStrings.ID.Field_k12XX_Description, typeof(float), 0f));
            containedFields.Add("k12YY", new DataSetInternalField("k12YY", ReportStrings.ID.Field_k12YY_Title, 
                                                                        ReportStrings.ID.Field_k12YY_Description, typeof(float), 0f));
            containedFields.Add("Moment", new DataSetInternalField("Moment", ReportStrings.ID.Field_Moment_Title, 
                                                                        ReportStrings.ID.Field_Moment_Description, typeof(float), 0f));
            containedFields.Add("k12Bend", new DataSetInternalField("k12Bend", ReportStrings.ID.Field_k12Bend_Title, 
                                                                        ReportStrings.ID.Field_k12Bend_Description, typeof(float), 0f));
            containedFields.Add("CSI", new DataSetInternalField("CSI", ReportStrings.ID.Field_CSI_Title, 
                                                                        ReportStrings.ID.Field_CSI_Description, typeof(float), 0f));
            containedFields.Add("PanelDeflection", new DataSetInternalField("PanelDeflection", ReportStrings.ID.Field_PanelDeflection_Title, 
                                                                        ReportStrings.ID.Field_PanelDeflection_Description, typeof(float), 0f));
            containedFields.Add("JointDeflectionStart", new DataSetInternalField("JointDeflectionStart", ReportStrings.ID.Field_JointDeflectionStart_Title,
                                                                        ReportStrings.ID.Field_JointDeflectionStart_Description, typeof(float), 0f));
            containedFields.Add("JointDeflectionEnd", new DataSetInternalField("JointDeflectionEnd", ReportStrings.ID.Field_JointDeflectionEnd_Title, 
                                                                        ReportStrings.ID.Field_JointDeflectionEnd_Description, typeof(float), 0f));
            containedFields.Add("PanelNumber", new DataSetInternalField("PanelNumber", ReportStrings.ID.Field_PanelNumber_Title, 
                                                                        ReportStrings.ID.Field_PanelNumber_Description, typeof(int), (int)0));
            containedFields.Add("FromJoint", new DataSetInternalField("FromJoint", ReportStrings.ID.Field_FromJoint_Title, 
                                                                        ReportStrings.ID.Field_FromJoint_Description, typeof(int), (int)0));
            containedFields.Add("ToJoint", new DataSetInternalField("ToJoint", ReportStrings.ID.Field_ToJoint_Title, 
                                                                        ReportStrings.ID.Field_ToJoint_Description, typeof(int), (int)0));
            containedFields.Add("PanelLength", new DataSetInternalField("PanelLength", ReportStrings.ID.Field_PanelLength_Title, 
                                                                        ReportStrings.ID.Field_PanelLength_Description, typeof(float), 0f));
            containedFields.Add("ReactionJointID", new DataSetInternalField("ReactionJointID", ReportStrings.ID.Field_ReactionJointID_Title, 
                                                                        ReportStrings.ID.Field_ReactionJointID_Description, typeof(int), (int)0));
            containedFields.Add("ReactionLoadCaseNumber", new DataSetInternalField("ReactionLoadCaseNumber", ReportStrings.ID.Field_ReactionLoadCaseNumber_Title, 
                                                                        ReportStrings.ID.Field_ReactionLoadCaseNumber_Description, typeof(int), (int)0));
            containedFields.Add("ReactionLoadCaseName", new DataSetInternalField("ReactionLoadCaseName", ReportStrings.ID.Field_ReactionLoadCaseName_Title, 
                                                                        ReportStrings.ID.Field_ReactionLoadCaseName_Description, typeof(string), string.Empty));
            containedFields.Add("VerticalReaction", new DataSetInternalField("VerticalReaction", ReportStrings.ID.Field_VerticalReaction_Title, 
                                                                        ReportStrings.ID.Field_VerticalReaction_Description, typeof(float), 0f));
            containedFields.Add("HorizontalReaction", new DataSetInternalField("HorizontalReaction", ReportStrings.ID.Field_HorizontalReaction_Title, 
                                                                        ReportStrings.ID.Field_HorizontalReaction_Description, typeof(float), 0f));
            containedFields.Add("TimberLabel", new DataSetInternalField("TimberLabel", ReportStrings.ID.Field_TimberLabel_Title, 
                                                                        ReportStrings.ID.Field_TimberLabel_Description, typeof(string), string.Empty));
            containedFields.Add("TimberQuantity", new DataSetInternalField("TimberQuantity", ReportStrings.ID.Field_TimberQuantity_Title, 
                                                                        ReportStrings.ID.Field_TimberQuantity_Description, typeof(int), (int)0));
            containedFields.Add("TimberLength", new DataSetInternalField("TimberLength", ReportStrings.ID.Field_TimberLength_Title, 
                                                                        ReportStrings.ID.Field_TimberLength_Description, typeof(float), 0f));
            containedFields.Add("TimberSelfWeight", new DataSetInternalField("TimberSelfWeight", ReportStrings.ID.Field_TimberSelfWeight_Title, 
                                                                        ReportStrings.ID.Field_TimberSelfWeight_Description, typeof(float), 0f));
            containedFields.Add("TimberSpecies", new DataSetInternalField("TimberSpecies", ReportStrings.ID.Field_TimberSpecies_Title, 
                                                                        ReportStrings.ID.Field_TimberSpecies_Description, typeof(string), string.Empty));
            containedFields.Add("TimberSize", new DataSetInternalField("TimberSize", ReportStrings.ID.Field_TimberSize_Title, 
                                                                        ReportStrings.ID.Field_TimberSize_Description, typeof(string), string.Empty));
            containedFields.Add("TimberTreatment", new DataSetInternalField("TimberTreatment", ReportStrings.ID.Field_TimberTreatment_Title, 
                                                                        ReportStrings.ID.Field_TimberTreatment_Description, typeof(string), string.Empty));
            containedFields.Add("TimberGrade", new DataSetInternalField("TimberGrade", ReportStrings.ID.Field_TimberGrade_Title, 
                                                                        ReportStrings.ID.Field_TimberGrade_Description, typeof(string), string.Empty));
            containedFields.Add("TimberStrengthGroup", new DataSetInternalField("TimberStrengthGroup", ReportStrings.ID.Field_TimberStrengthGroup_Title, 
                                                                        ReportStrings.ID.Field_TimberStrengthGroup_Description, typeof(string), string.Empty));
            containedFields.Add("TimberCondition", new DataSetInternalField("TimberCondition", ReportStrings.ID.Field_TimberCondition_Title, 
                                                                        ReportStrings.ID.Field_TimberCondition_Description, typeof(string), string.Empty));
            containedFields.Add("TimberInventory", new DataSetInternalField("TimberInventory", ReportStrings.ID.Field_TimberInventory_Title, 
                                                                        ReportStrings.ID.Field_TimberInventory_Description, typeof(string), string.Empty));
            containedFields.Add("TimberUndersizeDepth", new DataSetInternalField("TimberUndersizeDepth", ReportStrings.ID.Field_TimberUndersizeDepth_Title, 
                                                                        ReportStrings.ID.Field_TimberUndersizeDepth_Description, typeof(float), 0f));
            containedFields.Add("TimberUndersizeWidth", new DataSetInternalField("TimberUndersizeWidth", ReportStrings.ID.Field_TimberUndersizeWidth_Title, 
                                                                        ReportStrings.ID.Field_TimberUndersizeWidth_Description, typeof(float), 0f));
            // The key is MemberSpacing although its summary speaks of timber spacing; the key
            // string and the property name must stay the same.
            containedFields.Add("MemberSpacing", new DataSetInternalField("MemberSpacing", ReportStrings.ID.Field_MemberSpacing_Title,
                                                                        ReportStrings.ID.Field_MemberSpacing_Description, typeof(float), 0f));
            containedFields.Add("PanelID", new DataSetInternalField("PanelID", ReportStrings.ID.Field_PanelID_Title, 
                                                                        ReportStrings.ID.Field_PanelID_Description, typeof(string), string.Empty));
            containedFields.Add("DesignTag", new DataSetInternalField("DesignTag", ReportStrings.ID.Field_DesignTag_Title, 
                                                                        ReportStrings.ID.Field_DesignTag_Description, typeof(string), string.Empty));
            containedFields.Add("MemberDepth", new DataSetInternalField("MemberDepth", ReportStrings.ID.Field_MemberDepth_Title,
                                                                        ReportStrings.ID.Field_MemberDepth_Description, typeof(float), 0f));
            containedFields.Add("SoftwareVersion", new DataSetInternalField("SoftwareVersion", ReportStrings.ID.Field_SoftwareVersion_Title,
                                                                        ReportStrings.ID.Field_SoftwareVersion_Description, typeof(string), string.Empty));
            containedFields.Add("BuildingCode", new DataSetInternalField("BuildingCode", ReportStrings.ID.Field_BuildingCode_Title, 
                                                                        ReportStrings.ID.Field_BuildingCode_Description, typeof(string), string.Empty));
            containedFields.Add("FloorLiveLoadCategoryName", new DataSetInternalField("FloorLiveLoadCategoryName", ReportStrings.ID.Field_FloorLiveLoadCategoryName_Title, 
                                                                        ReportStrings.ID.Field_FloorLiveLoadCategoryName_Description, typeof(string), string.Empty));
            containedFields.Add("FloorLiveLoadConcentrated", new DataSetInternalField("FloorLiveLoadConcentrated", ReportStrings.ID.Field_FloorLiveLoadConcentrated_Title, 
                                                                        ReportStrings.ID.Field_FloorLiveLoadConcentrated_Description, typeof(float), 0f));
            containedFields.Add("FloorLiveLoadDistributed", new DataSetInternalField("FloorLiveLoadDistributed", ReportStrings.ID.Field_FloorLiveLoadDistributed_Title, 
                                                                        ReportStrings.ID.Field_FloorLiveLoadDistributed_Description, typeof(float), 0f));
            // This field is declared as object but defaults to an empty string. ImageData is the
            // only getter with no cast, so it can hold either a string or image data without an
            // InvalidCastException.
            containedFields.Add("ImageData", new DataSetInternalField("ImageData", ReportStrings.ID.Field_ImageData_Title, ReportStrings.ID.Field_ImageData_Description, typeof(object), string.Empty));
            containedFields.Add("WindLoadcaseName", new DataSetInternalField("WindLoadcaseName", ReportStrings.ID.Field_WindLoadcaseName_Title, 
                                                                        ReportStrings.ID.Field_WindLoadcaseName_Description, typeof(string), string.Empty));
            // The internal coefficients field takes its title and description from the
            // component-and-cladding strings, not from strings named after the field itself.
            containedFields.Add("WindPressureCoefficientsInternal", new DataSetInternalField("WindPressureCoefficientsInternal", ReportStrings.ID.Field_WindPressureCoefficientsComponentAndCladding_Title, 
                                                                        ReportStrings.ID.Field_WindPressureCoefficientsComponentAndCladding_Description, typeof(string), string.Empty));
            // The external coefficients field takes its title and description from the
            // main-wind-force-resisting strings.
            containedFields.Add("WindPressureCoefficientsExternal", new DataSetInternalField("WindPressureCoefficientsExternal", ReportStrings.ID.Field_WindPressureCoefficientsMainWindForceResisting_Title, 
                                                                        ReportStrings.ID.Field_WindPressureCoefficientsMainWindForceResisting_Description, typeof(string), string.Empty));
            containedFields.Add("DesignStatus", new DataSetInternalField("DesignStatus", ReportStrings.ID.Field_DesignStatus_Title, 
                                                                        ReportStrings.ID.Field_DesignStatus_Description, typeof(string), string.Empty));
            containedFields.Add("MemberType", new DataSetInternalField("MemberType", ReportStrings.ID.Field_MemberType_Title, 
                                                                        ReportStrings.ID.Field_MemberType_Description, typeof(string), string.Empty));
            containedFields.Add("LintelLabel", new DataSetInternalField("LintelLabel", ReportStrings.ID.Field_LintelLabel_Title, 
                                                                        ReportStrings.ID.Field_LintelLabel_Description, typeof(string), string.Empty));
            containedFields.Add("LintelPly", new DataSetInternalField("LintelPly", ReportStrings.ID.Field_LintelPly_Title, 
                                                                        ReportStrings.ID.Field_LintelPly_Description, typeof(float), 0f));
            // 0.0f is the same float zero the other float fields use.
            containedFields.Add("DesignWindSpeed", new DataSetInternalField("DesignWindSpeed", ReportStrings.ID.Field_DesignWindSpeed_Title, 
                                                                        ReportStrings.ID.Field_DesignWindSpeed_Description, typeof(float), 0.0f));
            containedFields.Add("WindClassification", new DataSetInternalField("WindClassification", ReportStrings.ID.Field_WindClassification_Title, 
                                                                        ReportStrings.ID.Field_WindClassification_Description, typeof(string), string.Empty));
            containedFields.Add("MemberMaterial", new DataSetInternalField("MemberMaterial", ReportStrings.ID.Field_MemberMaterial_Title, 
                                                                        ReportStrings.ID.Field_MemberMaterial_Description, typeof(string), string.Empty));
            containedFields.Add("JobLevelName", new DataSetInternalField("JobLevelName", ReportStrings.ID.Field_JobLevelName_Title, 
                                                                        ReportStrings.ID.Field_JobLevelName_Description, typeof(string), string.Empty));
            // StudHeight is stored as a string with an empty default, unlike the other dimensions,
            // which are floats defaulting to 0.
            containedFields.Add("StudHeight", new DataSetInternalField("StudHeight", ReportStrings.ID.Field_StudHeight_Title, 
                                                                        ReportStrings.ID.Field_StudHeight_Description, typeof(string), string.Empty));
            containedFields.Add("PanelModelEntityId", new DataSetInternalField("PanelModelEntityId", ReportStrings.ID.Field_PanelModelEntityId_Title, 
                                                                        ReportStrings.ID.Field_PanelModelEntityId_Description, typeof(string), string.Empty));
            containedFields.Add("PartTypeName", new DataSetInternalField("PartTypeName", ReportStrings.ID.Field_PartTypeName_Title, 
                                                                        ReportStrings.ID.Field_PartTypeName_Description, typeof(string), string.Empty));
            containedFields.Add("StrengthRatio", new DataSetInternalField("StrengthRatio", ReportStrings.ID.Field_StrengthRatio_Title, 
                                                                        ReportStrings.ID.Field_StrengthRatio_Description, typeof(float), 0f));
            containedFields.Add("ServiceabilityRatio", new DataSetInternalField("ServiceabilityRatio", ReportStrings.ID.Field_ServiceabilityRatio_Title, 
                                                                        ReportStrings.ID.Field_ServiceabilityRatio_Description, typeof(float), 0f));
            containedFields.Add("CriticalLC", new DataSetInternalField("CriticalLC", ReportStrings.ID.Field_CriticalLC_Title, 
                                                                        ReportStrings.ID.Field_CriticalLC_Description, typeof(string), string.Empty));
            containedFields.Add("DLDeflection", new DataSetInternalField("DLDeflection", ReportStrings.ID.Field_DLDeflection_Title,
                                                                        ReportStrings.ID.Field_DLDeflection_Description, typeof(float), 0f));
            containedFields.Add("CalcID", new DataSetInternalField("CalcID", ReportStrings.ID.Field_CalcID_Title,
                                                                        ReportStrings.ID.Field_CalcID_Description, typeof(string), string.Empty));
            containedFields.Add("TimberSubComponentLabel", new DataSetInternalField("TimberSubComponentLabel", ReportStrings.ID.Field_TimberSubComponentLabel_Title,
                                                                        ReportStrings.ID.Field_TimberSubComponentLabel_Description, typeof(string), string.Empty));
            containedFields.Add("TimberSpeciesLong", new DataSetInternalField("TimberSpeciesLong", ReportStrings.ID.Field_TimberSpeciesLong_Title,
                                                                        ReportStrings.ID.Field_TimberSpeciesLong_Description, typeof(string), string.Empty));
            containedFields.Add("MaxLay", new DataSetInternalField("MaxLay", ReportStrings.ID.Field_MaxLay_Title,
                                                                        ReportStrings.ID.Field_MaxLay_Description, typeof(string), string.Empty));
            containedFields.Add("UserLoadNote", new DataSetInternalField("UserLoadNote", ReportStrings.ID.Field_UserLoadNote_Title,
                                                                        ReportStrings.ID.Field_UserLoadNote_Description, typeof(string), string.Empty));
            containedFields.Add("UserLoadName", new DataSetInternalField("UserLoadName", ReportStrings.ID.Field_UserLoadName_Title,
                                                                        ReportStrings.ID.Field_UserLoadName_Description, typeof(string), string.Empty));
            containedFields.Add("UpliftSupportingMemberLabels", new DataSetInternalField("UpliftSupportingMemberLabels", ReportStrings.ID.Field_UpliftSupportingMemberLabels_Title,
                                                                        ReportStrings.ID.Field_UpliftSupportingMemberLabels_Description, typeof(string), string.Empty));
            containedFields.Add("UpliftLocationX", new DataSetInternalField("UpliftLocationX", ReportStrings.ID.Field_UpliftLocationX_Title,
                                                                        ReportStrings.ID.Field_UpliftLocationX_Description, typeof(float), 0f));
            containedFields.Add("UpliftLocationY", new DataSetInternalField("UpliftLocationY", ReportStrings.ID.Field_UpliftLocationY_Title,
                                                                        ReportStrings.ID.Field_UpliftLocationY_Description, typeof(float), 0f));
            containedFields.Add("UpliftVerticalReaction", new DataSetInternalField("UpliftVerticalReaction", ReportStrings.ID.Field_UpliftVerticalReaction_Title,
                                                                        ReportStrings.ID.Field_UpliftVerticalReaction_Description, typeof(float), 0f));
            // This is the only load case number that defaults to -1; every other load case number
            // defaults to 0. Code reading the uplift fields may depend on the -1 default to spot a
            // row with no uplift case set, so keep it when adding or reordering fields.
            containedFields.Add("UpliftLoadCaseNumber", new DataSetInternalField("UpliftLoadCaseNumber", ReportStrings.ID.Field_UpliftLoadCaseNumber_Title,
                                                                        ReportStrings.ID.Field_UpliftLoadCaseNumber_Description, typeof(int), -1));
            containedFields.Add("UpliftLoadCaseName", new DataSetInternalField("UpliftLoadCaseName", ReportStrings.ID.Field_UpliftLoadCaseName_Title,
                                                                        ReportStrings.ID.Field_UpliftLoadCaseName_Description, typeof(string), string.Empty));
        }

        /// <summary>
        /// Copy constructor - required by the dataset.
        /// </summary>
        /// <param name="rowToCopy">The row to copy.</param>
        public APWallDesignEngineMasterRow(APWallDesignEngineMasterRow rowToCopy) : this()
        {
            // The fields already exist because this() ran first; without it, each setter would
            // look up a key that was never added. A null rowToCopy throws NullReferenceException
            // on this first read.
            this.JointID = rowToCopy.JointID;
            this.JointLocationX = rowToCopy.JointLocationX;
            this.JointLocationY = rowToCopy.JointLocationY;
            // Strings are immutable, so sharing the reference with the source row is enough for an
            // independent copy.
            this.MembersInChord = rowToCopy.MembersInChord;
            this.MessageList = rowToCopy.MessageList;
            this.BuildingClass = rowToCopy.BuildingClass;
            this.ImportanceLevel = rowToCopy.ImportanceLevel;
            this.k6 = rowToCopy.k6;
            this.ComponentDesignType = rowToCopy.ComponentDesignType;
            this.StudSpacing = rowToCopy.StudSpacing;
            this.MemberSpan = rowToCopy.MemberSpan;
            this.GridFactor = rowToCopy.GridFactor;
            this.LiveLoadCategory = rowToCopy.LiveLoadCategory;
            this.LiveLoadConcentrated = rowToCopy.LiveLoadConcentrated;
            this.LiveLoadDistributed = rowToCopy.LiveLoadDistributed;
            this.LoadSet = rowToCopy.LoadSet;
            this.LoadLabel = rowToCopy.LoadLabel;
            this.LoadLocationStart = rowToCopy.LoadLocationStart;
            this.LoadMagnitudeStart = rowToCopy.LoadMagnitudeStart;
            this.LoadIsDistributed = rowToCopy.LoadIsDistributed;
            this.LoadLocationEnd = rowToCopy.LoadLocationEnd;
            this.LoadMagnitudeEnd = rowToCopy.LoadMagnitudeEnd;
            this.LoadDirection = rowToCopy.LoadDirection;
            this.LoadCaseNumber = rowToCopy.LoadCaseNumber;
            this.LoadCaseName = rowToCopy.LoadCaseName;
            this.DOLWoodDry = rowToCopy.DOLWoodDry;
            this.RoofMaterialName = rowToCopy.RoofMaterialName;
            this.RoofMaterialDeadLoad = rowToCopy.RoofMaterialDeadLoad;
            this.RoofRestraintSpacing = rowToCopy.RoofRestraintSpacing;
            this.RoofFixingMethod = rowToCopy.RoofFixingMethod;
            this.RoofRestraintMethod = rowToCopy.RoofRestraintMethod;
            this.RoofSpacingMethod = rowToCopy.RoofSpacingMethod;
            this.CeilingMaterialName = rowToCopy.CeilingMaterialName;
            this.CeilingMaterialDeadLoad = rowToCopy.CeilingMaterialDeadLoad;
            this.CeilingRestraintSpacing = rowToCopy.CeilingRestraintSpacing;
            this.CeilingFixingMethod = rowToCopy.CeilingFixingMethod;
            this.CeilingSpacingMethod = rowToCopy.CeilingSpacingMethod;
            this.CeilingRestraintMethod = rowToCopy.CeilingRestraintMethod;
            this.FloorMaterialName = rowToCopy.FloorMaterialName;
            this.FloorMaterialDeadLoad = rowToCopy.FloorMaterialDeadLoad;
            this.FloorRestraintSpacing = rowToCopy.FloorRestraintSpacing;
            this.FloorFixingMethod = rowToCopy.FloorFixingMethod;
            this.FloorRestraintMethod = rowToCopy.FloorRestraintMethod;
            this.FloorSpacingMethod = rowToCopy.FloorSpacingMethod;
            this.WallMaterialName = rowToCopy.WallMaterialName;
            this.WallMaterialDeadLoad = rowToCopy.WallMaterialDeadLoad;
            this.WallRestraintSpacing = rowToCopy.WallRestraintSpacing;
            this.WallFixingMethod = rowToCopy.WallFixingMethod;
            this.WallSpacingMethod = rowToCopy.WallSpacingMethod;
            this.PanelLoadCaseNumber = rowToCopy.PanelLoadCaseNumber;
            this.AxialForce = rowToCopy.AxialForce;
            // The k12 factors and CSI are copied as plain floats; no value is recomputed from the
            // copied forces.
            this.k12XX = rowToCopy.k12XX;
            this.k12YY = rowToCopy.k12YY;
            this.Moment = rowToCopy.Moment;
            this.k12Bend = rowToCopy.k12Bend;
            this.CSI = rowToCopy.CSI;
            this.PanelDeflection = rowToCopy.PanelDeflection;
            this.JointDeflectionStart = rowToCopy.JointDeflectionStart;
            this.JointDeflectionEnd = rowToCopy.JointDeflectionEnd;
            this.PanelNumber = rowToCopy.PanelNumber;
            this.FromJoint = rowToCopy.FromJoint;
            this.ToJoint = rowToCopy.ToJoint;
            this.PanelLength = rowToCopy.PanelLength;
            this.ReactionJointID = rowToCopy.ReactionJointID;
            this.ReactionLoadCaseNumber = rowToCopy.ReactionLoadCaseNumber;
            this.ReactionLoadCaseName = rowToCopy.ReactionLoadCaseName;
            this.VerticalReaction = rowToCopy.VerticalReaction;
            this.HorizontalReaction = rowToCopy.HorizontalReaction;
            this.TimberLabel = rowToCopy.TimberLabel;
            this.TimberQuantity = rowToCopy.TimberQuantity;
            this.TimberLength = rowToCopy.TimberLength;
            this.TimberSelfWeight = rowToCopy.TimberSelfWeight;
            this.TimberSpecies = rowToCopy.TimberSpecies;
            this.TimberSize = rowToCopy.TimberSize;
            this.TimberTreatment = rowToCopy.TimberTreatment;
            this.TimberGrade = rowToCopy.TimberGrade;
            this.TimberStrengthGroup = rowToCopy.TimberStrengthGroup;
            this.TimberCondition = rowToCopy.TimberCondition;
            this.TimberInventory = rowToCopy.TimberInventory;
            this.TimberUndersizeDepth = rowToCopy.TimberUndersizeDepth;
            this.TimberUndersizeWidth = rowToCopy.TimberUndersizeWidth;
            this.MemberSpacing = rowToCopy.MemberSpacing;
            this.PanelID = rowToCopy.PanelID;
            this.DesignTag = rowToCopy.DesignTag;
            this.MemberDepth = rowToCopy.MemberDepth;
            this.SoftwareVersion = rowToCopy.SoftwareVersion;
            this.BuildingCode = rowToCopy.BuildingCode;
            this.FloorLiveLoadCategoryName = rowToCopy.FloorLiveLoadCategoryName;
            this.FloorLiveLoadConcentrated = rowToCopy.FloorLiveLoadConcentrated;
            this.FloorLiveLoadDistributed = rowToCopy.FloorLiveLoadDistributed;
            // Only the reference is handed to the setter, so both rows refer to the same image
            // object afterwards.
            this.ImageData = rowToCopy.ImageData;
            this.WindLoadcaseName = rowToCopy.WindLoadcaseName;
            this.WindPressureCoefficientsInternal = rowToCopy.WindPressureCoefficientsInternal;
            this.WindPressureCoefficientsExternal = rowToCopy.WindPressureCoefficientsExternal;
            this.DesignStatus = rowToCopy.DesignStatus;
            this.MemberType = rowToCopy.MemberType;
            this.LintelLabel = rowToCopy.LintelLabel;
            this.LintelPly = rowToCopy.LintelPly;
            this.DesignWindSpeed = rowToCopy.DesignWindSpeed;
            this.WindClassification = rowToCopy.WindClassification;
            this.MemberMaterial = rowToCopy.MemberMaterial;
            this.JobLevelName = rowToCopy.JobLevelName;
            this.StudHeight = rowToCopy.StudHeight;
            this.PanelModelEntityId = rowToCopy.PanelModelEntityId;
            this.PartTypeName = rowToCopy.PartTypeName;
            this.StrengthRatio = rowToCopy.StrengthRatio;
            this.ServiceabilityRatio = rowToCopy.ServiceabilityRatio;
            this.CriticalLC = rowToCopy.CriticalLC;
            this.DLDeflection = rowToCopy.DLDeflection;
            this.CalcID = rowToCopy.CalcID;
            this.TimberSubComponentLabel = rowToCopy.TimberSubComponentLabel;
            this.TimberSpeciesLong = rowToCopy.TimberSpeciesLong;
            this.MaxLay = rowToCopy.MaxLay;
            this.UserLoadNote = rowToCopy.UserLoadNote;
            this.UserLoadName = rowToCopy.UserLoadName;
            this.UpliftSupportingMemberLabels = rowToCopy.UpliftSupportingMemberLabels;
            this.UpliftLocationX = rowToCopy.UpliftLocationX;
            this.UpliftLocationY = rowToCopy.UpliftLocationY;
            this.UpliftVerticalReaction = rowToCopy.UpliftVerticalReaction;
            // This keeps the source's value, including the -1 default when uplift was never set.
            this.UpliftLoadCaseNumber = rowToCopy.UpliftLoadCaseNumber;
            this.UpliftLoadCaseName = rowToCopy.UpliftLoadCaseName;
        }

        #endregion //Binding Properties
    }
}
