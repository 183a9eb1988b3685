/*
 * Encodes strings as code page 1252 bytes through one shared static encoding.
 */
using System.Text;


namespace RallaVia
{
	internal class StringBytesConverter
	{
		static StringBytesConverter()
		{
          encoding = Encoding.GetEncoding(1252);//ANSI Latin 1 
		}

		public static byte[] ConvertToBytes ( string p )
		{
			// A null or empty input yields an empty byte array.
			if ( p != null && p.Length > 0 )
				return encoding.GetBytes ( p );
			else
				return encoding.GetBytes ( "" );

		}

		
		private static Encoding encoding;
	}
}
