using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Lormenix.Design;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The properties of a post, which no part declares, written from the post's display classes
    /// (part 314): its material (a plain post, an adjustable column with its top plate cap, or a C4
    /// junction), heights and links, placement and design settings.
    /// </summary>
    [Serializable]
    public partial class PostProperties : PropertiesBase, IPersist, ISerializable
    {
        public enum VerticalJustification
        {
            Top,
            Middle,
            Bottom,
        }

        public enum HorizontalJustification
        {
            Left,
            Middle,
            Right,
        }

        /// <summary>
        /// Where the post sits on its location point.
        /// </summary>
        [Serializable]
        public class PostJustification
        {
            public VerticalJustification VerticalJust;
            public HorizontalJustification HorizontalJust;
        }

        /// <summary>
        /// The shortest post: its top stays at least this far above its bottom (one inch, in
        /// internal units of sixteenths).
        /// </summary>
        public readonly float MIN_POST_HEIGHT = Units.TolSixteenthInchToInternal * 16f;

        public PostJustification justification = new PostJustification();

        public PostProperties()
        {
            InitializeDefaultValues();
        }

        public PostProperties(PostProperties other)
        {
            PostMaterialList = other.PostMaterialList;
            AdjustableColumnMaterialList = other.AdjustableColumnMaterialList;
            AdjustableColumnTopPlateCapMaterialList = other.AdjustableColumnTopPlateCapMaterialList;
            C4JunctionMaterialList = other.C4JunctionMaterialList;
            justification = new PostJustification { VerticalJust = other.justification.VerticalJust, HorizontalJust = other.justification.HorizontalJust };
            PostType = other.PostType;
            SelectionMethod = other.SelectionMethod;
            SelectedSeries = new List<string>(other.SelectedSeries);
            ReferenceOrientation = other.ReferenceOrientation;
            Angle = other.Angle;
            TopEndCut = other.TopEndCut;
            InputLinkingMethod = other.InputLinkingMethod;
            LinkTop = other.LinkTop;
            LinkBottom = other.LinkBottom;
            TopHeight = other.TopHeight;
            BottomHeight = other.BottomHeight;
            AutoFit = other.AutoFit;
            Plies = other.Plies;
            IsGenericMaterial = other.IsGenericMaterial;
            HideGenericLabel = other.HideGenericLabel;
            ColumnCap = other.ColumnCap;
            SupportBrgBelow_Opt = other.SupportBrgBelow_Opt;
            IsStructural = other.IsStructural;
            AxialLoad = other.AxialLoad;
            ServiceLevel = other.ServiceLevel;
            PreferredFastener = other.PreferredFastener;
            PreferredFastenerManufacturer = other.PreferredFastenerManufacturer;
            FabricationType = other.FabricationType;
            AdditionalProducts = ProductSpecificationCollection.New(other.AdditionalProducts);
            SchemeUsed = other.SchemeUsed;
            SchemeID = other.SchemeID;
        }

        protected PostProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        public override void InitializeDefaultValues()
        {
            PostMaterialList = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.Post, Guid.Empty);
            AdjustableColumnMaterialList = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.AdjustableColumn, Guid.Empty);
            AdjustableColumnTopPlateCapMaterialList = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.AdjustableColumnCap, Guid.Empty);
            C4JunctionMaterialList = DesignMaterialSelection.NewInstance(MaterialApplicationCategory.Post, Guid.Empty);
            justification = new PostJustification { VerticalJust = VerticalJustification.Middle, HorizontalJust = HorizontalJustification.Middle };
            PostType = PostType.Standard;
            SelectionMethod = SelectionMethod.AutoSelect;
            SelectedSeries = new List<string>();
            ReferenceOrientation = PostRefernceOrientation.Parallel;
            Plies = 1;
            IsStructural = true;
            AdditionalProducts = new ProductSpecificationCollection();
            SchemeUsed = string.Empty;
            SchemeID = Guid.Empty;
        }

        public DesignMaterialSelection PostMaterialList { get; set; }

        public DesignMaterialSelection AdjustableColumnMaterialList { get; set; }

        public DesignMaterialSelection AdjustableColumnTopPlateCapMaterialList { get; set; }

        public DesignMaterialSelection C4JunctionMaterialList { get; set; }

        public PostType PostType { get; set; }

        public bool IsAdjustable
        {
            get { return PostType == PostType.Adjustable; }
        }

        public SelectionMethod SelectionMethod { get; set; }

        /// <summary>
        /// The adjustable column series the automatic choice takes columns from.
        /// </summary>
        public List<string> SelectedSeries { get; set; }

        public PostRefernceOrientation ReferenceOrientation { get; set; }

        public float Angle { get; set; }

        public PostEndCondition TopEndCut { get; set; }

        public InputLinkingMethod InputLinkingMethod { get; set; }

        public bool LinkTop { get; set; }

        public bool LinkBottom { get; set; }

        public float TopHeight { get; set; }

        public float BottomHeight { get; set; }

        /// <summary>
        /// The height the post spans, from its bottom to its top.
        /// </summary>
        public float RequiredHeight
        {
            get { return TopHeight - BottomHeight; }
        }

        public bool AutoFit { get; set; }

        public int Plies { get; set; }

        public bool IsGenericMaterial { get; set; }

        public bool HideGenericLabel { get; set; }

        public bool ColumnCap { get; set; }

        public bool SupportBrgBelow_Opt { get; set; }

        public bool IsStructural { get; set; }

        public int AxialLoad { get; set; }

        public ServiceLevel ServiceLevel { get; set; }

        public PreferredFastener PreferredFastener { get; set; }

        public FastenerManufacturer PreferredFastenerManufacturer { get; set; }

        public FabricatedType FabricationType { get; set; }

        public ProductSpecificationCollection AdditionalProducts { get; set; }

        public string SchemeUsed { get; set; }

        public Guid SchemeID { get; set; }

        private IInventoryCapAndPost SelectedColumn
        {
            get { return AdjustableColumnMaterialList?.SelectedInventoryMaterial as IInventoryCapAndPost; }
        }

        /// <summary>
        /// The selected adjustable column's name; empty when none is selected.
        /// </summary>
        public string SelectedColumnAssembly
        {
            get { return SelectedColumn == null ? string.Empty : AdjustableColumnMaterialList.SelectedMaterialName; }
        }

        /// <summary>
        /// The height range of the selected adjustable column; empty when none is selected.
        /// </summary>
        public string ColumnAssemblyHeight
        {
            get
            {
                IInventoryCapAndPost column = SelectedColumn;
                if (column == null)
                    return string.Empty;
                return new Distance(column.AssemblyMinHeight) + " - " + new Distance(column.AssemblyMaxHeight);
            }
        }

        /// <summary>
        /// The adjustable columns of the column list's stock list.
        /// </summary>
        private IEnumerable<IInventoryCapAndPost> AvailableColumns
        {
            get
            {
                ConsiderList considerList = AdjustableColumnMaterialList?.SelectedInventoryConsiderList;
                if (considerList == null)
                    return Enumerable.Empty<IInventoryCapAndPost>();
                return considerList.LicensedInventoryMaterials.OfType<IInventoryCapAndPost>();
            }
        }

        /// <summary>
        /// The series of the adjustable columns in stock, each once, in order.
        /// </summary>
        public List<string> GetColumnSeriesNames()
        {
            return AvailableColumns.Select(column => column.Series).Where(series => !string.IsNullOrEmpty(series))
                .Distinct().OrderBy(series => series).ToList();
        }

        /// <summary>
        /// Whether a column may be chosen automatically: of a selected series, and reaching the
        /// post's height.
        /// </summary>
        public bool IsColumnMaterialAvailable(IInventoryMaterial material)
        {
            IInventoryCapAndPost column = material as IInventoryCapAndPost;
            return column != null
                && SelectedSeries.Contains(column.Series)
                && column.AssemblyMinHeight <= RequiredHeight && RequiredHeight <= column.AssemblyMaxHeight;
        }

        /// <summary>
        /// Whether a top plate cap fits the selected column: a cap of its manufacturer.
        /// </summary>
        public bool IsColumnCapMaterialAvailable(IInventoryMaterial material)
        {
            IInventoryCapAndPost column = SelectedColumn;
            IInventoryCapAndPost cap = material as IInventoryCapAndPost;
            return column != null && cap != null && cap.ManufacturerId == column.ManufacturerId;
        }

        /// <summary>
        /// Whether a material may be a C4 junction's: a cap-and-post assembly.
        /// </summary>
        public bool IsCorrectC4JunctionMaterial(IInventoryMaterial material)
        {
            return material is IInventoryCapAndPost;
        }

        /// <summary>
        /// Chooses the adjustable column: of the available columns, the first in the column order
        /// (smallest tube and collar, then the strongest, then the shortest). The selection stays
        /// when none is available.
        /// </summary>
        public void AutoSelectColumn()
        {
            IInventoryCapAndPost column = AvailableColumns.Where(IsColumnMaterialAvailable)
                .OrderBy(c => c, new ColumnMaterialComparer()).FirstOrDefault();
            if (column != null)
                AdjustableColumnMaterialList = (DesignMaterialSelection)AdjustableColumnMaterialList.Copy_SetSelected(column, false);
        }
    }
}
