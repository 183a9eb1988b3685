using System;
using System.Collections.Generic;
using System.Text;

namespace LormeNix.Portability.ModelFile.PrimitiveStream
{
	/// <summary>
	/// Unique identifiers for applications that can write to the Primitive Data Stream.
	/// </summary>
	public enum AppProductID
	{
		Unknown = 0,
		Structure = 1,
		Viewer = 2,
		Supply = 3,
		Build = 4,
		Panel = 5,
		MiveLor = 6
    }

	/// <summary>
	/// Units being used for the data stream.
	/// </summary>
	public enum UnitSystem : byte
	{
		Feet = 0,
		MM = 1,
		CM = 2,
		M = 3
	}

	/// <summary>
	/// This class defines all properties of the header for the primitive data file.
	/// </summary>
	public sealed class PrimitiveDataHeader
	{
		internal const int HeaderByteLength = 12;

		/// <summary>
		/// Header data is stored internally as an array of 12 bytes, at offsets as follows:
		/// 0       : Version (0-n)
		/// 1,2,3,4 : App Identifier (if Version > 0)
		/// 5       : Protection Status (0-FALSE, 1-TRUE)
		/// 6,7,8,9 : Expire Date 
		/// 10      : Year,
		/// 11      : Units (0-3) See Units enum for values.
		/// </summary>
		private byte[] data = null;

        /// <summary>
        /// The current version that is written to the stream.
        /// </summary>
        private const byte CurrentStreamVersion = 2;

		internal byte[] Data
		{
			get { return data; }
		}


		/// <summary>
		/// Gets the stream version, which determines feature compatibility.
		/// </summary>
		public byte Version
		{
			get { return data[0]; }
			set { data[0] = value; }
		}

		/// <summary>
		/// Gets the supported application id.
		/// </summary>
		public AppProductID Product
		{
			// Uses machine byte order through BitConverter, which is little-endian on .NET
			// Framework.
			get { return (AppProductID)BitConverter.ToInt32(data, 1); }
			set
			{
				byte[] valueData = BitConverter.GetBytes((int)value);
				valueData.CopyTo(data, 1);
			}
		}


		/// <summary>
		/// Gets the protection status for the application. 1 for protected, 0 for not protected.
		/// </summary>
		public byte ProtectionStatus
		{
			get { return data[5]; }
			set { data[5] = value; }
		}

		/// <summary>
		/// Gets expiration info for the protected model. Ignored if ProtectionStatus is false.
		/// </summary>
		public ExpirationInfo Expiration
		{
			// A new struct is built on each get, so changing a field of the returned value does
			// not change the header.
			get { return new ExpirationInfo(data[6], data[7], data[8], data[9], data[10]); }
			set
			{
				data[6] = value.TimeMinute;
				data[7] = value.TimeHour;
				data[8] = value.Day;
				data[9] = value.Month;
				data[10] = value.Year2K;
			}
		}

		/// <summary>
		/// Gets the unit information for the model data.
		/// </summary>
		public UnitSystem Units
		{
			get { return (UnitSystem)data[11]; }
			set { data[11] = (byte)value; }
		}

		/// <summary>
		/// A new header defaults to the current version, Viewer, unprotected, feet, and an expiry
		/// about a century ahead.
		/// </summary>
		public PrimitiveDataHeader()
		{
			data = new byte[HeaderByteLength];
            Version = PrimitiveDataHeader.CurrentStreamVersion;
			Product = AppProductID.Viewer;
			ProtectionStatus = 0;
			// The expiry year becomes roughly 100 past today minus 2000, which must stay at or
			// below 255 to fit in the byte.
			Expiration = ExpirationInfo.FromDateTime(DateTime.Now + TimeSpan.FromDays(365 * 100));
			Units = UnitSystem.Feet;
		}

		/// <summary>
		/// Copies the input, so the caller's array is not shared with the header.
		/// </summary>
		internal PrimitiveDataHeader(byte[] headerData)
		{
			if (headerData == null)
			{
				throw new ArgumentNullException("headerData", "Must specify non-null header data array.");
			}
			if (headerData.Length != HeaderByteLength)
			{
				throw new ArgumentException("Data array length incorrect.", "headerData");
			}
			data = new byte[HeaderByteLength];
			Array.Copy(headerData, data, headerData.Length);
		}

		private bool ValueInRange(int checkValue, int rangeMin, int rangeMax)
		{
			if (checkValue < rangeMin || checkValue > rangeMax)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Checks product, protection and units against their known ranges. Version and expiry are
		/// not checked.
		/// </summary>
		public bool IsValid()
		{
			int productVal = (int)Product;
			int protVal = ProtectionStatus;
			int unitVal = (byte)Units;
			bool isValid = ValueInRange(productVal, 0, 6) && ValueInRange(protVal, 0, 1) && ValueInRange(unitVal, 0, 3);
			return isValid;
		}

		public override string ToString()
		{
			return string.Format("Version: {0} Product: {1} Protected: {2} Expire: {3} Units: {4}", Version, Product, ProtectionStatus, Expiration, Units);
		}
	}
}
