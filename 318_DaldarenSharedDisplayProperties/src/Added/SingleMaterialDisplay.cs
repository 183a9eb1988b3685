using System.Collections.Generic;
using Daldaren.Materials;
using LormeNix.DisplayProperties;
using LormeNix.EntityTypes;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// One material row of a material list in the property grid (a truss member's material): its
    /// name, description, category and sort hint. A change of the row's material is handed to the
    /// change delegate with the rows that changed, this one first.
    /// </summary>
    public abstract class SingleMaterialDisplay
    {
        public delegate void ChangeDelegate(List<SingleMaterialDisplay> changedMaterials);

        private readonly ChangeDelegate changeDelegate;
        private readonly bool? readOnly;

        protected SingleMaterialDisplay(string categoryName, ushort sortHint, string displayName, string description, bool? readOnly, bool rediffOnMaterialChange, ChangeDelegate changeDelegate, IFacilityAccessor facilityAccessor)
        {
            CategoryName = categoryName;
            SortHint = sortHint;
            DisplayName = displayName;
            Description = description;
            this.readOnly = readOnly;
            RediffOnMaterialChange = rediffOnMaterialChange;
            this.changeDelegate = changeDelegate;
            FacilityAccessor = facilityAccessor;
        }

        public string CategoryName { get; }

        public ushort SortHint { get; }

        public string DisplayName { get; }

        public string Description { get; }

        /// <summary>Whether the owner compares its design again after this row's material changes.</summary>
        public bool RediffOnMaterialChange { get; }

        public IFacilityAccessor FacilityAccessor { get; }

        /// <summary>The row's own read-only state where it has one, else its list's.</summary>
        public bool IsReadOnly(bool listReadOnly)
        {
            return readOnly ?? listReadOnly;
        }

        protected void OnMaterialChanged()
        {
            changeDelegate?.Invoke(new List<SingleMaterialDisplay> { this });
        }
    }

    /// <summary>
    /// The material row of one truss member: the member and its designed material with its
    /// analysis settings.
    /// </summary>
    public class SingleAnalysisMaterialDisplay : SingleMaterialDisplay
    {
        private DisplayAnalysisMaterialSelection material;

        public SingleAnalysisMaterialDisplay(EntityTypeMember entityTypeMember, DisplayAnalysisMaterialSelection material, MaterialAnalysisInfo analysisInfo, string categoryName, ushort sortHint,
            string displayName, string description, bool? readOnly, bool rediffOnMaterialChange, ChangeDelegate changeDelegate, IFacilityAccessor facilityAccessor)
            : base(categoryName, sortHint, displayName, description, readOnly, rediffOnMaterialChange, changeDelegate, facilityAccessor)
        {
            EntityTypeMember = entityTypeMember;
            this.material = material;
            AnalysisInfo = analysisInfo;
        }

        public EntityTypeMember EntityTypeMember { get; }

        public MaterialAnalysisInfo AnalysisInfo { get; }

        /// <summary>The member's material; a new one set is handed to the change delegate.</summary>
        public DisplayAnalysisMaterialSelection Material
        {
            get { return material; }
            set
            {
                material = value;
                OnMaterialChanged();
            }
        }
    }

    /// <summary>
    /// The material rows shown together under one grid property (a truss's member materials).
    /// </summary>
    public class SingleMaterialDisplayList
    {
        private readonly List<SingleMaterialDisplay> materials = new List<SingleMaterialDisplay>();

        public IList<SingleMaterialDisplay> Materials => materials.AsReadOnly();

        public bool ReadOnly { get; set; }

        public void AddMaterial(SingleMaterialDisplay material)
        {
            materials.Add(material);
        }
    }
}
