/*
 * Lets the user pick a model file from a tract master for import. The transactions offered are
 * those holding at least one IsTractMaster structure. Choosing one resolves the first tract
 * master's model path and database id and lists the .mmdl files directly in that folder, and a
 * changed model list auto-selects its first file. The constructor sets SelectedOrderTransaction to
 * start this chain for the first valid transaction; Import only closes with true, and callers read
 * SelectedModel, MasterPath and MasterDBId.
 */
using LormeNix.Management.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures;
using Prism.Commands;
namespace LormeNix.Projects.UI.Dialogs;

public class TractModelSelectionViewModel : EmptyViewModel
{
    private readonly DelegateCommand _importCommand;
    private StructureManagerBC _smbc;
    private IEnumerable<OrderTransaction> _orderTransactions;
    private IEnumerable<string> _models;
    private OrderTransaction _selectedOrderTransaction;
    private string _selectedModel;
    private string _masterPath;
    private long _masterDBId;

    public TractModelSelectionViewModel(Project project, StructureManagerBC smbc)
    {
        _smbc = smbc;
        _importCommand = new DelegateCommand(Import);

        _orderTransactions = GetValidOrderTransactions(project);
        // Assigning the property rather than the field is what triggers loading the models.
        SelectedOrderTransaction = _orderTransactions.FirstOrDefault();
    }

    #region Properties

    public IEnumerable<OrderTransaction> OrderTransactions
    {
        get => _orderTransactions;
        set => Set(ref _orderTransactions, value);
    }

    public IEnumerable<string> Models
    {
        get => _models;
        set
        {
            // Only a changed list reselects; an empty list makes SelectedModel null.
            if (Set(ref _models, value))
            {
                SelectedModel = _models.FirstOrDefault();
            }
        }
    }

    public OrderTransaction SelectedOrderTransaction
    {
        get => _selectedOrderTransaction;
        set
        {
            if (Set(ref _selectedOrderTransaction, value))
            {
                // Runs only when the selection actually changes, as reported by Set.
                GetModelsFromOrderTransaction();
            }
        }
    }

    public string SelectedModel
    {
        get => _selectedModel;
        set => Set(ref _selectedModel, value);
    }

    public string MasterPath
    {
        get => _masterPath;
        set => Set(ref _masterPath, value);
    }

    public long MasterDBId
    {
        get => _masterDBId;
        set => Set(ref _masterDBId, value);
    }

    /// <summary>
    /// True once any model is selected; stays false when the folder holds no .mmdl file.
    /// </summary>
    public bool CanImportFromMaster => _selectedModel != null;

    public ICommand ImportCommand => _importCommand;

    #endregion

    private IEnumerable<OrderTransaction> GetValidOrderTransactions(Project project)
    {
        List<OrderTransaction> result = [];
        foreach (var ot in project.OrderTransactions)
        {
            foreach (var structure in ot.Structures)
            {
                // The Contains check keeps a transaction once even if it has several tract
                // masters; project order is kept.
                if (structure.IsTractMaster && !result.Contains(ot))
                {
                    result.Add(ot);
                }
            }
        }

        return result;
    }

    private void GetModelsFromOrderTransaction()
    {
        // Only the first tract master is used; MasterPath must be set before the file listing
        // below reads _masterPath.
        MasterPath = _smbc.GetModelPath(_selectedOrderTransaction.Structures.First(st => st.IsTractMaster));
        MasterDBId = _selectedOrderTransaction.Structures.First(st => st.IsTractMaster).DatabaseId.Value;
        // Lists only the top folder and keeps just file names, so "models\a.mmdl" becomes
        // "a.mmdl".
        Models = FileSystemLogger.Directory.GetFiles(_masterPath, "*.mmdl", SearchOption.TopDirectoryOnly).Select(file => Path.GetFileName(file)).ToList();
    }

    private void Import()
    {
        OnRequestClose(true);
    }
}
