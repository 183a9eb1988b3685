namespace LormeNix.Materials.API
{
    using LormeNix.MaterialManagement.BusinessInterfaces;
    using LormeNix.MaterialManagement.BusinessModel;
    using LormeNix.Materials.ModelAccess;
    using LormeNix.Materials.API.Substitution;

    /// <summary>
    /// Api methods to check for replacements.
    /// </summary>
    public class SubstitutionsAPI
    {
        private readonly MaterialApi _materialApi;
        private static readonly SubstitutionsAPI _instance = new SubstitutionsAPI();
        /// <summary>
        /// SkipAll and SubstitutionInquiry are held on the shared singleton instance, so a value
        /// set by one caller applies to every later substitution.
        /// </summary>
        private bool _skipAll;
        private IMaterialSubstitutionInquiry _substitutionInquiry;

        /// <summary>
        /// The shared MaterialApi instance is captured once, so every overload reads blocks from
        /// the same DataHandle.
        /// </summary>
        private SubstitutionsAPI()
        {
            _materialApi = MaterialApi.Instance;
        }

        internal static SubstitutionsAPI Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Determines whether the material substitution window should be skipped for all substitutions.
        /// </summary>
        public bool SkipAll
        {
            get { return _skipAll; }
            set { _skipAll = value; }
        }

        /// <summary>
        /// Gets or sets the substitution inquiry used in determining replacements.
        /// </summary>
        public IMaterialSubstitutionInquiry SubstitutionInquiry
        {
            get { return _substitutionInquiry; }
            set { _substitutionInquiry = value; }
        }

        /// <summary>
        /// Finds a replacement for the given material list
        /// </summary>
        /// <param name="appCategory">The ApplicationCategory</param>
        /// <param name="replacedMaterial">The MaterialHandle to be replaced by a substitute, or null if a new material needs to be selected.</param>
        /// <param name="givenConsiderList">The given list of substitute materials to consider</param>
        /// <param name="usage">Is the value used during middle click or at connection point.</param>
        /// <param name="block">The current Config/Org Block</param>
        /// <param name="nullMaterialName">The name to display if the materials are null</param>
        /// <param name="nullConsiderListName">The name to display if the consideration list is null</param>
        /// <returns>False if consideration should be cancelled, true if replacement should proceed.</returns>
        public bool FindReplacement(ApplicationCategoryHandle appCategory, ref MaterialHandle replacedMaterial, ref ConsiderGroupHandle givenConsiderList, LormeNix.MaterialManagement.BusinessInterfaces.Usage usage, BlockHandle block, string nullMaterialName, string nullConsiderListName)
        {
            // Passing 0 as the length means no member length is supplied. The bool overloads
            // report success only for Substituted, so every other result, including skip, reads as
            // false.
            return FindReplacement(appCategory, ref replacedMaterial, ref givenConsiderList, 0, usage, block, false, nullMaterialName, nullConsiderListName) == SubstitutionResultsEnum.SubstitutionPerformed;
        }

        /// <summary>
        /// Finds a replacement for the given material list.
        /// </summary>
        /// <param name="appCategory">The ApplicationCategory</param>
        /// <param name="replacedMaterial">The MaterialHandle to be replaced by a substitute, or null if a new material needs to be selected.</param>
        /// <param name="givenConsiderList">The given list of substitute materials to consider</param>
        /// <param name="usage">The usage type</param>
        /// <param name="nullMaterialName">The name to display if the materials are null</param>
        /// <param name="nullConsiderListName">The name to display if the consideration list is null</param>
        /// <returns>False if consideration should be cancelled, true if replacement should proceed.</returns>
        public bool FindReplacement(ApplicationCategoryHandle appCategory, ref MaterialHandle replacedMaterial, ref ConsiderGroupHandle givenConsiderList, Usage usage, string nullMaterialName, string nullConsiderListName)
        {
            return FindReplacement(appCategory, ref replacedMaterial, ref givenConsiderList, usage, false, nullMaterialName, nullConsiderListName) == SubstitutionResultsEnum.SubstitutionPerformed;
        }

        /// <summary>
        /// Finds a replacement for the given material list.
        /// </summary>
        /// <param name="appCategory">The ApplicationCategory</param>
        /// <param name="replacedMaterial">The MaterialHandle to be replaced by a substitute, or null if a new material needs to be selected.</param>
        /// <param name="givenConsiderList">The given list of substitute materials to consider</param>
        /// <param name="suppressPromptOnManualSubstitution">Whether to suppress the replacement window if a replacement has already been manually found.</param>
        /// <param name="usage">The usage type</param>
        /// <param name="nullMaterialName">The name to display if the materials are null</param>
        /// <param name="nullConsiderListName">The name to display if the consideration list is null</param>
        /// <returns>False if consideration should be cancelled, true if replacement should proceed.</returns>
        public bool FindReplacement(ApplicationCategoryHandle appCategory, ref MaterialHandle replacedMaterial, ref ConsiderGroupHandle givenConsiderList, bool suppressPromptOnManualSubstitution, Usage usage, string nullMaterialName, string nullConsiderListName)
        {
            // The currently selected block is read on each call rather than cached, so a later
            // change of selection is picked up.
            BlockHandle block = _materialApi.DataHandle.SelectedBlockHandle;
            // Unlike the other overloads, this path can suppress the prompt when a manual
            // substitution is already recorded. It always hides the skip and cancel buttons.
            return SubstitutionsHelper.FindReplacement(appCategory, ref givenConsiderList, ref replacedMaterial, 0, usage, false, block, SubstitutionInquiry, suppressPromptOnManualSubstitution, nullMaterialName, nullConsiderListName) == SubstitutionResultsEnum.SubstitutionPerformed;
        }

        /// <summary>
        /// Finds a replacement for the given material list using the selected block.
        /// </summary>
        /// <param name="appCategory">The ApplicationCategory</param>
        /// <param name="replacedMaterial">The MaterialHandle to be replaced by a substitute, or null if a new material needs to be selected.</param>
        /// <param name="givenConsiderList">The given list of substitute materials to consider</param>
        /// <param name="showSkipAndCancelButtons">True to show the optional skip and cancel buttons.</param>
        /// <param name="nullMaterialName">The name to display if the materials are null</param>
        /// <param name="nullConsiderListName">The name to display if the consideration list is null</param>
        /// <returns>SubstitutionResultsEnum</returns>
        public SubstitutionResultsEnum FindReplacement(ApplicationCategoryHandle appCategory, ref MaterialHandle replacedMaterial, ref ConsiderGroupHandle givenConsiderList, bool showSkipAndCancelButtons, string nullMaterialName, string nullConsiderListName)
        {
            BlockHandle block = _materialApi.DataHandle.SelectedBlockHandle;
            // Length 0 and Usage.None are passed because this overload takes neither a
            // length nor a usage.
            return SubstitutionsHelper.FindReplacement(appCategory, ref givenConsiderList, ref replacedMaterial, 0, Usage.None, showSkipAndCancelButtons, block, SubstitutionInquiry, nullMaterialName, nullConsiderListName);
        }

        /// <summary>
        /// Finds a replacement for the given material list using the selected block.
        /// </summary>
        /// <param name="appCategory">The ApplicationCategory</param>
        /// <param name="replacedMaterial">The MaterialHandle to be replaced by a substitute, or null if a new material needs to be selected.</param>
        /// <param name="givenMaterialList">The given list of substitute materials to consider</param>
        /// <param name="usage">The usage type</param>
        /// <param name="showSkipAndCancelButtons">True to show the optional skip and cancel buttons.</param>
        /// <param name="nullMaterialName">The name to display if the materials are null</param>
        /// <param name="nullConsiderListName">The name to display if the consideration list is null</param>
        /// <returns>SubstitutionResultsEnum</returns>
        public SubstitutionResultsEnum FindReplacement(ApplicationCategoryHandle appCategory, ref MaterialHandle replacedMaterial, ref ConsiderGroupHandle givenMaterialList, Usage usage, bool showSkipAndCancelButtons, string nullMaterialName, string nullConsiderListName)
        {
            BlockHandle block = _materialApi.DataHandle.SelectedBlockHandle;
            return SubstitutionsHelper.FindReplacement(appCategory, ref givenMaterialList, ref replacedMaterial, 0, usage, showSkipAndCancelButtons, block, SubstitutionInquiry, nullMaterialName, nullConsiderListName);
        }

        /// <summary>
        /// Finds a replacement for the given material list.
        /// </summary>
        /// <param name="appCategory">The ApplicationCategory</param>
        /// <param name="replacedMaterial">The MaterialHandle to be replaced by a substitute, or null if a new material needs to be selected.</param>
        /// <param name="givenConsiderList">The given list of substitute materials to consider</param>
        /// <param name="block">The current Config/Org Block</param>
        /// <param name="showSkipAndCancelButtons">True to show the optional skip and cancel buttons.</param>
        /// <param name="nullMaterialName">The name to display if the materials are null</param>
        /// <param name="nullConsiderListName">The name to display if the consideration list is null</param>
        /// <returns>SubstitutionResultsEnum</returns>
        public SubstitutionResultsEnum FindReplacement(ApplicationCategoryHandle appCategory, ref MaterialHandle replacedMaterial, ref ConsiderGroupHandle givenConsiderList, BlockHandle block, bool showSkipAndCancelButtons, string nullMaterialName, string nullConsiderListName)
        {
            return SubstitutionsHelper.FindReplacement(appCategory, ref givenConsiderList, ref replacedMaterial, 0, Usage.None, showSkipAndCancelButtons, block, SubstitutionInquiry, nullMaterialName, nullConsiderListName);
        }

        /// <summary>
        /// Finds a replacement for the given material list.
        /// </summary>
        /// <param name="appCategory">The ApplicationCategory</param>
        /// <param name="replacedMaterial">The MaterialHandle to be replaced by a substitute, or null if a new material needs to be selected.</param>
        /// <param name="givenConsiderList">The given list of substitute materials to consider</param>
        /// <param name="length">The length of the member material using this substitution.</param>
        /// <param name="usage">The usage type</param>
        /// <param name="block">The current Config/Org Block</param>
        /// <param name="showSkipAndCancelButtons">True to show the optional skip and cancel buttons.</param>
        /// <param name="nullMaterialName">The name to display if the materials are null</param>
        /// <param name="nullConsiderListName">The name to display if the consideration list is null</param>
        /// <returns>SubstitutionResultsEnum</returns>
        public SubstitutionResultsEnum FindReplacement(ApplicationCategoryHandle appCategory, ref MaterialHandle replacedMaterial, ref ConsiderGroupHandle givenConsiderList, float length, Usage usage, BlockHandle block, bool showSkipAndCancelButtons, string nullMaterialName, string nullConsiderListName)
        {
            return SubstitutionsHelper.FindReplacement(appCategory, ref givenConsiderList, ref replacedMaterial, length, usage, showSkipAndCancelButtons, block, SubstitutionInquiry, nullMaterialName, nullConsiderListName);
        }

        /// <summary>
        /// Finds a replacement for the given material list.
        /// </summary>
        /// <param name="appCategory">The ApplicationCategory</param>
        /// <param name="replacedMaterial">The MaterialHandle to be replaced by a substitute, or null if a new material needs to be selected.</param>
        /// <param name="givenConsiderList">The given list of substitute materials to consider</param>
        /// <param name="length">The length of the member material using this substitution.</param>
        /// <param name="usage">The usage type</param>
        /// <param name="showSkipAndCancelButtons">True to show the optional skip and cancel buttons.</param>
        /// <param name="cost">The cost of the current material</param>
        /// <param name="block">The current Config/Org Block</param>
        /// <param name="nullMaterialName">The name to display if the materials are null</param>
        /// <param name="nullConsiderListName">The name to display if the consideration list is null</param>
        /// <returns>SubstitutionResultsEnum</returns>
        public SubstitutionResultsEnum FindReplacement(ApplicationCategoryHandle appCategory, ref MaterialHandle replacedMaterial, ref ConsiderGroupHandle givenConsiderList, float length, Usage usage, bool showSkipAndCancelButtons, float cost, BlockHandle block, string nullMaterialName, string nullConsiderListName)
        {
            // Only this overload forwards a cost. Prompt suppression is always turned off here.
            return SubstitutionsHelper.FindReplacement(appCategory, ref givenConsiderList, ref replacedMaterial, length, usage, showSkipAndCancelButtons, block, cost, SubstitutionInquiry, false, nullMaterialName, nullConsiderListName);
        }

        /// <summary>
        /// clears the guid guidReplacementRecords as data is cleared only at the time of calculation.
        /// </summary>
        public void ClearManualReplacementCache()
        { 
            // The manual replacement records are held by SubstitutionsHelper and are otherwise
            // cleared only during calculation. Call this to drop them sooner so earlier manual
            // choices are no longer reused.
            SubstitutionsHelper.ClearManualReplacementCache();
        }
    }
}
