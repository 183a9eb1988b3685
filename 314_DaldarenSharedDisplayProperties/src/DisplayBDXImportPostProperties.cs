/*
 * Adapts a PostProperties object for a property grid. Each display property builds a fresh wrapper
 * object from the contained properties on every get and writes the chosen value back on set.
 * Attributes set each entry's category, sort position and localized name and description. The
 * constructors fill the private field, and GetBaseProperties returns that field, so all edits go
 * through it. The always-use flag is the exception: it lives only on this wrapper.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.Shared.DisplayProperties.ObjectJustification;
using Daldaren.Materials;
using Daldaren.LocalizedStrings;
using Daldaren.Workspace.Core;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    [DefaultProperty("DisplayPostMaterial")]
    public class DisplayBDXImportPostProperties : DisplayPropertiesBase
    {
        #region Contained Properties References

        /// <summary>
        /// Set only by the constructors; everything else reaches it through GetBaseProperties.
        /// </summary>
        private PostProperties containedProperties = null;
        [Browsable(false)]
        public PostProperties ContainedProperties
        {
            get
            {
                // Reads through the virtual GetBaseProperties rather than the field, so a subclass
                // override changes what every display property here edits.
                return GetBaseProperties() as PostProperties;
            }
        }

        #endregion

        #region Contained Properties Duplicated Display Classes

        #region Material Class

        /// <summary>
        /// Material, Ply and DisplayPostMaterial all read and write the same PostMaterialList, so
        /// setting any one of them changes what the other two show. RefreshProperties.Repaint makes
        /// the grid redraw after a change.
        /// </summary>
        [BrowsableByProgramSetting(typeof(ViewProperties), "DisplayIndividualMaterialProperties")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [CategorySortHint(Strings.ID.PartDataCategory1, 2)]
        [SortHint(2)]
        [LocDisplayName(Strings.ID.PostPropertyMaterialName)]
        [LocDescription(Strings.ID.PostPropertyMaterialDescription)]
        public MaterialPicker Material
        {
            get
            {
                // A new picker is built on each read, so changes made to it take effect only when
                // assigned back through the setter.
                return new MaterialPicker(ContainedProperties.PostMaterialList, FacilityAccessor);
            }
            set
            {
                ContainedProperties.PostMaterialList = value.DesignMaterialSelection;
            }
        }
        #endregion

        #region Ply Method

        [BrowsableByProgramSetting(typeof(ViewProperties), "DisplayIndividualMaterialProperties")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [CategorySortHint(Strings.ID.PartDataCategory1, 2)]
        [SortHint(4)]
        [LocDisplayName(Strings.ID.PostPropertyPlyDisplayName)]
        [LocDescription(Strings.ID.PostPropertyPlyDescription)]
        public PlyPicker Ply
        {
            get
            {
                // Unlike the material picker, this one is built from the material list alone,
                // without the facility accessor.
                return new PlyPicker(ContainedProperties.PostMaterialList);
            }
            set
            {
                ContainedProperties.PostMaterialList = value.DesignMaterialSelection;
            }
        }
        #endregion

        #region Display Post Material

        [CategorySortHint(Strings.ID.PartDataCategory1, 2)]
        [SortHint(1)]
        [LocDisplayName(Strings.ID.PostPropertyDisplayPostMaterialDisplayName)]
        [LocDescription(Strings.ID.PostPropertyDisplayPostMaterialDescription)]
        public DisplayDesignMaterialSelection DisplayPostMaterial
        {
            get
            {
                // Shown as the Materials display type, with null passed for the last argument.
                return new DisplayDesignMaterialSelection(ContainedProperties.PostMaterialList,
                    DisplayDesignMaterialSelection.MaterialSelectionDisplayType.Materials, FacilityAccessor, null);
            }
            set
            {
                ContainedProperties.PostMaterialList = value.ContainedSelection;
            }
        }
        #endregion

        #region Justification
        [ReadOnly(true)]
        [CategorySortHint(Strings.ID.LayoutImageProperty, 4)]
        [SortHint(1)]
        [LocDisplayName(Strings.ID.PostProperty_JustificationDisplayName)]
        [LocDescription(Strings.ID.PostProperty_JustificationDescription)]
        public ObjectJustification.Justification DisplayJustification
        {
            get
            {
                // Each read rebuilds the control from the four front corner locations, the shared
                // square outline and an image resource, then copies in the stored positions. The
                // cached field is overwritten every time.
                postJustification = new ObjectJustification.Justification(ObjectJustification.Locations.FrontTopLeft | ObjectJustification.Locations.FrontTopRight | 
                    ObjectJustification.Locations.FrontBottomLeft | ObjectJustification.Locations.FrontBottomRight , post, "woodLam.jpg", "Daldaren.Shared.Properties.Justification.Images", false);
                postJustification.horizontalJustification.Position = ContainedProperties.justification.HorizontalJust;
                postJustification.verticalJustification.Position = ContainedProperties.justification.VerticalJust;
                return postJustification;
            }

            set
            {
                // The grid marks this property read-only. The setter casts the control's positions
                // back to the PostProperties justification enums, vertical first.
                ContainedProperties.justification.VerticalJust = (PostProperties.VerticalJustification)value.verticalJustification.Position;
                ContainedProperties.justification.HorizontalJust = (PostProperties.HorizontalJustification)value.horizontalJustification.Position;
            }
        }

        /// <summary>
        /// A square 5 units on a side, starting at the origin. It is static, so every instance
        /// passes the same outline to Justification.
        /// </summary>
        private static Point[] post = new Point[]
        {
            new Point(0,0),
            new Point(5,0),
            new Point(5,5),
            new Point(0,5)
        };
        /// <summary>
        /// Holds the last object returned by DisplayJustification's getter.
        /// </summary>
        private ObjectJustification.Justification postJustification = null;
        #endregion

        #region Bottom Height
        [CategorySortHint(Strings.ID.HammerheadPartClassPostInfo, 5)]
        [SortHint(3)]
        [LocDisplayName(Strings.ID.PostPropertyBottomHeightDisplayName)]
        [LocDescription(Strings.ID.PostPropertyBottomHeightDescription)]
        public Distance DisplayBottomHeight
        {
            get
            {
                // The raw height is wrapped in a Distance for display, and the setter stores its
                // Value back.
                return new Distance(ContainedProperties.BottomHeight);
            }
            set
            {
                ContainedProperties.BottomHeight = value.Value;
            }
        }
        #endregion

        #region Top Height
        [CategorySortHint(Strings.ID.HammerheadPartClassPostInfo, 5)]
        [SortHint(4)]
        [LocDisplayName(Strings.ID.PostPropertyTopHeightDisplayName)]
        [LocDescription(Strings.ID.PostPropertyTopHeightDescription)]
        public Distance DisplayTopHeight
        {
            get
            {
                return new Distance(ContainedProperties.TopHeight);
            }
            set
            {
                ContainedProperties.TopHeight = value.Value;
            }
        }
        #endregion

        #region Always Use Post Properties

        [CategorySortHint(Strings.ID.HammerheadPartClassPostInfo, 5)]
        [SortHint(100)]
        [LocDisplayName(Strings.ID.AlwaysUsePostProps)]
        [LocDescription(Strings.ID.AlwaysUsePostProps_Desc)]
        public YesNo DisplayAlwaysUsePostProps
        {
            get
            {
                return new YesNo(alwaysUsePostProps);
            }
            set 
            {
                alwaysUsePostProps = value.Value;
            }
        }
        /// <summary>
        /// Stored on this wrapper, not in PostProperties, so it starts true for each instance and
        /// is not part of what GetBaseProperties returns.
        /// </summary>
        private bool alwaysUsePostProps = true;
        #endregion

        #endregion

        #region Constructors
        public DisplayBDXImportPostProperties()
        {
            // Starts from default post properties so the getters have an object to read.
            containedProperties = new PostProperties();
        }

        public DisplayBDXImportPostProperties(PostProperties props)
        {
            // A null argument leaves the field null, so ContainedProperties and GetBaseProperties
            // return null.
            if (props == null)
            {
                containedProperties = null;
            }
            else
            {
                // Wraps a new PostProperties built from props, not props itself.
                containedProperties = new PostProperties(props);
            }
        }
        #endregion

        #region Miscellaneous

        public override Image GetDisplayImage()
        {
            // The grid icon comes from the shared image archive.
            return ImageArchiveCustom.GetCommonImage("toolsnavigator.enterPost.ico");
        }
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                // The display name and the type name both resolve to the same localized menu
                // string.
                return Strings.Text(Strings.ID.ctNavPostMenuName);
            }
        }
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.ctNavPostMenuName);
            }
        }
        /// <summary>
        /// The base-class hook that the ContainedProperties getter reads through.
        /// </summary>
        public override PropertiesBase GetBaseProperties()
        {
            return containedProperties;
        }
        #endregion
    }
}
