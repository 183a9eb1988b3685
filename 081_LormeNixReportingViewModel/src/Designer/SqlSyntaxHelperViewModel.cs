/*
 * Builds SQL text for a designer query dialog from the schema of a data source. The constructor
 * reads the saved table-prefix setting and loads each table of the connection, with its column
 * names, into SqlTables; tables whose column query returns null are left out. The view reports the
 * chosen tree item through SelectedItemChangedCommand and the text selection through
 * SelectionStart and SelectionLength. MoveRightCommand then passes the chosen table or column to
 * UpdateQuery. UpdateQuery splits the current text into its select list, from list and trailing
 * clauses, adds the new columns and, when it is not yet listed, the table, and places the caret
 * after the added columns.
 */
using System;
using System.ComponentModel.Design;
using System.Text;
using System.Text.RegularExpressions;

using LormeNix.Reporting.Controls;
using LormeNix.Reporting.DesignerModel.Facade;
using System.Collections.Generic;
using LormeNix.Reporting.DesignerModel.Helpers;

using System.Windows.Data;

using LormeNix.Reporting.ViewModel.Commands;
using System.Globalization;
using LormeNix.Reporting.Helper;
using System.Windows.Input;

namespace LormeNix.Reporting.ViewModel.Designer
{
	public class SqlSyntaxHelperViewModel : BaseViewModel
	{
        #region Nested Classes

        /// <summary>
        /// Pairs a schema entry with its bracketed SQL name and the columns loaded for it.
        /// </summary>
        internal class SqlTableInfo
        {
            private DesignerUtility.SchemaInfo _schema;
            private string _fullName;
            private List<SqlQueryColumn> _columns;

            public string Name
            {
                get
                {
                    return _schema.Name;
                }
            }
            public string Namespace
            {
                get
                {
                    return _schema.Namespace;
                }
            }

            public string FullName
            {
                get
                {
                    return _fullName;
                }
            }

            public List<SqlQueryColumn> Columns
            {
                get
                {
                    return _columns;
                }
                set
                {
                    _columns = value;
                }
            }
            internal SqlTableInfo(DesignerUtility.SchemaInfo schema)
            {
                _schema = schema;

                // A namespace of "dbo", compared case-insensitively, or an empty one is left out
                // of the full name: schema Sales with table Orders gives [Sales].[Orders], while
                // dbo with Orders gives [Orders].
                if (String.IsNullOrEmpty(_schema.Namespace) || String.Compare(_schema.Namespace, "dbo", true, CultureInfo.InvariantCulture) == 0)
                {
                    _fullName = String.Format("[{0}]", _schema.Name);
                }
                else
                {
                    _fullName = string.Format("[{0}].[{1}]", _schema.Namespace, _schema.Name);
                }
            }

        }

        /// <summary>
        /// Ties a column name back to the table that owns it, so adding a single column can still
        /// add its table to the FROM list.
        /// </summary>
        internal class SqlQueryColumn
        {
            private string _name;
            private SqlTableInfo _tableInfo;

            public SqlQueryColumn(string columnName, SqlTableInfo tableInfo)
            {
                _name = columnName;
                _tableInfo = tableInfo;
            }

            public string Name
            {
                get
                {
                    return _name;
                }
            }

            public SqlTableInfo TableInfo
            {
                get
                {
                    return _tableInfo;
                }
            }
        }

		#endregion

		#region Commands

        /// <summary>
        /// Closes the dialog with a true result.
        /// </summary>
        internal class OkCmd : BaseCommand<SqlSyntaxHelperViewModel>
        {
            public OkCmd(SqlSyntaxHelperViewModel viewModel)
                : base(viewModel)
            { }


            public override void Execute(object parameter)
            {
                ViewModel.Close(true);
            }
        }

        internal class MoveRightCmd : BaseCommand<SqlSyntaxHelperViewModel>
        {
            public MoveRightCmd(SqlSyntaxHelperViewModel viewModel)
                : base(viewModel)
            { }


            /// <summary>
            /// Enabled whenever anything is selected, although Execute acts only on a table or a
            /// column and ignores any other object.
            /// </summary>
            public override bool CanExecute(object parameter)
            {
                if (ViewModel.SelectedItem != null)
                    return true;
                return false;
            }
            public override void Execute(object parameter)
            {
                // A selected table adds all of its columns at once, and a selected column adds
                // only itself.
                SqlTableInfo sqlTableInfo = ViewModel.SelectedItem as SqlTableInfo;
                if (sqlTableInfo != null)
                {
                    ViewModel.UpdateQuery(sqlTableInfo, sqlTableInfo.Columns);
                    return;
                }
                SqlQueryColumn sqlColumn = ViewModel.SelectedItem as SqlQueryColumn;
                if (sqlColumn != null)
                {
                    ViewModel.UpdateQuery(sqlColumn);
                    return;
                }
            }

        }

        internal class SelectedItemChangedCmd : BaseCommand<SqlSyntaxHelperViewModel>
        {
            public SelectedItemChangedCmd(SqlSyntaxHelperViewModel viewModel)
                : base(viewModel)
            { }

            /// <summary>
            /// The command parameter becomes the new SelectedItem, which MoveRightCmd.CanExecute
            /// reads.
            /// </summary>
            public override void Execute(object parameter)
            {
                ViewModel.SelectedItem = parameter;
            }
        }
        #endregion

        #region Properties

        private ICommand _okCommand;
        private ICommand _selectedItemChangedCommand;
        private ICommand _moveRightCommand;


        private DesignDataSourceDefn _dataSourceParent;
        private ListCollectionView _sqlTables;
        private string _sqlQuery;
        private object _selectedItem;
        /// <summary>
        /// Holds the text selection as reported by the view. UpdateQuery cuts this range out before
        /// rebuilding, then moves the caret to the end of the added columns.
        /// </summary>
        int _selectionStart;
        int _selectionLength; 

        private bool _includeTablePrefix;

        public string SqlQuery
        {
            get
            {
                return _sqlQuery;
            }
            set
            {
                if (_sqlQuery != value)
                {
                    _sqlQuery = value;
                    OnPropertyChanged("SqlQuery");
                }
            }
        }

        public ListCollectionView SqlTables
        {
            get { return this._sqlTables; }
        }

        public object SelectedItem
        {
            get { return this._selectedItem; }
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }
        public int SelectionStart
        {
            get { return this._selectionStart; }
            set
            {
                if (_selectionStart != value)
                {
                    _selectionStart = value;
                    OnPropertyChanged("SelectionStart");
                }
            }
        }
        

        public int SelectionLength
        {
            get { return this._selectionLength; }
            set
            {
                if (_selectionLength != value)
                {
                    _selectionLength = value;
                    OnPropertyChanged("SelectionLength");
                }
            }
        }

        public bool IncludeTablePrefix
        {
            get { return this._includeTablePrefix; }
            set
            {
                if (_includeTablePrefix != value)
                {
                    _includeTablePrefix = value;
                    OnPropertyChanged("IncludeTablePrefix");
                    // The choice is written back to the shared designer settings, so the next
                    // dialog starts with it.
                    ReportDesignerSettings.Instance.IncludeTablePrefixInSqlHelper = _includeTablePrefix;
                }
            }
        }

        #region Commands

        /// <summary>
        /// Each command object is created on first read and reused afterwards.
        /// </summary>
        public ICommand OkCommand
        {
            get
            {
                if (_okCommand == null)
                {
                    _okCommand = new OkCmd(this);
                }
                return _okCommand;
            }
        }

        public ICommand MoveRightCommand
        {
            get
            {
                if (_moveRightCommand == null)
                {
                    _moveRightCommand = new MoveRightCmd(this);
                }
                return _moveRightCommand;
            }
        }

        public ICommand SelectedItemChangedCommand
        {
            get
            {
                if (_selectedItemChangedCommand == null)
                {
                    _selectedItemChangedCommand = new SelectedItemChangedCmd(this);
                }
                return _selectedItemChangedCommand;
            }
        }

        #endregion

        #endregion

        #region Constructors

        public SqlSyntaxHelperViewModel(string query, DesignDataSourceDefn dataSourceParent)
        {
            // Fields are set directly, so no change notifications are raised during construction.
            _includeTablePrefix = ReportDesignerSettings.Instance.IncludeTablePrefixInSqlHelper;
            _dataSourceParent = dataSourceParent;
            _sqlQuery = query;
            DefineTables();
        }

		#endregion

        #region Private methods

        private void DefineTables()
        {
            // A wait cursor is shown while the schema and column queries run, and the previous
            // cursor is put back at the end.
            Cursor previousCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            List<DesignerUtility.SchemaInfo> tables = DesignerUtility.GetsSchemaInfo(_dataSourceParent.ConnectionProperties.DataProvider, _dataSourceParent.ConnectionProperties.ConnectString.Expression.ToString());
            // When no schema list comes back, _sqlTables stays unset and SqlTables returns null.
            if (tables != null)
            {
                List<SqlTableInfo> sqlTables = new List<SqlTableInfo>();
                foreach (DesignerUtility.SchemaInfo table in tables)
                {
                    SqlTableInfo tableInfo = new SqlTableInfo(table);
                    // The provider's column query is used as a format string whose {0} receives
                    // the table's bracketed full name, and one column query runs for each table.
                    string query = DesignerUtility.GetTableColumnsQuery(_dataSourceParent.ConnectionProperties.DataProvider, _dataSourceParent.ConnectionProperties.ConnectString.Expression.ToString());
                    string fullQuery = String.Format(CultureInfo.InvariantCulture, query, tableInfo.FullName);
                    List<DesignerUtility.QueryColumn> columns = DesignerUtility.GetQueryColumns(_dataSourceParent.ConnectionProperties.DataProvider, _dataSourceParent.ConnectionProperties.ConnectString.Expression.ToString(), fullQuery, null, false, true);
                    // A table whose column list is null is dropped from the tree; one with an
                    // empty list is kept with no columns.
                    if (columns != null)
                    {
                        List<SqlQueryColumn> sqlColumns = new List<SqlQueryColumn>();
                        foreach (DesignerUtility.QueryColumn column in columns)
                        {
                            sqlColumns.Add(new SqlQueryColumn(column.Name, tableInfo));
                        }
                        tableInfo.Columns = sqlColumns;
                        sqlTables.Add(tableInfo);
                    }
                }
                _sqlTables = new ListCollectionView(sqlTables);
            }
            Mouse.OverrideCursor = previousCursor;
        }

        /// <summary>
        /// Wraps one column in a list so that both paths share the same rebuild.
        /// </summary>
        void UpdateQuery(SqlQueryColumn column)
        {
            List<SqlQueryColumn> columns = new List<SqlQueryColumn>();
            columns.Add(column);
            UpdateQuery(column.TableInfo, columns);
        }

        /// <summary>
        /// Rebuilds the whole of SqlQuery rather than inserting at the caret. For example, the text
        /// "SELECT a FROM [T]" with no selection, plus column b of dbo table T, gives "SELECT a, b
        /// FROM [T]" with the caret after b, and T is not repeated.
        /// </summary>
        void UpdateQuery(SqlTableInfo tableInfo, List<SqlQueryColumn> columns)
        {
            StringBuilder columnsToAppend = new StringBuilder();

            for (int i = 0; i < columns.Count; i++)
            {
                // The prefix is the plain table name, without brackets or namespace, as in
                // Orders.b.
                if (IncludeTablePrefix)
                {
                    columnsToAppend.Append(columns[i].TableInfo.Name);
                    columnsToAppend.Append(".");
                }
                columnsToAppend.Append(columns[i].Name);

                if (i != columns.Count - 1)
                {
                    columnsToAppend.Append(", ");
                }
            }

            // if text is selected, replace it with the new text other keep append to the existing one
            string existingText = SqlQuery;
            // The selected range is cut before parsing, so selected text is replaced rather than
            // kept.
            if (this.SelectionLength > 0)
                existingText = existingText.Remove(this.SelectionStart, this.SelectionLength);

            string selectColumnsToken = "select ";
            string fromTablesToken = " from ";

            // Tokens are searched in a lowercased copy, but every piece is cut from the original
            // text, so the case of identifiers is kept.
            string lowercaseQuery = existingText.ToLowerInvariant();
            // Text before the first "select " is not carried over, because the new query starts
            // from "SELECT ". Without that token, the whole text is treated as the column list.
            int indexOfSelectColumnsToken = lowercaseQuery.IndexOf(selectColumnsToken);
            int selectQueryStart = 0;
            if (indexOfSelectColumnsToken < 0)
            {
                selectQueryStart = 0;
            }
            else
            {
                selectQueryStart = indexOfSelectColumnsToken + selectColumnsToken.Length;
            }

            // 6 is the length of " from "; the fallback token, a newline followed by "from ", is
            // counted as 7 for a two-character newline.
            int lengthOfFromToToken = 6;
            bool tokenContainsNewline = false;

            int selectQueryEnd = lowercaseQuery.IndexOf(fromTablesToken);
            if (selectQueryEnd < 0)
            {
                selectQueryEnd = lowercaseQuery.IndexOf(Environment.NewLine + "from ");
                // Records that FROM started a new line, so the rebuilt query keeps that layout.
                tokenContainsNewline = selectQueryEnd >= 0;
                lengthOfFromToToken = 7;
            }
            string existingSelectedQueryColumns;
            string existingFromTables;
            string existingTailClauses = string.Empty;
            if (selectQueryEnd < 0)
            {
                // Without a FROM token, everything after SELECT is taken as columns and the from
                // list starts empty.
                existingSelectedQueryColumns = existingText.Substring(selectQueryStart);
                existingFromTables = string.Empty;
            }
            else
            {
                existingSelectedQueryColumns = existingText.Substring(selectQueryStart, selectQueryEnd - selectQueryStart);
                existingFromTables = existingText.Substring(selectQueryEnd + lengthOfFromToToken);
                // A WHERE, GROUP BY, HAVING or ORDER BY clause, together with the whitespace
                // before it, is split off so that a new table lands before it; "[T] where x = 1"
                // leaves "[T]" as the from list and " where x = 1" as the tail.
                Match tailMatch = Regex.Match(existingFromTables, @"\s+(where|group\s+by|having|order\s+by)\b", RegexOptions.IgnoreCase);
                if (tailMatch.Success)
                {
                    existingTailClauses = existingFromTables.Substring(tailMatch.Index);
                    existingFromTables = existingFromTables.Substring(0, tailMatch.Index);
                }
            }

            // see if there are any missing commas in the query, if so add it. if query is empty then not need to do anything
            StringBuilder sqlQuery = new StringBuilder("SELECT ");
            if (!string.IsNullOrEmpty(existingSelectedQueryColumns))
            {
                sqlQuery.Append(existingSelectedQueryColumns);

                // if the string is not empty and not a comma then we need to add a comma to it.
                // we cannot use IndexOf since the comma could be in the last position. 
                if (!string.IsNullOrWhiteSpace(existingSelectedQueryColumns) && !existingSelectedQueryColumns.TrimEnd().EndsWith(","))
                {
                    sqlQuery.Append(", ");
                }
            }
            sqlQuery.Append(columnsToAppend.ToString());

            // The caret position is taken here, right after the new columns and before the FROM
            // part.
            int updatedSelectionStart = sqlQuery.Length;

            if (tokenContainsNewline)
            {
                sqlQuery.Append(Environment.NewLine);
            }
            else
            {
                sqlQuery.Append(" ");
            }
            sqlQuery.Append("FROM ");

            if (!string.IsNullOrEmpty(existingFromTables))
            {
                sqlQuery.Append(existingFromTables);
            }

            // Case-insensitive test on the full name, bracketed or plain; a table already listed
            // is not added again.
            string unbracketedName = tableInfo.FullName.Replace("[", "").Replace("]", "");
            // The table is added only if neither its bracketed name nor its plain name appears in
            // the from list, ignoring case. The look-arounds stop partial matches: for [Orders]
            // the plain name matches "dbo.Orders" or "orders o" but not "OrdersArchive".
            if (!existingFromTables.ToLowerInvariant().Contains(tableInfo.FullName.ToLowerInvariant())
                && !Regex.IsMatch(existingFromTables, @"(?<![\w\[])" + Regex.Escape(unbracketedName) + @"(?![\w\]])", RegexOptions.IgnoreCase))
            {
                // A comma goes before the new table only when the from list already has text.
                if(existingFromTables.Length > 0)
                sqlQuery.Append(", ");

                sqlQuery.Append(tableInfo.FullName);
            }
            // The trailing clauses go back after the from list with their original leading
            // whitespace.
            sqlQuery.Append(existingTailClauses);

            // The text is set first and then the selection, with a length of 0 so nothing is left
            // highlighted.
            this.SqlQuery = sqlQuery.ToString();
            this.SelectionStart = updatedSelectionStart;
            this.SelectionLength = 0;
        }
		#endregion
	}
}
