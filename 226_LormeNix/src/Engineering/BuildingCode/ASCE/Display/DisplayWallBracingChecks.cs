/*
 * Wraps a WallBracingChecks object so a property grid can show and edit its three settings. Each
 * getter builds a fresh YesNo, EnumPicker or StringPicker from the wrapped object. Each setter
 * writes the chosen value straight back into that object. The IRC flag is fixed at construction,
 * and the project type and story rows name it in their DynamicBrowsable attribute.
 * GetBaseProperties returns the same wrapped instance, so edits made here change that object.
 */
using LormeNix.DisplayProperties;
using LormeNix.Infrastructure.Resources.Strings;
using System.Collections.Generic;
using System.ComponentModel;

using BCstrings = LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings;

namespace LormeNix.Engineering.BuildingCode.ASCE.Display
{
    public class DisplayWallBracingChecks : DisplayPropertiesBase
    {
        #region Fields
        /// <summary>
        /// Every display property reads and writes through this object. The private parameterless
        /// constructor leaves it null.
        /// </summary>
        private readonly WallBracingChecks containedProps;
        #endregion

        [Browsable(false)]
        public bool IsIRC
        {
            get { return isIRC; }
        }
        /// <summary>
        /// Only the two-argument constructor sets this. In every other case it stays false.
        /// </summary>
        private readonly bool isIRC;

        #region Constructor(s)

        private DisplayWallBracingChecks() : base()
        {
        }

        public DisplayWallBracingChecks(WallBracingChecks wallChecks) : base()
        {
            this.containedProps = wallChecks;
        }

        /// <summary>
        /// Chains to the one-argument constructor first, so containedProps is assigned before
        /// isIRC.
        /// </summary>
        public DisplayWallBracingChecks(WallBracingChecks wallChecks, bool isIRC)
            : this(wallChecks)
        {
            this.isIRC = isIRC;
        }

        #endregion //Constructor(s)

        #region DisplayPropertiesBase overrides
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return Strings.Text(BCstrings.ConsiderWindBracingLocalization);
            }
        }
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return Strings.Text(BCstrings.ConsiderWindBracingLocalization);
            }
        }
        #endregion //DisplayPropertiesBase overrides

        #region IDisplayPropertiesBase overrides
        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            return containedProps;
        }
        #endregion //IDisplayPropertiesBase overrides

        #region Exposed Display Properties

        /// <summary>
        /// RefreshProperties.All asks the grid to re-query every row after this value changes.
        /// </summary>
        [SortHint(0)]
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(BCstrings.Property_WallBracingChecks_Category, 80)]
        [LocDisplayName(BCstrings.Property_WallBracingChecks)]
        [LocDescription(BCstrings.Property_WallBracingChecks_ConsiderBracingAnalysisDesc)]
        public YesNo DisplayConsiderWallBracingAnalysis
        {
            get
            {
                return new YesNo(containedProps.ConsiderWallBracing);
            }
            set
            {
                containedProps.ConsiderWallBracing = value.Value;
            }
        }

        [SortHint(10)]
        [DynamicBrowsable("IsIRC")]
        [CategorySortHint(BCstrings.Property_WallBracingChecks_Category, 80)]
        [LocDisplayName(BCstrings.Property_WallBracingChecks_ProjectType)]
        [LocDescription(BCstrings.Property_WallBracingChecks_ProjectTypeDesc)]
        public EnumPicker DisplayProjectType
        {
            get
            {
                return new EnumPicker(containedProps.ProjectType);
            }
            set
            {
                // CurrentData holds the selected enum value boxed, and the cast turns it back into
                // WallBracingProjectType.
                containedProps.ProjectType = (WallBracingProjectType)(value.CurrentData);
            }
        }

        [SortHint(20)]
        [DynamicBrowsable("IsIRC")]
        [CategorySortHint(BCstrings.Property_WallBracingChecks_Category, 80)]
        [LocDisplayName(BCstrings.Property_WallBracingChecks_NumberOfStories)]
        [LocDescription(BCstrings.Property_WallBracingChecks_NumberOfStoriesDesc)]
        public StringPicker DisplayNumberOfStories
        {
            get
            {
                List<StringPickerNode> nodes = new List<StringPickerNode>();

                StringPickerNode selectedNode = null;

                // Offers exactly 1, 2 and 3 stories, and each node carries its int as data. If
                // NumberOfStories is outside that range, for example 4, no node matches and
                // selectedNode stays null.
                for (int ii = 1; ii <= 3; ii++)
                {
                    StringPickerNode node = new StringPickerNode(ii.ToString(), ii);
                    if (ii == containedProps.NumberOfStories)
                    {
                        selectedNode = node;
                    }
                    nodes.Add(node);
                }

                return new StringPicker(nodes, selectedNode);
            }
            set
            {
                // Expects CurrentData to be one of the nodes built by the getter and reads the int
                // stored as its data.
                containedProps.NumberOfStories = (int)((value.CurrentData as StringPickerNode).data);
            }
        }
        #endregion //Exposed Display Properties
    }
}
