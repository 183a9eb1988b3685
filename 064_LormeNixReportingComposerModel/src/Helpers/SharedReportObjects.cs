using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.ComposerModel.Helpers
{
    /// <summary>
    /// The objects that the report blocks of a composed report bring into the one report: data
    /// sources, data sets, parameters, embedded images, styles, setting definitions and code. An
    /// object that several blocks define alike is held once; one that differs from another of
    /// its name gets a new unique name.
    /// </summary>
    internal class SharedReportObjects
    {
        private readonly CachedObjectDictionary _dataSources = new CachedObjectDictionary();
        private readonly CachedObjectDictionary _dataSets = new CachedObjectDictionary();
        private readonly CachedObjectDictionary _parameters = new CachedObjectDictionary();
        private readonly CachedObjectDictionary _embeddedImages = new CachedObjectDictionary();
        private readonly CachedObjectDictionary _localStyles = new CachedObjectDictionary();
        private readonly CachedObjectDictionary _settingDefinitions = new CachedObjectDictionary();

        private readonly NameGenerator _dataSourceNames = new NameGenerator();
        private readonly NameGenerator _dataSetNames = new NameGenerator();
        private readonly NameGenerator _parameterNames = new NameGenerator();
        private readonly NameGenerator _imageNames = new NameGenerator();
        private readonly NameGenerator _styleNames = new NameGenerator();
        private readonly NameGenerator _settingNames = new NameGenerator();

        private readonly CodeMerger _codeMerger = new CodeMerger();
        private readonly Dictionary<CachedReportBlock, string> _codeKeys = new Dictionary<CachedReportBlock, string>();

        public ICollection<CachedRdlObject> DataSources => _dataSources.Values;

        public ICollection<CachedRdlObject> DataSets => _dataSets.Values;

        public ICollection<CachedRdlObject> Parameters => _parameters.Values;

        public ICollection<CachedRdlObject> EmbeddedImages => _embeddedImages.Values;

        public ICollection<CachedRdlObject> LocalStyles => _localStyles.Values;

        public ICollection<CachedRdlObject> SettingDefinitions => _settingDefinitions.Values;

        public CodeMerger CodeMerger => _codeMerger;

        /// <summary>
        /// Adds the setting definitions of the report's dynamic margins.
        /// </summary>
        public void AddDynamicMarginSettings(CachedObjectDictionary settings)
        {
            Consolidate(settings, _settingDefinitions, _settingNames);
        }

        /// <summary>
        /// Brings a block's objects into the shared ones: after this, each of the block's objects
        /// is the shared object, under its global name. The block's code is added to the merger.
        /// </summary>
        public void ConsolidateReportBlockObjects(CachedReportBlock block)
        {
            Consolidate(block.DataSources, _dataSources, _dataSourceNames);
            Consolidate(block.DataSets, _dataSets, _dataSetNames);
            Consolidate(block.ParameterDefinitions, _parameters, _parameterNames);
            Consolidate(block.EmbeddedImages, _embeddedImages, _imageNames);
            Consolidate(block.LocalStyles, _localStyles, _styleNames);
            Consolidate(block.SettingDefinitions, _settingDefinitions, _settingNames);

            if (!_codeKeys.ContainsKey(block))
            {
                _codeKeys.Add(block, _codeMerger.AddBlockCodeItems(
                    block.BlockName, block.Code, block.ReferencedModules, block.ClassDefinitions));
            }
        }

        /// <summary>
        /// The key under which the block's code was added to the merger, or null.
        /// </summary>
        public string GetCodeKey(CachedReportBlock block)
        {
            string key;
            return _codeKeys.TryGetValue(block, out key) ? key : null;
        }

        private static void Consolidate(CachedObjectDictionary blockItems, CachedObjectDictionary shared, NameGenerator names)
        {
            foreach (string localId in blockItems.Keys.ToList())
            {
                CachedRdlObject item = blockItems[localId];
                CachedRdlObject match = shared.Values.FirstOrDefault(existing => existing.LocalId == item.LocalId && IsAlike(existing, item));
                if (match != null)
                {
                    blockItems[localId] = match;
                }
                else
                {
                    item.GlobalId = names.GenerateName(item.LocalId);
                    shared.Add(item.GlobalId, item);
                }
            }
        }

        private static bool IsAlike(CachedRdlObject first, CachedRdlObject second)
        {
            return first.AgnosticDefinition == second.AgnosticDefinition
                && first.LocalSymbolValues.SequenceEqual(second.LocalSymbolValues);
        }
    }
}
