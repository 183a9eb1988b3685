/*
 * A minimal truss frame: ID, job settings container, a writable design truss and a writable MDSM
 * unconsolidate-in-progress flag.
 */
using LormeNix.Analogs;
using LormeNix.Common.BusinessEntities;
using LormeNix.FabricatedItems;
using System;

namespace LormeNix.ModeledTruss
{
	public interface IModeledTrussFrame
	{
		Guid ID { get; }

		Settings.ISettingsContainer<Settings.ICommonJobSettings> JobSettingsContainer { get; }
		IDesignTruss TrussDesign {get; set;}
		bool MDSMUnconsolidateInProgress {get;set;}
	}
}
