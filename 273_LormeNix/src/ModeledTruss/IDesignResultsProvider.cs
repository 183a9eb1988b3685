/*
 * Gives the design result tables of a design truss, each as an array of items: members, plates,
 * bearings, joints, stresses, deflections, notes and loads. The loading table and the panel
 * loading error check take a flag to combine loads, and DisplayCombineLoadsActive reports whether
 * combining is active.
 */
namespace LormeNix.ModeledTruss
{
	public interface IDesignResultsProvider
	{
		IMemberDesignResultItem[] GetMemberTableData(IDesignTruss trussDesign);

		IPlateDesignResultItem[] GetPlateTableData(IDesignTruss trussDesign);

		IBearingDesignResultItem[] GetBearingTableData(IDesignTruss trussDesign);

		IJointDesignResultItem[] GetJointTableData(IDesignTruss trussDesign);

		IStressDesignResultItem[] GetStressTableData(IDesignTruss trussDesign);

		IDeflectionDesignResultItem[] GetDeflectionTableData(IDesignTruss trussDesign);

		INoteDesignResultItem[] GetNoteTableData(IDesignTruss trussDesign);

		ILoadDesignResultItem[] GetLoadingTableData(IDesignTruss trussDesign, bool combineLoads);

		bool DisplayCombineLoadsActive();

		void DoPanelLoadingErrorCheck(IDesignTruss trussDesign, bool combineLoads);
	}
}
