using System;
using System.ComponentModel;

using Daldaren.Shared;

using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Presents a Display Properties version of the <see cref="VerticalBlockProperties"/> object.
	/// </summary>
	[Serializable]
	public class DisplayExtensionBlockProperties : DisplayVerticalBlockProperties
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayExtensionBlockProperties"/> class.
		/// </summary>
		public DisplayExtensionBlockProperties() : base()
		{
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayExtensionBlockProperties"/> class with the specified display properties.
		/// </summary>
		public DisplayExtensionBlockProperties(DisplayExtensionBlockProperties dispProps) : base(dispProps)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DisplayExtensionBlockProperties"/> class with the specified properties.
		/// </summary>
		public DisplayExtensionBlockProperties(VerticalBlockProperties props) : base(props)
		{
		}

		#endregion Constructors


		#region Display Data

		/// <summary>
		/// Gets the display name of the property.
		/// </summary>
		/// <value>The display name of the property.</value>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			// The instance name is the same localized text as the type name.
			get { return this.DisplayPropertyTypeName; }
		}
		/// <summary>
		/// Gets the display name of this type of property.
		/// </summary>
		/// <value>The display name of this type of property.</value>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			// The label text is the only thing that separates the extension block wrapper from the
			// field block wrapper. Both edit the same VerticalBlockProperties type.
			get	{ return Strings.Text(Strings.ID.WEB_SECTION_LINE_EXTE_LABL_TEXT); }
		}


		#endregion Display Data
	}
}
