namespace Daldaren.LocalizedStrings
{
	public partial class Strings
	{
		/// <summary>
		/// Factory the shared string library calls to obtain this application's aliased string set.
		/// </summary>
		public class StringFactory : LormeNix.Infrastructure.Resources.Strings.StringFactory
		{
			public override LormeNix.Infrastructure.Resources.Strings.AliasedStrings GetStrings()
			{
				return new Daldaren.LocalizedStrings.StructureAliasedStrings();
			}
		}

		/// <summary>
		/// Supplies the licensed names that the shared library puts into localized strings; each
		/// value is read from SecurityChecker on every get, so it reflects the current licence.
		/// </summary>
		public class StructureNameSettings : LormeNix.Infrastructure.Resources.Strings.ApplicationNameSettings
		{
			public override string BrandName
			{
				get
				{
					return Daldaren.Security.SecurityChecker.LicensedBrandName;
				}
			}

			public override string SecondaryName
			{
				get
				{
					return Daldaren.Security.SecurityChecker.LicensedSecondaryName;
				}
			}

			public override string FullyQualifiedApplicationName
			{
				get
				{
					return Daldaren.Security.SecurityChecker.FullyQualifiedApplicationName;
				}
			}

			/// <summary>
			/// One shared instance is handed to both the screen and output settings, so both use
			/// the same name source.
			/// </summary>
			private static StructureNameSettings instance = new StructureNameSettings();

			internal static StructureNameSettings Instance
			{
				get
				{
					return instance;
				}
			}
		}

		public static string Text(Strings.ID id)
		{
			return LormeNix.Infrastructure.Resources.Strings.Strings.Text(id);
		}

		/// <summary>
		/// The text of a string given by its number (part 207's mirror caption).
		/// </summary>
		public static string Text(int id)
		{
			return getTextRawID(id);
		}

		/// <summary>
		/// Accepts a plain integer and casts it to ID; no range check is made here, so an undefined
		/// value goes straight to the lookup.
		/// </summary>
		internal static string getTextRawID(int id)
		{
			return Text((Daldaren.LocalizedStrings.Strings.ID)id);
		}

		/// <summary>
		/// Sets the alias for ALL string resources.
		/// </summary>
		/// <param name="aliasType">The supported alias type.</param>
		public static void SetAliasType(LormeNix.Infrastructure.Resources.Strings.AliasType aliasType)
		{
			LormeNix.Infrastructure.Resources.Strings.Strings.SetAliasType(aliasType);
		}

		/// <summary>
		/// Sets the alias for output resource strings.
		/// </summary>
		/// <param name="outputSet">The collection of string overrides to use for the output strings.</param>
		/// <param name="outputCulture">The culture pertaining to the resources in the output override Hashtable.</param>
		public static void SetOutputAlias(System.Collections.Hashtable outputSet, System.Globalization.CultureInfo outputCulture)
		{
			// Passes the licensed name settings along with the overrides, so output text and
			// screen text insert the same brand names.
			LormeNix.Infrastructure.Resources.Strings.Strings.SetOutputStringResourceSettings(outputSet, outputCulture, Daldaren.LocalizedStrings.Strings.StructureNameSettings.Instance);
		}

		/// <summary>
		/// Sets the alias for screen resource strings.
		/// </summary>
		/// <param name="screenSet">The collection of string overrides to use for the screen strings.</param>
		/// <param name="screenCulture">The culture pertaining to the resources in the screen override Hashtable.</param>
		public static void SetScreenAlias(System.Collections.Hashtable screenSet, System.Globalization.CultureInfo screenCulture)
		{
			LormeNix.Infrastructure.Resources.Strings.Strings.SetScreenStringResourceSettings(screenSet, screenCulture, Daldaren.LocalizedStrings.Strings.StructureNameSettings.Instance);
		}
	}
}
