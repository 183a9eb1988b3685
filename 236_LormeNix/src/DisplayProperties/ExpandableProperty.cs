using System;

namespace LormeNix.DisplayProperties
{
	[Serializable]
    public class ExpandableProperty
    {
		#region <<Properties>>
        public string CategoryLabel
        {
            get
            {
                return categoryLabel;
            }
            set
            {
                this.categoryLabel = value;
            }

        }
        public string PropertyLabel
        {
            get
            {
                return propertyLabel;
            }
            set
            {
                this.propertyLabel = value;
            }

        }
		public DisplayPropertiesBase Property
		{
			get
			{
				return this.property;
			}
			set
			{
				this.property = value;
			}
		}
		#endregion
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="property">The property.</param>
		/// <param name="categoryLabel">The category label.</param>
		/// <param name="propertyLabel">The property label.</param>
		public ExpandableProperty(DisplayPropertiesBase property, string categoryLabel, string propertyLabel)
		{
			this.categoryLabel = categoryLabel;
			this.propertyLabel = propertyLabel;
			// Property is not checked for null here. A composite still registers its events when
			// the wrapper is added.
			this.property = property;
		}
		/// <summary>
		/// String category label.
		/// </summary>
		string categoryLabel;
		/// <summary>
		/// String property label.
		/// </summary>
		string propertyLabel;
		/// <summary>
		/// Display properties containing a DisplayPropertiesBase .
		/// </summary>
		DisplayPropertiesBase property;
    }
}
