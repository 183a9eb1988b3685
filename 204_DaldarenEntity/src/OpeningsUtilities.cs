/*
 * Resets the backer span to the rough opening, from its start to start plus width, only when the
 * opening extends its jack studs.
 */
using Daldaren.Geometry;
using ServicesTypes = Daldaren.ServiceInterfaces.Types;


namespace Daldaren.Entity
{
	public static class OpeningsUtilities
	{
		public static bool ResetBackerLength(OpeningAssembly opening, ref float startMostX, ref float endMostX)
		{
			// Otherwise both refs stay as passed in. Example: a start of 10 and a width of 36 give
			// 10 and 46.
			if (opening.Properties.ExtendJackStud)
			{
				startMostX = opening.RoughOpeningStart;
				endMostX = startMostX + opening.ContainedRoughOpening.Properties.RoughOpeningWidth;
				return true;
			}
			return false;
		}
	}
}
