/*
 * Derives 16-byte IDs and Guids by MD5-hashing bytes or text, so equal input gives an equal Guid;
 * random and parsed Guids are also offered, and the one shared hasher is used under a lock.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace LormeNix.EntityTypes
{
	internal static class IDGenerator
	{
		static private MD5 _byteArrayHasher;

		static IDGenerator()
		{
			_byteArrayHasher = MD5.Create();
		}

		internal static byte[] GenerateID(byte[] buffer)
		{
			lock (_byteArrayHasher)
			{
				return _byteArrayHasher.ComputeHash(buffer);
			}
		}

		internal static byte[] GenerateID(string text)
		{
			// The bytes come from Encoding.Default, so the ID depends on that encoding as well as
			// on the text.
			byte[] bytes = Encoding.Default.GetBytes(text);
			lock (_byteArrayHasher)
			{
				return _byteArrayHasher.ComputeHash(bytes);
			}
		}

		internal static Guid GenerateGuid()
		{
			return Guid.NewGuid();
		}

		internal static Guid GenerateGuid(byte[] buffer)
		{
			return new Guid(GenerateID(buffer));
		}

		internal static Guid GenerateGuid(string text)
		{
			return new Guid(GenerateID(text));
		}

		internal static Guid CreateGuid(string text)
		{
			return new Guid(text);
		}
	
	}
}
