using System.Collections.Generic;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// The names that one block instance's expressions must use in the composed report: its
    /// setting definitions under their global names, and its code and class instance names as
    /// the merged code declares them.
    /// </summary>
    internal class InstanceSpecificSymbols
    {
        private readonly CachedObjectDictionary _reportSettings;
        private readonly CodeMerger _codeMerger;
        private readonly string _codeKey;

        public InstanceSpecificSymbols(CachedReportBlock block, SharedReportObjects sharedObjects)
        {
            // Copies, so that the instance keeps its names whatever later happens to the block.
            _reportSettings = new CachedObjectDictionary();
            foreach (var setting in block.SettingDefinitions)
            {
                _reportSettings.Add(setting.Key, (CachedRdlObject)setting.Value.Clone());
            }
            _codeMerger = sharedObjects.CodeMerger;
            _codeKey = sharedObjects.GetCodeKey(block);
        }

        public CachedObjectDictionary ReportSettings => _reportSettings;

        /// <summary>
        /// The block's code names and the names the merged code gives them; empty unless the
        /// merged code was renamed.
        /// </summary>
        public Dictionary<string, string> GetCodeMapping()
        {
            if (!_codeMerger.MergedCode || _codeMerger.IdentifierMap == null)
            {
                return new Dictionary<string, string>();
            }
            return _codeMerger.IdentifierMap.GetBlockMapping(_codeKey);
        }

        /// <summary>
        /// The block's class instance names and the names the composed report gives them.
        /// </summary>
        public Dictionary<string, string> GetClassMapping()
        {
            return _codeMerger.ClassInstanceMap.GetBlockMapping(_codeKey);
        }
    }
}
