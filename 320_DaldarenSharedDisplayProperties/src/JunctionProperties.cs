using System;
using System.Collections.Generic;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A junction template (part 204's junction simulator templates): the framing a junction
    /// of walls is built from, its extent along the wall and its ladders. Written from part 204's
    /// callers; the members that name the simulator's and component templates' types come with them.
    /// </summary>
    public interface IJunctionTemplate : Daldaren.ServiceInterfaces.IEntity
    {
        Guid ID { get; set; }

        string Name { get; }

        string EntityName { get; }

        /// <summary>The library settings the template was made from (its name, place and kind).</summary>
        JunctionSimulatorTemplateProperties JunctionProperties { get; }

        float Start { get; }

        float End { get; }

        float StartMostX { get; }

        float EndMostX { get; }

        /// <summary>How far the template's members are shifted along the wall.</summary>
        float Shift { get; set; }

        bool MembersMirrored { get; set; }

        bool ParentWallStartsAtRightEnd { get; }

        bool IsLadder { get; }

        bool IsFixedLadder { get; }

        bool IsOddLadder { get; }

        bool IsFloating { get; }

        bool IsHorizontallyContinuous();

        float TotalHorizontalCoverage();

        void ShiftMembers(float distance);

        void SetMirroredOrientation(bool mirrored);

        void ResetMembers();

        void PsuedoFabricate();

        void UnFabricate();

        IJunctionTemplate CreateClone();

        /// <summary>The template's background and members.</summary>
        IEnumerable<Daldaren.ServiceInterfaces.IEntity> Entities { get; }

        /// <summary>Whether any of the template's studs is turned flat (the junction then checks
        /// them against the wall's stud layout).</summary>
        bool ContainsFlatStuds { get; }
    }

    /// <summary>
    /// Which face of the wall a junction's butting walls meet, or how its flat members face
    /// them (part 204's Junction and JunctionFabricationTemplateHelper): primary, secondary or
    /// either face; opposite or adjacent butting, opposite facing; turned flat (the outer stud
    /// assembly's). <c>PrimarySide</c>, <c>SecondarySide</c> and <c>BothSides</c> are the wall's
    /// names for the faces.
    /// </summary>
    public enum FlatFacingEnum
    {
        None,
        Primary,
        Secondary,
        Any,
        OppositeButting,
        AdjacentButting,
        OppositeFacing,
        FlatFacingRotate,
    }

    /// <summary>
    /// Where a junction is placed on the walls that meet it: at their left or right face, their
    /// middle, or in proportion to both (<c>Center</c> is another name of the middle).
    /// </summary>
    public enum InputJustificationEnum
    {
        Middle,
        Left,
        Right,
        PreserveProportion,
    }

    /// <summary>
    /// The settings of a junction of wood walls: the template it is framed from, its materials,
    /// its blocks and members, and whether it is mirrored or chosen by the user. The settings are
    /// changed in place; the copy constructor gives a copy.
    /// </summary>
    [Serializable]
    public partial class JunctionProperties
    {
        public JunctionProperties()
        {
        }

        public JunctionProperties(JunctionProperties source)
        {
            if (source == null)
                return;
            IsMirrored = source.IsMirrored;
            NailingWidth = source.NailingWidth;
            CommonStudMaterial = source.CommonStudMaterial;
            JunctionStudMaterial = source.JunctionStudMaterial;
            FlatStudMaterial = source.FlatStudMaterial;
            RungMaterial = source.RungMaterial;
            FlatRungMaterial = source.FlatRungMaterial;
            BlockMaterial = source.BlockMaterial;
            FlatBlockMaterial = source.FlatBlockMaterial;
            PlaceBlocksTop = source.PlaceBlocksTop;
            PlaceBlocksBottom = source.PlaceBlocksBottom;
            BlocksTopOffsetHeight = source.BlocksTopOffsetHeight;
            BlocksBottomOffsetHeight = source.BlocksBottomOffsetHeight;
            NumberOfMembers = source.NumberOfMembers;
            MemberSpacing = source.MemberSpacing;
            EndPly = source.EndPly;
            FreeEndPly = source.FreeEndPly;
            NotchForBracing = source.NotchForBracing;
            ElevationOffset = source.ElevationOffset;
            ManualOverride = source.ManualOverride;
            UseOldJunctionProperties = source.UseOldJunctionProperties;
            OldTemplateName = source.OldTemplateName;
            Template = source.Template;
            CachedJunctionTemplate = source.CachedJunctionTemplate;
            TemplateSelector = source.TemplateSelector;
            FlatFacingType = source.FlatFacingType;
            ButtingPanelWidth = source.ButtingPanelWidth;
            memberMaterials = new Dictionary<string, NonDesignMaterialSelection>(source.memberMaterials);
            memberPlies = new Dictionary<string, int>(source.memberPlies);
        }

        // The material and ply of each of the template's members, by member name, as the
        // junction's fabrication sized them.
        private Dictionary<string, NonDesignMaterialSelection> memberMaterials = new Dictionary<string, NonDesignMaterialSelection>();
        private Dictionary<string, int> memberPlies = new Dictionary<string, int>();

        /// <summary>The material of the template's member of that name (null when none was set).</summary>
        public NonDesignMaterialSelection GetMemberMaterial(string memberName)
        {
            NonDesignMaterialSelection material;
            return memberName != null && memberMaterials.TryGetValue(memberName, out material) ? material : null;
        }

        public void SetMemberMaterial(string memberName, NonDesignMaterialSelection material)
        {
            memberMaterials[memberName] = material;
        }

        /// <summary>The ply of the template's member of that name (one when none was set).</summary>
        public int GetMemberPly(string memberName)
        {
            int ply;
            return memberName != null && memberPlies.TryGetValue(memberName, out ply) ? ply : 1;
        }

        public void SetMemberPly(string memberName, int ply)
        {
            memberPlies[memberName] = ply;
        }

        /// <summary>Which face the butting walls meet, or how the flat members face them.</summary>
        public FlatFacingEnum FlatFacingType { get; set; }

        /// <summary>The width along the wall that the butting walls take.</summary>
        public float ButtingPanelWidth { get; set; }

        /// <summary>True when the junction is framed mirrored (from the wall's other end).</summary>
        public bool IsMirrored { get; set; }

        /// <summary>The width the junction gives the meeting wall to nail to.</summary>
        public float NailingWidth { get; set; }

        public NonDesignMaterialSelection CommonStudMaterial { get; set; }

        public NonDesignMaterialSelection JunctionStudMaterial { get; set; }

        public NonDesignMaterialSelection FlatStudMaterial { get; set; }

        public NonDesignMaterialSelection RungMaterial { get; set; }

        public NonDesignMaterialSelection FlatRungMaterial { get; set; }

        public NonDesignMaterialSelection BlockMaterial { get; set; }

        public NonDesignMaterialSelection FlatBlockMaterial { get; set; }

        public bool PlaceBlocksTop { get; set; }

        public bool PlaceBlocksBottom { get; set; }

        public float BlocksTopOffsetHeight { get; set; }

        public float BlocksBottomOffsetHeight { get; set; }

        public int NumberOfMembers { get; set; }

        public float MemberSpacing { get; set; }

        public int EndPly { get; set; }

        public int FreeEndPly { get; set; }

        public bool NotchForBracing { get; set; }

        public float ElevationOffset { get; set; }

        /// <summary>True when the user chose the junction, so the walls' connection does not replace it.</summary>
        public bool ManualOverride { get; set; }

        /// <summary>True when the junction still holds the settings of a file from before junction templates.</summary>
        public bool UseOldJunctionProperties { get; set; }

        /// <summary>The name of the template such a file named.</summary>
        public string OldTemplateName { get; set; }

        /// <summary>The template the junction is framed from.</summary>
        public IJunctionTemplate Template { get; set; }

        /// <summary>The library template the junction's template was taken from.</summary>
        public IJunctionTemplate CachedJunctionTemplate { get; set; }

        /// <summary>The name of the library template chosen for the junction.</summary>
        public JunctionTemplateSelection TemplateSelector { get; private set; }

        /// <summary>
        /// Chooses the library template of the selection (none: no template). A template the
        /// junction holds that is not the chosen one, or that the library no longer has, is
        /// dropped, so the junction is framed from the new choice.
        /// </summary>
        public void SetTemplateSelector(JunctionTemplateSelection selection, JunctionSimulatorTemplateCollection library)
        {
            TemplateSelector = selection ?? JunctionTemplateSelection.NewInstance();
            if (Template != null && (Template.Name != TemplateSelector.SelectedTemplate || TemplateSelector.Template(library) == null))
            {
                Template = null;
            }
        }

        /// <summary>
        /// Drops the junction's template and its choice, so the junction holds no members until a
        /// template is chosen again.
        /// </summary>
        public void DeleteTemplate()
        {
            Template = null;
            CachedJunctionTemplate = null;
            TemplateSelector = JunctionTemplateSelection.NewInstance();
        }
    }
    /// <summary>
    /// What a member of a junction template is (part 204's junction fabrication): a stud, a
    /// block, a rung, a side cutter or a horizontal span clip. <c>Stud</c> and <c>LadderRung</c>
    /// are the fabrication's other names of a stud and a rung.
    /// </summary>
    public enum JunctionTemplateMemberType
    {
        Standard,
        Block,
        Rung,
        SideCutter,
        SpanClipHorizontal,
    }

    /// <summary>
    /// Which face of the wall a junction template's member is set on: both, the primary or the
    /// secondary face, or the secondary face only (a flat member). A member on both faces is
    /// resolved against the butting walls to the adjacent (primary) or opposite (secondary) face.
    /// </summary>
    public enum JunctionTemplateMemberWallSide
    {
        Both,
        Primary,
        Secondary,
        SecondaryOnly,
    }

    /// <summary>Where a junction template's member sits across its height.</summary>
    public enum JunctionTemplateMemberVerticalJustification
    {
        Bottom,
        Center,
        Top
    }

    /// <summary>Where a junction template's member sits across its width.</summary>
    public enum JunctionTemplateMemberHorizontalJustification
    {
        Left,
        Center,
        Right
    }

    /// <summary>
    /// Where a junction template is framed: in place in the wall, or generated (sized and
    /// placed by the junction's fabrication).
    /// </summary>
    public enum JunctionFabricationLocation
    {
        InPlace,
        Generated
    }

    /// <summary>
    /// The lines of the junction simulator's background walls that a template's members are
    /// linked to (part 204's JunctionSimulatorBackground): the butted wall's plates, top, bottom,
    /// middle and ladder studs, and the butting wall's middle, sides and floating line.
    /// </summary>
    public enum JunctionCoreLinks
    {
        ButtedWall_BottomOfTopPlate,
        ButtedWall_TopOfBottomPlate,
        ButtedWall_AbsoluteBottom,
        ButtedWall_AbsoluteTop,
        ButtedWall_HorizontalCenter,
        ButtedWall_LeftLadderStud,
        ButtedWall_RightLadderStud,
        ButtingWall_CenterVertical,
        ButtingWall_Left,
        ButtingWall_Right,
        ButtingWall_FloatingLine
    }
}
