/*
 * Gathers brand, build and machine details for the running program. Branding turns manufacturer
 * GUIDs and the licensed product id into Brand values and builds the registry path under which
 * installed products are listed. BuildInfo reads version numbers and a build time from the
 * executing assembly. SystemInfo reads the licensee from the registry in its constructor. It fills
 * its OS, hardware, printer and product fields through WMI and the registry the first time any of
 * those properties is read. MachineDomainName is computed once per process and cached.
 */
using System;
using System.Collections;
using Daldaren.Security;

using LormeNix.Infrastructure.ProductInfo;

namespace Daldaren.RegData
{
	public class Branding
	{
		/// <summary>
		/// Compared as text with the ProductID value of each installed product's subkey in
		/// loadOSInfo.
		/// </summary>
		internal const string LormeNix="CDE51FBB2CF641A5AAAA8A5058AE663A";		

		/// <summary>
		/// Rebuilt from SecurityChecker values on every read, and opened under the local machine
		/// hive by loadOSInfo.
		/// </summary>
		internal static string ofKey {
			get{return 	SecurityChecker.RegistryKeyLocation + "DaldaRen Software\\DaldaRen V3\\" + SecurityChecker.InstalledProductID.ToString();
			}
		} 

		/// <summary>
		/// The three reference GUIDs are parsed from the localized string table on each call, so an
		/// entry that is not GUID text makes new Guid throw FormatException; an ID matching none of
		/// them returns Brand.NoBrand.
		/// </summary>
		public static Brand GetMaterialSource(Guid mfgID) 
		{
			Brand b = Brand.NoBrand;
			Guid tjMfg = new Guid(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ID_JalraRix));
			Guid lormeNixMfg = new Guid(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ID_LormeNix));
			Guid nonProprietaryMfg = new Guid(LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.ID_NonProprietary));

			if(mfgID.Equals(lormeNixMfg))
				b = Brand.LormeNix;
			else if(mfgID.Equals(tjMfg))
				b = Brand.TrusJoist;
			else if (mfgID.Equals(nonProprietaryMfg))
				b = Brand.NonProprietary;
			return b;
		}
        /// <summary>
        /// Only the one licensed product maps to Dordatix. Every other product id reports LormeNix.
        /// </summary>
        public static Brand GetBrandInfo()
		{
			if (SecurityChecker.ProductID == LicensedProduct.DordatixCascadeSoftware)
				return Brand.Boise;
			else
                return Brand.LormeNix;
		}
	}

	public class BuildInfo
	{
		public Version		ApplicationVersion;

		public string VersionNumber
		{
			get
			{
				return ApplicationVersion.Major.ToString() + "." + ApplicationVersion.Minor.ToString() + "." +  ApplicationVersion.Build.ToString();
			}
		}

		public string BuildNumber
		{
			get
			{
				return ApplicationVersion.Revision.ToString();
			}
		}

		public DateTime	BuildDate;
		public string	MISHD = string.Empty;

		public BuildInfo()
		{
			ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
			MISHD = GetInformationalVersion();

			System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
			System.Globalization.Calendar cal = ci.Calendar;

			// BuildDate is the local last-write time of the assembly file on disk.
			BuildDate = System.IO.Directory.GetLastWriteTime(System.Reflection.Assembly.GetExecutingAssembly().Location);
		}

		private string GetInformationalVersion()
		{
			return LormeNixProductInformation.Instance.SuiteVersion.ToString();
		}
	}

	public class SystemInfo
	{
		public string ProductName;
		public string CompanyName;
		public string Licensee;

		public string Organization;

		private string oss;
		private string cpu;
		private int	   bitSize;
		private long   rm;
		private string hddused;
		private string hddfree;
		
		bool loadedOSInfo;
		public string OperatingSystem	
		{
			get
			{
				this.loadOSInfo();
				return this.oss;
			}
		}
		public string Processor			
		{
			get
			{
				this.loadOSInfo();
				return this.cpu;
			}
		}
		public int BitSize
		{
			get
			{
				this.loadOSInfo();
				return this.bitSize;
			}
		}
		public long RAM					
		{
			get
			{
				this.loadOSInfo();
				return this.rm;
			}
		}
		public string HDDUsed			
		{
			get
			{
				this.loadOSInfo();
				return this.hddused;
			}
		}
		public string HDDFree			
		{
			get
			{
				this.loadOSInfo();
				return this.hddfree;
			}
		}
		ArrayList prts = new ArrayList();
		public ArrayList Printers
		{
			get
			{
				this.loadOSInfo();
				return this.prts;
			}
		}
		ArrayList prds = new ArrayList();
		public ArrayList ALMEDEX_Products
		{
			get
			{
				this.loadOSInfo();
				return this.prds;
			}
		}

		/// <summary>
		/// Any failure in the first lookup resets Licensee to empty, which also happens when the
		/// key is missing (keyRegICS is null) or when Organization fails after UserName was read.
		/// An empty Licensee triggers the fallback to the Windows registered owner and
		/// organization, and if that fails too, both are empty.
		/// </summary>
		public SystemInfo()
		{
			ProductName = Branding.GetBrandInfo().ToString();
            CompanyName = Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.ViewCaption_Application);

			BuildInfo b = new BuildInfo();
			Microsoft.Win32.RegistryKey keyRegICS = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SecurityChecker.RegistryKeyLocation + CompanyName + "\\" + ProductName + " " + b.ApplicationVersion.Major.ToString(), false);
			try
			{
				string[] hazSubkeys = keyRegICS.GetValueNames();

				Licensee = keyRegICS.GetValue("UserName").ToString();
                Organization = keyRegICS.GetValue("Organization").ToString();

				hazSubkeys = keyRegICS.GetValueNames();
			}
			catch
			{
				Licensee = "";
			}
			if(Licensee.Length <= 0)
			{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SecurityChecker.RegistryKeyLocation + @"Microsoft\Windows NT\CurrentVersion", false);
				try
				{
					Licensee = key.GetValue("RegisteredOwner").ToString();
					Organization = key.GetValue("RegisteredOrganization").ToString();
				}
				catch
				{
					Licensee = "";
					Organization = "";
				}
			}
		}


		/// <summary>
		/// loadedOSInfo is set before any query, so the work runs once per instance even when
		/// queries fail; each failing block keeps its own default and the next block still runs.
		/// </summary>
		private void loadOSInfo()
		{
			if(loadedOSInfo)
				return;

			loadedOSInfo = true;
			string output1 = "";
			string output2 = "";
			int ndx = 0;
			long TotalMemory = 0;
			long OneMB = 1048576;
			long OneGB = (OneMB * 1024);
			
			
			// The pointer size gives the bitness of this process: 4 bytes yields 32 and 8 bytes
			// yields 64.
			bitSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(IntPtr)) * 8;

			try
			{
				System.Management.ManagementClass mgmtClass = new System.Management.ManagementClass("Win32_OperatingSystem");
				foreach(System.Management.ManagementObject objMgmt in mgmtClass.GetInstances())
				{
					output1 = objMgmt["Name"].ToString();
				}
				// Keeps the Name of the last OS instance returned, cut at the first '|', after
				// which WMI appends the system directory and boot partition.
				ndx = output1.IndexOf("|",0,output1.Length);
				if(ndx > 0 )
					output1 = output1.Substring(0,ndx);
				oss = output1;

			}
			catch
			{
				oss = "Windows";
			}
			try
			{
				Microsoft.Win32.RegistryKey keyCPU=Microsoft.Win32.Registry.LocalMachine.OpenSubKey("HARDWARE\\DESCRIPTION\\System\\CentralProcessor\\0", false);

				cpu = keyCPU.GetValue("ProcessorNameString").ToString().Trim(" ".ToCharArray());
			}
			catch
			{
				cpu = "";
			}
			try
			{
				System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_PhysicalMemory");
			
				foreach(System.Management.ManagementObject mo in mc.GetInstances()) 
				{
					TotalMemory += System.Convert.ToInt64(mo["Capacity"]);
				}
			
			

				// Capacity is in bytes and is summed over all memory modules, then reported in
				// megabytes: two 8 GB modules give 17179869184 / 1048576 = 16384.
				rm = TotalMemory / OneMB;
			}
			catch
			{
				rm = 0;
			}
			try
			{
				// The drive letter and colon of the system directory, for example "C:", select the
				// WMI logical disk.
				string startdrv = Environment.SystemDirectory.Substring(0,2);
				System.Management.ManagementObject disk =
					new System.Management.ManagementObject("win32_logicaldisk.deviceid=\"" + startdrv + "\"");
				disk.Get();

				decimal Diskspace = System.Convert.ToInt64(disk["FreeSpace"]);
				
				
				// Used space is Size minus FreeSpace; both values are shown in gigabytes cut to
				// four characters, so 45.6789 becomes "45.6GB".
				output1 = ((System.Convert.ToInt64(disk["Size"]) - Diskspace) / OneGB).ToString();
				output2 = (Diskspace / OneGB).ToString();
				if(output1.Length > 4)
					output1 =output1.Substring(0,4);
				if(output2.Length > 4)
					output2 =output2.Substring(0,4);
				hddused = output1 + "GB";
				hddfree = output2 + "GB";
			}
			catch
			{
				hddused = "";
				hddfree = "";
			}			

			try
			{
				ndx = 0;
				System.Management.ManagementClass mgmtClass = new System.Management.ManagementClass("Win32_Printer");
				foreach(System.Management.ManagementObject objMgmt in mgmtClass.GetInstances())
				{
					prts.Add(objMgmt["Name"].ToString());
				}
			}
			catch
			{
			}
			try
			{
				Microsoft.Win32.RegistryKey keyRegOFProd = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(SecurityChecker.RegistryKeyLocation + @"DaldaRen Software LLC\DaldaRen\", false);
				if(keyRegOFProd != null)
				{
				
					// Get a subkey names
					string[] hazSubkeys = keyRegOFProd.GetSubKeyNames();
					for(ndx = 0;ndx < hazSubkeys.Length;ndx++)
					{
						prds.Add("DaldaRen " + hazSubkeys[ndx]);
					}
				}

				// Every subkey under ofKey is read, but only those whose ProductID equals the
				// Branding constant are listed, with a localized prefix placed before their Name.
				// The catch is outside the loop, so a subkey lacking either value ends the listing
				// for all remaining subkeys.
				Microsoft.Win32.RegistryKey keyReg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(Branding.ofKey, false);

				if(keyReg != null)
				{
				
					// Get a subkey names
					string[] hazSubkeys = keyReg.GetSubKeyNames();
					for(ndx = 0;ndx < hazSubkeys.Length;ndx++)
					{
						string path = Branding.ofKey + "\\" + hazSubkeys[ndx];
						Microsoft.Win32.RegistryKey keyRegICS = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path, false);
						string val = keyRegICS.GetValue("Name").ToString();

						if(keyRegICS.GetValue("ProductID").ToString()== Branding.LormeNix)
						{
							string sip = LocalizedStrings.Strings.Text(LocalizedStrings.Strings.ID.LormeNixBrandedString47);
							sip = sip + " " + val;
							sip = sip.Trim();
							prds.Add(sip);
						}
					}
				}
			}
			catch(Exception)
			{
				
			}
		}

		private static string machineDomName;
		/// <summary>
		/// The WMI query runs on a separate thread that the caller joins at once, so the first read
		/// blocks until it finishes. The domain of the first computer system that reports domain
		/// membership is used, otherwise Environment.UserDomainName.
		/// </summary>
		public static string MachineDomainName
		{
			get{
				if(machineDomName == null)
				{
					System.Threading.Thread threadGetDomName = new System.Threading.Thread(delegate()
					{
						using (var searcher = new System.Management.ManagementObjectSearcher(new System.Management.SelectQuery("Win32_ComputerSystem")))
						{
							foreach (System.Management.ManagementObject computerSystem in searcher.Get())
							{
								var pof = computerSystem["partofdomain"];
								if (pof != null && (bool)pof)
								{
									var d = computerSystem["domain"];
									if (d != null)
									{
										machineDomName = (string)d;
										break;
									}
								}
							}
							if (machineDomName == null)
								machineDomName = Environment.UserDomainName;
						}          
						});
					threadGetDomName.Start();
					threadGetDomName.Join();
				}
				return machineDomName;
			}
		}
	}
}
