/*
 * An observable collection of DesignCodeModule facades, built over the Items list of an RDL
 * CodeModules object; CreateItem creates one facade per RDL CodeModule. After a memento restore,
 * it marks the update result to record that modules and classes have changed.
 */
using System;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// Design representating the RDL construct CodeModules.
    /// </summary>
    [Serializable]
    internal class DesignCodeModules : ObservableFacadeCollection<DesignCodeModule, CodeModule>
    {
        CodeModules _rdlCodeModules;

        #region Construction
        internal DesignCodeModules(BaseDesignItem parent, CodeModules rdlCodeModules) 
            : base("CodeModules", parent, rdlCodeModules.Items)
        {
            _rdlCodeModules = rdlCodeModules;
        }
        #endregion

        #region XMLGeneration
        protected internal override DesignCodeModule CreateItem(BaseDesignItem parent, CodeModule rdlItem)
        {
            return new DesignCodeModule(parent, rdlItem);
        }
        #endregion

        #region MementoSupport

        public override void RestoreFromMemento(string memento, DocumentUpdateResult result)
        {
            base.RestoreFromMemento(memento, result);
            // The flag is set on every restore, whatever the memento contained.
            result.ModulesAndClassesUpdated = true;
        }

        #endregion
    }
}
