/*
 * Extends webbing zone properties with a strut material, application face, left and right web
 * locations, webbing direction, start and end locations, a minimum and maximum chase width, and
 * two behavior flags.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine.Commands;

namespace LormeNix.ModeledTruss
{
	public interface IPosiStrutWebbingZoneProperties: IWebbingZoneProperties
	{
		IMaterial PosiStrutMaterial { get; }
		InputPosiWebbingZoneCommand.ApplicationFace Face { get; }
		float LeftWebLocation { get; }
		float RightWebLocation { get; }
		WebbingDirectionEnum WebbingDirection { get; }
		WebStartLocationEnum StartLocation { get; }
		WebStartLocationEnum EndLocation { get; }
		float MinimumChaseWidth { get; }
		float MaximumChaseWidth { get; }
		bool UseAlternateFloatingChaseLocation { get; }
		bool DisableWebbingDesignCycling { get; }
	}
}
