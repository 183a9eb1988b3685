/*
 * Loads hanger fit rules from text configuration files and exposes hinge-plate design values.
 * HangerRulesGroup is a lazily created, process-wide dictionary. Its constructor reads the
 * manufacturer list from hngCategory.dat, then has Read parse each manufacturer's
 * hngGeom.<name>.dat file. Read stores one HangerRules per bracketed hanger id, made of a girder
 * HangerMember and a list of HangerTruss limits. HingePlateProperties asks the
 * engineering-properties factory for a design code's properties and copies a plate's four values
 * into an immutable HingePlateProperty.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Globalization;
using LormeNix.Configuration;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System.Collections.Generic;
using LormeNix.EngineeringProperties;
using EngineeringProperties;
using LormeNix.EngineeringInterfaces;


namespace LormeNix.Materials.EngrProperties
{
	/// <summary>
	/// Range limits a member must fall within to fit a hanger. When HangerRulesGroup builds one, a
	/// blank bound in the file becomes float.MinValue or float.MaxValue, which leaves that side
	/// open.
	/// </summary>
	[Serializable()]
	public class HangerMember : ICloneable
	{
		private float metalThick;
		private float minThick, maxThick;
		private float minDepth, maxDepth;
		private float minSlope, maxSlope;
		private string condition="";	// special conditions;

		public HangerMember()
		{
		}

		public float MetalThick
		{
			get{return metalThick;}
			set{metalThick = value;}
		}
		public float MinThick
		{
			get{
				return minThick;}
			set{
				minThick = value;}
		}
		public float MaxThick
		{
			get{return maxThick;}
			set{maxThick = value;}
		}
		public float MinDepth
		{
			get{return minDepth;}
			set{minDepth = value;}
		}
		public float MaxDepth
		{
			get{return maxDepth;}
			set{maxDepth = value;}
		}
		public float MinSlope
		{
			get{return minSlope;}
			set{minSlope = value;}
		}
		public float MaxSlope
		{
			get{return maxSlope;}
			set{maxSlope = value;}
		}
		public string Condition
		{
			get{return condition;}
			set{condition = value;}
		}

		public bool HasConditions()
		{
			// Condition starts as empty and must not be null here.
			return (condition.Length>0);
		}

		//----------------------------------------------------
		// ICloneable Implementations
		public Object Clone()
		{
			// MemberwiseClone makes a shallow copy; since every field is a value type or a string,
			// the copy is independent. Called on a HangerTruss, it returns a HangerTruss carrying
			// the skew and bearing values too.
			return this.MemberwiseClone();
		}
	}

	/// <summary>
	/// Summary description HangerRule.
	/// </summary>
	[Serializable()]
	public class HangerRules
	{
		/// <summary>
		/// Girder limits and per-truss limits for one hanger. The constructor keeps the given
		/// objects as they are, and TrussArray exposes that same list, so changes made through it
		/// change these rules.
		/// </summary>
		private HangerMember girder=new HangerMember();
		private List<HangerTruss> trussArray = new List<HangerTruss>();
		
		internal HangerRules(HangerMember hngMember, List<HangerTruss> arrayTruss)
		{
			girder = hngMember;
			trussArray = arrayTruss;
		}

		public HangerMember Girder
		{
			get{return girder;}
		}

		public IList<HangerTruss> TrussArray
		{
			get{return trussArray;}
		}

		public int NoOfTrusses
		{
			get {return trussArray.Count;}
		}

	}

	/// <summary>
	/// Summary description HangerRulesGroup.
	/// </summary>
	[Serializable()]
	public class HangerRulesGroup : Dictionary<string, HangerRules>
	{
		/// <summary>
		/// Single shared instance, created on first access to Group.
		/// </summary>
		private static HangerRulesGroup hangerGroup;

		private HangerRulesGroup()
		{
			string dimFile, input;
			// Room for ten manufacturer names.
			string[] manDes = new string[10];
			int n = 0;

			dimFile = "hngCategory.dat";
			dimFile= ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.BuildingComponents, dimFile);
			StreamReader hngCat = new StreamReader(dimFile);

			input = hngCat.ReadLine();
			// Skips to the [Manufacturer] header; each following line that begins with "Man"
			// supplies one name.
			while(!input.StartsWith("[Manufacturer]"))
				input = hngCat.ReadLine();

			input = hngCat.ReadLine();
			while(input != null && input.StartsWith("Man"))
			{
				// The name is the text between the first '=' and the first ','. For
				// "Man1=ABC,Label", pos1 is 5, pos2 is 3 and the name is "ABC".
				int pos1 = input.IndexOf('=')+1;
				int pos2 = input.IndexOf(',')-pos1;
				manDes[n] = input.Substring(pos1,pos2);
				n++;
				input = hngCat.ReadLine();
			}
			hngCat.Close();

			for(int i=0 ; i<n ; i++)
			{
				string hngFile = "hngGeom." + manDes[i] + ".dat";
				dimFile = ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.BuildingComponents, hngFile);
				// Any failure while opening or parsing a manufacturer's file is ignored. Hangers
				// added before the failure stay, and loading continues with the next manufacturer.
				try
				{
					using(hngCat = new StreamReader(dimFile))
						Read(hngCat);
				}
				catch(Exception)
				{}
			}
		}

		/// <summary>
		/// Builds the group on the first access and returns the same instance afterwards.
		/// </summary>
		public static HangerRulesGroup Group
		{ 
			get
			{
				if(hangerGroup == null)
					hangerGroup = new HangerRulesGroup();
				return hangerGroup;
			}
		}
	
		/// <summary>
		/// Reads the hanger file.
		/// </summary>
		public void Read(StreamReader sr)
		{
			// Parses one hanger geometry file into this dictionary. Lines up to and including the
			// first one starting with "Version" are skipped. After that, each "[id]" header begins
			// a section of three fixed lines (hanger info, dimensions, girder limits), followed by
			// any number of lines starting with "Truss". Lines outside sections are ignored, and a
			// repeated id makes Add throw.
			string girderLine, trussLine;
			string lastTwoLines;
			HangerTruss truss;
			HangerRules hngRule;
			string hangerId, manId, name, typeId, imageId;
			int app;
			float width, height, flWidth, depth;
			HangerMember girder;
			List<HangerTruss> array;
			string buffer;
			
			buffer=sr.ReadLine();
			while(!buffer.StartsWith("Version"))
				buffer = sr.ReadLine();
			buffer = sr.ReadLine();	//[HangerName]
			while(buffer!=null)
			{
				if(buffer.StartsWith("[") && buffer.EndsWith("]"))
				{
					// Strips the brackets, so "[H1]" becomes "H1".
					hangerId =buffer.Substring(1,buffer.Length-2);
					lastTwoLines = sr.ReadLine();	// Hanger Manufacturer, Name info, Type ID
					girderLine = sr.ReadLine();
					trussLine = sr.ReadLine();		// Metal thickness
					// Each of the three lines has its text up to the first '=' dropped before its
					// comma-separated fields are parsed.
					SetHangerInfo(lastTwoLines, out manId, out name, out app, out typeId, out imageId);
					SetDimInfo(girderLine, out width, out height, out flWidth, out depth);
					SetGirderInfo(trussLine, out girder);
					
					array = new List<HangerTruss>();
					
					// The first line that does not start with "Truss" ends the list and is then
					// checked as a possible new section header.
					for(lastTwoLines = sr.ReadLine(); (lastTwoLines!=null)&&(lastTwoLines.StartsWith("Truss")); lastTwoLines=sr.ReadLine())
					{
						SetTrussInfo(lastTwoLines, out truss);
						array.Add(truss);
					}
					hngRule = new HangerRules(girder, array);
					this.Add(hangerId, hngRule);
					// Carries the line that ended the truss list into the next pass, so a header
					// right after the trusses is not skipped.
					buffer = lastTwoLines;
					continue;
				}
				buffer = sr.ReadLine();
			}
		}

		private void SetHangerInfo(string hangerLine, out string manID, out string name, out int application, out string typeID, out string bmpFile)
		{
			// The top half of the line gets removed. All this is being used for is for the bmp file names which
			// will contain the mfg directory name at the start of the file name
			hangerLine = hangerLine.Remove(0,hangerLine.IndexOf('=')+1);

			// At least five fields are required after the '='.
			string[] temp = hangerLine.Split(',');
			manID = temp[0];
			name = temp[1];
			application=Convert.ToInt32(temp[2]);
			typeID = temp[3];
			// Write Image Name as MFGDIR\\ImageName
			bmpFile=manID + "\\" + temp[4];
		}

		private void SetDimInfo(string dimLine, out float width, out float height, out float flangeWidth, out float depth)
		{
			dimLine = dimLine.Remove(0,dimLine.IndexOf('=')+1);

			string[] temp = dimLine.Split(',');
			width = (float)(Convert.ToDouble(temp[0], CultureInfo.InvariantCulture));
			height = (float)(Convert.ToDouble(temp[1], CultureInfo.InvariantCulture));
			flangeWidth = (float)(Convert.ToDouble(temp[2], CultureInfo.InvariantCulture));
			depth = (float)(Convert.ToDouble(temp[3], CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Expects eight fields: metal thickness, min and max thickness, min and max depth, min and
		/// max slope, and a condition text. Blank bounds become open limits, while the metal
		/// thickness must be a number.
		/// </summary>
		private void SetGirderInfo(string girderLine, out HangerMember girder)
		{
			girderLine = girderLine.Remove(0,girderLine.IndexOf('=')+1);

			string[] temp = girderLine.Split(',');
			girder= new HangerMember();
			girder.MetalThick = (float)(Convert.ToDouble(temp[0], CultureInfo.InvariantCulture));
			// Check for blank
			girder.MinThick = temp[1]=="" ? float.MinValue : (float)(Convert.ToDouble(temp[1], CultureInfo.InvariantCulture));
			girder.MaxThick= temp[2]=="" ? float.MaxValue : (float)(Convert.ToDouble(temp[2], CultureInfo.InvariantCulture));
			girder.MinDepth= temp[3]=="" ? float.MinValue : (float)(Convert.ToDouble(temp[3], CultureInfo.InvariantCulture));
			girder.MaxDepth= temp[4]=="" ? float.MaxValue : (float)(Convert.ToDouble(temp[4], CultureInfo.InvariantCulture));
			girder.MinSlope= temp[5]=="" ? float.MinValue : (float)(Convert.ToDouble(temp[5], CultureInfo.InvariantCulture));
			girder.MaxSlope=temp[6]=="" ? float.MaxValue : (float)(Convert.ToDouble(temp[6], CultureInfo.InvariantCulture));
			girder.Condition=temp[7];
			
		}
		/// <summary>
		/// Uses the same layout as the girder line, with min and max skew and a bearing area added
		/// before the condition at index 10. A blank bearing area becomes -1.
		/// </summary>
		private void SetTrussInfo(string trussLine, out HangerTruss truss)
		{
			trussLine = trussLine.Remove(0,trussLine.IndexOf('=')+1);

			string[] temp = trussLine.Split(',');
			
			truss = new HangerTruss();
			truss.MetalThick = (float)(Convert.ToDouble(temp[0], CultureInfo.InvariantCulture));
			// Check for blank
			truss.MinThick = temp[1]=="" ? float.MinValue : (float)(Convert.ToDouble(temp[1], CultureInfo.InvariantCulture));
			truss.MaxThick= temp[2]=="" ? float.MaxValue : (float)(Convert.ToDouble(temp[2], CultureInfo.InvariantCulture));
			truss.MinDepth= temp[3]=="" ? float.MinValue : (float)(Convert.ToDouble(temp[3], CultureInfo.InvariantCulture));
			truss.MaxDepth= temp[4]=="" ? float.MaxValue : (float)(Convert.ToDouble(temp[4], CultureInfo.InvariantCulture));
			truss.MinSlope= temp[5]=="" ? float.MinValue : (float)(Convert.ToDouble(temp[5], CultureInfo.InvariantCulture));
			truss.MaxSlope=temp[6]=="" ? float.MaxValue : (float)(Convert.ToDouble(temp[6], CultureInfo.InvariantCulture));
			truss.MinSkew=temp[7]=="" ? float.MinValue : (float)(Convert.ToDouble(temp[7], CultureInfo.InvariantCulture));
			truss.MaxSkew=temp[8]=="" ? float.MaxValue : (float)(Convert.ToDouble(temp[8], CultureInfo.InvariantCulture));
			truss.BearingArea=temp[9]=="" ? -1 : (float)(Convert.ToDouble(temp[9], CultureInfo.InvariantCulture));
			truss.Condition=temp[10];
		}
		//-------------------------------------------------------
		// Get Functions

		public HangerRules GetHangerRules(string hangerId)
		{
			// The dictionary indexer throws KeyNotFoundException for an unknown id, and the two
			// methods below do the same.
			return this[hangerId];
		}

		public IList<HangerTruss> GetHangerTrussMemberRules(string hangerId)
		{
			return this[hangerId].TrussArray;
		}

		public HangerMember GetHangerGirderMemberRules(string hangerId)
		{
			return this[hangerId].Girder;
		}
	}

	/// <summary>
	/// Truss-side limits, which add a skew range and a bearing area to the HangerMember limits.
	/// </summary>
	[Serializable()]
	public class HangerTruss: HangerMember
	{
		private float minSkew,maxSkew,bearingArea;
		
		public HangerTruss() {}

		public float MinSkew
		{
			get{return minSkew;}
			set{minSkew = value;}
		}
		public float MaxSkew
		{
			get{return maxSkew;}
			set{maxSkew = value;}
		}
		public float BearingArea
		{
			get{return bearingArea;}
			set{bearingArea = value;}
		}
	}
	/// <summary>
	/// Summary description HingePlateProperties.
	/// </summary>
	[System.Serializable()]
	public static class HingePlateProperties
	{
		private static Dictionary<string,HingePlateProperty> _hngPlateProps;
		
		static HingePlateProperties()
		{
			_hngPlateProps=new Dictionary<string,HingePlateProperty>();
		}

		public static HingePlateProperty GetHingePlateProperties(IPlate plate)
		{
			// This overload always uses the United States design code. The plate must implement
			// IHingePlate or the cast throws, and a null result from the engineering properties
			// gives null here.
			IEngineeringProperties igrp = EngineeringPropertiesFactory.Instance.GetPropertiesForDesignCode(DesignStandard.UnitedStates);            
            
            IHingePlate igf=(IHingePlate)plate;
            IHingePlateProperties co = ((IEngineeringProperties)igrp).GetHingePlateProperties(igf);
            if (co != null)
            {
                return new HingePlateProperty(co.Shear, co.Tension, co.Compression, co.SheathedCompression);
            }
			return null;
		}

        public static HingePlateProperty GetHingePlateProperties(IPlate plate, int CountryFlag)
        {
            IEngineeringProperties igrp = null;
            // CountryFlag 1 selects the Canadian design code and 0 the United States code; no
            // other value selects one.
            if (CountryFlag == 1)
            {
                igrp = EngineeringPropertiesFactory.Instance.GetPropertiesForDesignCode(DesignStandard.Canada);
            }
            else if (CountryFlag == 0)
            {
                igrp = EngineeringPropertiesFactory.Instance.GetPropertiesForDesignCode(DesignStandard.UnitedStates);
            }
            IHingePlate igf = (IHingePlate)plate;
            IHingePlateProperties co = igrp.GetHingePlateProperties(igf);
            if (co != null)
            {
                return new HingePlateProperty(co.Shear, co.Tension, co.Compression, co.SheathedCompression);
            }
            return null;
        }
	}
	
	/// <summary>
	/// Immutable snapshot of a hinge plate's shear, tension, compression and sheathed compression
	/// values.
	/// </summary>
	[Serializable()]
	public class HingePlateProperty
	{
        private readonly float _shear;
        private readonly float _tension;
        private readonly float _compression;
        private readonly float _sheathedcompression;

        public HingePlateProperty(float shear, float tension, float compression, float sheathedcompression)
        {
            _shear = shear;
            _tension = tension;
            _compression = compression;
            _sheathedcompression = sheathedcompression;
        }


        public float Shear
        {
            get { return _shear; }
        }

        public float Tension
        {
            get { return _tension; }
        }

        public float Compression
        {
            get { return _compression; }
        }

        public float SheathedCompression
        {
            get { return _sheathedcompression; }
        }
	}

}
