namespace LormeNix.EngineeringProperties.NorthAmerica.DisplaySettings
{
	public partial class MaterialDependentDisplaySettings<T>
	{
		/// <summary>
		/// With false only the properties that the record's display settings configure are shown.
		/// Until a collector is handed in, the current material is none.
		/// </summary>
		public MaterialDependentDisplaySettings(bool registerAllProperties)
			: base(registerAllProperties)
		{
			_collectDataFunc = () => null;
		}
	}
}
