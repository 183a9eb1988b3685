/*
 * Drives the configuration shell. The constructor looks up the main working region, places the
 * configuration navigation view into the configuration region, and keeps that view's view model
 * for the base class to navigate with. Unity calls Initialize after construction to choose the
 * first navigation page. The open-jobs command can run only while credentials are valid and is
 * checked again on each credential change. Running it asks about saving, then publishes a
 * switch-view event through the controller that flips to the jobs shell.
 */
using System;
using System.Linq;
using System.Windows;
using LormeNix.Foundation.UI.Transitions;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;
using Prism.Events;
using Prism.Regions;
using Unity;
using Unity;
using Unity.Resolution;
using ConfigurationFile = LormeNix.TransferCenter.Logic.Configuration;

namespace LormeNix.TransferCenter.Logic.UI
{
  internal sealed class ConfigurationShellViewModel : ConfigurationViewModel, ISavableViewModel
  {
    private readonly IRegion _mainRegion;
    private readonly DelegateCommand _openJobsShellCommand;
    private readonly DelegateCommand _aboutCommand;
    private readonly ConfigurationNavigationViewModel _navigationVM;
    private bool _isVisible;
    private Mode _mode;

    /// <summary>
    /// A command whose CanExecute always returns false and whose action does nothing.
    /// </summary>
    private readonly System.Windows.Input.ICommand _emptyCommand = new DelegateCommand(() => { }, () => false);

    public ConfigurationShellViewModel(IUnityContainer container, IRegionManager regionManager,
                                       IUIService uiService, TransferCenterController controller, Guid shellId) :
                                       base(container, uiService, controller, shellId)
    {
      if (regionManager == null)
      {
        throw new ArgumentNullException("regionManager");
      }

      // A Prism DelegateCommand does not re-query AreCredentialsValid by itself, so
      // OnUserCredentialsChanged calls RaiseCanExecuteChanged.
      _openJobsShellCommand = new DelegateCommand(OnOpenJobsShell, () => AreCredentialsValid);
      _mainRegion = regionManager.Regions["MainWorkingRegion"];
      // The shellId override ties the navigation view to the same shell as this view model.
      var configurationNavigationView = container.Resolve<IConfigurationNavigationView>(new ParameterOverride("shellId", shellId));

      IRegion configurationRegion = regionManager.Regions["TransferCenterConfigurationRegion"];
      // The view is added and then activated, so the region shows it as its active view.
      configurationRegion.Add(configurationNavigationView);
      configurationRegion.Activate(configurationNavigationView);
      _navigationVM = configurationNavigationView.ViewModel;
      _aboutCommand = new DelegateCommand(OnAbout);

    }
    public bool IsVisible
    {
      get
      {
        return _isVisible;
      }
      set
      {
        Set(ref _isVisible, value, "IsVisible");
      }
    }

    public Mode Mode
    {
      get
      {
        return _mode;
      }
      set
      {
        Set(ref _mode, value, "Mode");
      }
    }

    public System.Windows.Input.ICommand OpenJobsShellCommand
    {
      get
      {
        return _openJobsShellCommand;
      }
    }

    public System.Windows.Input.ICommand AboutCommand
    {
      get
      {
        return _aboutCommand;
      }
    }

    protected override ConfigurationNavigationViewModel NavigationViewModel
    {
      get
      {
        return _navigationVM;
      }
    }

    protected override IRegion MainRegion
    {
      get
      {
        return _mainRegion;
      }
    }

    /// <summary>
    /// Called by the Unity container to inject dependencies in to this view model
    /// </summary>
    [InjectionMethod]
    public override void Initialize(ConfigurationFile config)
    {
      // The base runs first, so the state that depends on the configuration is in place before a
      // navigation node is chosen.
      base.Initialize(config);

      if (NavigationViewModel != null)
      {
        // With no product, the Defaults tab stays and the usual first page is chosen.
        if (config.GetProducts().FirstOrDefault()?.DisplayName.Contains("SearchOnly") == true)
        {
          NavigationViewModel.RootNode.Children[0].RequestVisibility(false);//hide Defaults tab for SearchOnly client
          NavigationViewModel.SelectedNavigationNode = NavigationViewModel.RootNode.Find("UserOptions");
        }
        else
        {
          // HasValidInitialUserOptions is true only when TransferCenterUI.Initialize found a user
          // name and the fetched email passed validation. In that case the shell opens on
          // Defaults; otherwise it opens on UserOptions, so the user fills in their options first.
          string initialSelectedNodeKey = TransferCenterUI.Instance.HasValidInitialUserOptions 
                                          ? ConfigurationNavigationNodeFactory.DefaultsKey 
                                          : ConfigurationNavigationNodeFactory.UserOptionsKey;
                                          
          NavigationViewModel.SelectedNavigationNode = NavigationViewModel.RootNode.Find(initialSelectedNodeKey);
        }
      }
    }

    protected override void OnUserCredentialsChanged(UserCredentialsChangedArgs e)
    {
      base.OnUserCredentialsChanged(e);
      // This makes WPF read the open-jobs CanExecute again after credentials change.
      _openJobsShellCommand.RaiseCanExecuteChanged();
    }


    private void OnOpenJobsShell()
    {
      // The view switches only when PromptSaveCancelDialog returns true; otherwise the shell stays
      // on configuration.
      if (PromptSaveCancelDialog())
      {
        // ShellId is passed with the event so the switch applies to this shell, with a
        // right-to-left flip transition.
        var args = new SwitchViewEventArgs(typeof(JobsShell), ShellId, new FlipTransition { Direction = SlideDirection.RightToLeft });
        Controller.Publish<PubSubEvent<SwitchViewEventArgs>, SwitchViewEventArgs>(args);
      }
    }

    private void OnAbout()
    {
      // The about dialog is shown with a null owner.
      _uiService.ShowAboutDialog(null);
    }
  }
}
