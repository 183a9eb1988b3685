/*
 * A mutable three-part version number whose fields each hold a single byte, so each part ranges
 * from 0 to 255.
 */
namespace LormeNix.Portability.ModelFile
{
	public struct AppVersion
	{
		byte major;
		byte minor;
		byte release;

		public byte Major
		{
			get{ return major; }
			set{ major = value; }
		}

		public byte Minor
		{
			get { return minor; }
			set { minor = value; }
		}

		public byte Release
		{
			get{ return release; }
			set{ release = value; }
		}

		public AppVersion(byte majorVersion, byte minorVersion, byte releaseVersion)
		{
			major = majorVersion;
			minor = minorVersion;
			release = releaseVersion;
		}

		public override string ToString()
		{
			// Joins the parts with dots, giving text such as 7.9.0.
			return string.Join(".", major, minor, release);
		}
	}
}
