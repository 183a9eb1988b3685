/*
 * Loads fastener engineering data from the FastenerProp.dat XML configuration file into a shared
 * table the first time the class is used, then answers per-material lookups against it. The static
 * constructor calls Read, which walks the document. Read collects default minimum-row tables from
 * Nails and Screws elements and has ReadProp build a FastenerProperty for each Nail or Screw
 * element, keyed by its id attribute. GetProperty maps a material to its first
 * engineering-materials id and fetches that entry; the getters wrap it and return 0 when there is
 * no entry. FastenerProperty holds the parsed values and answers minimum-row queries from its list
 * of MinimumRows depth thresholds.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using LormeNix.Configuration;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;

namespace LormeNix.Materials.EngrProperties
{
	/// <summary>
	/// Summary description FastenerProperty.
	/// </summary>
	[Serializable()]
	public class FastenerProperties
	{
		private const string fileName = "FastenerProp.dat";
		private const string nailArrayName = "Nails";
		private const string screwArrayName = "Screws";
		private const string fastenerItemName = "Nail";

		/// <summary>
		/// Maps the id attribute string of each fastener element to its FastenerProperty. It is
		/// filled only by ReadProp during the static constructor, and no shown code writes to it
		/// afterwards.
		/// </summary>
		private static Hashtable fastenerProperties;

		/// <summary>
		/// Runs once, before the first use of any static member, so the file is read and any error
		/// dialogs appear at that point. If Read gives up, the table stays empty and every lookup
		/// returns null or 0.
		/// </summary>
		static FastenerProperties()
		{
			fastenerProperties = new Hashtable();
			Read();
		}

		/// <summary>
		/// Only the first of the material's engineering ids is used. When none are returned, the
		/// key falls back to "-1", which finds nothing unless the file defines that id. A null
		/// first id is tested for because Hashtable throws on a null key, while a key that is
		/// simply absent yields null from the indexer.
		/// </summary>
		public static FastenerProperty GetProperty(IMaterial fastener)
		{
			string[] Ids = MaterialApi.Definitions.GetEngineeringMaterialsId(fastener);
			string id = "-1";
			if (Ids != null && Ids.Length > 0)
			    id = Ids[0];
			if(id!=null)
				return (FastenerProperty)fastenerProperties[id];
			return null;
		}

		/// <summary>
		/// This and each following getter look up the property and return the named value, or 0
		/// when the material has no entry, so a 0 result may mean either a stored zero or a missing
		/// fastener.
		/// </summary>
		public static float GetFyb(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.Fyb;
			return 0;
		}

		public static float GetWoodGroup1(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WoodGroup1;
			return 0;
		}
		public static float GetWoodGroup2(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WoodGroup2;
			return 0;
		}
		public static float GetWoodGroup4(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WoodGroup4;
			return 0;
		}
		public static float GetWoodGroup8(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WoodGroup8;
			return 0;
		}
		public static float GetWoodGroup16(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WoodGroup16;
			return 0;
		}
		public static float GetWoodGroup32(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WoodGroup32;
			return 0;
		}
		public static float GetWoodGroup64(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WoodGroup64;
			return 0;
		}
		public static float GetWoodGroup128(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WoodGroup128;
			return 0;
		}

		public static float GetWoodGroup256(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WoodGroup256;
			return 0;
		}

		public static float GetShearBasedOnSG_GE50(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.ShearBasedOnSG_GE50;
			return 0;
		}

		public static float GetShearBasedOnSG_LT42(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.ShearBasedOnSG_LT42;
			return 0;
		}
		public static float GetShearBasedOnSG_GE42LT50(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.ShearBasedOnSG_GE42LT50;
			return 0;
		}

		public static float GetWithdrawBasedOnSG_LT42(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WithdrawBasedOnSG_LT42;
			return 0;
		}

		public static float GetWithdrawBasedOnSG_GE50(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WithdrawBasedOnSG_GE50;
			return 0;
		}
		public static float GeWithdrawBasedOnSG_GE42LT50(IMaterial fastener)
		{
			FastenerProperty prop = GetProperty(fastener);
			if(prop!=null)
				return prop.WithdrawBasedOnSG_GE42LT50;
			return 0;
		}
		/// <summary>
		/// Opens the file from the building-components configuration area and fills the table.
		/// Opening is retried for as long as the user picks Retry, up to 20 failures; Cancel
		/// returns with nothing loaded. The reader is closed in the finally block whatever happens
		/// while parsing.
		/// </summary>
		private static void Read()

		{
			string path = ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.BuildingComponents, fileName);

			int cnt=0;
			XmlTextReader xmlRead = null;		
			while(cnt<20)
			{
				try
				{
					xmlRead = new XmlTextReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read));
					xmlRead.XmlResolver = null;
				}
				catch (Exception)
				{
					if(DialogResult.Retry != MessageBox.Show("Could not open " + fileName + " file", "I/O Error!", MessageBoxButtons.RetryCancel))
					{
						return;
					}
					cnt++;
					continue;
				}
				break;
			}
			// Reached when all 20 attempts failed.
			if(xmlRead == null)
				return;
			
			try
			{
				xmlRead.Read();		//Filters out comments at start of file
			}
			catch(Exception e)
			{

				MessageBox.Show("Error Reading " +fileName + "\n" + e.ToString(), "Error!", MessageBoxButtons.OK);
			}
			// Default minimum-row tables. A Nail or Screw element receives whatever its list holds
			// at the moment it is read, so the Nails and Screws tables must appear in the file
			// before the items that rely on them.
			ArrayList nailMinRows=new ArrayList();
			ArrayList screwMinRows=new ArrayList();
		
			try
			{
			while(xmlRead.Read())
			{
				// Any end tag that reaches this loop ends the whole scan, so nested content has to
				// be consumed by ReadMinRows.
				if(xmlRead.EOF == true || (xmlRead.NodeType == XmlNodeType.EndElement))
					break;

				// Errors are caught per element: a malformed or duplicate entry shows a message
				// and the scan moves on to the next node.
				try
				{
					if(xmlRead.NodeType == XmlNodeType.Element)
					{

						if(xmlRead.Name == nailArrayName)
						{
							ReadMinRows(xmlRead,nailMinRows);
						}
						else if(xmlRead.Name == screwArrayName)
						{
							ReadMinRows(xmlRead,screwMinRows);
						}
						else if(xmlRead.Name == fastenerItemName)
						{
							// fastenerItemName is "Nail"; these items default to the nail row
							// table, while Screw items below default to the screw table.
							ReadProp(xmlRead,nailMinRows);
						}
						else if(xmlRead.Name == "Screw")
						{
							ReadProp(xmlRead,screwMinRows);
						}
					}
				}		
				catch (Exception e)
				{
					MessageBox.Show("Error Reading " +fileName + "\n" + e.ToString(), "Error!", MessageBoxButtons.OK);
				}
			}
			}
			finally
			{
				xmlRead.Close();
			}
		}
		
		/// <summary>
		/// Read the minRow nodes
		/// </summary>
		/// <param name="xmlRead"></param>
		/// <param name="minRowList"></param>
		private static void ReadMinRows(XmlTextReader xmlRead, ArrayList minRowList)
		{
			// Reads consecutive Rows elements and appends one MinimumRows per element in file
			// order. It stops at the first end tag (consuming it), at the first element with
			// another name, or at EOF. File order matters because FastenerProperty.MinimumRows
			// takes the first matching entry.
			while(xmlRead.Read())
			{
				if(xmlRead.EOF == true || (xmlRead.NodeType == XmlNodeType.EndElement))
					break;
				if(xmlRead.NodeType == XmlNodeType.Element)
				{
					if(xmlRead.Name!="Rows")
					{
						break;
					}
					
					// A missing depth or min attribute converts to 0, since Convert returns 0 for
					// a null string.
					float depth = Convert.ToSingle(xmlRead.GetAttribute("depth"), CultureInfo.InvariantCulture);
					int rows = Convert.ToInt32(xmlRead.GetAttribute("min"));
					minRowList.Add(new MinimumRows(depth,rows));
				}
			}
		}
		
		/// <summary>
		/// Builds one FastenerProperty from the attributes of the current Nail or Screw element and
		/// stores it under its id attribute. Hashtable.Add throws for a repeated or null id; Read
		/// reports the error and skips the entry.
		/// </summary>
		private static void ReadProp(XmlTextReader xmlRead, ArrayList defaultMinRowList)
		{
			string id = xmlRead.GetAttribute("id");
			// These five attributes are converted directly, so an absent one becomes 0.
			float edgeDist = Convert.ToSingle(xmlRead.GetAttribute("edgedist"), CultureInfo.InvariantCulture);
			float endDistT = Convert.ToSingle(xmlRead.GetAttribute("enddistT"), CultureInfo.InvariantCulture);
			float endDistC = Convert.ToSingle(xmlRead.GetAttribute("enddistC"), CultureInfo.InvariantCulture);
			float rowspacingS = Convert.ToSingle(xmlRead.GetAttribute("rowspacingI"), CultureInfo.InvariantCulture);
			float fyb = Convert.ToSingle(xmlRead.GetAttribute("fyb"), CultureInfo.InvariantCulture);
			string mi = xmlRead.GetAttribute("minpitchpar");
			string mpp = xmlRead.GetAttribute("minpitchperp");
			string rs = xmlRead.GetAttribute("rowspacingS");
			string me = xmlRead.GetAttribute("minextension");

			
			// Optional values fall back to related ones. Parallel pitch falls back to the tension
			// end distance and perpendicular pitch to the compression end distance. Staggered row
			// spacing falls back to half the in-line spacing (rowspacingI 1.5 gives 0.75), and the
			// minimum extension falls back to -1.
			float minSpacingPar = (mi==null) ? endDistT : Convert.ToSingle(mi, CultureInfo.InvariantCulture);
			float minSpacingPerp = (mpp==null) ? endDistC : Convert.ToSingle(mpp, CultureInfo.InvariantCulture);
			float rowSpacingStaggered = (rs==null) ? rowspacingS*0.5f : Convert.ToSingle(rs, CultureInfo.InvariantCulture);
			float minExtension = (me==null) ? -1 : Convert.ToSingle(me, CultureInfo.InvariantCulture);

			string WoodGrp1Str = xmlRead.GetAttribute("WoodGroup1");
			string WoodGrp2Str = xmlRead.GetAttribute("WoodGroup2");
			string WoodGrp4Str = xmlRead.GetAttribute("WoodGroup4");
			string WoodGrp8Str = xmlRead.GetAttribute("WoodGroup8");
			string WoodGrp16Str = xmlRead.GetAttribute("WoodGroup16");
			string WoodGrp32Str = xmlRead.GetAttribute("WoodGroup32");
			string WoodGrp64Str = xmlRead.GetAttribute("WoodGroup64");
			string WoodGrp128Str = xmlRead.GetAttribute("WoodGroup128");
			string WoodGrp256Str = xmlRead.GetAttribute("WoodGroup256");

			// Absent wood-group values, like the shear and withdrawal values below, are stored as
			// 0.
			float woodGroup1 = (WoodGrp1Str == null) ? 0 : Convert.ToSingle(WoodGrp1Str, CultureInfo.InvariantCulture);
			float woodGroup2 = (WoodGrp2Str == null) ? 0 : Convert.ToSingle(WoodGrp2Str, CultureInfo.InvariantCulture);
			float woodGroup4 = (WoodGrp4Str == null) ? 0 : Convert.ToSingle(WoodGrp4Str, CultureInfo.InvariantCulture);
			float woodGroup8 = (WoodGrp8Str == null) ? 0 : Convert.ToSingle(WoodGrp8Str, CultureInfo.InvariantCulture);
			float woodGroup16 = (WoodGrp16Str == null) ? 0 : Convert.ToSingle(WoodGrp16Str, CultureInfo.InvariantCulture);
			float woodGroup32 = (WoodGrp32Str == null) ? 0 : Convert.ToSingle(WoodGrp32Str, CultureInfo.InvariantCulture);
			float woodGroup64 = (WoodGrp64Str == null) ? 0 : Convert.ToSingle(WoodGrp64Str, CultureInfo.InvariantCulture);
			float woodGroup128 = (WoodGrp128Str == null) ? 0 : Convert.ToSingle(WoodGrp128Str, CultureInfo.InvariantCulture);
			float woodGroup256 = (WoodGrp256Str == null) ? 0 : Convert.ToSingle(WoodGrp256Str, CultureInfo.InvariantCulture);

			string FShearBasedOnSG_LT42Str = xmlRead.GetAttribute("ShearBasedOnSG_LT42");
			string FShearBasedOnSG_GE50Str = xmlRead.GetAttribute("ShearBasedOnSG_GE50");
			string FShearBasedOnSG_GE42LT50Str = xmlRead.GetAttribute("ShearBasedOnSG_GE42LT50");

			float fShearBasedOnSG_LT42 = (FShearBasedOnSG_LT42Str == null) ? 0 : Convert.ToSingle(FShearBasedOnSG_LT42Str, CultureInfo.InvariantCulture);
			float fShearBasedOnSG_GE50 = (FShearBasedOnSG_GE50Str == null) ? 0 : Convert.ToSingle(FShearBasedOnSG_GE50Str, CultureInfo.InvariantCulture);
			float fShearBasedOnSG_GE42LT50 = (FShearBasedOnSG_GE42LT50Str == null) ? 0 : Convert.ToSingle(FShearBasedOnSG_GE42LT50Str, CultureInfo.InvariantCulture);


			string FWithdrawSG_LT42Str = xmlRead.GetAttribute("WithdrawBasedOnSG_LT42");
			string FWithdrawSG_GE50Str = xmlRead.GetAttribute("WithdrawBasedOnSG_GE50");
			string FWithdrawSG_GE42LT50Str = xmlRead.GetAttribute("WithdrawBasedOnSG_GE42LT50");

			float fWithdrawBasedOnSG_LT42 = (FWithdrawSG_LT42Str == null) ? 0 : Convert.ToSingle(FWithdrawSG_LT42Str, CultureInfo.InvariantCulture);
			float fWithdrawBasedOnSG_GE50 = (FWithdrawSG_GE50Str == null) ? 0 : Convert.ToSingle(FWithdrawSG_GE50Str, CultureInfo.InvariantCulture);
			float fWithdrawBasedOnSG_GE42LT50 = (FWithdrawSG_GE42LT50Str == null) ? 0 : Convert.ToSingle(FWithdrawSG_GE42LT50Str, CultureInfo.InvariantCulture);
			
			// The element's own Rows children replace the default list only when at least one was
			// read. An empty element, or one whose children yield no rows, keeps the default.
			// ReadMinRows is called only for a non-empty element, because an empty one has no
			// content or end tag to read.
			ArrayList minRowList = defaultMinRowList;
			if(!xmlRead.IsEmptyElement)
			{
				ArrayList mrl = new ArrayList();
				ReadMinRows(xmlRead,mrl);
				if(mrl.Count>0)
					minRowList = mrl;
			}
			// The list passed here may be the shared default. The constructor copies it into an
			// array, so later additions to the default list do not change this property.
			FastenerProperty prop = new FastenerProperty(fyb,edgeDist,endDistT,endDistC,minExtension,rowspacingS, rowSpacingStaggered, minSpacingPar,minSpacingPerp,
				minRowList, woodGroup1, woodGroup2, woodGroup4, woodGroup8, woodGroup16, 
				woodGroup32, woodGroup64, woodGroup128, woodGroup256, fShearBasedOnSG_LT42, fShearBasedOnSG_GE50, fShearBasedOnSG_GE42LT50,
				fWithdrawBasedOnSG_LT42, fWithdrawBasedOnSG_GE50, fWithdrawBasedOnSG_GE42LT50);
			fastenerProperties.Add(id,prop);
		}
	}
	
	/// <summary>
	/// Set of design values for one fastener id, plus its minimum-row thresholds. The constructor
	/// assigns every field, and only getters are exposed.
	/// </summary>
	[Serializable()]
	public class FastenerProperty
	{
		private MinimumRows[] minRows;
		private float edgeDist=999;	
		private float endDistTension=999;
		private float endDistCompression=999;		
		private float minExtension=-1;
		private float minRowSpacing=999;
		private float minRowSpacingStaggered=999;
		private float minSpacingParToGrain=999;
		private float minSpacingPerpToGrain=999;
		private float fyb;
		private float woodGroup1;
		private float woodGroup2;
		private float woodGroup4;
		private float woodGroup8;
		private float woodGroup16;
		private float woodGroup32;
		private float woodGroup64;
		private float woodGroup128;
		private float woodGroup256;
		private float fshearBasedOnSG_LT42;
		private float fshearBasedOnSG_GE50;
		private float fshearBasedOnSG_GE42LT50;
		private float fwithdrawBasedOnSG_LT42;
		private float fwithdrawBasedOnSG_GE50;
		private float fwithdrawBasedOnSG_GE42LT50;

		public FastenerProperty(float fyb, float edgeDist, float endDistT, float endDistC, float minExt, 
			float minRowSpc, float minRowSpcS, float minSpcPar, float minSpcPerp,	ArrayList minRowsList,
			float WoodGroup1, float WoodGroup2, float WoodGroup4, float WoodGroup8,	float WoodGroup16, float WoodGroup32,
			float WoodGroup64, float WoodGroup128, float WoodGroup256, float fShearBasedOnSG_LT42, float fShearBasedOnSG_GE50, float fShearBasedOnSG_GE42LT50,
			float fWithdrawBasedOnSG_LT42, float fWithdrawBasedOnSG_GE50, float fWithdrawBasedOnSG_GE42LT50)
		{
			// Copies the list into a typed array; each element must be a MinimumRows or the cast
			// throws.
			minRows= new MinimumRows[minRowsList.Count];
			for(int i=0;i<minRowsList.Count;i++)
			{
				minRows[i]=(MinimumRows)minRowsList[i];
			}
			this.fyb=fyb;
			this.edgeDist = edgeDist;
			this.endDistTension = endDistT;
			this.endDistCompression = endDistC;
			this.minExtension = minExt;
			this.minRowSpacing = minRowSpc;
			this.minRowSpacingStaggered = minRowSpcS;
			this.minSpacingParToGrain= minSpcPar;
			this.minSpacingPerpToGrain = minSpcPerp;
			this.woodGroup1 = WoodGroup1;
			this.woodGroup2 = WoodGroup2;
			this.woodGroup4 = WoodGroup4;
			this.woodGroup8 = WoodGroup8;
			this.woodGroup16 = WoodGroup16;
			this.woodGroup32 = WoodGroup32;
			this.woodGroup64 = WoodGroup64;
			this.woodGroup128 = WoodGroup128;
			this.woodGroup256 = WoodGroup256;
			this.fshearBasedOnSG_LT42 = fShearBasedOnSG_LT42;
			this.fshearBasedOnSG_GE50 = fShearBasedOnSG_GE50;
			this.fshearBasedOnSG_GE42LT50 = fShearBasedOnSG_GE42LT50;
			this.fwithdrawBasedOnSG_LT42 = fWithdrawBasedOnSG_LT42;
			this.fwithdrawBasedOnSG_GE50 = fWithdrawBasedOnSG_GE50;
			this.fwithdrawBasedOnSG_GE42LT50 = fWithdrawBasedOnSG_GE42LT50;
		}

		/// <summary>
		/// The minimum number of rows of nails or screws required for
		/// the specified member depth.
		/// </summary>
		/// <param name="depth">The depth of the member connected by the
		/// nails or screws.</param>
		/// <returns></returns>
		public int MinimumRows(float depth)
		{
			// Scans the thresholds in stored order and returns the row count of the first entry
			// whose depth is at least the given depth. With entries (3.5, 1) and (7.25, 2), depth
			// 5 gives 2 and depth 7.25 also gives 2. A depth above every entry, or an empty table,
			// gives 99.
			for(int i=0;i<minRows.Length;i++)
			{
				if(depth <= minRows[i].Depth)
					return minRows[i].Rows;
			}
			return 99;
		}

		public float Fyb
		{
			get{return this.fyb;}
		}

		public float EdgeDistance
		{
			get{return this.edgeDist;}
		}

		public float EndDistanceTension
		{
			get{return this.endDistTension;}
		}

		/// <summary>
		/// Returns the compression end distance read from enddistC.
		/// </summary>
		public float EdgeDistanceCompression
		{
			get{return this.endDistCompression;}
		}

		/// <summary>
		/// Returns the minextension value, or -1 when the file gave none.
		/// </summary>
		public float MinClinchExtension
		{
			get{return this.minExtension;}
		}

		public float MinRowSpacing
		{
			get{return this.minRowSpacing;}
		}

		/// <summary>
		/// Holds either the rowspacingS attribute or half of rowspacingI.
		/// </summary>
		public float MinRowSpacingStaggered
		{
			get{return this.minRowSpacingStaggered;}
		}

		public float MinSpacingParToGrain
		{
			get{return this.minSpacingParToGrain;}
		}

		public float MinSpacingPerpToGrain
		{
			get{return this.minSpacingPerpToGrain;}
		}

		public float WoodGroup1
		{
			get{return this.woodGroup1;}
		}

		public float WoodGroup2
		{
			get{return this.woodGroup2;}
		}

		public float WoodGroup4
		{
			get{return this.woodGroup4;}
		}

		public float WoodGroup8
		{
			get{return this.woodGroup8;}
		}

		public float WoodGroup16
		{
			get{return this.woodGroup16;}
		}

		public float WoodGroup32
		{
			get{return this.woodGroup32;}
		}

		public float WoodGroup64
		{
			get{return this.woodGroup64;}
		}

		public float WoodGroup128
		{
			get{return this.woodGroup128;}
		}

		public float WoodGroup256
		{
			get{return this.woodGroup256;}
		}

		public float ShearBasedOnSG_GE50
		{
			get{return this.fshearBasedOnSG_GE50;}
		}

		public float ShearBasedOnSG_LT42
		{
			get{return this.fshearBasedOnSG_LT42;}
		}

		public float ShearBasedOnSG_GE42LT50
		{
			get{return this.fshearBasedOnSG_GE42LT50;}
		}

		public float WithdrawBasedOnSG_GE50
		{
			get{return this.fwithdrawBasedOnSG_GE50;}
		}

		public float WithdrawBasedOnSG_LT42
		{
			get{return this.fwithdrawBasedOnSG_LT42;}
		}

		public float WithdrawBasedOnSG_GE42LT50
		{
			get{return this.fwithdrawBasedOnSG_GE42LT50;}
		}
	}
	
	/// <summary>
	/// One threshold of a minimum-row table: members up to Depth need Rows rows, as applied by
	/// FastenerProperty.MinimumRows.
	/// </summary>
	[Serializable()]
	public class MinimumRows
	{
		private readonly float depth;
		private readonly int rows;

		public MinimumRows(float depth, int rows)
		{
			this.depth = depth;
			this.rows = rows;
		}

		public float Depth
		{
			get{return depth;}
		}
		public int Rows
		{
			get{return rows;}
		}
	}
}
