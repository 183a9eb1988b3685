// Stand-in for WPF's FontFamily and Fonts of PresentationCore (Mono has no WPF): the members that the
// report engine's font setting check reads (part 289, ValuePersistenceHelper.IsValidFontName), so
// that it runs under Mono. WPF's font list is not to be had here: asking for it is refused, which
// the check catches and then takes any font name.
using System.Collections.Generic;

namespace System.Windows.Media
{
	public class FontFamily
	{
		public FontFamily(string familyName)
		{
			Source = familyName;
		}

		public string Source { get; }

		public override string ToString() => Source;
	}

	public static class Fonts
	{
		public static ICollection<FontFamily> SystemFontFamilies =>
			throw new NotSupportedException("WPF's system fonts are not available under Mono.");
	}
}
