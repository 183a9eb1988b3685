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
    public abstract class SingleMaterialDisplay : DisplayPropertiesBase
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
            RecursivelySetFacilityAccessor(facilityAccessor);
        }

        public string CategoryName { get; }

        public ushort SortHint { get; }

        public string DisplayName { get; }

        public string Description { get; }

        /// <summary>Whether the owner compares its design again after this row's material changes.</summary>
        public bool RediffOnMaterialChange { get; }

        /// <summary>The row as the grid names it: its display name.</summary>
        public override string DisplayPropertyName => DisplayName;

        public override string DisplayPropertyTypeName => GetType().ToString();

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

        /// <summary>The rows as the grid nests them under the list's property.</summary>
        public IEnumerable<DisplayPropertiesBase> NestedCompositeProperties => materials.AsReadOnly();

        public bool ReadOnly { get; set; }

        public void AddMaterial(SingleMaterialDisplay material)
        {
            materials.Add(material);
        }
    }

    /// <summary>
    /// The material row of a member kind whose material is not designed (a wood wall's studs
    /// category: main stud, nailing and filler materials): the string id of its name and its
    /// material (part 204's critical studs take theirs by the id).
    /// </summary>
    public class SingleNonDesignMaterialDisplay : SingleMaterialDisplay
    {
        private NonDesignMaterialSelection material;

        public SingleNonDesignMaterialDisplay(Daldaren.LocalizedStrings.Strings.ID displayNameID, NonDesignMaterialSelection material, string categoryName, ushort sortHint,
            string description, bool? readOnly, bool rediffOnMaterialChange, ChangeDelegate changeDelegate, IFacilityAccessor facilityAccessor)
            : base(categoryName, sortHint, Daldaren.LocalizedStrings.Strings.Text(displayNameID), description, readOnly, rediffOnMaterialChange, changeDelegate, facilityAccessor)
        {
            DisplayNameID = displayNameID;
            this.material = material;
        }

        public Daldaren.LocalizedStrings.Strings.ID DisplayNameID { get; }

        /// <summary>The row's material; a new one set is handed to the change delegate.</summary>
        public NonDesignMaterialSelection Material
        {
            get { return material; }
            set
            {
                material = value;
                OnMaterialChanged();
            }
        }
    }
}
