/*
 * Copies the rest of a stream into a byte array, and protobuf-serializes objects to bytes through
 * that same copy. StreamToByteArray returns an empty array for null, exhausted or failing input
 * rather than throwing. SerializeToByteArray lets serializer errors propagate.
 */
using System;
using System.IO;
using System.Linq;
using ProtoBuf;

namespace CSUtil
{
	public class StreamUtil
	{
		public static byte[] StreamToByteArray(Stream payloadInputStream)
		{
			if (payloadInputStream == null)
				return Array.Empty<byte>();

			try
			{
				int estimatedSize = 0;
				if (payloadInputStream.CanSeek)
				{
					try
					{
						long remaining = payloadInputStream.Length - payloadInputStream.Position;
						if (remaining <= 0)
							return Array.Empty<byte>();
						// A seekable stream presizes the buffer to its remaining bytes, capped at
						// int.MaxValue. If reading Length or Position fails, a growable buffer is
						// used instead.
						estimatedSize = remaining > int.MaxValue ? int.MaxValue : (int)remaining;
					}
					catch
					{
						estimatedSize = 0;
					}
				}

				using (var buffer = estimatedSize > 0 ? new MemoryStream(estimatedSize) : new MemoryStream())
				{
					var chunk = new byte[64 * 1024];
					int read;
					while ((read = payloadInputStream.Read(chunk, 0, chunk.Length)) > 0)
					{
						buffer.Write(chunk, 0, read);
					}
					return buffer.ToArray();
				}
			}
			catch
			{
				// A read error also yields an empty array, and any bytes already copied are
				// discarded.
				return Array.Empty<byte>();
			}
		}

		/// <summary>
		/// Serializes an instance to byte array.
		/// </summary>
		/// <typeparam name="T">The type of object.</typeparam>
		/// <param name="instance">The data instance.</param>
		/// <returns>The serialized instance.</returns>
		public static byte[] SerializeToByteArray<T>(T instance)
		{
			byte[] byteArray;

			using (MemoryStream inputStream = new MemoryStream())
			{
				try
				{
					Serializer.Serialize(inputStream, instance);
				}
				catch (Exception)
				{
					throw;
				}

				// Rewinds first, because StreamToByteArray reads only from the current position.
				inputStream.Position = 0;
				byteArray = StreamToByteArray(inputStream);
			}

			return byteArray;
		}
	}
}
