using System;
using System.ComponentModel;
using Daldaren.LocalizedStrings;
using Daldaren.Member;
using LormeNix.DisplayProperties;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The header styles every library starts with.
    /// </summary>
    public enum DefaultHeaderStyle
    {
        /// <summary>Two header plies with a filler between them and the wall's other face.</summary>
        FramedHeader,

        /// <summary>One solid product header, its material designed with its plies.</summary>
        Products
    }

    /// <summary>
    /// A library's wall header styles. A new collection holds the default styles.
    /// </summary>
    [Serializable]
    public class HeaderStyleCollectionProperties : PropertiesBase
    {
        public HeaderStyleCollectionProperties()
        {
            InitializeDefaultValues();
        }

        public override void InitializeDefaultValues()
        {
            Clear();
            HeaderStyleProperties framed = new HeaderStyleProperties();
            framed.ID = HeaderStyleLibraryAccessor.DefaultHeaderStyleIdentifier(DefaultHeaderStyle.FramedHeader);
            framed.Name = Strings.Text(Strings.ID.HeaderStyle_Solid2WithFiller);
            framed.IsDeletable = false;
            framed.Add(new HeaderStyleMemberProperties(MemberType.Header, 2, HeaderStyleMemberMaterialMethod.Shared, null) { Type = HeaderStyleMemberType.Main, OnEdgeMember = true });
            framed.Add(new HeaderStyleMemberProperties(MemberType.GapFiller, 1, HeaderStyleMemberMaterialMethod.Shared, null) { Type = HeaderStyleMemberType.Filler });
            Add(framed);

            HeaderStyleProperties products = new HeaderStyleProperties();
            products.ID = HeaderStyleLibraryAccessor.DefaultHeaderStyleIdentifier(DefaultHeaderStyle.Products);
            products.Name = Strings.Text(Strings.ID.HeaderStyle_HeaderStyle);
            products.IsDeletable = false;
            products.IsSolidHeaderStyle = true;
            products.Add(new HeaderStyleMemberProperties(MemberType.Header, 1, HeaderStyleMemberMaterialMethod.Shared, null) { Type = HeaderStyleMemberType.Main, OnEdgeMember = true });
            Add(products);
        }
    }

    /// <summary>
    /// The header styles as the library editor shows them (the type the library is asked for).
    /// </summary>
    public class DisplayHeaderStyleCollectionProperties : DisplayPropertiesBase
    {
        private readonly HeaderStyleCollectionProperties properties;

        public DisplayHeaderStyleCollectionProperties()
            : this(new HeaderStyleCollectionProperties())
        {
        }

        public DisplayHeaderStyleCollectionProperties(HeaderStyleCollectionProperties properties)
        {
            this.properties = properties;
        }

        public override PropertiesBase GetBaseProperties()
        {
            return properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => Strings.Text(Strings.ID.HeaderStyle_HeaderStyles);

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }

    /// <summary>
    /// Finds header styles in a library: the default styles' fixed ids, a library's styles, a
    /// style by id, and how many header plies a style holds.
    /// </summary>
    public static class HeaderStyleLibraryAccessor
    {
        private static readonly Guid FramedHeaderId = new Guid("5c0f2a8e-3f9b-4f21-9a57-2d1c6b0e4a11");

        private static readonly Guid ProductsId = new Guid("9b3e7d42-6a15-4c8f-8e20-7f4a1d5c3b22");

        public static Guid DefaultHeaderStyleIdentifier(DefaultHeaderStyle style)
        {
            return style == DefaultHeaderStyle.Products ? ProductsId : FramedHeaderId;
        }

        /// <summary>
        /// The library's header styles; the default ones where it holds none.
        /// </summary>
        public static HeaderStyleCollectionProperties GetHeaderStyles(ILibrarySettingsAccessor libraryAccessor)
        {
            HeaderStyleCollectionProperties styles = libraryAccessor == null ? null : libraryAccessor.GetLibrarySetting(typeof(DisplayHeaderStyleCollectionProperties)) as HeaderStyleCollectionProperties;
            return styles ?? new HeaderStyleCollectionProperties();
        }

        /// <summary>
        /// A copy of the style of that id in the collection (with the id kept), or null.
        /// </summary>
        public static HeaderStylePropertiesBase GetHeaderStyle(Guid id, HeaderStyleCollectionProperties styles)
        {
            if (styles == null)
            {
                return null;
            }
            foreach (object item in styles)
            {
                HeaderStylePropertiesBase style = item as HeaderStylePropertiesBase;
                if (style != null && style.ID == id)
                {
                    return style.CreateCopy(true);
                }
            }
            return null;
        }

        /// <summary>
        /// Whether the style is the solid product header.
        /// </summary>
        public static bool IsSolidHeaderStyle(Guid id)
        {
            return id == ProductsId;
        }

        /// <summary>
        /// The number of header plies (main members) of the library's style of that id; 0 when the
        /// library holds no such style.
        /// </summary>
        public static int GetHeaderCount(ILibrarySettingsAccessor libraryAccessor, Guid id)
        {
            HeaderStylePropertiesBase style = GetHeaderStyle(id, GetHeaderStyles(libraryAccessor));
            int count = 0;
            if (style != null)
            {
                foreach (object item in style)
                {
                    HeaderStyleMemberProperties member = item as HeaderStyleMemberProperties;
                    if (member != null && member.Type == HeaderStyleMemberType.Main)
                    {
                        count += Math.Max(1, member.Count);
                    }
                }
            }
            return count;
        }
    }
}
