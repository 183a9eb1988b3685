/*
 * Caches per-category metadata for the MaterialApplicationCategory enum, read once from attributes
 * on each enum member. Hierarchy, display, licensing, combo box, UDM and rotation questions are
 * then answered from that cache. Reset fills the table by calling each Calc_ method for every enum
 * value, and the static constructor runs it, so every public lookup can index the table by the
 * category's integer value. Parent and child lists are built by scanning all enum values, mapping
 * each one through its replacement and keeping displayable children, and they are returned as
 * bit-set collections. Odd-size and hybrid masks are derived from those lists on first request and
 * then kept.
 */
using System;
using System.Reflection;
using Daldaren.Serialization;
using Daldaren.Security;

namespace Daldaren.Materials
{
	#region MatCatHelper
	public class MatCatHelper
	{
		/// <summary>
		/// Upper bound on category values a collection can hold: four 64-bit words give 256 bits
		/// (widened from two words, 128 bits, for the truss engine's categories that part 185 maps).
		/// </summary>
		public const int MAX_APP_CATS = 256;
		/// <summary>
		/// Number of 64-bit words per category mask; 4 × 64 equals MAX_APP_CATS, and the mask,
		/// collection and enumerator code all divide a category value by 64 to pick the word.
		/// </summary>
		internal const int CatArrayCount = 4;

		/// <summary>
		/// Indexed by the category's integer value, not by its position in the enum; filled by
		/// Reset and replaced as a whole on each call.
		/// </summary>
		private static MatCatMetaData[] MatCatLookup = null;

		/// <summary>
		/// Categories whose licensed material mask always gets bit 2 added in
		/// Calc_LicensedMatCatMask, whatever licence options are selected.
		/// </summary>
		static readonly MaterialApplicationCategoryCollection EWPApplicationTypes = new MaterialApplicationCategoryCollection(
			MaterialApplicationCategory.RoofMembers,
			MaterialApplicationCategory.FloorMembers,
			MaterialApplicationCategory.WallMembers_Wall,
			MaterialApplicationCategory.RoofMembers_Joist,
			MaterialApplicationCategory.RoofMembers_Joist_Ceiling,
			MaterialApplicationCategory.RoofMembers_Blocking,
			MaterialApplicationCategory.FloorMembers_Joist,
			MaterialApplicationCategory.FloorMembers_ParallelClosure,
			MaterialApplicationCategory.FloorMembers_NonParallelClosure,
			MaterialApplicationCategory.FloorMembers_Blocking,
			MaterialApplicationCategory.FloorMembers_CantileverClosure
		);

		/// <summary>
		/// Built lazily by GetOddSizeAppCatMask and then held for the process; Reset does not clear
		/// it, so it keeps reflecting the table as it was when first requested.
		/// </summary>
		static long[] oddSizeAppCatMask = null;

		static MatCatHelper()
		{
			// Fills the lookup before any static member runs, so the lookup methods never see a
			// null table.
			Reset();
		}

		/// <summary>
		/// Maps four newer categories onto older ones only while persisting to a file, so saved
		/// data holds values that older readers know; for example, Ledgers is written as Beam. With
		/// any other persist type, or for any other category, the input comes back unchanged.
		/// </summary>
		public static MaterialApplicationCategory EnsureMatCatIsLegacySafe( MaterialApplicationCategory cat )
		{
			MaterialApplicationCategory output = cat;
			if ( SerializeHelper.CurrentPersistType == SerializeHelper.PersistType.File )
			{
				if ( output == MaterialApplicationCategory.Sheathing_RoofBattens )
				{
					output = MaterialApplicationCategory.Sheathing_RoofSheathing;
				}
				else if ( output == MaterialApplicationCategory.Ledgers )
				{
					output = MaterialApplicationCategory.Beam;
				}
				else if ( output == MaterialApplicationCategory.Fasteners )
				{
					output = MaterialApplicationCategory.TrussConnectors;
				}
				else if( output == MaterialApplicationCategory.DoNotUse )
				{
					output = MaterialApplicationCategory.OldDoNotUse;
				}
			}
 			return output;
		}

		#region General Poopiness
		/// <summary>
		/// Returns an empty collection when parentCat, after replacement, is not itself a parent.
		/// Otherwise it scans every enum value, maps it through its replacement first, and keeps
		/// those whose parent is parentCat, that are not parents themselves and that are
		/// displayable. The parent is added when includeParent is set even if it is not
		/// displayable. Because the collection is a bit set, several values that map to one
		/// replacement still yield a single member.
		/// </summary>
		static MaterialApplicationCategoryCollection GetAllAppCatsByParent( MaterialApplicationCategory parentCat, bool includeParent )
		{
			MaterialApplicationCategoryCollection result = new MaterialApplicationCategoryCollection();
			parentCat = ValidateApplicationCategory( parentCat );
			if ( IsParentCategory( parentCat ) )
			{
				if ( includeParent && !result.Contains( parentCat ) )
				{
					result.Add( parentCat );
				}

				foreach ( object e in Enum.GetValues( typeof( MaterialApplicationCategory ) ) )
				{
					MaterialApplicationCategory cat = ValidateApplicationCategory( (MaterialApplicationCategory)(int)e );
					if ( FindParentAppCat( cat ) == parentCat && !IsParentCategory( cat ) && IsDisplayable( cat ) )
					{
						if ( !result.Contains( cat ) )
						{
							result.Add( cat );
						}
					}
				}
			}
			return result;
		}

		static bool Calc_IsObsolete( MaterialApplicationCategory cat )
		{
			// Every Calc_ method looks up the enum field by name, so cat must be a named member;
			// for a value with no matching field, GetField returns null and the call throws.
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( ObsoleteAttribute ), false );
			return ( attributes != null && attributes.Length > 0 );
		}

		internal static LocalizedStrings.Strings.ID Calc_FindDisplayID( MaterialApplicationCategory cat )
		{
			// Categories without a DisplayIDString attribute show the undefined text.
			LocalizedStrings.Strings.ID display = LocalizedStrings.Strings.ID.MM_Text_Undefined;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( DisplayIDString ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				DisplayIDString n = attributes[0] as DisplayIDString;
				display = n.DisplayID;
			}
			return display;
		}

		static MaterialApplicationCategory Calc_FindParentAppCat( MaterialApplicationCategory cat )
		{
			// A category with no Parent attribute is its own parent, which is what
			// IsParentCategory tests for.
			MaterialApplicationCategory parentCat = cat;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( ParentAttribute ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				ParentAttribute p = attributes[0] as ParentAttribute;
				parentCat = p.ParentCat;
			}
			return parentCat;
		}

		static MaterialApplicationCategory Calc_FindReplacementAppCat( MaterialApplicationCategory cat )
		{
			// Defaults to the category itself, so ValidateApplicationCategory leaves categories
			// without a ReplacedWith attribute as they are. Only one step is taken: a
			// replacement's own replacement is not followed.
			MaterialApplicationCategory replacementCat = cat;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( ReplacedWith ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				ReplacedWith p = attributes[0] as ReplacedWith;
				replacementCat = p.ReplaceWithCat;
			}
			return replacementCat;
		}

		static bool Calc_NotDisplayed( MaterialApplicationCategory cat )
		{
			bool result = false;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( NotDisplayed ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				result = true;
			}
			return result;
		}

		static bool Calc_ValidForHybrid( MaterialApplicationCategory cat )
		{
			bool result = false;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( ValidForHybrid ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				result = true;
			}
			return result;
		}

		static bool Calc_ValidForOddSized( MaterialApplicationCategory cat )
		{
			bool result = false;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( ValidForOddSized ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				result = true;
			}
			return result;
		}

		static bool Calc_NotImplemented( MaterialApplicationCategory cat )
		{
			bool result = false;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( NotImplementedAttribute ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				result = true;
			}
			return result;
		}

		static bool Calc_NotYetImplemented( MaterialApplicationCategory cat )
		{
			bool result = false;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( NotYetImplementedAttribute ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				result = true;
			}
			return result;
		}

		static int Calc_ComboBoxMask( MaterialApplicationCategory cat )
		{
			int result = 0;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( MMComboBox ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				// Only the first MMComboBox attribute counts; any further ones are ignored.
				result = ( attributes[0] as MMComboBox ).ComboBoxMask;
			}
			return result;
		}

		static int Calc_LicensedMatCatMask( MaterialApplicationCategory cat )
		{
			// Starts from a fixed base mask that every category gets, before the EWP bit and
			// licence bits are added.
			int categoryMask = 2248;

			if ( EWPApplicationTypes.Contains( cat ) )
			{
				categoryMask |= 2;
			}
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( LicensedMaterialCategories ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				// Each attribute pairs a licence option with a material mask, and the masks of
				// every selected option are ORed together. The result depends on licence state at
				// the moment Reset runs, so Reset must be called again for a licence change to
				// show.
				foreach ( LicensedMaterialCategories c in attributes )
				{
					if ( SecurityChecker.IsOptionSelected( c.LicenseCategory ) )
					{
						categoryMask |= c.MaterialCategoryMask;
					}
				}
			}
			return categoryMask;
		}

		static int Calc_RotatedMatCatMask( MaterialApplicationCategory cat )
		{
			int rotatedCatMask = 0;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( AutoRotate ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				// All AutoRotate attributes are combined, so a category may list its material
				// types across several attributes.
				foreach ( AutoRotate c in attributes )
				{
					rotatedCatMask |= c.MaterialTypesMask;
				}
			}
			return rotatedCatMask;
		}

		static int Calc_UDM( MaterialApplicationCategory cat )
		{
			int result = 0;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( ValidForUDM ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				result = ( attributes[0] as ValidForUDM ).UDMMask;
			}
			return result;
		}
		#endregion
		#region Masks
		/// <summary>
		/// Built once: for each displayable parent marked ValidForOddSized, its whole family (the
		/// parent plus its displayable children) is ORed into one mask. The returned array is the
		/// cached one itself, so a caller that changes it changes the cache.
		/// </summary>
		static long[] GetOddSizeAppCatMask()
		{
			if ( oddSizeAppCatMask == null )
			{
				MaterialApplicationCategoryCollection parents = ListOfParentAppCats();
				MaterialApplicationCategoryCollection odds = new MaterialApplicationCategoryCollection();
				foreach ( MaterialApplicationCategory c in parents )
				{
					if ( MatCatLookup[(int)c].ValidForOddSized )
					{
						odds.AddRange( GetAllCategoryMembers( c ) );
					}
				}
				oddSizeAppCatMask = odds.AppCatMask();
			}
			return oddSizeAppCatMask;
		}

		static long[] hybridAppCatMask = null;
		/// <summary>
		/// Same construction as GetOddSizeAppCatMask, keyed on ValidForHybrid; it is also cached
		/// and not cleared by Reset.
		/// </summary>
		static long[] GetHybridAppCatMask()
		{
			if ( hybridAppCatMask == null )
			{
				MaterialApplicationCategoryCollection parents = ListOfParentAppCats();
				MaterialApplicationCategoryCollection hybrids = new MaterialApplicationCategoryCollection();
				foreach ( MaterialApplicationCategory c in parents )
				{
					if ( MatCatLookup[(int)c].ValidForHybrid )
					{
						hybrids.AddRange( GetAllCategoryMembers( c ) );
					}
				}
				hybridAppCatMask = hybrids.AppCatMask();
			}

			return hybridAppCatMask;
		}
		#endregion
		#region Setup
		/// <summary>
		/// One row of cached attribute data per category value; Reset fills each field from the
		/// matching Calc_ method.
		/// </summary>
		struct MatCatMetaData
		{
			public bool IsObsolete;
			public LocalizedStrings.Strings.ID DisplayNameID;
			public MaterialApplicationCategory ParentCat;
			public MaterialApplicationCategory Replacement;
			public bool NotDisplayed;
			public bool NotImplemented;
			public bool NotYetImplemented;
			public int ComboBoxMask;
			public int UDMMask;
			public bool ValidForHybrid;
			public bool ValidForOddSized;
			public int LicensedMatCatMask;
			public int RotatedMatCatMask;
		}
		#endregion

		/// <summary>
		/// Allocates one row per enum name and fills the rows by value, which requires every value
		/// to be below the number of names. Each row is recomputed from attributes and from the
		/// licence options selected at that moment.
		/// </summary>
		public static void Reset()
		{
			MatCatLookup = new MatCatMetaData[ Enum.GetNames( typeof( MaterialApplicationCategory ) ).Length ];
			foreach ( int ino in Enum.GetValues( typeof( MaterialApplicationCategory ) ) )
			{
				MaterialApplicationCategory cat = (MaterialApplicationCategory)ino;
				MatCatLookup[ino].IsObsolete = Calc_IsObsolete( cat );
				MatCatLookup[ino].DisplayNameID = Calc_FindDisplayID( cat );
				MatCatLookup[ino].ParentCat = Calc_FindParentAppCat( cat );
				MatCatLookup[ino].Replacement = Calc_FindReplacementAppCat( cat );
				MatCatLookup[ino].NotDisplayed = Calc_NotDisplayed( cat );
				MatCatLookup[ino].NotImplemented = Calc_NotImplemented( cat );
				MatCatLookup[ino].NotYetImplemented = Calc_NotYetImplemented( cat );
				MatCatLookup[ino].ComboBoxMask = Calc_ComboBoxMask( cat );
				MatCatLookup[ino].UDMMask = Calc_UDM( cat );
				MatCatLookup[ino].ValidForHybrid = Calc_ValidForHybrid( cat );
				MatCatLookup[ino].ValidForOddSized = Calc_ValidForOddSized( cat );
				MatCatLookup[ino].LicensedMatCatMask = Calc_LicensedMatCatMask( cat );
				MatCatLookup[ino].RotatedMatCatMask = Calc_RotatedMatCatMask( cat );
			}
		}

		public static bool IsParentCategory( MaterialApplicationCategory cat )
		{
			return ( FindParentAppCat( cat ) == cat );
		}
		/// <summary>
		/// GetAllCategoryMembers includes the parent itself, so a count above one means at least
		/// one displayable child; a non-parent category gets an empty list and returns false.
		/// </summary>
		public static bool HasChildren( MaterialApplicationCategory cat )
		{
			return ( GetAllCategoryMembers( cat ).Count > 1 );
		}

		public static MaterialApplicationCategory FindParentAppCat( MaterialApplicationCategory cat )
		{
			return MatCatLookup[(int)cat].ParentCat;
		}

		public static string Name( MaterialApplicationCategory cat )
		{
			return LocalizedStrings.Strings.Text( MatCatLookup[(int)cat].DisplayNameID );
		}

		/// <summary>
		/// A child is prefixed with its parent's text and a slash, for example parent text "/"
		/// child text; a parent shows only its own text.
		/// </summary>
		public static string FullName( MaterialApplicationCategory cat )
		{
			string name = LocalizedStrings.Strings.Text( MatCatLookup[(int)cat].DisplayNameID );
			if ( !IsParentCategory( cat ) )
			{
				name = LocalizedStrings.Strings.Text( MatCatLookup[(int)FindParentAppCat( cat )].DisplayNameID ) + "/" + name;
			}
			return name;
		}

		/// <summary>
		/// Every enum value is first mapped through its replacement, so an obsolete value
		/// contributes its replacement instead of itself; only displayable parents are kept.
		/// </summary>
		public static MaterialApplicationCategoryCollection ListOfParentAppCats()
		{
			MaterialApplicationCategoryCollection parents = new MaterialApplicationCategoryCollection();
			foreach ( object ino in Enum.GetValues( typeof( MaterialApplicationCategory ) ) )
			{
				MaterialApplicationCategory cat = ValidateApplicationCategory( (MaterialApplicationCategory)(int)ino );
				if ( IsParentCategory( cat ) && IsDisplayable( cat ) )
				{
					if ( !parents.Contains( cat ) )
					{
						parents.Add( cat );
					}
				}
			}
			return parents;
		}

		public static MaterialApplicationCategoryCollection GetAllCategoryMembers( MaterialApplicationCategory parentCat )
		{
			return GetAllAppCatsByParent( parentCat, true );
		}

		public static MaterialApplicationCategoryCollection GetAllAppCatsForParent( MaterialApplicationCategory parentCat )
		{
			return GetAllAppCatsByParent( parentCat, false );
		}

		/// <summary>
		/// Returns the category's ReplacedWith target, or the category itself when it has none.
		/// </summary>
		public static MaterialApplicationCategory ValidateApplicationCategory( MaterialApplicationCategory cat )
		{
			return MatCatLookup[(int)cat].Replacement;
		}


		#region Material Properties based on Application Category
		public static bool IsObsolete( MaterialApplicationCategory cat )
		{
			return MatCatLookup[(int)cat].IsObsolete;
		}

		/// <summary>
		/// A category is displayable only when none of Obsolete, NotDisplayed, NotImplemented or
		/// NotYetImplemented is set on it.
		/// </summary>
		public static bool IsDisplayable( MaterialApplicationCategory cat )
		{
			return !IsObsolete( cat ) && !MatCatLookup[(int)cat].NotDisplayed && !MatCatLookup[(int)cat].NotImplemented && !MatCatLookup[(int)cat].NotYetImplemented;
		}

		/// <summary>
		/// The material category's integer value is used as a bit flag and tested against the
		/// category's combo box mask.
		/// </summary>
		public static bool UsesComboBox( MaterialCategory mType, MaterialApplicationCategory cat )
		{
			return ( MatCatLookup[(int)cat].ComboBoxMask & (int)mType ) > 0;
		}

		#region GetRawCLName
		/// <summary>
		/// Strips the category tag that a consider list name carries, built as "(" parent ")" for a
		/// parent or "(" parent "/" child ")" for a child, then trims the result. For example, with
		/// a child named Joist under Roof, "Main (Roof/Joist)" becomes "Main". The loop repeats
		/// because a removal can join the surrounding text into a new copy of the tag.
		/// </summary>
		public static string GetRawCLName( string name, MaterialApplicationCategory appCat )
		{
			string appCatNameFlattened = string.Empty;
			if ( IsParentCategory( appCat ) )
			{
				appCatNameFlattened = "(" + Name( FindParentAppCat( appCat ) ) + ")";
			}
			else
			{
				appCatNameFlattened = "(" + Name( FindParentAppCat( appCat ) ) + "/" + Name( appCat ) + ")";
			}

			while ( name.Contains( appCatNameFlattened ) )
			{
				name = name.Replace( appCatNameFlattened, string.Empty );
			}

			return name.Trim();

		}

		public static string GetRawCLName( IInventoryConsiderList cl )
		{
			return GetRawCLName( cl.Name, cl.ApplicationCategory );
		}

		public static string GetRawCLName( ConsiderList cl )
		{
			return GetRawCLName( cl.DisplayName, cl.ApplicationCategory );
		}
		#endregion

		/// <summary>
		/// Sets one bit per non-obsolete category, at word value / 64 and bit value % 64; value 70
		/// gives word 1, bit 6. Value 0 is never set. Unlike the collection-based lists, this
		/// ignores replacements and display flags.
		/// </summary>
		public static long[] GetValidAppCatMask()
		{
			long[] result = new long[CatArrayCount];
			int ino, arrayIndex;
			long val;
			foreach ( MaterialApplicationCategory cat in Enum.GetValues( typeof( MaterialApplicationCategory ) ) )
			{
				ino = (int)cat;
				arrayIndex = ino / 64;
				val = 0;
				if ( !IsObsolete( cat ) && ino > 0 )
				{
					val = (long)1 << ( ino - ( arrayIndex * 64 ) );
				}
				result[arrayIndex] |= val;
			}
			return result;
		}

		/// <summary>
		/// Reads the attribute again through reflection rather than from the cached table, so its
		/// answer does not depend on Reset having run.
		/// </summary>
		public static bool NotImplemented( MaterialApplicationCategory cat )
		{
			bool result = false;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( NotImplementedAttribute ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				result = true;
			}
			return result;
		}

		public static bool NotYetImplemented( MaterialApplicationCategory cat )
		{
			bool result = false;
			object[] attributes = cat.GetType().GetField( cat.ToString() ).GetCustomAttributes( typeof( NotYetImplementedAttribute ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				result = true;
			}
			return result;
		}
		#endregion

		#region UDM
		/// <summary>
		/// The UDM shape's integer value is used as a bit flag against the category's UDM mask.
		/// </summary>
		public static bool IsValidForUDMShape( UDMShape uType, MaterialApplicationCategory cat )
		{
			return ( ( MatCatLookup[(int)cat].UDMMask & (int)uType ) > 0 );
		}

		#endregion

 		#region Connector Application Category 
		/// <summary>
		/// Returns an empty string when the connector application has no DisplayConnectorString
		/// attribute.
		/// </summary>
		public static string ConnectorApplicationName( MetalConnectorApplication mca )
		{
			string description = string.Empty;
			object[] attributes = mca.GetType().GetField( mca.ToString() ).GetCustomAttributes( typeof( DisplayConnectorString ), false );
			if ( attributes != null && attributes.Length > 0 )
			{
				DisplayConnectorString n = attributes[0] as DisplayConnectorString;
				if ( n != null )
				{
					description = LocalizedStrings.Strings.Text( n.DisplayID );
				}
			}
			return description;
		}
		#endregion


		public static bool IsLicensed( MaterialCategory matCat, MaterialApplicationCategory appCat )
		{
			return true;
		}

		#region Rotate

		/// <summary>
		/// Here the material type is a bit position, not a flag: type 3 tests bit 1 &lt;&lt; 3 = 8
		/// of the category's rotation mask.
		/// </summary>
		public static bool IsAutoRotated( MaterialType matType, MaterialApplicationCategory appCat )
		{
			return ( ( MatCatLookup[(int)appCat].RotatedMatCatMask & ( 1 << (int)matType ) ) != 0 );
		}

		#endregion
	}
	#endregion
}
