/*
 * Wraps one PlatedMemberConnection as SecondaryPart; the parameterless constructor leaves it null.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class PlatedHingeConnection
	{
		public PlatedMemberConnection SecondaryPart
		{
			get;
			set;
		}

		public PlatedHingeConnection()
		{
		}

		public PlatedHingeConnection(PlatedMemberConnection secondaryPart)
		{
			this.SecondaryPart = secondaryPart;
		}
	}
}
