using LormeNix.Common.UI.Behaviors;
using LormeNix.Reporting.ComposerModel.Interfaces;
using LormeNix.Reporting.Helper;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace LormeNix.Reporting.View.Composer
{
    public class ComposerBackstage : ActiproSoftware.Windows.Controls.Ribbon.Controls.Backstage, IReportingBackstage, IComponentConnector
    {
        internal ComposerBackstage _composerBackstage;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _saveReportButton;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _saveAsReportButton;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _openReportButton;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _newReportButton;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _closeButton;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.BackstageTab _infoBackstageTab;
        internal TextBlock _infoTabHeaderTextBlock;
        internal TextBlock _infoPaneTitleTextBlock;
        internal TextBlock _infoPaneDescrriptionTextBlock;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator _infoTitleSeparator;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _infoSaveAsButton;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator _infoSaveAsSeparator;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _infoConvertButton;
        internal Button _previewImageButton;
        internal Image _previewImage;
        internal Grid _infoPropertiesGrid;
        internal TextBlock _infoPropertiesTitleTextBlock;
        internal TextBlock _infoPropertiesTypeNameTextBlock;
        internal TextBlock _infoPropertiesTypeDataTextBlock;
        internal TextBlock _infoPropertiesUsesUnitsNameTextBlock;
        internal TextBlock _infoPropertiesUsesUnitsDataTextBlock;
        internal TextBlock _infoPropertiesUsesLanguageNameTextBlock;
        internal TextBlock _infoPropertiesUsesLanguageDataTextBlock;
        internal TextBlock _infoPropertiesCategoriesNameTextBlock;
        internal TextBlock _infoPropertiesCategoriesDataTextBlock;
        internal Grid _infoRelatedDatesGrid;
        internal TextBlock _infoRelatedDatesTitleTextBlock;
        internal TextBlock _infoRelatedDatesTypeLastModNameTextBlock;
        internal TextBlock _infoRelatedDatesLastModDataTextBlock;
        internal TextBlock _infoRelatedDatesCreatedNameTextBlock;
        internal TextBlock _infoRelatedDatesCreatedDataTextBlock;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.BackstageTab _recentBackstageTab;
        internal TextBlock _recentTabHeaderTextBlock;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator _recentPaneReportsTitleSeparator;
        internal LormeNix.Reporting.Controls.RecentDocumentMenuControl _recentDocumentMenuControl;
        internal Button _clearRecentDocumentsButton;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.BackstageTab _helpBackstageTab;
        internal TextBlock _helpTabHeaderTextBlock;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu _helpSupportMenu;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _helpSupportHelpButton;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _helpSupportGettingSartedButton;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _contactUsBackstageButton;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu _helpToolsMenu;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _helpToolsOptionsButton;
        internal Image _helpAboutBannerImage;
        internal Grid _aboutTitleGrid;
        internal System.Windows.Controls.TextBlock _aboutIntroTextBlock;
        internal System.Windows.Controls.TextBlock _aboutNameTextBlock;
        internal Image _helpComposerImage;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator _aboutTitleSeparator;
        internal ContentControl _versionContent;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _reportOptionsButton;
        internal ActiproSoftware.Windows.Controls.Ribbon.Controls.Button _exitButton;
        private bool _contentLoaded;

        public ComposerBackstage()
        {
            this.InitializeComponent();
            _recentDocumentMenuControl.Manager = LormeNix.Reporting.Controls.ReportingRecentDocumentManager.ComposerInstance.Manager;
            RibbonBackstageMenuFixBehavior.SetApply(this, true);
        }

        /// <summary>
        /// Occurs when the selection has changed.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            BackstageHelper.ProcessTabSelectionChangeHelpUpdate(this, e);
        }

        #region IReportingBackstage Implementation
        public void BackstageOpening(bool documentOpen, ActiproSoftware.Windows.Controls.Ribbon.RibbonWindow parentWindow)
        {
            if (documentOpen)
            {
                this.SelectedItem = _infoBackstageTab;
                BackstageHelper.GeneratePreviewImage(parentWindow, _previewImage);
                BackstageHelper.RefreshTextOnTab(_infoBackstageTab);
            }
            else
            {
                this.SelectedItem = _recentBackstageTab;
            }
        }

        public void BackstageClosing()
        {
            _previewImage.Source = null;
            BackstageHelper.ProcessTabSelectionChangeHelpUpdate(this, null);
        }

        #endregion

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            Uri resourceLocater = new Uri("/LormeNix.Reporting.View;component/composer/composerbackstage.xaml", UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    _composerBackstage = ((ComposerBackstage)(target));
                    return;
                case 2:
                    _saveReportButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 3:
                    _saveAsReportButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 4:
                    _openReportButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 5:
                    _newReportButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 6:
                    _closeButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 7:
                    _infoBackstageTab = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.BackstageTab)(target));
                    return;
                case 8:
                    _infoTabHeaderTextBlock = ((TextBlock)(target));
                    return;
                case 9:
                    _infoPaneTitleTextBlock = ((TextBlock)(target));
                    return;
                case 10:
                    _infoPaneDescrriptionTextBlock = ((TextBlock)(target));
                    return;
                case 11:
                    _infoTitleSeparator = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator)(target));
                    return;
                case 12:
                    _infoSaveAsButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 13:
                    _infoSaveAsSeparator = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator)(target));
                    return;
                case 14:
                    _infoConvertButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 15:
                    _previewImageButton = ((Button)(target));
                    return;
                case 16:
                    _previewImage = ((Image)(target));
                    return;
                case 17:
                    _infoPropertiesGrid = ((Grid)(target));
                    return;
                case 18:
                    _infoPropertiesTitleTextBlock = ((TextBlock)(target));
                    return;
                case 19:
                    _infoPropertiesTypeNameTextBlock = ((TextBlock)(target));
                    return;
                case 20:
                    _infoPropertiesTypeDataTextBlock = ((TextBlock)(target));
                    return;
                case 21:
                    _infoPropertiesUsesUnitsNameTextBlock = ((TextBlock)(target));
                    return;
                case 22:
                    _infoPropertiesUsesUnitsDataTextBlock = ((TextBlock)(target));
                    return;
                case 23:
                    _infoPropertiesUsesLanguageNameTextBlock = ((TextBlock)(target));
                    return;
                case 24:
                    _infoPropertiesUsesLanguageDataTextBlock = ((TextBlock)(target));
                    return;
                case 25:
                    _infoPropertiesCategoriesNameTextBlock = ((TextBlock)(target));
                    return;
                case 26:
                    _infoPropertiesCategoriesDataTextBlock = ((TextBlock)(target));
                    return;
                case 27:
                    _infoRelatedDatesGrid = ((Grid)(target));
                    return;
                case 28:
                    _infoRelatedDatesTitleTextBlock = ((TextBlock)(target));
                    return;
                case 29:
                    _infoRelatedDatesTypeLastModNameTextBlock = ((TextBlock)(target));
                    return;
                case 30:
                    _infoRelatedDatesLastModDataTextBlock = ((TextBlock)(target));
                    return;
                case 31:
                    _infoRelatedDatesCreatedNameTextBlock = ((TextBlock)(target));
                    return;
                case 32:
                    _infoRelatedDatesCreatedDataTextBlock = ((TextBlock)(target));
                    return;
                case 33:
                    _recentBackstageTab = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.BackstageTab)(target));
                    return;
                case 34:
                    _recentTabHeaderTextBlock = ((TextBlock)(target));
                    return;
                case 35:
                    _recentPaneReportsTitleSeparator = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator)(target));
                    return;
                case 36:
                    _recentDocumentMenuControl = ((LormeNix.Reporting.Controls.RecentDocumentMenuControl)(target));
                    return;
                case 37:
                    _clearRecentDocumentsButton = ((Button)(target));
                    return;
                case 38:
                    _helpBackstageTab = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.BackstageTab)(target));
                    return;
                case 39:
                    _helpTabHeaderTextBlock = ((TextBlock)(target));
                    return;
                case 40:
                    _helpSupportMenu = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu)(target));
                    return;
                case 41:
                    _helpSupportHelpButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 42:
                    _helpSupportGettingSartedButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 43:
                    _contactUsBackstageButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 44:
                    _helpToolsMenu = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Menu)(target));
                    return;
                case 45:
                    _helpToolsOptionsButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 46:
                    _helpAboutBannerImage = ((Image)(target));
                    return;
                case 47:
                    _aboutTitleGrid = ((Grid)(target));
                    return;
                case 48:
                    _aboutIntroTextBlock = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 49:
                    _aboutNameTextBlock = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 50:
                    _helpComposerImage = ((Image)(target));
                    return;
                case 51:
                    _aboutTitleSeparator = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Separator)(target));
                    return;
                case 52:
                    _versionContent = ((ContentControl)(target));
                    return;
                case 53:
                    _reportOptionsButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
                case 54:
                    _exitButton = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)(target));
                    return;
            }
            _contentLoaded = true;
        }
    }
}
