namespace Daldaren.LocalizedStrings
{
	public partial class Strings
	{
		// Texts that part 318's detail settings read as properties of the class.
		public static string Tools
		{
			get { return Text(ID.Tools); }
		}

		public static string RoofTrussDetailVerticalPitchBreakDetail
		{
			get { return Text(ID.RoofTrussDetailVerticalPitchBreakDetail); }
		}
	}
}
