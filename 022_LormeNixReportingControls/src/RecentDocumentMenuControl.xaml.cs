/*
 * Recent-documents menu that forwards Open commands to a bindable OpenRecentDocumentCommand and
 * keeps its document manager in step. Opening an entry runs that command and, when the entry's Tag
 * holds a ReportingRecentDocument, reports that document to the manager as opened again. Assigning
 * ReportingRecentDocument adds the document to the manager through ReportingRecentDocumentManager.
 */
using System;
using System.Linq;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.DocumentManagement;
using System.Windows;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Interaction logic for RecentDocumentMenuControl.xaml
    /// </summary>
    public partial class RecentDocumentMenuControl : RecentDocumentMenu
    {
        #region Required Dependency Properties

        /// <summary>
        /// Registered without metadata, so it defaults to null, and Open does nothing until a
        /// command is bound.
        /// </summary>
        public static readonly DependencyProperty OpenRecentDocumentCommandProperty =
            DependencyProperty.Register("OpenRecentDocumentCommand", typeof(ICommand), typeof(RecentDocumentMenuControl), null);

        public static readonly DependencyProperty ReportingRecentDocumentProperty =
          DependencyProperty.Register("ReportingRecentDocument", typeof(ReportingRecentDocument), typeof(RecentDocumentMenuControl), null);
        #endregion

        #region Constructor

        public RecentDocumentMenuControl()
        {
            InitializeComponent();

            // Handles ApplicationCommands.Open routed to this menu, with the document reference
            // expected as the command parameter.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Open, this.OnOpenExecute));
         
        }

        #endregion

        #region Event Handlers

        private void OnOpenExecute(object sender, ExecutedRoutedEventArgs e)
        {
            // Parameters that are not IDocumentReference are ignored. The bound command runs
            // first; the manager update after it applies only to DocumentReference entries still
            // in the manager's list whose Tag is a ReportingRecentDocument.
            if (e.Parameter is IDocumentReference && this.OpenRecentDocumentCommand != null)
            {
                this.OpenRecentDocumentCommand.Execute(e.Parameter);

                DocumentReference doc = e.Parameter as DocumentReference;
                if (doc != null && this.Manager.Documents.Contains(doc) == true)
                {
                    ReportingRecentDocument reportingRecentDocument = doc.Tag as ReportingRecentDocument;
                    if (reportingRecentDocument != null)
                    {
                        // The notification is wrapped in BeginUpdate and EndUpdate on the
                        // documents collection. It uses the URI and name generated by the tagged
                        // document, not those of the clicked reference.
                        this.Manager.Documents.BeginUpdate();
                        this.Manager.NotifyDocumentOpened(reportingRecentDocument.GenerateUri(), reportingRecentDocument.GenerateName());
                        this.Manager.Documents.EndUpdate();
                    }
                }
            }
        }

        #endregion

        #region Dependency Property Accessors

        public ICommand OpenRecentDocumentCommand
        {
            get { return (ICommand)this.GetValue(OpenRecentDocumentCommandProperty); }
            set { this.SetValue(OpenRecentDocumentCommandProperty, value); }
        }

        public ReportingRecentDocument ReportingRecentDocument
        {
            get { return (ReportingRecentDocument)this.GetValue(ReportingRecentDocumentProperty); }
            set { this.SetValue(ReportingRecentDocumentProperty, value); }
        }

        #endregion

        #region Methods

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Dependency properties raise this only when the value actually changes, so assigning
            // the same document twice adds it only once here.
            if (e.Property.Equals(ReportingRecentDocumentProperty))
            {
                AddRecentDocument(this.ReportingRecentDocument);
            }
        }

        private void AddRecentDocument(ReportingRecentDocument doc)
        {
            ReportingRecentDocumentManager.AddDocument(base.Manager, doc);
        }

        #endregion
    }
}
