using LormeNix.Materials.ModelAccess;
using System.Collections.Generic;
using erpEx = LormeNix.MaterialManagement.BusinessEntities;
using erp = LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessModel
{
    /// <summary>
    /// Outcome of a substitution prompt; SkippedForAll asks callers to skip the remaining prompts
    /// as well.
    /// </summary>
    public enum SubstitutionResultsEnum { NoSubstitutionRequired, SubstitutionPerformed, SubstitutionCancelled, SubstitutionSkipped, SubstitutionSkippedForAll, SubstitutionFailed, TemporarilyAdded,
        // The results the substitution rules and the manual prompt (parts 079, 159, 271) give: the
        // prompt's buttons (OK, Cancel, Skip, SkipAll), a replacement found or not, the original
        // kept, and the older API's Substituted.
        None, OK, Cancel, Skip, SkipAll, Replace, NoReplace, UseOriginal, Substituted, InternalError, ConsiderListContainsFullySubstitutedMaterial }
    public interface IMaterialSubstitutionInquiry
    {
		/// <summary>
		/// Asks the user to replace a material with one from the candidate lists; the null names
		/// are shown when the material, list or category is missing.
		/// </summary>
		void PerformInquiry(MaterialHandle material, ConsiderGroupHandle materialList,
			IEnumerable<ConsiderGroupHandle> candidateLists, bool showSkipAndCancelButtons,
			string nullMaterialName, string nullMaterialListName, string nullAppCatName);

        void PerformInquiry(erp.IMaterial material, erp.IConsiderList materialList,
            IEnumerable<erp.IConsiderList> candidateLists, bool showSkipAndCancelButtons, 
            string nullMaterialName, string nullMaterialListName, string nullAppCatName);

		SubstitutionResultsEnum Result { get; }

		ConsiderMaterialHandle SelectedConsiderMaterial { get; }

        erpEx.ConsiderMaterial SelectedConsiderMaterialLegacy { get; }

        /// <summary>
        /// When true, the chosen substitute is meant to be reused for the rest of the session
        /// without asking again.
        /// </summary>
        bool UseUntilExit { get; }
    }
}
