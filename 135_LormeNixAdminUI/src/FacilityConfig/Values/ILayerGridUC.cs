/*
 * Layer grid control contract that also persists customizations. It holds its view model, the
 * containing matrices view model and the selected layer, and it builds or edits grid columns from
 * axis definitions and values.
 */
using LormeNix.Administration.BusinessEntities.Calculations;
using LormeNix.Common;
using LormeNix.Common.UI.Interfaces;

namespace LormeNix.Admin.UI.FacilityConfig.Values
{
    public interface ILayerGridUC : ICustomizationControlPersister
    {
        LayerGridUCViewModel ViewModel { get; set; }
        ConfigureMatricesViewModel ContainerDataContext { get; set; }
        LayerContainer SelectedLayer { get; set; }

        void ConstructLayerGrid(AxisDefinition columnDefinition);
        void AddColumnToDataGrid(AxisValue axisValue);
        AxisValue RemoveColumnFromDataGrid(object obj);
        void MoveFocusToLastRow();
    }
}
