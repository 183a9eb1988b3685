using System;
using System.Globalization;
using System.IO;
using Microsoft.Win32;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// Probes HKLM once per process for a PDF viewer executable and builds its silent print command
	/// line.
	/// </summary>
	public static class PdfFileHelper
	{
		private const int TimeoutMs = 60000;
		private const string _acrobatReaderKey32 = "Software\\Adobe\\Acrobat Reader"; //must use backslashes
		private const string _acrobatReaderKey32Alt = "Software\\Adobe\\Adobe Acrobat"; //must use backslashes
		private const string _acrobatReaderKey64 = "Software\\WOW6432Node\\Adobe\\Acrobat Reader"; //must use backslashes
		private const string _acrobatReaderKey64Alt = "Software\\WOW6432Node\\Adobe\\Adobe Acrobat"; //must use backslashes
		private const string _acrobatReader32FileName = "AcroRd32.exe";
		private const string _acrobatReader64FileName = "Acrobat.exe";
		private const string XpsPrinterName = "Microsoft XPS Document Writer";

		private static string _acrobatReaderPath;

		/// <summary>
		/// This constructor is used in order to find the installed instance of Acrobat reader. 
		/// We want to do this operation once, rather than the multiple times we need it.
		/// </summary>
		static PdfFileHelper()
		{
			try
			{
				// Keys are tried in a fixed order and the first one that yields an existing
				// executable wins, so later keys are never read once a path is set.
				if (!TryFindAcrobatReaderPath(_acrobatReaderKey32))
				{
					if (!TryFindAcrobatReaderPath(_acrobatReaderKey32Alt))
					{
						if (!TryFindAcrobatReaderPath(_acrobatReaderKey64))
						{
							TryFindAcrobatReaderPath(_acrobatReaderKey64Alt);
						}
					}
				}
			}
			catch (Exception)
			{
				// Any registry or file error leaves the path empty, so IsAcrobatReaderInstalled
				// reports false instead of the type failing to initialize.
				_acrobatReaderPath = String.Empty;
			}
		}

		/// <summary>
		/// Property that indicates whether Acrobat Reader was found.
		/// </summary>
		public static bool IsAcrobatReaderInstalled
		{
			get
			{
				return (string.IsNullOrEmpty(_acrobatReaderPath) == false);
			}
		}

		public static string CreateAcrobatReaderPrintCommand(string pdfFileToPrint, string printerName, out string args)
		{
			// For example, "C:\a b.pdf" and "P1" give /h /t "C:\a b.pdf" "P1"; the quotes keep
			// paths and printer names with spaces as single arguments.
			args = String.Format(CultureInfo.InvariantCulture, "/h /t \"{0}\" \"{1}\"", pdfFileToPrint, printerName);
			// Null or empty when no viewer was found, so callers should check
			// IsAcrobatReaderInstalled first.
			return _acrobatReaderPath;
		}

		/// <summary>
		/// Helper function for constructor that finds Acrobat path and set the _acrobatReaderPath string member variable.
		/// </summary>
		/// <param name="acrobatReaderRegistryKey">Registry key of Acrobat reader to use in query, depending on 32 or 64 bit OS.</param>
		/// <returns>True if succeeded, otherwise false.</returns>
		private static bool TryFindAcrobatReaderPath(string acrobatReaderRegistryKey)
		{
			RegistryKey acrobatReaderRegKey = null;
			try
			{
				// we look for the install path of Acrobat Reader
				// first we look for the Pre-11.0 versions where AcroRd32.exe is the executalbe
				acrobatReaderRegKey = Registry.LocalMachine.OpenSubKey(acrobatReaderRegistryKey);
				if (acrobatReaderRegKey != null)
				{
					// find the highest version key.
					var value = string.Empty;
					double maxVersion = 0;
					foreach (string keyName in acrobatReaderRegKey.GetSubKeyNames())
					{
						double version;
						// Subkeys "10.0", "DC", "11.0" select "11.0". A non-numeric name is kept
						// only while nothing has been chosen yet and is replaced by any later
						// version above 0. A subkey named "0" never wins.
						if (Double.TryParse(keyName, NumberStyles.Float, CultureInfo.InvariantCulture, out version))
						{
							if (version > maxVersion)
							{
								maxVersion = version;
								value = keyName;
							}
						}
						else
						{
							if (value == string.Empty)
								value = keyName;
						}
					}

					if (string.IsNullOrEmpty(value) == false)
					{
						using (RegistryKey destKey = acrobatReaderRegKey.OpenSubKey(value + @"\InstallPath"))
						{
							if (destKey != null)
							{
								// The directory comes from the unnamed default value of
								// InstallPath.
								Object key = destKey.GetValue(null);
								string acrobatReaderDir = key as string;
								if (string.IsNullOrEmpty(acrobatReaderDir) == false)
								{
									// AcroRd32.exe is preferred, and Acrobat.exe is tried only
									// when it is absent from the same directory.
									string exeKey = Path.Combine(acrobatReaderDir, _acrobatReader32FileName);
									if (File.Exists(exeKey))
									{
										_acrobatReaderPath = exeKey;
										return true;
									}

									// we check whether acrobat.exe exists in the installation. Perhaps only the 64 bit installation is present.
									exeKey = Path.Combine(acrobatReaderDir, _acrobatReader64FileName);
									if (File.Exists(exeKey))
									{
										_acrobatReaderPath = exeKey;
										return true;
									}
								}
							}
						}
					}
				}
			}
			finally
			{
				// Ensure that we release resources to the system.
				if (acrobatReaderRegKey != null)
				{
					acrobatReaderRegKey.Close();
					acrobatReaderRegKey = null;
				}
			}

			// Also reached when the key, a subkey, or both executables are missing; the finally
			// block has already closed the key.
			return false;
		}
	}
}
