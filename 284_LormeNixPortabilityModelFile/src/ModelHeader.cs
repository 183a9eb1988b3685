/*
 * Holds the fixed nine-byte file header in one backing array and maps its slices to typed
 * properties. The array holds a four-byte application id, then a two-byte region code, then three
 * version bytes. Getters copy a slice out and compare it with the known byte tables, returning
 * Unknown when nothing matches. Setters overwrite the slice in place. IsValid combines the three
 * checks and requires the version to be at least MinimumVersion.
 */
using System;

namespace LormeNix.Portability.ModelFile
{
	/// <summary>
	/// Class to encapsulate the primitive 3D model file-level header.
	/// </summary>
	public sealed class ModelHeader
	{
		/// <summary>
		/// The sum of the three fields, 4 + 2 + 3; both constructors and every slice offset below
		/// depend on it.
		/// </summary>
		internal const int HeaderByteLength = 9;

		static readonly byte[] KnownAppALMEDEX3 = {77, 73, 73, 0x03}; // "ALMEDEX3"
		// default value
		static readonly byte[] DefaultAppID = KnownAppALMEDEX3;

		static readonly byte[] KnownRegionNA = {78, 65}; // "NA"
		static readonly byte[] KnownRegionAP = {65, 80}; // "AP"
		static readonly byte[] KnownRegionCA = {67, 65}; // "CA"
		// default value
		static readonly byte[] DefaultRegion = KnownRegionNA;
		static readonly byte[] DefaultVersion = new byte[] { 0x07, 0x09, 0x00 };
		static readonly byte[] MinimumVersion = new byte[] { 0x07, 0x03, 0x00 };

		/// <summary>
		/// The only storage for the header: every property reads and writes through this array, so
		/// there is no separate state to keep in step.
		/// </summary>
		byte[] data;

		/// <summary>
		/// Returns the array itself rather than a copy, so bytes written into it change the header
		/// directly.
		/// </summary>
		internal byte[] Data { get { return data; } }

		public AppInfo AppInfo
		{
			get { return GetAppInfoType(); }
			internal set { SetAppInfoType(value); }
		}
		public AppRegion AppRegion
		{
			get { return GetAppRegionType(); }
			set { SetAppRegionType(value); }
		}
		public AppVersion AppVersion
		{
			get { return GetAppVersion(); }
			set { SetAppVersion(value); }
		}

		/// <summary>
		/// Writes the default id, region and version in that order; each copy advances dataIndex by
		/// the length just written, ending at 9.
		/// </summary>
		public ModelHeader()
		{
			data = new byte[HeaderByteLength];

			int dataIndex = 0;
			Array.Copy(DefaultAppID, 0, data, dataIndex, DefaultAppID.Length);
			dataIndex += DefaultAppID.Length;
			Array.Copy(DefaultRegion, 0, data, dataIndex, DefaultRegion.Length);
			dataIndex += DefaultRegion.Length;
			Array.Copy(DefaultVersion, 0, data, dataIndex, DefaultVersion.Length);
			dataIndex += DefaultVersion.Length;
		}

		internal ModelHeader(byte[] headerData)
		{
			if (headerData == null)
				throw new ArgumentNullException("headerData", "Must specify non-null header data array.");
			if (headerData.Length != HeaderByteLength)
				throw new ArgumentException("Data array length incorrect.", "headerData");

			data = new byte[HeaderByteLength];
			// Copies the caller's bytes, so later changes to headerData do not reach this header.
			Array.Copy(headerData, data, headerData.Length);
		}

		#region Private Helper Methods

		/// <summary>
		/// Returns false when either array is null or the lengths differ, so null never equals null
		/// here.
		/// </summary>
		static bool CompareBytes(byte[] bytes1, byte[] bytes2)
		{
			if (bytes1 == null || bytes2 == null)
			{
				return false;
			}

			if (bytes1.Length != bytes2.Length)
			{
				return false;
			}

			for (int index = 0; index < bytes1.Length; index++)
			{
				if (bytes1[index] != bytes2[index])
				{
					return false;
				}
			}

			return true;
		}

		static bool ValidateAppID(byte[] bytes)
		{
			bool is_known = CompareBytes(bytes, KnownAppALMEDEX3);
			return is_known;
		}

		/// <summary>
		/// Compares byte by byte against MinimumVersion. A higher byte stops the loop with the
		/// result so far, and a lower byte makes the result false. For example, 7.9.0 passes at the
		/// second byte, 7.2.5 fails there, and 8.0.0 passes at once. The input must be no longer
		/// than three bytes, or MinimumVersion is indexed past its end.
		/// </summary>
		static bool ValidateVersion(byte[] bytes)
		{
			bool isValid = true;
			for (int i = 0; i < bytes.Length; i++)
			{
				if (bytes[i] > MinimumVersion[i])
				{
					break;
				}
				isValid &= (bytes[i] == MinimumVersion[i]);
			}

			return isValid;
		}

		static bool ValidateVersion(AppVersion version)
		{
			return ValidateVersion(new byte[] { version.Major, version.Minor, version.Release });
		}
		#endregion Private Helper Methods

		#region Implementation

		/// <summary>
		/// Returns a new array, so changes to the result do not reach data; startIndex + byteCount
		/// must stay within 9.
		/// </summary>
		byte[] GetHeaderBytes(int startIndex, int byteCount)
		{
			byte[] bytes = new byte[byteCount];
			for (int index = 0; index < byteCount; index++)
			{
				bytes[index] = data[startIndex + index];
			}
			return bytes;
		}

		byte[] GetHeaderBytes_AppInfo()
		{
			byte[] bytes = GetHeaderBytes(0, 4);
			return bytes;
		}

		/// <summary>
		/// Array.Copy throws if appInfoBytes holds fewer than four bytes; bytes past the fourth are
		/// ignored. The region and version setters follow the same rule for two and three bytes.
		/// </summary>
		void SetHeaderBytes_AppInfo(byte[] appInfoBytes)
		{
			Array.Copy(appInfoBytes, 0, data, 0, 4);
		}

		byte[] GetHeaderBytes_AppRegion()
		{
			byte[] bytes = GetHeaderBytes(4, 2);
			return bytes;
		}

		void SetHeaderBytes_AppRegion(byte[] appRegionBytes)
		{
			Array.Copy(appRegionBytes, 0, data, 4, 2);
		}

		byte[] GetHeaderBytes_AppVersion()
		{
			byte[] bytes = GetHeaderBytes(6, 3);
			return bytes;
		}

		void SetHeaderBytes_AppVersion(byte[] appVersionBytes)
		{
			Array.Copy(appVersionBytes, 0, data, 6, 3);
		}

		AppInfo GetAppInfoType()
		{
			AppInfo appInfo = AppInfo.Unknown;
			byte[] bytes = GetHeaderBytes_AppInfo();
			if (ValidateAppID(bytes))
				appInfo = AppInfo.ALMEDEX3;

			return appInfo;
		}

		/// <summary>
		/// Any value other than ALMEDEX3 leaves the stored id bytes unchanged.
		/// </summary>
		void SetAppInfoType(AppInfo appInfo)
		{
			if (appInfo == AppInfo.ALMEDEX3)
				SetHeaderBytes_AppInfo(KnownAppALMEDEX3);
		}

		AppRegion GetAppRegionType()
		{
			AppRegion region = AppRegion.Unknown;
			byte[] bytes = GetHeaderBytes_AppRegion();
			if (CompareBytes(bytes, KnownRegionNA))
				region = AppRegion.NA;
			else if (CompareBytes(bytes, KnownRegionAP))
				region = AppRegion.AP;
			else if (CompareBytes(bytes, KnownRegionCA))
				region = AppRegion.CA;

			return region;
		}

		/// <summary>
		/// Unknown, or any value other than the three known regions, writes two zero bytes into the
		/// region slice.
		/// </summary>
		void SetAppRegionType(AppRegion appRegion)
		{
			switch (appRegion)
			{
				case AppRegion.NA:
					SetHeaderBytes_AppRegion(KnownRegionNA);
					break;
				case AppRegion.AP:
					SetHeaderBytes_AppRegion(KnownRegionAP);
					break;
				case AppRegion.CA:
					SetHeaderBytes_AppRegion(KnownRegionCA);
					break;
				case AppRegion.Unknown:
				default:
					SetHeaderBytes_AppRegion(new byte[2]);
					break;
			}
			
		}

		AppVersion GetAppVersion()
		{
			byte[] versionBytes = GetHeaderBytes_AppVersion();
			AppVersion appVer = new AppVersion(versionBytes[0], versionBytes[1], versionBytes[2]);
			return appVer;
		}

		void SetAppVersion(AppVersion appVer)
		{
			byte[] bytes = new byte[3];
			bytes[0] = appVer.Major;
			bytes[1] = appVer.Minor;
			bytes[2] = appVer.Release;

			SetHeaderBytes_AppVersion(bytes);
		}
		#endregion Implementation


		/// <summary>
		/// All three checks must pass; the default header, with version 7.9.0 against a minimum of
		/// 7.3.0, satisfies each of them.
		/// </summary>
		public bool IsValid()
		{
			return this.AppInfo != AppInfo.Unknown
				&& this.AppRegion != AppRegion.Unknown
				&& ValidateVersion(this.AppVersion);
		}


		#region Object Override
		public override string ToString()
		{
			return string.Format("{0}, {1}, {2}", this.AppInfo, this.AppRegion, this.AppVersion);
		}
		#endregion Object Override
	}
}
