/*
 * Wraps one structure for the selector dialog and fixes, at construction, whether it can be
 * chosen, whether it needs syncing and its initial selection. In sync mode a structure is enabled
 * if it has a saved date, or otherwise if the local model file for its model id exists, and it
 * starts selected when the structure manager reports it out of sync. Outside sync mode only
 * never-saved structures are enabled and none start selected. After construction only IsSelected
 * changes, raising change notification through Set.
 */
using LormeNix.Management.Diagnostics;
using LormeNix.Common.BusinessManagers;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using LormeNix.Foundation.Utilities;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Dialogs;

public class StructureSelectorWrapper : ObservableObject
{
    private bool _isSelected;
    private readonly OrderTransaction _orderTransaction;
    private readonly bool _isProject;
    private readonly Structure _structure;
    private readonly bool _isStructureEnabled;
    private readonly bool _isSyncRequired;

    public StructureSelectorWrapper(Structure structure, bool isSyncModel, OrderTransaction orderTransaction, bool isProject)
    {
        _orderTransaction = orderTransaction;
        _isProject = isProject;
        _structure = structure;
        
        if (isSyncModel)
        {
            // A non-default ModelSavedDateTime skips the file lookup entirely.
            if (_structure.ModelSavedDateTime != default)
            {
                // No need to check if the model file exists for LormeNix Projects
                _isStructureEnabled = true;
            }
            else
            {
                // Leave all the checking logic here.
                var localPath = ModelRetrievalAPI.GetModelPathByModelId(_structure.ModelId!.Value).FilePath;
                // For an unsaved structure, enabled only when the file resolved from its model id
                // is present locally.
                _isStructureEnabled = FileSystemLogger.File.Exists(localPath);
            }

            // Computed whether or not the structure is enabled, so a disabled structure can still
            // start selected.
            _isSyncRequired = ManagerBCMapper.Instance.GetManagerBC<StructureManagerBC, Structure>().IsStructureOutOfSync(_structure);
            if (_isSyncRequired)
            {
                _isSelected = true;
            }
        }
        else
        {
            // if the structure has not been saved for LormeNix Projects we need to mark it as enabled for when we do a save as to the projects structure
            if (_structure.ModelSavedDateTime == default)
            {
                // Saved structures are left disabled here, since the field defaults to false.
                _isStructureEnabled = true;
            }
        }
    }

    public OrderTransaction OrderTransaction =>
        _orderTransaction;

    /// <summary>
    /// In project mode, transaction "OT1" and structure "S2" give "OT1/S2"; otherwise just "S2".
    /// </summary>
    public string Reference =>
        _isProject 
            ? _orderTransaction.Reference + "/" + _structure.Reference 
            : _structure.Reference;

    public Structure Structure =>
        _structure;

    public bool IsSelected
    {
        get => _isSelected;
        // Set's changed flag is discarded.
        set => _ = Set(ref _isSelected, value);
    }

    public bool IsStructureEnabled =>
        _isStructureEnabled;

    public bool IsSyncRequired =>
        _isSyncRequired;
}
