/*
 * Groups three UnitJntLoad values, for the back side, the front side and from the top, into one
 * joint load. Any of them may be null, and the constructor stores each reference as given.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class JntLoad
	{
		public JntLoad() { }
		public JntLoad(UnitJntLoad loadBackSide, UnitJntLoad loadFrontSide, UnitJntLoad loadFromTop)
		{
			this.LoadBackSide = loadBackSide;
			this.LoadFrontSide = loadFrontSide;
			this.LoadFromTop = loadFromTop;
		}

		public UnitJntLoad LoadBackSide { get; set; }
		public UnitJntLoad LoadFrontSide { get; set; }
		public UnitJntLoad LoadFromTop { get; set; }
	}
}
