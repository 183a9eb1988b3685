using System;
using System.Xml.Serialization;
using LormeNix.Foundation.Core;

namespace LormeNix.Infrastructure.ProductInfo
{
	/// <summary>
	/// 
	/// <STRONG>DO NOT MODIFY UNLESS YOU KNOW WHAT YOU ARE DOING !!!</STRONG>
	/// 
	/// <DL>
	/// The following list summarized the different "dataset types" by region:
	/// <DL>
	/// <DD><STRONG>NA</STRONG> (North America)</DD>
	/// <DD><B>None</B> (this is for the non NA users)</DD>
	/// <DD><B>NALormeNix</B> (The "VPA LormeNix" repository) and <B>NAInitial</B> (The "Initial" repository)</DD>
	/// <DD><B>Supply</B> (The "Customer products" repository)</DD>
	/// <DD><B>Build</B> (The "Customer products with adjustments/extensions" repository)</DD>
	/// <DD><B>Test</B> (The "SQA Test/Unit Test" repository)</DD>
	/// <DD><B>NAConnector</B> (obsolete) is now considered considered as an alias to <b>Supply</B></DD>
	/// <DD><B></B></DD>
	/// <DD><STRONG>CA</STRONG> (Canada)</DD>
	/// <DD><B>CAInitial</B> (The "Initial" repository)</DD>
	/// <DD><B>USSuite / CASuite</B> (The "Foundation/Sapphire suite" repository)</DD>
	/// <DD><B>Supply</B> (The "Customer products" repository)</DD>
	/// <DD><B>Build</B> (The "Customer products with adjustments/extensions" repository)</DD>
	/// <DD><B>Test</B> (The "SQA Test/Unit Test" repository)</DD>
	/// <DD><B></B></DD>
	/// <DD><STRONG>AU</STRONG> (Australia)</DD>
	/// <DD><B>AUInitial</B> (The "Initial" repository)</DD>
	/// <DD><B>AULormeNix</B> (The "Special LormeNix" repository)</DD>
	/// <DD><B></B></DD>
	/// <DD><STRONG>NZ</STRONG> (New Zeland)</DD>
	/// <DD><B>NZInitial</B> (The "Initial" repository)</DD>
	/// <DD><B>NZLormeNix</B> (The "Special LormeNix" repository)</DD>
	/// <DD><B></B></DD>
	/// <DD><STRONG>EU</STRONG> (Europe)</DD>
	/// <DD><B>EAInitial</B> (The "Initial" repository)</DD>
	/// <DD><B>EALormeNix</B> (The "Special LormeNix" repository)</DD>
	/// </DL>
	/// </DL>
	/// 
	/// </summary>
	[ProductNameAttribute("Sapphire")]
	public enum DatasetType
	{
		#region General/Initial/Unit test

		///<summary>No dataset type</summary>
		None = 0,

		///<summary>The VPA LormeNix repository</summary>
		NALormeNix = 1,
	
		///<summary>The Initial repository</summary>
		[XmlEnum(Name = "NAInitial")]
		USInitial = 2,

		///<summary>Reserved for the PTO1 repository (please contact PTO1 group for approval)</summary>
		SQATest = 3,

		///<summary>Used by RD unit test (please contact RD team for approval)</summary>
		UnitTest = 4,

		// The datasets the data mover (part 138) names: a customer's own data (a replica's default),
		// a utility (PMUtil.*) database, and data that fits whatever the target database holds.
		Customer = 20,
		Utility = 21,
		CurrentVersion = 22,
		// The datasets the data manager (part 002) names: none read yet (a command line that gives
		// none), the database without a dataset's content, and the truss dataset a new database
		// starts with.
		Unknown = 23,
		CoreData = 24,
		Truss = 25,

		#endregion General/Initial/Unit test

		#region North America

		///<summary>The Initial repository</summary>
		CAInitial = 5,

		///<summary>The Special LormeNix repository</summary>
		[XmlEnum(Name = "NAConnector")]
		Supply = 6,

		///<summary>The Special LormeNix repository</summary>
		[XmlEnum(Name = "NAReViewer")]
		[Obsolete()]
		Build = 7,

		///<summary>The Foundation repository</summary>
		USSuite = 8,

		///<summary>The Foundation repository</summary>
		CASuite = 9,

		///<summary>The Special LormeNix repository</summary>
		EOR = 10,

		// The United States and Canadian datasets the engineering properties (part 042) map to
		// their default design standard.
		US = 11,
		USDemo = 12,
		USEdu = 13,
		USTrn = 14,
		USDevEnv = 15,
		CNDDevEnv = 16,

		#endregion North America

		#region Australia

		///<summary>The Special LormeNix repository</summary>
		AULormeNix = 30,

		///<summary>The Initial repository</summary>
		AUInitial = 31,

		AU = 32,
		AUDevEnv = 33,
		///<summary>The Challenger repository</summary>
		Challenger = 34,

		#endregion Australia

		#region Europe

		///<summary>The Special LormeNix repository</summary>
		EALormenix = 40,

		///<summary>The Initial repository</summary>
		EAInitial = 41,

		#endregion Europe

		#region New Zealand

		///<summary>The Special LormeNix repository</summary>
		NZLormeNix = 60,
			
		///<summary>The Initial repository</summary>
		NZInitial = 61,

		NZ = 62,
		NZDevEnv = 63,

		#endregion New Zealand

		#region BRAVERIA

		///<summary>The Special LormeNix repository</summary>
		BRAVERIALormeNix = 90,

		///<summary>The Initial repository</summary>
		BRAVERIAInitial = 91,

		#endregion BRAVERIA

		// Read by the engineering defaults (part 086) under these names: the Canadian datasets.
		CA = 92,
		US_CA = 93,
	}
}
