using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Member;
using Daldaren.Serialization;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How the members of a header style take their material: fixed by the style, or shared by
    /// all its members.
    /// </summary>
    public enum HeaderStyleMemberMaterialMethod
    {
        Fixed,
        Shared,
    }

    /// <summary>
    /// A header style: its members (header, backers, ...) in order, its name and id, whether the user may
    /// delete it and whether it is a solid header. Written from its callers (the truss header
    /// style and the grid's backer pickers of this part; parts 186 and 204 read it).
    /// </summary>
    [Serializable]
    public abstract partial class HeaderStylePropertiesBase : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable, IDeserializationCallback
    {
        protected HeaderStylePropertiesBase()
        {
        }

        /// <summary>
        /// Copies the style and each of its members; the id only when asked.
        /// </summary>
        protected HeaderStylePropertiesBase(HeaderStylePropertiesBase copy, bool copyID)
        {
            Name = copy.Name;
            IsDeletable = copy.IsDeletable;
            IsSolidHeaderStyle = copy.IsSolidHeaderStyle;
            ID = copyID ? copy.ID : Guid.NewGuid();
            for (int i = 0; i < copy.Count; i++)
            {
                HeaderStyleMemberProperties member = copy[i] as HeaderStyleMemberProperties;
                Add(member != null ? new HeaderStyleMemberProperties(member) : copy[i]);
            }
        }

        /// <summary>The style's name, as the header shows it.</summary>
        public string Name { get; set; }

        public bool IsDeletable { get; set; }

        public Guid ID { get; set; }

        /// <summary>
        /// Whether the style is a solid header (its deletable flag is kept as saved).
        /// </summary>
        public bool IsSolidHeaderStyle { get; set; }

        public override void InitializeDefaultValues()
        {
        }

        public virtual void OnDeserialization(object sender)
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        public abstract HeaderStylePropertiesBase CreateCopy(bool copyID = true);

        public abstract DisplayPropertiesBase GetDisplaySetting();
    }

    /// <summary>
    /// One member of a header style: its kind, how many pieces, how it takes its material and the
    /// material.
    /// </summary>
    [Serializable]
    public class HeaderStyleMemberProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        public HeaderStyleMemberProperties(MemberType headerMemberType, int count, HeaderStyleMemberMaterialMethod materialMethod, NonDesignMaterialSelection material)
        {
            HeaderMemberType = headerMemberType;
            Count = count;
            MaterialMethod = materialMethod;
            Material = material;
        }

        public HeaderStyleMemberProperties(HeaderStyleMemberProperties source)
            : this(source.HeaderMemberType, source.Count, source.MaterialMethod, source.Material)
        {
            Type = source.Type;
            OnEdgeMember = source.OnEdgeMember;
            FixedPoint = source.FixedPoint;
            VerticalOffset = source.VerticalOffset;
        }

        private HeaderStyleMemberProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public MemberType HeaderMemberType { get; set; }

        /// <summary>
        /// The number of pieces of the member.
        /// </summary>
        public new int Count { get; set; }

        public HeaderStyleMemberMaterialMethod MaterialMethod { get; set; }

        public NonDesignMaterialSelection Material { get; set; }

        /// <summary>The member's role in the style (which of its opening's materials a dynamic member takes).</summary>
        public HeaderStyleMemberType Type { get; set; }

        /// <summary>Whether the member stands on its edge (its depth upright) rather than flat.</summary>
        public bool OnEdgeMember { get; set; }

        /// <summary>Whether the member is placed from the bottom of its style or hangs from its top.</summary>
        public HeaderStyleMemberFixedPoint FixedPoint { get; set; }

        /// <summary>How far the member is moved up from the point it is placed from.</summary>
        public float VerticalOffset { get; set; }

        public override void InitializeDefaultValues()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    /// <summary>
    /// The default header style's backer entry: its index stands for no member of the style.
    /// </summary>
    public static class DefaultHeaderStyleProperty
    {
        public const int HeaderBackerMemberIndex = -1;
    }

    /// <summary>
    /// Makes the header styles the grid starts from.
    /// </summary>
    public static class HeaderStylePropertiesFactory
    {
        /// <summary>
        /// A new header style, with no members yet.
        /// </summary>
        public static HeaderStylePropertiesBase CreateDefaultHeaderStyleProperty()
        {
            return new HeaderStylePropertiesTruss();
        }
    }

    /// <summary>
    /// A truss header style in the grid: a material picker for each of its backing members.
    /// </summary>
    public class DisplayHeaderStylePropertiesTruss : CompositeDisplayProperties
    {
        private readonly HeaderStylePropertiesTruss containedProperties;

        public DisplayHeaderStylePropertiesTruss(HeaderStylePropertiesTruss properties)
        {
            containedProperties = properties;
            for (int i = 0; i < properties.Count; i++)
            {
                HeaderStyleMemberProperties member = properties[i] as HeaderStyleMemberProperties;
                if (member != null && member.HeaderMemberType == MemberType.backing)
                {
                    CompositeProperties.Add(new DisplayPropertiesBackerMaterial(properties, i));
                }
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.truss_DefaultBackerMembers); }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return containedProperties;
        }
    }
}
