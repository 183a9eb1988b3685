/*
 * Edits the XML query stored in a QueryModel. The constructor parses Content into QueryPacket and
 * the view works on that packet. Save writes the packet back as XML into the same QueryModel and
 * always reports success. Closing discards changes through the base class and then requests a
 * close with false.
 */
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Common.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
  /// <summary>
  /// Provides an implementation for a Query Property Setup feature.
  /// </summary>
  public class QueryPropertySetupViewModel : SavableBaseViewModel
  {
    #region Fields

    private QueryPacket _queryPacket;
    private readonly ICommonDialogService _commonDialogService;
    private readonly QueryModel _queryModel;
    private readonly DelegateCommand _closeCommand;

    #endregion Fields

    #region Constructors

    public QueryPropertySetupViewModel(ICommonDialogService commonDialogService, SavableViewModelDependencies dependencies, QueryModel queryModel)
            : base(dependencies)
    {
      this._commonDialogService = commonDialogService;
      this._closeCommand = new DelegateCommand(CloseDialog);
      _queryModel = queryModel;
      // Content is parsed together with the model's CalculatedValues. QueryPacket is set only
      // here, so later edits change this packet instead of replacing it.
      QueryPacket = MetadataParser.GetPacketFromXML(_queryModel.Content, false, null, _queryModel.CalculatedValues);
    }

    #endregion

    #region Properties
    public QueryPacket QueryPacket
    {
      get { return this._queryPacket; }
      private set
      {
        base.Set(ref this._queryPacket, value, "QueryPacket");
      }
    }
    public QueryModel QueryModel
    {
      get { return this._queryModel; }
    }
    public ICommonDialogService CommonDialogService
    {
      get { return this._commonDialogService; }
    }

    public System.Windows.Input.ICommand CloseCommand
    {
      get { return this._closeCommand; }
    }
    #endregion

    #region Public Methods

    public override bool Save()
    {
      // Writes into the QueryModel instance given to the constructor, so whoever holds that
      // instance sees the new Content.
      _queryModel.Content = _queryPacket.BuildXML(false, null, false);
      return true;
    }
    #endregion

    #region Private Methods
    private void CloseDialog()
    {
      DiscardChanges();
      this.OnRequestClose(false);
    }
    #endregion
  }
}
