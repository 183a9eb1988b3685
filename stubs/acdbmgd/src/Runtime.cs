// Stand-in for RealDWG's Autodesk.AutoCAD.Runtime and .GraphicsInterface: only the members part 113 calls.
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Runtime
{
	public enum ErrorStatus { OK = 0, NotImplementedYet = 3, FileAccessErr = 71, FileSharingViolation = 72, FilerError = 433 }

	public class Exception : System.Exception
	{
		public Exception(ErrorStatus status, string message) : base(message) { ErrorStatus = status; }
		public ErrorStatus ErrorStatus { get; }
	}

	public static class RuntimeSystem
	{
		/// <summary>The host that finds files for the database; the locale is kept with it.</summary>
		public static void Initialize(HostApplicationServices host, int lcid)
		{
			HostApplicationServices.Current = host;
		}
	}
}

namespace Autodesk.AutoCAD.GraphicsInterface
{
	public struct FontDescriptor
	{
		public FontDescriptor(string typeFace, bool bold, bool italic, int characterSet, int pitchAndFamily)
		{
			TypeFace = typeFace; Bold = bold; Italic = italic; CharacterSet = characterSet; PitchAndFamily = pitchAndFamily;
		}
		public string TypeFace { get; }
		public bool Bold { get; }
		public bool Italic { get; }
		public int CharacterSet { get; }
		public int PitchAndFamily { get; }
	}
}
