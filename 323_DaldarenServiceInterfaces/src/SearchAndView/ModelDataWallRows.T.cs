using System;
using System.Drawing;
using Daldaren.Shared;
using LormeNix.DisplayProperties.UnitDisplayTypes;

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    /// <summary>
    /// What every row of the search-and-view model data carries for the wall rows: the id of the
    /// item the row stands for when the row is not the entity itself (a design grouping, a cut list
    /// line: the provider finds its item by it), and the ids of the entities selected with the row.
    /// </summary>
    public partial class ModelData
    {
        public Guid AltID { get; set; }

        public Guid[] AdditionallySelectableItems { get; set; } = new Guid[0];
    }

    /// <summary>A wood wall's row (group WallProperties), filled by the wall (part 204).</summary>
    public class ModelDataWoodWall : ModelData
    {
        public string Bundle { get; set; }

        /// <summary>The icon of the wall's design status (null before the wall is designed).</summary>
        public Image DesignImage { get; set; }

        public bool Raked { get; set; }

        public EntityReviewStatus ReviewStatus { get; set; }

        public string FabricationType { get; set; }

        public string ReferenceLineLocation { get; set; }

        public string BlockRowPlacement { get; set; }

        public float BlockInitialOffset { get; set; }

        public float BlockRowSpacing { get; set; }

        public Distance ManufacturedHeight { get; set; }

        /// <summary>A panelized wall's shipping weight (null for a wall built on site).</summary>
        public float? PanelShippingWeight { get; set; }

        public string ProductionNotes { get; set; }

        /// <summary>
        /// The design icon from the wall's design groupings: passed when each grouping that has a
        /// solution passed (or was designed by others, DOE), failed when one did not; none when
        /// no grouping has a solution yet.
        /// </summary>
        public void SetDesignImage(IMemberProblemWall wall)
        {
            DesignImage = null;
            if (wall == null || wall.DesignGroupings == null)
            {
                return;
            }
            bool designed = false;
            bool passed = true;
            foreach (IWallDesignGroupingWithSolution grouping in wall.DesignGroupings)
            {
                var solution = grouping == null ? null : grouping.DesignGroupingSolution;
                if (solution == null)
                {
                    continue;
                }
                designed = true;
                if (solution.DesignStatus != LormeNix.Defaults.DesignStatus.Designed && solution.DesignStatus != LormeNix.Defaults.DesignStatus.DOE)
                {
                    passed = false;
                }
            }
            if (designed)
            {
                DesignImage = ImageArchiveCustom.GetCommonImage(passed ? "jobTree.designStatusPassed_overlay.ico" : "jobTree.designStatusStructureCheckFailed_overlay.ico");
            }
        }
    }

    /// <summary>A row of a wall's design groupings (group WallDesignGroup; AltID is the grouping's id).</summary>
    public class ModelDataWallDesignGroup : ModelData
    {
        public Image Status { get; set; }

        public string DesignGrouping { get; set; }

        public string CriticalStressIndex { get; set; }

        public string DeadLoadDeflection { get; set; }

        public string MaxDeflection { get; set; }

        public string MaxDeflectionLoadCase { get; set; }

        public string MaxUpliftReaction { get; set; }

        public string MaxUpliftReactionLoadCase { get; set; }

        public string FailureMessage { get; set; }

        public string WarningMessage { get; set; }

        /// <summary>The design tags of the grouping's members, comma separated.</summary>
        public string DesignTag { get; set; }
    }

    /// <summary>A line of a wall's cut list (group WoodWallMaterials; AltID is the line's id).</summary>
    public class ModelDataWallMaterials : ModelData
    {
        public int MaterialQuantity { get; set; }

        public string MaterialOrientation { get; set; }

        public string MaterialType { get; set; }

        public string Material { get; set; }

        public string MaterialLabel { get; set; }

        public string MaterialAttachment { get; set; }

        public float MaterialLength { get; set; }

        public float MaterialWidth { get; set; }

        public float MaterialDepth { get; set; }

        public string MaterialStartAngleCut { get; set; }

        public string MaterialStartBevelCut { get; set; }

        public string MaterialEndAngleCut { get; set; }

        public string MaterialEndBevelCut { get; set; }
    }

    /// <summary>A wall component's row (group Component): the label of the wall it stands in.</summary>
    public class ModelDataComponent : ModelData
    {
        public IntelligentString WallLabel { get; set; }
    }

    /// <summary>An opening's row (group Opening), filled by the opening assembly and the custom component's openings.</summary>
    public class ModelDataOpening : ModelData
    {
        public string Type { get; set; }

        public IntelligentString WallLabel { get; set; }

        /// <summary>The opening's template, with its library.</summary>
        public string Template { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public float HeaderHeight { get; set; }

        public string HeaderMaterial { get; set; }

        public string HeaderStyle { get; set; }

        public string HeaderLocation { get; set; }

        /// <summary>The plies of the jack (trimmer) and king studs at the opening's left and right, as the view shows them.</summary>
        public string LeftJackStudPly { get; set; }

        public string RightJackStudPly { get; set; }

        public string LeftKingStudPly { get; set; }

        public string RightKingStudPly { get; set; }

        /// <summary>"option:change" when the opening was changed in an option, else null.</summary>
        public string ChangeInOption { get; set; }
    }

    /// <summary>
    /// A connector's row (group CONNECTOR; part 197's holdowns fill it): its kind, maker and
    /// product, the state it is shown in, its flange and attachment, and its cost and price.
    /// </summary>
    public class ModelDataConnector : ModelData
    {
        public string Type { get; set; }

        public string Manufacturer { get; set; }

        public string Product { get; set; }

        public ModelState DisplayModelState { get; set; }

        public FlangeType ConnectorFlangeType { get; set; }

        public Attachment ConnectorAttachment { get; set; }

        public float Cost { get; set; }

        public float Price { get; set; }
    }
}
