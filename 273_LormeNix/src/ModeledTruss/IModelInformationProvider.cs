/*
 * Queries model data keyed by a truss frame, covering details, user loads, infills, gable type,
 * floor zones, attics, attic loading, chord profiles, drop top state and the descriptive flag.
 * Only GetStubProperties takes a design truss instead of a frame.
 */
using LormeNix.Defaults.Interfaces;
using LormeNix.Geometry;
using System.Collections.Generic;

namespace LormeNix.ModeledTruss
{
	public interface IModelInformationProvider
	{			
		Details.ITrussDetailCollection GetTrussDetails(IModeledTrussFrame modeledTrussFrame);

		IEnumerable<ITrussLoad> GetTrussUserLoads(IModeledTrussFrame modeledTrussFrame);

		IEnumerable<IInfill> GetTrussInfills(IModeledTrussFrame modeledTrussFrame);

		GableType GetTrussGableType(IModeledTrussFrame modeledTrussFrame);
		IEnumerable<IFloorZone> GetTrussFloorZones(IModeledTrussFrame modeledTrussFrame);
		System.Collections.Generic.IEnumerable<ISimpleAtticInfo> GetTrussAttics(IModeledTrussFrame modeledTrussFrame);
		ISimpleAtticLoadingInformation GetTrussAtticLoading(IModeledTrussFrame modeledTrussFrame);
		/// <summary>
		/// Returns a bool and gives the top and bottom chord profiles as point lists through out
		/// parameters, along with two high extreme points and a profile offset.
		/// </summary>
		bool GetTrussProfile(IModeledTrussFrame modeledTrussFrame, out List<Point2D> topChordProfile, out List<Point2D> bottomChordProfile, out Point2D highLeftExtreme, out Point2D highRightExtreme, out Point2D profileOffset);
		IEnumerable<IStubProperties> GetStubProperties(IDesignTruss designTruss);

		/// <summary>
		/// Gives only the two chord profiles, without the extremes or offset.
		/// </summary>
		bool GetOriginalTrussProfile(IModeledTrussFrame modeledTrussFrame, out List<Point2D> topChordProfile, out List<Point2D> bottomChordProfile);
		bool IsBasicDropTopAppliedToTruss(IModeledTrussFrame modeledTrussFrame);
		RakingTopChordData.IRakingTopChordData GetLastAppliedAdvancedDropTopProperties(IModeledTrussFrame modeledTrussFrame);
		bool IsDescriptive(IModeledTrussFrame modeledTrussFrame);
	}
}
