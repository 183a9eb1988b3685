/*
 * An undoable change that stores two XML snapshots of a property at SourcePath: the state before
 * the change and the state after it. Undo restores the old state and Redo restores the new one,
 * both through the property's IDocumentMemento implementation. The parent is then notified through
 * OnNonDesignPropertyChanged.
 */
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    class MementoDocumentChange : BaseDocumentChange
    {
        private string _oldState;
        private string _updateState;

        public MementoDocumentChange(string source, string oldXml, string updateXml)
            : base(source)
        {
            _oldState = oldXml;
            _updateState = updateXml;
        }

        private void SetObjectState(DesignReport report, DocumentUpdateResult result, string state)
        {
            IDocumentPathNode parent;
            string propertyName;
            // If the path does not resolve, neither the restore nor the notification happens.
            if (DocumentPathHelper.TryGetParentAndName(report, SourcePath, out parent, out propertyName))
            {
                var memento = parent.GetNamedProperty(propertyName) as IDocumentMemento;
                if (memento != null)
                {
                    memento.RestoreFromMemento(state, result);
                }


                // The notification is raised even when the property is not a memento, as long as
                // the parent is an ObservableItem.
                var observable = parent as ObservableItem;

                if (observable != null)
                {
                    observable.OnNonDesignPropertyChanged(propertyName);
                }
            }
        }

        public override void Undo(DesignReport report, DocumentUpdateResult result)
        {
            SetObjectState(report, result, _oldState);
        }

        public override void Redo(DesignReport report, DocumentUpdateResult result)
        {
            SetObjectState(report, result, _updateState);
        }
    }
}
