using System;
using System.Diagnostics.CodeAnalysis;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// This is an abstract style that contains a single object as the data source and adds a default action; it is not abstract because it can be used as is but would be used to inherit from to add additional buttons
	/// </summary>
    [Serializable]
    public class PropertyGridSingleObjectStyle : PropertyGridStyleBase
    {
        #region Constructors
        public PropertyGridSingleObjectStyle(String captionText, DisplayPropertiesBase props)
            : this(captionText, props, DefaultGridStyleController.Instance)
		{}
        /// <summary>
        /// The base constructor throws ArgumentNullException for a null controller; props may be
        /// null.
        /// </summary>
        public PropertyGridSingleObjectStyle(String captionText, DisplayPropertiesBase props, IPropertyGridController controller) : base(captionText, controller)
		{
			_properties = props;
		}
		#endregion //Constructors
	}    
}
