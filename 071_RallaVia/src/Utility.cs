/*
 * Static helpers that set a load component's type through a framer converter and locate the 32-bit
 * Program Files folder.
 */
using System;
using System.Text;

namespace RallaVia
{
	class Utility
	{
		static Encoding _encoding = Encoding.GetEncoding(1252);  //ANSI Latin 1

       /// <summary>
       /// The converter receives the load type's name, and its result is stored on loadComp; the
       /// method returns true on every path that does not throw.
       /// </summary>
       public static bool GetLoadType(LormeNix.LoadingDefinitions.LoadType loadType, AlveRen.LoadComponent loadComp)
       {
        QualaRio.FramerConverter.FromFramer cFramer = new QualaRio.FramerConverter.FromFramer();

        loadComp.loadComponentTypeEnum = cFramer.GetLoadType(loadType.ToString()); 
        
        
        return true;
       }
		public static System.String GetProgramFilesx86Path()
		{
			// True for a 64-bit process, or for a 32-bit process whose environment defines
			// PROCESSOR_ARCHITEW6432.
			var fend = 8 == System.IntPtr.Size || (!String.IsNullOrEmpty(System.Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432")));

			if (fend) {
				return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86);
			}
			
			return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
			
		}
	}
}
