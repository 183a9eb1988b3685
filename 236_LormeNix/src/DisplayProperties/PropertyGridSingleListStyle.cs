/*
 * Adds a list name, default actions, a header style, a current index and a preferred selection
 * property to the single-object grid style. The constructors chain down to the six-argument one.
 * Where arguments are omitted it fills in DefaultGridStyleController.Instance, the None header
 * style and index 0. One shared empty instance is built for the type.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// This is a derivative of PropertyGridStyle that adds another list of items
	/// </summary>
    [Serializable]
	public class PropertyGridSingleListStyle : PropertyGridSingleObjectStyle
	{
		#region Member Variables
		protected String _listName;
		/// <summary>
		/// Always a fresh empty collection from the constructor, and exposed without a setter.
		/// </summary>
		protected DefaultActionCollection _defaultActions;
		private String _preferredSelectionProperty;
		private PropertyGridSingleListHeaderStyle _headerStyle;
		private int _currentIndex;
		#endregion //Member Variables

		#region Accessors
		public String ListName
		{
			get { return _listName; }
		}
		public DefaultActionCollection DefaultActions
		{
			get { return _defaultActions; }
		}
		public String PreferredSelectionProperty
		{
			get { return _preferredSelectionProperty; }
			set { _preferredSelectionProperty = value; }
		}
		public PropertyGridSingleListHeaderStyle HeaderStyle
		{
			get { return _headerStyle; }
			set { _headerStyle = value; }
		}
		/// <summary>
		/// Starts at 0 unless a constructor is given another value; no range check is made.
		/// </summary>
		public int CurrentIndex
		{
			get { return _currentIndex; }
			set { _currentIndex = value; }
		}
		#endregion //Accessors
		#region Constructors
		public PropertyGridSingleListStyle(String captionText, DisplayPropertiesBase props, String listName)
			: this(captionText, props, listName, DefaultGridStyleController.Instance)
		{}
        public PropertyGridSingleListStyle(String captionText, DisplayPropertiesBase props, String listName, IPropertyGridController controller)
			: this(captionText, props, listName, PropertyGridSingleListHeaderStyle.None, controller)
		{}
		public PropertyGridSingleListStyle(String captionText, DisplayPropertiesBase props, String listName, PropertyGridSingleListHeaderStyle dropDownStyle)
			: this(captionText, props, listName, dropDownStyle, DefaultGridStyleController.Instance)
		{}
		public PropertyGridSingleListStyle(String captionText, DisplayPropertiesBase props, String listName, PropertyGridSingleListHeaderStyle dropDownStyle, IPropertyGridController controller)
			: this(captionText, props, listName, dropDownStyle, 0, controller)
		{}
		public PropertyGridSingleListStyle(String captionText, DisplayPropertiesBase props, String listName, PropertyGridSingleListHeaderStyle dropDownStyle, int currentIndex)
			: this(captionText, props, listName, dropDownStyle, currentIndex, DefaultGridStyleController.Instance)
		{}
		/// <summary>
		/// The props object goes to the base as the data source; the other arguments are stored
		/// without checks.
		/// </summary>
		public PropertyGridSingleListStyle(String captionText, DisplayPropertiesBase props, String listName, PropertyGridSingleListHeaderStyle dropDownStyle, int currentIndex, IPropertyGridController controller)
			: base(captionText, props, controller)
		{
			_listName = listName;
			_defaultActions = new DefaultActionCollection();
			_headerStyle = dropDownStyle;
			_currentIndex = currentIndex;
		}
		#endregion //Constructors

		#region Public Members
		/// <summary>
		/// Every call returns the same object, so changes made through its setters are seen by
		/// every caller.
		/// </summary>
		public static PropertyGridSingleListStyle EmtptyInstance
		{
            get { return PropertyGridSingleListStyle.empty; }
		}
		#endregion //Public Members
		#region Member Variables
		/// <summary>
		/// Created during type initialisation, with a new PropertyGridListContainer as its data and
		/// the default controller.
		/// </summary>
		private static PropertyGridSingleListStyle empty = new PropertyGridSingleListStyle("Caption", new PropertyGridListContainer(), "ListName");
		#endregion //Member Variables
	}
}
