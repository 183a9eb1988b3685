/*
 * Holds the presentation settings common to every property-grid style: caption, data source,
 * controller, button visibility, a custom action button and its position, a property-count
 * override, and property modifiers with a change callback. Most members are plain get/set pairs.
 * The controller is fixed at construction and may not be null, and ShowCustom and CustomButtonText
 * derive from the custom action button. ImageUpdateParameters pairs update flags with a zoom
 * rectangle and offers three preset values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using LormeNix.DisplayProperties.Filters;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// This is an abstract style that just includes the caption text, an object as the data source and the default actions
	/// </summary>
    [Serializable]
    public class PropertyGridStyleBase
    {
        #region Constructors
        public PropertyGridStyleBase(string captionText) : this(captionText, DefaultGridStyleController.Instance)
        {}

        public PropertyGridStyleBase(string captionText, IPropertyGridController controller)
		{
            _captionText = captionText;
			// A null controller throws here, so Controller is never null afterwards.
			_controller = controller ?? throw new ArgumentNullException("controller");
		}
		#endregion Constructors
        #region Public Content

	    public DisplayPropertiesBase Properties
	    {
            get {  return _properties; }
            set { _properties = value; }
	    }

        public string CaptionText
        {
            get { return _captionText; }
        }

        public string CustomButtonText
        {
            get
            {
                // No custom button gives an empty string rather than null.
                if (CustomActionButton == null)
                    return string.Empty;
                return CustomActionButton.Name;
            }
        }

        public Point CustomButtonPosition
        {
            get { return customButtonPosition; }
            set { customButtonPosition = value; }
        }
	    public IPropertyGridController Controller
	    {
            get { return _controller; }
	    }
        public int PropertyCountOverride
        {
            get { return propertyCountOverride; }
            // Negative values clamp to 0: −5 stores 0, while 7 stores 7.
            set { propertyCountOverride = (value > 0 ? value : 0); }
        }
        /// <summary>
        /// Static and writable, so one value is shared by all styles; it starts at Int32.MaxValue.
        /// </summary>
        public static int PropertyCountLargestToFitOnScreen = Int32.MaxValue;
        
        /// <summary>
        /// When this property is true, the manager will handle all cancel actions and the grid style won't have any default cancel behavior
        /// </summary>
        public bool ManagerHandlesCancel
        {
            get { return managerHandlesCancel; }
            set { managerHandlesCancel = value; }
        }

	    public bool ShowOk
	    {
	        get { return showOk; }
	        set { showOk = value; }
	    }
	    public bool ShowCancel
	    {
	        get { return showCancel; }
	        set { showCancel = value; }
	    }
	    public bool ShowCustom
	    {
	        // There is no separate flag: setting CustomActionButton turns the custom button on,
	        // and setting it to null turns it off.
	        get { return customActionButton != null; }
	    }
	    public bool ShowStatusBar
	    {
	        get { return showStatusBar; }
	        set { showStatusBar = value; }
	    }
	    public ObjectAction CustomActionButton
	    {
	        get { return customActionButton; }
	        set { customActionButton = value; }
	    }
	    public bool ShowDoNotShow
	    {
            get { return _showDoNotShow; }
            set { _showDoNotShow = value; }
	    }
        public List<IDisplayPropertyModifierSetting> DisplayPropertyModifiers
        {
            get { return _displayPropertyModifiers; }
            set { _displayPropertyModifiers = value; }
        }
        public PropertyModifierSelectionChangedDelegate PropertyModifierChangedCallback
        {
            get { return propertyModifierChangedCallback; }
            set { propertyModifierChangedCallback = value; }
        }
	    #endregion //Public Content

        #region Protected Members

		/// <summary>
		/// Assigned by derived constructors such as PropertyGridSingleObjectStyle's, and
		/// replaceable through Properties.
		/// </summary>
		protected DisplayPropertiesBase _properties;
		protected String _captionText = "";
		protected Point customButtonPosition; //just top left by default

        /// <summary>
        /// Starts as an empty list, but the setter accepts any list, including null.
        /// </summary>
        private List<IDisplayPropertyModifierSetting> _displayPropertyModifiers = new List<IDisplayPropertyModifierSetting>();
	    private readonly IPropertyGridController _controller;
        /// <summary>
        /// OK, Cancel and the status bar start visible; the do-not-show option starts hidden.
        /// </summary>
        private bool showOk = true;
        private bool showCancel = true;
        private bool showStatusBar = true;
        private int propertyCountOverride;
        private bool managerHandlesCancel;
        private ObjectAction customActionButton;
        private bool _showDoNotShow;
        private PropertyModifierSelectionChangedDelegate propertyModifierChangedCallback;
        #endregion //Protected Members
	}
    
    public struct ImageUpdateParameters
    {
        private ImageUpdateFlags updateFlags;
        private RectangleF zoomBounds;

        /// <summary>
        /// Default is the struct's default value; Redraw and BestFit each set a single flag with an
        /// empty zoom rectangle.
        /// </summary>
        public static readonly ImageUpdateParameters Default = new ImageUpdateParameters();
        public static readonly ImageUpdateParameters Redraw =
            new ImageUpdateParameters(ImageUpdateFlags.Redraw, RectangleF.Empty);
        public static readonly ImageUpdateParameters BestFit =
            new ImageUpdateParameters(ImageUpdateFlags.BestFit, RectangleF.Empty);

        public ImageUpdateFlags UpdateFlags
        {
            get { return updateFlags; }
            set { updateFlags = value; }
        }

        public RectangleF ZoomBounds
        {
            get { return this.zoomBounds; }
            set { zoomBounds = value; }
        }

        public ImageUpdateParameters(ImageUpdateFlags imageUpdateFlags, RectangleF zoomRectangle)
        {
            this.updateFlags = imageUpdateFlags;
            this.zoomBounds = zoomRectangle;
        }
    }
}
