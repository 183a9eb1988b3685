/*
 * Adds a stacked BC material, centerline location, decking thickness and ID to the basic
 * mechanical zone settings.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;

namespace LormeNix.ModeledTruss
{	
	public interface IMechZoneTrussData : IMechZoneBasics
	{
		ITrussMemberMaterial StackedBCMaterial { get; }
		float CenterLineLocation { get; }
		float DeckingThickness { get; }
		Guid ID { get; }
	}
}
