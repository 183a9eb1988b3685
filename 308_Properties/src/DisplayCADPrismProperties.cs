using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.ElementLibrary;

namespace Properties
{
	/// <summary>
	/// A CAD prism's properties as the property grid shows them (part 193's CADPrismEntity hands
	/// them out with the prism's length).
	/// </summary>
	public class DisplayCADPrismProperties : DisplayCADLinearBaseProperties
	{
		public DisplayCADPrismProperties(DisplayCADPrismProperties otherProps)
			: base(otherProps)
		{
		}

		public DisplayCADPrismProperties(CADPrismProperties properties, ProductSpecificationCollection additionalProducts, bool isEditing)
			: base(properties, additionalProducts, isEditing)
		{
		}

		public override ElementObjectType ElementType
		{
			get { return ElementObjectType.Prism; }
		}

		public override DisplayCADBaseProperties Copy()
		{
			return new DisplayCADPrismProperties(this);
		}
	}
}
