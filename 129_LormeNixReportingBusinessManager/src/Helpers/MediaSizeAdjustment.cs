using System;
using System.Collections.Generic;
using System.Printing;
using System.Text;
using System.Xml;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.BusinessEntities.Settings;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Settings;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	public static class MediaSizeAdjustment
	{
		const string PrinterMediaSizeAdjustmentModesTag = "PrinterMediaSizeAdjustmentModes";
		const string PrinterTag = "Printer";
		const string NameAttributeTag = "Name";
		const string MediaSizeAdjustmentModeAttributeTag = "MediaSizeAdjustmentMode";
		
		// -----------------------------------------------------------------------------
		/// <summary>
		/// Applies any needed adjustment to the PageMediaSize coming from the user's printer selection, based on
		/// user and default preferences
		/// </summary>
		/// <param name="printerName">
		/// Name of the printer to use as a key to check for user and default preferences
		/// </param>
		/// <param name="inputPageMediaSize">
		/// PageMediaSize to begin with, reflecting the user's printer selection
		/// </param>
		/// <param name="wantLandscape">
		/// Returns:	True if this print is going to use landscape mode (alters application of heuristics)
		/// </param>
		/// <returns>
		/// Returns:	Null or an altered PageMediaSize if adjustment is needed
		/// </returns>
		/// <remarks>
		/// We handle a few kinds of input condition:
		/// 1) No preferences - we apply heuristics precisely as V1 does.
		/// 2) User preference chosen - we use the user's guidance [y/n]
		/// 3) No user preference, fall back to default preference
		/// 4) No preferences - fall back to heuristics
		/// </remarks>
		public static PageMediaSize ApplyPageMediaSizeCorrection(
			string printerName,
			PageMediaSize inputPageMediaSize,
			bool wantLandscape)
		{
			// Enum, overrides dictionary, just to make it plain which one is in use
			MediaSizeAdjustmentMode mediaSizeAdjustmentMode;
			Guid userId = LoggedInUserHelper.UserId;
			// An empty user id skips the settings lookup, so only the system defaults apply.
			Dictionary<String, MediaSizeAdjustmentMode> overrides = userId.Equals(Guid.Empty) ? new Dictionary<string, MediaSizeAdjustmentMode>() : GetUserMediaSizeAdjustmentOverrides(userId);
			// The printer name is matched by exact, case-sensitive key, so it must be spelled the
			// same way it was saved from the print queue's full name.
			if (overrides.ContainsKey(printerName))
			{
				// 2) User preference chosen - we use the user's guidance [y/n]
				mediaSizeAdjustmentMode = overrides[printerName];
			}
			else if(SystemSettings.Instance.PrinterMediaSizeAdjustmentModes.ContainsKey(printerName))
			{
				// 3) No user preference, fall back to printer default preference
				mediaSizeAdjustmentMode = SystemSettings.Instance.PrinterMediaSizeAdjustmentModes[printerName];
			}
			else
			{
				// 4) No preferences - fall back to system heuristic default
				mediaSizeAdjustmentMode = SystemSettings.Instance.DefaultMediaSizeAdjustmentMode;
			}

			// Now apply the selected correction logic
			if (mediaSizeAdjustmentMode != MediaSizeAdjustmentMode.AsDefined)
			{
				// There are two ways to rotate the print media and accomplish the same end state.  We can rotate
				// the PageMediaSize, which naturally returns a larger preview window, or we can rotate the
				// entire view-port using GDI+ matrix operations.
				// NOTE:  Later, we use this same flag to decide a translation.
				bool rotatePageMediaSize = false;
				if (mediaSizeAdjustmentMode == MediaSizeAdjustmentMode.Rotate)
				{
					rotatePageMediaSize = true;
				}
				else
				{
					// 1) No preferences - guess from the Windows version of the client machine
					rotatePageMediaSize = GetBestGuessRotationForWindowsVersion();
				}

				if (rotatePageMediaSize)
				{
					PageMediaSize outputPageMediaSize = null;

					if( wantLandscape )
					{
						// Good to get a preview window portrait orientation and needs to be rotated
						if( inputPageMediaSize.Height > inputPageMediaSize.Width )
						{
							// Width and height are swapped and the name is kept. For example,
							// 816x1056 becomes 1056x816 for landscape. Square media is never
							// changed.
							outputPageMediaSize = new PageMediaSize(
								inputPageMediaSize.PageMediaSizeName.Value,
								inputPageMediaSize.Height.Value,
								inputPageMediaSize.Width.Value );
						}
					}
					else
					{
						// Gets a preview window portrait orientation and does not need to be rotated
						if( inputPageMediaSize.Width > inputPageMediaSize.Height )
						{
							outputPageMediaSize = new PageMediaSize(
								inputPageMediaSize.PageMediaSizeName.Value,
								inputPageMediaSize.Height.Value,
								inputPageMediaSize.Width.Value );
						}
					}
					// Null means no change; this also happens when the orientation already
					// matches.
					return outputPageMediaSize;
				}
			}
			return null;
		}
		// -----------------------------------------------------------------------------
		public static Dictionary<String, MediaSizeAdjustmentMode> LoadFromXml(string xmlString)
		{
			// Start with an expanded XML container and then drill in
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xmlString);
			// SelectSingleNode is called on the document, so the root element must be named
			// PrinterMediaSizeAdjustmentModes. A different root name gives an empty dictionary.
			// Malformed XML throws from LoadXml.
			return LoadFromXml(xmlDoc.SelectSingleNode(PrinterMediaSizeAdjustmentModesTag));
		}
		// --------------------
		public static Dictionary<String, MediaSizeAdjustmentMode> LoadFromXml(XmlNode xmlNode)
		{
			// The goal:  generate a list of printer names and what to do with the PageMediaSizeName (if anything)
			Dictionary<String, MediaSizeAdjustmentMode> returnMe = new Dictionary<string,MediaSizeAdjustmentMode>();

			if (xmlNode != null)
			{
				foreach (XmlNode childNode in xmlNode.ChildNodes)
				{
					// These will only be set true if the XML data file contains complete declarations for them
					bool enumIsGood = false;
					string name = string.Empty;
					MediaSizeAdjustmentMode mediaSizeAdjustmentMode = MediaSizeAdjustmentMode.Automatic;

					// Comment or text child nodes have null Attributes, and iterating them would
					// throw.
					foreach (XmlAttribute attribute in childNode.Attributes)
					{
						switch(attribute.Name)
						{
							case NameAttributeTag: // Name can be anything as is being used to match against the PrinterDialog.printqueue.fullname at the ApplyPageMediaSizeCorrection(...) call-site
								name = attribute.Value;
								break;
							case MediaSizeAdjustmentModeAttributeTag:	// Start with a default and negotiate this size in the next block
								// There are three entries needed for the XML file to be complete; name, mediaSizeAdjustmentMode and indication in a dictionary
								enumIsGood = Enum.TryParse(attribute.Value.ToString(), true, out mediaSizeAdjustmentMode);
								break;
						}
					}
					// Only known good values are placed in the list
					if (enumIsGood)
					{
						// A Printer element with no Name is stored under an empty key. Add throws
						// on a duplicate printer name.
						returnMe.Add(name, mediaSizeAdjustmentMode);
					}
				}
			}
			return returnMe;
		}
		// -----------------------------------------------------------------------------
		public static string SaveToXml(Dictionary<String, MediaSizeAdjustmentMode> overrides)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.AppendChild(SaveToXml(overrides, xmlDoc));

			StringBuilder strBuilder = new StringBuilder();
			using (XmlWriter xmlWriter = XmlWriter.Create(strBuilder))
			{
				xmlDoc.WriteTo(xmlWriter);
			}

			return strBuilder.ToString();
		}
		// -----------------------------------------------------------------------------
		public static XmlNode SaveToXml(Dictionary<String, MediaSizeAdjustmentMode> overrides, XmlDocument xmlDoc)
		{
			XmlNode root = xmlDoc.CreateNode(XmlNodeType.Element, PrinterMediaSizeAdjustmentModesTag, string.Empty);
			foreach (KeyValuePair<string, MediaSizeAdjustmentMode> pair in overrides)
			{
				XmlNode printerNode = xmlDoc.CreateNode(XmlNodeType.Element, PrinterTag, string.Empty);

				XmlAttribute attribute = xmlDoc.CreateAttribute(NameAttributeTag);
				attribute.InnerText = pair.Key;
				printerNode.Attributes.Append(attribute);

				attribute = xmlDoc.CreateAttribute(MediaSizeAdjustmentModeAttributeTag);
				attribute.InnerText = pair.Value.ToString();
				printerNode.Attributes.Append(attribute);

				root.AppendChild(printerNode);
			}
			return root;
		}
		// -----------------------------------------------------------------------------
		public static Dictionary<String, MediaSizeAdjustmentMode> GetUserMediaSizeAdjustmentOverrides(Guid userId)
		{
			// Only settings owned directly by the user are read here, not the facility or company
			// ones.
			ReportingSettings resetableSettings = ManagerBCMapper.Instance.GetManagerBC<ReportingSettingsManagerBC, ReportingSettings>().GetByTargetAndOwnerIds(
					ReportingSettingsManagerBC.MediaSizeAdjustmentTargetId, userId);
				
			Dictionary<String, MediaSizeAdjustmentMode> persistentSettings = new Dictionary<string,MediaSizeAdjustmentMode>();
			if(resetableSettings != null)
			{
				// Malformed settings XML throws here; it is not treated as having no overrides.
				persistentSettings = LoadFromXml(resetableSettings.SettingsXml);
			}
			return persistentSettings;
		}
		// -----------------------------------------------------------------------------
		private static bool GetBestGuessRotationForWindowsVersion()
		{
			/* - - - - - - - - - - - - - - 8 Bit - - - - - - - - - - - - - -
			*	Description		Windows Vista	Windows 7	Windows 8	Windows 10
			*	Version number	6.0				6.1			6.2			10.0
			*	Major version	6				6			6			10 
			*/
			int majorVersion = ProcessHelper.GuessWindowsMajorVersion();
			// Windows 10 reports major version 10, so only major versions 7 or 8 from the helper's
			// guess produce true. Vista through 8, which report 6, give false.
			if(majorVersion == 7 || majorVersion == 8)
			{ 
				return true;
			}
			return false;
		}
		// -----------------------------------------------------------------------------
	}
	// =============================================================================
	/// <summary>
	/// Keep this as a POD for safety of serialization and deserialization (reasons forgotten)
	/// </summary>
	public class MediaSizeAdjustmentModeDescriptor
	{
		string _displayName;
		public string DisplayName{ get { return _displayName; } }
		// -----------------------------------------------------------------------------
		MediaSizeAdjustmentMode _mode;
		public MediaSizeAdjustmentMode Mode { get { return _mode; } }
		// -----------------------------------------------------------------------------
		static List<MediaSizeAdjustmentModeDescriptor> _availableModes;
		public static List<MediaSizeAdjustmentModeDescriptor> AvailableModes
		{
			get
			{
				// The list is built lazily without locking, and its display names come from
				// resources at first use.
				if (_availableModes == null)
				{
					// Added the ability to choose "as defined" which renders in the media size as defined by the plot device driver (OS)
					_availableModes = new List<MediaSizeAdjustmentModeDescriptor>();
					foreach(MediaSizeAdjustmentMode mode in Enum.GetValues(typeof(MediaSizeAdjustmentMode)))
					{
						_availableModes.Add(new MediaSizeAdjustmentModeDescriptor(mode));
					}
				}
				return _availableModes;
			}
		}
		// -----------------------------------------------------------------------------
		private MediaSizeAdjustmentModeDescriptor(MediaSizeAdjustmentMode sizeMode)
		{
			// Every enum value needs a resource named MediaSizeAdjustmentModeName_ followed by the
			// value's name.
			_displayName = Resources.ReportingResourceHelper.GetResourceString(string.Format("MediaSizeAdjustmentModeName_{0}", sizeMode.ToString()));
			_mode = sizeMode;
		}
	}
}
