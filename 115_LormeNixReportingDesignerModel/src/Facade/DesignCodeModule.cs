/*
 * Wraps an RDL CodeModule reference for the designer, exposing the module name and the exported
 * type names read from the RDL object. Modules flagged as associated get a count dictionary at
 * construction, and that dictionary also decides persistence. IsPopulated requires a non-empty
 * module name and no dictionary, and ToXml writes a CodeModule element only when the module is
 * populated. Inside a report, the module's document-path parent is the report's ModulesClasses
 * node instead of the default parent.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Helpers;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Design representating the RDL construct CodeModule.
    /// </summary>
    [Serializable]
    public class DesignCodeModule : BaseDesignItem
    {
        CodeModule _rdlCodeModule;
        Dictionary<string, int> _associatedCriCounts;

        #region Construction
        internal DesignCodeModule(BaseDesignItem parent, CodeModule rdlCodeModule) : base(parent, rdlCodeModule)
        {
            _rdlCodeModule = rdlCodeModule;
            // Only associated modules start with a dictionary; for all others AssociatedCriCounts
            // stays null until the internal setter assigns one.
            if (_rdlCodeModule.IsAssociatedCodeModule)
                _associatedCriCounts = new Dictionary<string, int>();
        }
        #endregion

        #region Facade properties

        #region Rdl Object Model
        [Expandable(ExpansionMode.NotVisible)]
        [Comparable(ExpansionMode.VisibleOnly)]
        public string CodeModule
        {
            get { return _rdlCodeModule.CdModule; }
            set
            {
                if (_rdlCodeModule.CdModule != value)
                {
                    _rdlCodeModule.CdModule = value;
                    OnPropertyChanged("CodeModule");
                }
            }
        }
        #endregion

        #region Facade Object Model

        [Comparable(ExpansionMode.NotVisible)]
        public Dictionary<string, int> AssociatedCriCounts
        {
            get { return _associatedCriCounts; }
            internal set
            {
                if (_associatedCriCounts != value)
                {
                    _associatedCriCounts = value;
                    OnPropertyChanged("AssociatedCriCounts");
                }
            }
        }


        [Expandable(ExpansionMode.NotVisible)]
        public bool IsAssociatedCodeModule
        {
            get { return _rdlCodeModule.IsAssociatedCodeModule; }
        }

        internal override bool IsPopulated
        {
            // Example: an associated module with a module name has a dictionary from its
            // constructor, so it is not populated and ToXml skips it. A plain module with the same
            // name is populated and is written.
            get { return !string.IsNullOrEmpty(CodeModule) && AssociatedCriCounts == null; }
        }

        [Comparable(ExpansionMode.NotVisible)]
        public IList<string> ExportedTypes
        {
            get { return _rdlCodeModule.ExportedTypes; }
        }
        #endregion

        public override IDocumentPathNode PathNodeParent
        {
            get
            {
                var parent = DesignParent as DesignReport;
                // Any parent other than a DesignReport keeps the path parent chosen by the base
                // class.
                return parent == null ? base.PathNodeParent : parent.ModulesClasses;
            }
        }

        #endregion

        #region Serialization
        internal override void ToXml(XmlWriter writer)
        {
            if (this.IsPopulated)
                writer.WriteElementString("CodeModule", CodeModule);
        }
        #endregion
    }
}
