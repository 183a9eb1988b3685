/*
 * Declares a substitution prompt. A caller runs PerformInquiry for a material, its list and the
 * candidate lists, using either the handle-based or the business-interface types. It then reads
 * Result, the chosen consider material in the matching form, and whether that choice holds until
 * exit. The enum lists the outcomes that Result can report.
 */
using LormeNix.Materials.ModelAccess;
using System.Collections.Generic;
using erpEx = LormeNix.MaterialManagement.BusinessEntities;
using erp = LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessModel
{
    public enum SubstitutionResultsEnum { NoSubstitutionRequired, SubstitutionPerformed, SubstitutionCancelled, SubstitutionSkipped, SubstitutionSkippedForAll, SubstitutionFailed, TemporarilyAdded,
        // The answers the materials API (part 159) gives and reads.
        Replace,
        NoReplace,
        UseOriginal,
        ConsiderListContainsFullySubstitutedMaterial,
        // InternalError is reported before any prompt has run (part 271).
        InternalError }
    public interface IMaterialSubstitutionInquiry
    {
		void PerformInquiry(MaterialHandle material, ConsiderGroupHandle materialList,
			IEnumerable<ConsiderGroupHandle> candidateLists, bool showSkipAndCancelButtons,
			string nullMaterialName, string nullMaterialListName, string nullAppCatName);

        void PerformInquiry(erp.IMaterial material, erp.IConsiderList materialList,
            IEnumerable<erp.IConsiderList> candidateLists, bool showSkipAndCancelButtons, 
            string nullMaterialName, string nullMaterialListName, string nullAppCatName);

		SubstitutionResultsEnum Result { get; }

		ConsiderMaterialHandle SelectedConsiderMaterial { get; }

        erpEx.ConsiderMaterial SelectedConsiderMaterialLegacy { get; }

        bool UseUntilExit { get; }
    }
}
