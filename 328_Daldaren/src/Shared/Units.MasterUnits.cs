namespace Daldaren.Shared
{
	public partial class Units
	{
		/// <summary>
		/// The units of the set the user works in (the display set), as part 006's floor truss reads
		/// its distance unit.
		/// </summary>
		public MasterUnitSet MasterUnits
		{
			get { return new MasterUnitSet((LengthUnits)GetDisplayUnitIndex(Type.Distance)); }
		}

		/// <summary>
		/// The units of one unit set.
		/// </summary>
		public sealed class MasterUnitSet
		{
			public MasterUnitSet(LengthUnits distance)
			{
				Distance = distance;
			}

			public LengthUnits Distance { get; }
		}
	}
}
