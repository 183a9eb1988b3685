using System;
using Daldaren;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;

namespace Daldaren.UI
{
    /// <summary>
    /// Start-up settings for a view window. The parameterless constructor seeds the ribbon and tab
    /// layout from the current user interface settings, and the copy constructors carry those
    /// values over without reading the settings again.
    /// </summary>
    public class ViewFrameParameters
    {
        private ViewType initialViewType;
        private bool minimizeRibbon;
        private bool searchRibbonVisible;
        private bool searchRibbonDropdownVisible;
        private bool tabStripDockedBottom;

        /// <summary>
        /// Gets the initial type of the view frame to display.
        /// </summary>
        /// <value>The type of the view frame.</value>
        public ViewType InitialViewType
        {
            get { return initialViewType; }
        }


        /// <summary>
        /// Localized title of the initial view. It is recomputed on every read, so it follows the
        /// current string table rather than the one in use when this instance was built.
        /// </summary>
        public string PeripheralViewName
        {
            get { return DetermineViewTitle(initialViewType); }
        }


        /// <summary>
        /// Gets or sets a value indicating whether [minimize ribbon].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [minimize ribbon]; otherwise, <c>false</c>.
        /// </value>
        public bool MinimizeRibbon
        {
            get { return minimizeRibbon; }
            set { minimizeRibbon = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [search ribbon visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [search ribbon visible]; otherwise, <c>false</c>.
        /// </value>
        public bool SearchRibbonVisible
        {
            get { return searchRibbonVisible; }
            set { searchRibbonVisible = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [search ribbon dropdown visible].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [search ribbon dropdown visible]; otherwise, <c>false</c>.
        /// </value>
        public bool SearchRibbonDropdownVisible
        {
            get { return searchRibbonDropdownVisible; }
            set { searchRibbonDropdownVisible = value; }
        }

        public bool TabStripDockedBottom
        {
            get { return tabStripDockedBottom; }
            set { tabStripDockedBottom = value; }
        }


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewFrameParameters"/> class.
        /// </summary>
        public ViewFrameParameters()
        {
            initialViewType = ViewType.None;
            // The stored setting says whether the ribbon is expanded, so it is inverted here. A
            // user with the ribbon expanded gets MinimizeRibbon false.
            MinimizeRibbon = !ApplicationFrame.UISettings.ExpandedRibbon;
            SearchRibbonVisible = ApplicationFrame.UISettings.SearchRibbonVisible;
            SearchRibbonDropdownVisible = ApplicationFrame.UISettings.SearchRibbonDropdownVisible;
            TabStripDockedBottom = ApplicationFrame.UISettings.TabStripDockedBottom;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewFrameParameters"/> class.
        /// </summary>
        /// <param name="initialViewFrameType">Type of the initial view frame.</param>
        public ViewFrameParameters(ViewType initialViewFrameType)
            : this()
        {
            // Chains to the parameterless constructor first, so the layout flags come from the
            // user settings and only the view type is overridden.
            this.initialViewType = initialViewFrameType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewFrameParameters"/> class.
        /// </summary>
        /// <param name="initialViewFrameType">Type of the initial view frame.</param>
        /// <param name="source">The source.</param>
        public ViewFrameParameters(ViewType initialViewFrameType, ViewFrameParameters source)
            : this(source)
        {
            this.initialViewType = initialViewFrameType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewFrameParameters"/> class.
        /// </summary>
        /// <param name="source">The source <see cref="ViewFrameParameters"/>.</param>
        public ViewFrameParameters(ViewFrameParameters source)
        {
            // Reads the private fields of source directly. A null source fails here with a
            // NullReferenceException.
            initialViewType = source.initialViewType;
            minimizeRibbon = source.minimizeRibbon;
            searchRibbonVisible = source.searchRibbonVisible;
            searchRibbonDropdownVisible = source.searchRibbonDropdownVisible;
            tabStripDockedBottom = source.tabStripDockedBottom;
        }
        #endregion Constructors

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Produces output such as Input - "<localized title>". The null check guards the
            // title, but the shown switch always yields a non-null string for known cases.
            return String.Format("{0} - \"{1}\"", initialViewType, (PeripheralViewName == null ? "NULL" : PeripheralViewName));
        }

        private string DetermineViewTitle(ViewType viewFrameType)
        {
            string title = null;
            switch (viewFrameType)
            {
                case ViewType.Input:
                    {
                        title = Strings.Text(Strings.ID.ViewFrameRoofInputText);
                        break;
                    }
                case ViewType.DesignerView:
                    {
                        title = Strings.Text(Strings.ID.ViewFrameRoofViewerText);
                        break;
                    }
                case ViewType.RoofGeometry:
                    {
                        title = Strings.Text(Strings.ID.ViewRoofGeometry);
                        break;
                    }
                case ViewType.SpreadSheet:
                    {
                        title = Strings.Text(Strings.ID.ViewSpreadSheet);
                        break;
                    }

                case ViewType.Takeoff:
                    {
                        title = Strings.Text(Strings.ID.ViewRoofTakeOff);
                        break;
                    }

                // View types without a localized entry, including Undefined, fall back to the enum
                // member name. An unmapped view therefore still gets a readable, though not
                // localized, title.
                default:
                    {
                        title = viewFrameType.ToString();
                        break;
                    }
            }
            return title;
        }
    }
}
