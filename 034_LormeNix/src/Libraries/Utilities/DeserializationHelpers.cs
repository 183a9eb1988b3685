using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace LormeNix.Libraries.Utilities
{
	/// <summary>
	/// Contains helpful data conversion methods.
	/// </summary>
	public static class DeserializationHelpers
	{
		/// <summary>
		/// Converts object to byte array.
		/// </summary>
		/// <param name="obj">The object to be converted.</param>
		/// <returns>The resulting byte array.</returns>
		public static byte[] ObjectToByteArray(this object obj)
		{
			var formatter = new BinaryFormatter();
			using (var memoryStream = new MemoryStream())
			{
				formatter.Serialize(memoryStream, obj);
				return memoryStream.ToArray();
			}
		}

		/// <summary>
		/// Converts byte array to object.
		/// </summary>
		/// <param name="arrBytes">The array of bytes to be converted.</param>
		/// <returns>The resulting object.</returns>
		public static object ByteArrayToObject(byte[] arrBytes)
		{
			object mObj;
			using (var memoryStream = new MemoryStream())
			{
				var binaryFormatter = new BinaryFormatter();

				memoryStream.Write(arrBytes, 0, arrBytes.Length);
				memoryStream.Seek(0, SeekOrigin.Begin);
				mObj = binaryFormatter.Deserialize(memoryStream);
			}
			return mObj;
		}
	}
}
