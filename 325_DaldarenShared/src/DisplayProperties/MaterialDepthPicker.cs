using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.Materials;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A member depth picked by name (a material's depth, e.g. a plane's heel or a truss's
    /// outlooker), or the custom node, whose size the user types.
    /// </summary>
    [Serializable]
    public class MaterialDepth
    {
        private const string CustomName = "Custom";

        public MaterialDepth(string name, float size)
        {
            Name = name;
            Size = size;
        }

        public MaterialDepth(IMaterial material)
            : this(material.ProductName, material.ActualDepth)
        {
        }

        public MaterialDepth(MaterialDepth source)
            : this(source.Name, source.Size)
        {
            IsCustomNode = source.IsCustomNode;
        }

        public string Name { get; }

        public float Size { get; }

        public bool IsCustomNode { get; private set; }

        public static MaterialDepth CreateCustomMaterialDepthNode()
        {
            return new MaterialDepth(CustomName, 0f) { IsCustomNode = true };
        }

        /// <summary>
        /// Two depths are the same when both are the custom node, or of the same name and size.
        /// </summary>
        public override bool Equals(object obj)
        {
            MaterialDepth other = obj as MaterialDepth;
            if (other == null)
                return false;
            if (IsCustomNode || other.IsCustomNode)
                return IsCustomNode == other.IsCustomNode;
            return Name == other.Name && Size == other.Size;
        }

        public override int GetHashCode()
        {
            return IsCustomNode ? 0 : (Name ?? string.Empty).GetHashCode() ^ Size.GetHashCode();
        }

        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }

    /// <summary>
    /// The property grid's picker of a member depth: the depths of the materials a category
    /// offers (one node a depth, shallowest first), with the custom node where asked for.
    /// </summary>
    [Serializable]
    public class MaterialDepthPicker : StringPicker
    {
        /// <summary>
        /// Whether the custom node is offered beside the named depths.
        /// </summary>
        public enum DisplayType
        {
            None,
            Custom
        }

        public MaterialDepthPicker(IList<MaterialDepth> depths, MaterialDepth selected)
            : base(depths.ToList(), (object)selected)
        {
        }

        public MaterialDepthPicker(MaterialDepthPicker source)
            : base(source)
        {
        }

        /// <summary>
        /// The picked node, its index and the number of nodes.
        /// </summary>
        public MaterialDepthSelection ContainedMaterialDepthSelection
        {
            get { return new MaterialDepthSelection(this); }
        }

        public static MaterialDepthPicker NewInstance(float size, MaterialApplicationCategory category, bool includeCustom, IFacilityAccessor facilityAccessor)
        {
            return NewInstance(size, category, includeCustom, DisplayType.None, facilityAccessor);
        }

        /// <summary>
        /// The depths of the category's materials at the facility; the node of the given size is
        /// picked, else the custom node (when offered), else the first.
        /// </summary>
        public static MaterialDepthPicker NewInstance(float size, MaterialApplicationCategory category, bool includeCustom, DisplayType displayType, IFacilityAccessor facilityAccessor)
        {
            List<MaterialDepth> depths = new List<MaterialDepth>();
            ConsiderList considerList = facilityAccessor == null ? null
                : DesignMaterialSelection.NewInstance(category, facilityAccessor.FacilityID).SelectedInventoryConsiderList;
            if (considerList != null)
            {
                foreach (IMaterial material in considerList.LicensedMaterials.OrderBy(m => m.ActualDepth))
                {
                    if (!depths.Any(d => d.Size == material.ActualDepth))
                        depths.Add(new MaterialDepth(material));
                }
            }
            MaterialDepth custom = MaterialDepth.CreateCustomMaterialDepthNode();
            if (includeCustom || displayType == DisplayType.Custom)
                depths.Add(custom);
            MaterialDepth selected = depths.FirstOrDefault(d => !d.IsCustomNode && d.Size == size)
                ?? (depths.Contains(custom) ? custom : depths.FirstOrDefault());
            return new MaterialDepthPicker(depths, selected);
        }
    }

    /// <summary>
    /// The selection a depth picker holds.
    /// </summary>
    public class MaterialDepthSelection
    {
        private readonly MaterialDepthPicker picker;

        public MaterialDepthSelection(MaterialDepthPicker picker)
        {
            this.picker = picker;
        }

        public MaterialDepth SelectedMat
        {
            get { return Count == 0 ? null : picker.CurrentData as MaterialDepth; }
        }

        public int SelectedIndex
        {
            get { return picker.CurrentIndex; }
            set { picker.CurrentIndex = value; }
        }

        public int Count
        {
            get { return picker.Contents.Count; }
        }
    }
}
