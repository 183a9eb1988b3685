/*
 * Gives callers one singleton entry point for material substitution. Every FindReplacement
 * overload picks a costing configuration block: either the root organization's block captured at
 * construction, or one looked up for a given organization. It then hands the work to
 * BlockSubstitutionRuleManagerBC together with the substitution inquiry. The bool overloads report
 * success only for SubstitutionPerformed, while the enum overloads return the raw result. The
 * manual replacement cache and the SkipAll flag are held by BlockSubstitutionRuleManagerBC, so
 * this class only forwards to them.
 */
using System;
using LormeNix.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessManagers.MaterialsInventoryPurchasing;
using LormeNix.MaterialManagement.BusinessModel;
using LormeNix.Materials.Substitution;
using LormeNix.Materials.API;
using LormeNix.Utility;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
	public class SubstitutionsAPI
	{
		/// <summary>
		/// Built eagerly when the type initializes, so the constructor below runs once and its root
		/// organization and costing block serve every caller.
		/// </summary>
		private static readonly SubstitutionsAPI _instance = new SubstitutionsAPI();

		private readonly MaterialApi _materialApi;
		private readonly IOrganization _rootOrg;
		private readonly IConfigurationBlock _rootCostingBlock;

		/// <summary>
		/// Order matters: _materialApi must be set before the root organization is read, and that
		/// organization before its costing block; the block is read only here.
		/// </summary>
		private SubstitutionsAPI()
		{
			_materialApi = MaterialApi.Instance;
			_rootOrg = _materialApi.RootOrganization;
			_rootCostingBlock = _materialApi.GetCostingConfigurationBlock(_rootOrg);

			// To make the manual substitute prompt default to the first in the list every time
			// (29p Workaround - they haven't gotten this converted to a form yet)
			ManualSubstitutePrompt.Activate();
		}

		internal static SubstitutionsAPI Instance
		{
			get { return _instance; }
		}

		/// <summary>
		/// Read again on every access rather than cached, so each FindReplacement call passes
		/// whatever inquiry the substitutions service currently exposes.
		/// </summary>
		internal IMaterialSubstitutionInquiry SubstitutionInquiry
		{
			get { return LormeNix.Materials.API.MaterialApi.Substitutions.SubstitutionInquiry; }
		}

		/// <summary>
		/// Resolves to the length-taking overload with length 0 and no skip/cancel buttons; org
		/// goes straight to GetCostingConfigurationBlock without the null-to-root fallback.
		/// </summary>
		public bool FindReplacement(IApplicationCategory appCategory, ref IMaterial replacedMaterial, ref IConsiderList givenConsiderList, Usage usage, IOrganization org, string nullMaterialName, string nullConsiderListName)
		{
			return (FindReplacement(appCategory, ref replacedMaterial, ref givenConsiderList, 0.0f, usage, org, false, nullMaterialName, nullConsiderListName) == SubstitutionResultsEnum.SubstitutionPerformed);
		}

		/// <summary>
		/// Marked as an error, so any call to it fails to compile; its body forwards with null
		/// names to the overload taking name strings.
		/// </summary>
		[Obsolete("Replaced by: bool FindReplacement(IApplicationCategory, ref IMaterial, ref IConsiderList, Usage, string, string", true)]
		public bool FindReplacement(IApplicationCategory appCategory, ref IMaterial replacedMaterial, ref IConsiderList givenConsiderList, Usage usage)
		{
			return FindReplacement(appCategory, ref replacedMaterial, ref givenConsiderList, usage, null, null);
		}

		/// <summary>
		/// Chain: this passes suppress=false to the next overload, which adds a null organization,
		/// which then selects the root costing block.
		/// </summary>
		public bool FindReplacement(IApplicationCategory appCategory, ref IMaterial replacedMaterial, ref IConsiderList givenConsiderList, Usage usage, string nullMaterialName, string nullConsiderListName)
		{
			return FindReplacement(appCategory, ref replacedMaterial, ref givenConsiderList, false, usage, nullMaterialName, nullConsiderListName);
		}

		/// <summary>
		/// Obsolete as a warning only; it still works and forwards with null names.
		/// </summary>
		[Obsolete("Replaced by: bool FindReplacement(IApplicationCategory, ref IMaterial, ref IConsiderList, bool, Usage, string, string", false)]
		public bool FindReplacement(IApplicationCategory appCategory, ref IMaterial replacedMaterial, ref IConsiderList givenConsiderList, bool suppressPromptOnManualSubstitution, Usage usage)
		{
			return FindReplacement(appCategory, ref replacedMaterial, ref givenConsiderList, suppressPromptOnManualSubstitution, usage, null, null);
		}

		public bool FindReplacement(IApplicationCategory appCategory, ref IMaterial replacedMaterial, ref IConsiderList givenConsiderList, bool suppressPromptOnManualSubstitution, Usage usage, string nullMaterialName, string nullConsiderListName)
		{
			return FindReplacement(appCategory, ref replacedMaterial, ref givenConsiderList, suppressPromptOnManualSubstitution, usage, nullMaterialName, nullConsiderListName, null);
		}

		/// <summary>
		/// A null organization selects the root costing block captured at construction. Note the BC
		/// call takes the consider list before the material, the reverse of this method's
		/// parameters. Both are ref, so either may be replaced. Any result other than
		/// SubstitutionPerformed yields false.
		/// </summary>
		public bool FindReplacement(IApplicationCategory appCategory, ref IMaterial replacedMaterial, ref IConsiderList givenConsiderList, bool suppressPromptOnManualSubstitution, Usage usage, string nullMaterialName, string nullConsiderListName, IOrganization org)
		{
			IConfigurationBlock costingBlock = org == null ? _rootCostingBlock : _materialApi.GetCostingConfigurationBlock(org);

			return (BlockSubstitutionRuleManagerBC.FindReplacement(appCategory, ref givenConsiderList, ref replacedMaterial, 0.0f, usage, false, costingBlock, SubstitutionInquiry, suppressPromptOnManualSubstitution, nullMaterialName, nullConsiderListName) == SubstitutionResultsEnum.SubstitutionPerformed);
		}

		/// <summary>
		/// Uses Usage.None, length 0 and the root costing block, and returns the raw result so
		/// callers can tell outcomes apart.
		/// </summary>
		public SubstitutionResultsEnum FindReplacement(IApplicationCategory appCategory, ref IMaterial replacedMaterial, ref IConsiderList givenConsiderList, bool showSkipAndCancelButtons, string nullMaterialName, string nullConsiderListName)
		{
			return BlockSubstitutionRuleManagerBC.FindReplacement(appCategory, ref givenConsiderList, ref replacedMaterial, 0.0f, Usage.None, showSkipAndCancelButtons, _rootCostingBlock, SubstitutionInquiry, nullMaterialName, nullConsiderListName);
		}

		public SubstitutionResultsEnum FindReplacement(IApplicationCategory appCategory, ref IMaterial replacedMaterial, ref IConsiderList givenMaterialList, Usage usage, bool showSkipAndCancelButtons, string nullMaterialName, string nullConsiderListName)
		{
			return BlockSubstitutionRuleManagerBC.FindReplacement(appCategory, ref givenMaterialList, ref replacedMaterial, 0.0f, usage, showSkipAndCancelButtons, _rootCostingBlock, SubstitutionInquiry, nullMaterialName, nullConsiderListName);
		}

		/// <summary>
		/// The organization is looked up directly; unlike the bool overload, null is not mapped to
		/// the root block here.
		/// </summary>
		public SubstitutionResultsEnum FindReplacement(IApplicationCategory appCategory, ref IMaterial replacedMaterial, ref IConsiderList givenConsiderList, IOrganization org, bool showSkipAndCancelButtons, string nullMaterialName, string nullConsiderListName)
		{
			IConfigurationBlock costingBlock = _materialApi.GetCostingConfigurationBlock(org);

			return BlockSubstitutionRuleManagerBC.FindReplacement(appCategory, ref givenConsiderList, ref replacedMaterial, 0.0f, Usage.None, showSkipAndCancelButtons, costingBlock, SubstitutionInquiry, nullMaterialName, nullConsiderListName);
		}

		public SubstitutionResultsEnum FindReplacement(IApplicationCategory appCategory, ref IMaterial replacedMaterial, ref IConsiderList givenConsiderList, float length, Usage usage, IOrganization org, bool showSkipAndCancelButtons, string nullMaterialName, string nullConsiderListName)
		{
			IConfigurationBlock costingBlock = _materialApi.GetCostingConfigurationBlock(org);

			return BlockSubstitutionRuleManagerBC.FindReplacement(appCategory, ref givenConsiderList, ref replacedMaterial, length, usage, showSkipAndCancelButtons, costingBlock, SubstitutionInquiry, nullMaterialName, nullConsiderListName);
		}

		/// <summary>
		/// Passes the cost, plus an extra false after the inquiry, to a different
		/// BlockSubstitutionRuleManagerBC overload than the other methods use.
		/// </summary>
		public SubstitutionResultsEnum FindReplacement(IApplicationCategory appCategory, ref IMaterial replacedMaterial, ref IConsiderList givenConsiderList, float length,
			Usage usage, bool showSkipAndCancelButtons, float cost, IOrganization org, string nullMaterialName, string nullConsiderListName)
		{
			IConfigurationBlock costingBlock = _materialApi.GetCostingConfigurationBlock(org);

			return BlockSubstitutionRuleManagerBC.FindReplacement(appCategory, ref givenConsiderList, ref replacedMaterial, length, usage, showSkipAndCancelButtons, costingBlock, cost, SubstitutionInquiry, false, nullMaterialName, nullConsiderListName);
		}

		/// <summary>
		/// The cache belongs to BlockSubstitutionRuleManagerBC, so clearing it affects every
		/// caller, not only this instance.
		/// </summary>
		public void ClearManualReplacementCache()
		{
            BlockSubstitutionRuleManagerBC.ClearManualReplacementCache();
		}

		/// <summary>
		/// Stored by BlockSubstitutionRuleManagerBC rather than by this object; setting it here
		/// changes the value every caller sees.
		/// </summary>
		public bool SkipAll
		{
			get { return BlockSubstitutionRuleManagerBC.SkipAll; }
			set { BlockSubstitutionRuleManagerBC.SkipAll = value; }
		}

		/// <summary>
		/// Only the manual replacement cache is cleared; SkipAll keeps its current value.
		/// </summary>
		public void Invalidate()
		{
			this.ClearManualReplacementCache();
		}

	}
}
