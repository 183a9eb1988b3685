/*
 * Shows the SQL produced for a query, with commands to close the window and copy the text. The
 * constructor builds QuerySQL once from the query model, filling an empty model content from the
 * packet. QuerySQL has no setter or change notification, so it reflects the model only as it was
 * at construction.
 */
using System;
using System.Windows;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using Prism.Commands;

namespace LormeNix.Common.UI.FilterConfiguration
{
    /// <summary>
    /// ViewModel for ViewQuerySQLCommandsWindow
    /// </summary>
    public class ViewQuerySQLCommandsViewModel : EmptyViewModel
    {
        #region fields

        private readonly DelegateCommand _closeCommand;
        private readonly DelegateCommand _copyToClipboardCommand;
        private readonly QueryModel _queryModel;
        private readonly QueryPacket _queryPacket;
        private string _querySQL;
        
        #endregion fields

        #region constructor

        public ViewQuerySQLCommandsViewModel(QueryModel queryModel, QueryPacket queryPacket)
        {
            if (queryModel == null)
            {
                // Only the model is checked; the packet may be null as long as the model already
                // has content.
                throw new ArgumentNullException("queryModel");
            }

            _closeCommand = new DelegateCommand(() => this.OnRequestClose());
            _copyToClipboardCommand = new DelegateCommand(() => this.CopyToClipboard());
            _queryModel = queryModel;
            _queryPacket = queryPacket;

            // Runs last, after both fields are set, because SetQuerySQL reads them.
            SetQuerySQL();

        }

        #endregion constructor

        #region properties

        public string QuerySQL
        {
            get
            {
                return _querySQL;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return _closeCommand;
            }
        }

        public ICommand CopyToClipboardCommand
        {
            get
            {
                return _copyToClipboardCommand;
            }
        }

        #endregion properties

        #region private methods

        private void SetQuerySQL()
        {
            if (String.IsNullOrWhiteSpace(_queryModel.Content))
            {
                // The packet's XML is written back into the caller's model, so the model keeps
                // this content after the window closes.
                _queryModel.Content = _queryPacket.BuildXML(false);
            }

            // Still blank after building, for example with an empty packet, the SQL is empty and
            // the parser is not called.
            if (string.IsNullOrWhiteSpace(_queryModel.Content))
            {
                _querySQL = string.Empty;
                return;
            }

            ParseXmlOutParameters parseXmlOutParameters;
            string parseOutput = MetadataParser.ParseXML(_queryModel.Content, _queryModel.BusinessObjectMetadata, true, out parseXmlOutParameters, false);
            // A query named "Orders" gives the line "--******************* Orders
            // *******************" followed by the parser output.
            _querySQL = String.Format("--******************* {0} *******************\n", _queryModel.Name) + parseOutput;
        }

        private void CopyToClipboard()
        {
            // Copies the text built at construction.
            Clipboard.SetText(_querySQL);
        }

        #endregion private methods
        
    }
}
