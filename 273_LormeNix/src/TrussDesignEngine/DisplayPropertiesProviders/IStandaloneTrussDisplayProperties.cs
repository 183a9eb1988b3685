/*
 * Exposes a standalone truss's display properties: basics, application type, habitability, ply
 * count, girder flag, entity type identity and name, and gable type.
 */
using System;
using LormeNix.ModeledTruss.DescriptiveTruss;
using LormeNix.Defaults;

namespace LormeNix.TrussDesignEngine.DisplayPropertiesProviders
{
	public interface IStandaloneTrussDisplayProperties
	{
		IBasics Basics { get; }
		ApplicationType ApplicationType { get; }
		Boolean IsUninhabitable { get; }
		Int32 NumberOfPlies { get; }
		Boolean IsGirder { get; }

		Guid EntityTypeID { get; }
		String DisplayedEntityType { get; }
        LormeNix.Defaults.Interfaces.GableType GableType { get; }
	}
}
