using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using Daldaren.Geometry;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Serialization;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The point a header style member is placed from: the bottom of the style, or its top.
    /// </summary>
    public enum HeaderStyleMemberFixedPoint
    {
        Bottom,
        Top
    }

    /// <summary>
    /// A wall header style: its members in order (sills, the standing plies, fillers and backers,
    /// caps), each taking a fixed material or the one its opening gives for its role. It lays them
    /// out in the wall's cross section. Written from its callers (part 204's openings, custom
    /// headers, headers and plates).
    /// </summary>
    [Serializable]
    public class HeaderStyleProperties : HeaderStylePropertiesBase
    {
        public HeaderStyleProperties()
        {
            IsDeletable = true;
            ID = Guid.NewGuid();
        }

        public HeaderStyleProperties(HeaderStylePropertiesBase copy, bool copyID)
            : base(copy, copyID)
        {
        }

        private HeaderStyleProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override HeaderStylePropertiesBase CreateCopy(bool copyID = true)
        {
            return new HeaderStyleProperties(this, copyID);
        }

        public override DisplayPropertiesBase GetDisplaySetting()
        {
            return new DisplayHeaderStyleProperties(this);
        }

        /// <summary>
        /// Gives a shared member the material its opening gives for its role (header, filler,
        /// backer, cap or sill); a fixed member keeps its own.
        /// </summary>
        public void SetupMaterials(HeaderStyleMemberProperties member, MaterialSelectionBase header, MaterialSelectionBase filler, MaterialSelectionBase backer, MaterialSelectionBase cap, MaterialSelectionBase sill)
        {
            if (member.MaterialMethod == HeaderStyleMemberMaterialMethod.Fixed && member.Material != null)
            {
                return;
            }
            NonDesignMaterialSelection material = MaterialFor(member, header, filler, backer, cap, sill) as NonDesignMaterialSelection;
            if (material != null)
            {
                member.Material = material;
            }
        }

        /// <summary>
        /// Each member's rectangle in the wall's cross section (x across the wall from its first
        /// face, y up from the bottom of the style): sills lie flat across the wall at the bottom,
        /// the standing members stand side by side on them (their upright side the material's
        /// depth, or its width when the material is rotated), a filler takes what is left of the
        /// wall's thickness, and caps lie flat across the wall on top. A member placed from the top
        /// hangs from the top of the standing members; each is moved up by its vertical offset.
        /// Members with no material are left out.
        /// </summary>
        public Hashtable GetMemberCrossSections(float wallThickness, MaterialSelectionBase header, MaterialSelectionBase filler, MaterialSelectionBase backer, MaterialSelectionBase cap, MaterialSelectionBase sill, Guid facilityId)
        {
            Hashtable sections = new Hashtable();
            ArrayList standing = new ArrayList();
            ArrayList fillers = new ArrayList();
            ArrayList caps = new ArrayList();
            float bottom = 0f;
            foreach (object item in this)
            {
                HeaderStyleMemberProperties member = item as HeaderStyleMemberProperties;
                IMaterial material = member == null ? null : SelectedMaterial(MaterialFor(member, header, filler, backer, cap, sill));
                if (material == null)
                {
                    continue;
                }
                switch (member.Type)
                {
                    case HeaderStyleMemberType.MultiPlySillLocation1:
                        float sillHeight = material.ActualWidth * Math.Max(1, member.Count);
                        sections[member] = new FRect(0f, bottom + sillHeight + member.VerticalOffset, wallThickness, bottom + member.VerticalOffset);
                        bottom += sillHeight + member.VerticalOffset;
                        break;
                    case HeaderStyleMemberType.CapOrSill:
                    case HeaderStyleMemberType.HeaderCap:
                        caps.Add(member);
                        break;
                    case HeaderStyleMemberType.Filler:
                    case HeaderStyleMemberType.HeaderFiller:
                        fillers.Add(member);
                        break;
                    default:
                        standing.Add(member);
                        break;
                }
            }

            float x = 0f;
            float top = bottom;
            foreach (HeaderStyleMemberProperties member in standing)
            {
                IMaterial material = SelectedMaterial(MaterialFor(member, header, filler, backer, cap, sill));
                float across = (material.IsRotated ? material.ActualDepth : material.ActualWidth) * Math.Max(1, member.Count);
                float upright = material.IsRotated ? material.ActualWidth : material.ActualDepth;
                sections[member] = new FRect(x, bottom + member.VerticalOffset + upright, x + across, bottom + member.VerticalOffset);
                top = Math.Max(top, bottom + member.VerticalOffset + upright);
                x += across;
            }
            // A member placed from the top hangs from the tallest standing member.
            foreach (HeaderStyleMemberProperties member in standing)
            {
                FRect rect = (FRect)sections[member];
                if (member.FixedPoint == HeaderStyleMemberFixedPoint.Top)
                {
                    float height = rect.Top - rect.Bottom;
                    sections[member] = new FRect(rect.Left, top - member.VerticalOffset, rect.Right, top - member.VerticalOffset - height);
                }
            }
            foreach (HeaderStyleMemberProperties member in fillers)
            {
                IMaterial material = SelectedMaterial(MaterialFor(member, header, filler, backer, cap, sill));
                float across = wallThickness - x;
                if (across > 0f)
                {
                    float upright = Math.Max(top - bottom, material.IsRotated ? material.ActualWidth : material.ActualDepth);
                    sections[member] = new FRect(x, bottom + member.VerticalOffset + upright, wallThickness, bottom + member.VerticalOffset);
                    top = Math.Max(top, bottom + member.VerticalOffset + upright);
                    x = wallThickness;
                }
            }
            foreach (HeaderStyleMemberProperties member in caps)
            {
                IMaterial material = SelectedMaterial(MaterialFor(member, header, filler, backer, cap, sill));
                float height = material.ActualWidth * Math.Max(1, member.Count);
                sections[member] = new FRect(0f, top + member.VerticalOffset + height, wallThickness, top + member.VerticalOffset);
                top += member.VerticalOffset + height;
            }
            return sections;
        }

        /// <summary>
        /// A fixed member's own material; a shared one takes its opening's for its role.
        /// </summary>
        private static MaterialSelectionBase MaterialFor(HeaderStyleMemberProperties member, MaterialSelectionBase header, MaterialSelectionBase filler, MaterialSelectionBase backer, MaterialSelectionBase cap, MaterialSelectionBase sill)
        {
            if (member.MaterialMethod == HeaderStyleMemberMaterialMethod.Fixed && member.Material != null)
            {
                return member.Material;
            }
            MaterialSelectionBase shared;
            switch (member.Type)
            {
                case HeaderStyleMemberType.Filler:
                case HeaderStyleMemberType.HeaderFiller:
                case HeaderStyleMemberType.VISIBLE_SPACER:
                    shared = filler;
                    break;
                case HeaderStyleMemberType.HdrBackerPly:
                case HeaderStyleMemberType.HeaderBacker:
                    shared = backer;
                    break;
                case HeaderStyleMemberType.CapOrSill:
                case HeaderStyleMemberType.HeaderCap:
                    shared = cap;
                    break;
                case HeaderStyleMemberType.MultiPlySillLocation1:
                    shared = sill;
                    break;
                default:
                    shared = header;
                    break;
            }
            return shared ?? member.Material;
        }

        private static IMaterial SelectedMaterial(MaterialSelectionBase selection)
        {
            return selection == null ? null : selection.SelectedInstanceMaterial;
        }
    }

    /// <summary>
    /// A wall header style in the grid: a material picker for each of its backing members.
    /// </summary>
    public class DisplayHeaderStyleProperties : CompositeDisplayProperties
    {
        private readonly HeaderStyleProperties containedProperties;

        public DisplayHeaderStyleProperties(HeaderStyleProperties properties)
        {
            containedProperties = properties;
            for (int i = 0; i < properties.Count; i++)
            {
                HeaderStyleMemberProperties member = properties[i] as HeaderStyleMemberProperties;
                if (member != null && member.HeaderMemberType == Daldaren.Member.MemberType.backing)
                {
                    CompositeProperties.Add(new DisplayPropertiesBackerMaterial(properties, i));
                }
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return containedProperties.Name ?? Strings.Text(Strings.ID.truss_DefaultBackerMembers); }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return containedProperties;
        }
    }
}
