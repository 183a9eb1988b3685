using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// What a new interior condition of a descriptive truss is made from: the span its
	/// measure-from rows measure, whether a bearing may be chosen, whether only a vertical is
	/// offered, and the level whose settings give the defaults.
	/// </summary>
	public class DescriptiveSupporterPropertiesParams
	{
		public float Span { get; set; }

		public bool IncludeBearingOption { get; set; }

		public bool VerticalOnly { get; set; }

		public ISettingsContainer<ICommonLevelSettings> Level { get; set; }
	}

	/// <summary>
	/// Makes the grid wrapper of a new interior condition for one kind of truss.
	/// </summary>
	public abstract class DisplayDescriptiveSupporterPropertiesFactory
	{
		public abstract DetailFactoryType GetDetailFactoryType();

		public abstract DisplayDescriptiveSupporterProperties GetInitialProperties(DescriptiveSupporterPropertiesParams propertiesParams);
	}
}
