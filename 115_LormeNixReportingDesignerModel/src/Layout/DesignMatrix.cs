/*
 * Keeps the design-time model of a matrix report item in step with its RDL Matrix object. The
 * matrix has a corner, column groupings, row groupings, matrix rows holding cells, and matrix
 * columns. Creation builds the matrix XML either from a fixed template or, through an XmlWriter,
 * from creation options, then wraps the parsed RDL in design objects. Each structural edit
 * (inserting or removing a column, row or grouping) changes the design collections and the RDL
 * children together, then calls ProcessSizeChange. That method raises position and size
 * notifications on the parts whose layout shifted and then refreshes the visuals. A static
 * grouping is looked for only at the last position of its collection, and its static columns or
 * rows are inserted and removed at the same index as the matching matrix column or row.
 */
namespace LormeNix.Reporting.DesignerModel.Layout
{
   using System;
   using System.Collections.Generic;
   using System.Collections.ObjectModel;
   using System.ComponentModel;
   using System.Globalization;
   using System.Text;
   using System.Windows;
   using System.Xml;
   using LormeNix.Reporting.DesignerModel.Attributes;
   using LormeNix.Reporting.DesignerModel.Facade;
   using LormeNix.Reporting.DesignerModel.Helpers;
   using LormeNix.Reporting.ReportEngine.Core;
   using LormeNix.Reporting.Resources;
   using LormeNix.Reporting.Services.PageProcessingService.Drawing;
   using snd = System.Drawing;

   internal class DesignMatrix : DesignDataRegion
   {
      /// <summary>
      /// Default matrix row height in points, used when the creation parameters carry no default
      /// size. CalculateRowHeight compares it against the maximum height only after that maximum
      /// has been converted to points.
      /// </summary>
      const double _defaultHeightPoints = 12.0;
      /// <summary>
      /// Default column width in WPF units. CalculateColumnWidth compares it with the maximum width
      /// in those same units and converts the result to points only at the end.
      /// </summary>
      const double _defaultColumnWidth = 96.0;
      /// <summary>
      /// Shared argument arrays handed to InvalidateProperties on every layout change. The
      /// "OffsetOnly" arrays name position properties, the "SizeOnly" arrays name size properties,
      /// and the "AllChange" arrays name both. They are built once in the static constructor and
      /// reused for every call.
      /// </summary>
      static readonly PropertyChangedEventArgs[] _vertOffsetOnly;
      static readonly PropertyChangedEventArgs[] _vertSizeOnly;
      static readonly PropertyChangedEventArgs[] _vertAllChange;
      static readonly PropertyChangedEventArgs[] _horzOffsetOnly;
      static readonly PropertyChangedEventArgs[] _horzSizeOnly;
      static readonly PropertyChangedEventArgs[] _horzAllChange;
      /// <summary>
      /// RDL object behind this design item. The constructor fills in any of its missing parts, and
      /// LayoutDirection, GroupsBeforeRowHeaders, CellDataElementName and CellDataElementOutput
      /// read and write it directly.
      /// </summary>
      Matrix _rdlMatrix;
      /// <summary>
      /// Design wrappers over the matching parts of _rdlMatrix. Each one is created in the
      /// constructor only after its RDL part is known to be non-null. The insert and remove methods
      /// change each wrapper together with the RDL it wraps.
      /// </summary>
      DesignCorner _corner;
      DesignColumnGroupings _columnGroupings;
      DesignRowGroupings _rowGroupings;
      DesignMatrixRows _matrixRows;
      DesignMatrixColumns _matrixColumns;


      #region Constructors and Static Constructor

      static DesignMatrix()
      {
         // static variables used to reduce allocation of garbage when performing
         // repetitive tasks.
         PropertyChangedEventArgs vertTop = new PropertyChangedEventArgs(nameof(Top));
         PropertyChangedEventArgs vertHeight = new PropertyChangedEventArgs(nameof(Height));
         PropertyChangedEventArgs vertCanvasTop = new PropertyChangedEventArgs(nameof(CanvasTop));
         PropertyChangedEventArgs vertCanvasHeight = new PropertyChangedEventArgs(nameof(CanvasHeight));
         // Vertical arrays: offset pairs Top with CanvasTop, size pairs Height with CanvasHeight,
         // and the full set fires all four in the order listed here.
         _vertOffsetOnly = new PropertyChangedEventArgs[] { vertTop, vertCanvasTop };
         _vertSizeOnly = new PropertyChangedEventArgs[] { vertHeight, vertCanvasHeight };
         _vertAllChange = new PropertyChangedEventArgs[] { vertTop, vertCanvasTop, vertHeight, vertCanvasHeight };

         PropertyChangedEventArgs horzLeft = new PropertyChangedEventArgs(nameof(Left));
         PropertyChangedEventArgs horzWidth = new PropertyChangedEventArgs(nameof(Width));
         PropertyChangedEventArgs horzCanvasLeft = new PropertyChangedEventArgs(nameof(CanvasLeft));
         PropertyChangedEventArgs horzCanvasWidth = new PropertyChangedEventArgs(nameof(CanvasWidth));
         // Horizontal counterparts of the vertical arrays. The full set lists Left, Width,
         // CanvasLeft, CanvasWidth in that order, so notifications from _horzAllChange arrive in
         // that order.
         _horzOffsetOnly = new PropertyChangedEventArgs[] { horzLeft, horzCanvasLeft };
         _horzSizeOnly = new PropertyChangedEventArgs[] { horzWidth, horzCanvasWidth };
         _horzAllChange = new PropertyChangedEventArgs[] { horzLeft, horzWidth, horzCanvasLeft, horzCanvasWidth };

      }
      /// <summary>
      /// Constructor used when creating a new item during design time editting.
      /// </summary>
      public DesignMatrix(BaseDesignItem parent, Matrix rdlMatrix)
          : base(parent, rdlMatrix)
      {
         this.UsesEditor = true;
         this._rdlMatrix = rdlMatrix;

         // Each missing RDL part is created before its design wrapper is built. As a result the
         // wrappers, and every later method that walks the corner, groupings, rows or columns,
         // work on non-null objects. Parts already present in a loaded matrix are used unchanged.
         if (this._rdlMatrix.Corner == null)
         {
            this._rdlMatrix.Corner = CreateRDLCorner();
         }
         this._corner = new DesignCorner(this, this._rdlMatrix.Corner);

         if (this._rdlMatrix.ColumnGroupings == null)
         {
            this._rdlMatrix.ColumnGroupings = CreateRDLColumnGroupings();
         }
         this._columnGroupings = new DesignColumnGroupings(this, this._rdlMatrix.ColumnGroupings);

         if (this._rdlMatrix.RowGroupings == null)
         {
            this._rdlMatrix.RowGroupings = CreateRDLRowGroupings();
         }
         this._rowGroupings = new DesignRowGroupings(this, this._rdlMatrix.RowGroupings);

         if (this._rdlMatrix.MatrixRows == null)
         {
            this._rdlMatrix.MatrixRows = CreateRDLMatrixRows();
         }
         this._matrixRows = new DesignMatrixRows(this, this._rdlMatrix.MatrixRows);

         if (this._rdlMatrix.MatrixColumns == null)
         {
            this._rdlMatrix.MatrixColumns = CreateRDLMatrixColumns();
         }
         this._matrixColumns = new DesignMatrixColumns(this, this._rdlMatrix.MatrixColumns);
      }
      #endregion

      #region Properties

      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasWidth
      {
         // The width is the sum of all matrix column widths and all row grouping widths, plus one
         // first-column width for each dynamic column grouping whose subtotal is visible. Example:
         // columns of 72 and 96, one row grouping of 96 and one dynamic column grouping with a
         // subtotal give 72 + 96 + 96 + 72 = 336. With no columns, no subtotal width is added.
         get
         {
            double width = 0.0;
            double? firstColumnWidth = null;
            foreach (DesignMatrixColumn column in _matrixColumns)
            {
               double columnWidth = column.Width.LayoutValue;
               if (!firstColumnWidth.HasValue)
               {
                  firstColumnWidth = columnWidth;
               }
               width += columnWidth;
            }

            foreach (DesignRowGrouping grouping in _rowGroupings)
            {
               width += grouping.Width.LayoutValue;
            }

            if (firstColumnWidth.HasValue)
            {
               foreach (DesignColumnGrouping grouping in _columnGroupings)
               {
                  if (grouping.IsDynamic && grouping.DynamicColumns.IsSubtotalVisible)
                  {
                     width += firstColumnWidth.Value;
                  }
               }
            }
            return width;
         }
         // Assigned values are discarded. The value can change only through the column and row
         // grouping widths that the getter reads.
         set
         {
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasHeight
      {
         // The height is the sum of all column grouping heights and all matrix row heights, plus
         // one first-row height for each dynamic row grouping whose subtotal is visible. Example:
         // one column grouping of 12, rows of 12 and 18, and two dynamic row groupings of which
         // only one shows a subtotal give 12 + 12 + 18 + 12 = 54.
         get
         {
            double height = 0.0;
            double? firstRowHeight = null;
            foreach (DesignColumnGrouping grouping in _columnGroupings)
            {
               height += grouping.Height.LayoutValue;
            }

            foreach (DesignMatrixRow row in _matrixRows)
            {
               double rowHeight = row.Height.LayoutValue;
               if (!firstRowHeight.HasValue)
               {
                  firstRowHeight = rowHeight;
               }
               height += rowHeight;
            }

            if (firstRowHeight.HasValue)
            {
               foreach (DesignRowGrouping grouping in _rowGroupings)
               {
                  if (grouping.IsDynamic && grouping.DynamicRows.IsSubtotalVisible)
                  {
                     height += firstRowHeight.Value;
                  }
               }
            }
            return height;
         }
         // Assigned values are discarded, as with CanvasWidth. The value changes only through the
         // row and column grouping heights.
         set
         {
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public double TotalRowGroupWidth
      {
         // This is the row grouping part of CanvasWidth on its own, without matrix columns or
         // subtotal widths. It returns 0 when there are no row groupings.
         get
         {
            double width = 0.0;
            foreach (DesignRowGrouping grouping in _rowGroupings)
            {
               width += grouping.Width.LayoutValue;
            }
            return width;
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public double TotalCellColumnWidth
      {
         // This is the column part of CanvasWidth on its own. It returns 0 when the matrix has no
         // columns.
         get
         {
            double width = 0.0;
            foreach (DesignMatrixColumn column in _matrixColumns)
            {
               width += column.Width.LayoutValue;
            }
            return width;
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public double FirstColumnWidth
      {
         // Returns the width of column 0, which CanvasWidth and MinimumWidthWithChildren add once
         // per visible dynamic column subtotal. An empty column collection yields 0 instead of an
         // index error.
         get
         {
            if (_matrixColumns.Count <= 0)
            {
               return 0.0;
            }
            return _matrixColumns[0].Width.LayoutValue;
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public double TotalColumnGroupingHeight
      {
         // This is the column grouping part of CanvasHeight, excluding matrix rows and subtotal
         // heights.
         get
         {
            double height = 0.0;
            foreach (DesignColumnGrouping grouping in _columnGroupings)
            {
               height += grouping.Height.LayoutValue;
            }
            return height;
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public double TotalCellRowHeight
      {
         // This is the matrix row part of CanvasHeight. It returns 0 when there are no rows.
         get
         {
            double height = 0.0;
            foreach (DesignMatrixRow row in _matrixRows)
            {
               height += row.Height.LayoutValue;
            }
            return height;
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public double FirstRowHeight
      {
         // Returns the height of row 0, which is added once per visible dynamic row subtotal. An
         // empty row collection yields 0.
         get
         {
            if (_matrixRows.Count <= 0)
            {
               return 0.0;
            }
            return _matrixRows[0].Height.LayoutValue;
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override List<VisualDesignItem> VisualChildren
      {
         // A new list is built on each read. Its order is the corner's design items, then column
         // groupings, row groupings, matrix columns and matrix rows, so callers that rely on
         // drawing or hit order see the corner content first.
         get
         {
            List<VisualDesignItem> children = new List<VisualDesignItem>();
            children.AddRange(_corner.DesignItems);
            foreach (DesignColumnGrouping grouping in _columnGroupings)
            {
               children.Add(grouping);
            }

            foreach (DesignRowGrouping grouping in _rowGroupings)
            {
               children.Add(grouping);
            }

            foreach (DesignMatrixColumn column in _matrixColumns)
            {
               children.Add(column);
            }

            foreach (DesignMatrixRow row in _matrixRows)
            {
               children.Add(row);
            }
            return children;
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public DesignCorner Corner
      {
         get
         {
            return _corner;
         }
         // Only the design wrapper is replaced; _rdlMatrix.Corner is not touched here. The
         // comparison is by reference, so a different instance always raises Corner, even if its
         // content matches.
         set
         {
            if (!Object.ReferenceEquals(_corner, value))
            {
               _corner = value;
               OnPropertyChanged(nameof(Corner));
            }
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public ObservableCollection<DesignColumnGrouping> ColumnGroupings
      {
         get { return _columnGroupings; }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public ObservableCollection<DesignRowGrouping> RowGroupings
      {
         get { return _rowGroupings; }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public ObservableCollection<DesignMatrixRow> MatrixRows
      {
         get { return _matrixRows; }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public ObservableCollection<DesignMatrixColumn> MatrixColumns
      {
         get { return _matrixColumns; }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public MatrixLayoutDirectionEnum LayoutDirection
      {
         get
         {
            // The value is read from and written to the RDL matrix directly. The change event is
            // raised only when the value differs, and ToXml writes the element only when the value
            // is not LTR.
            return _rdlMatrix.LayoutDirection;
         }
         set
         {
            if (_rdlMatrix.LayoutDirection != value)
            {
               _rdlMatrix.LayoutDirection = value;
               OnPropertyChanged(nameof(LayoutDirection));
            }
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public int GroupsBeforeRowHeaders
      {
         get
         {
            // Stored straight in the RDL matrix, with no range check at this level. A notification
            // fires only on an actual change.
            return _rdlMatrix.GroupsBeforeRowHeaders;
         }
         set
         {
            if (_rdlMatrix.GroupsBeforeRowHeaders != value)
            {
               _rdlMatrix.GroupsBeforeRowHeaders = value;
               OnPropertyChanged(nameof(GroupsBeforeRowHeaders));
            }
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public string CellDataElementName
      {
         get
         {
            return _rdlMatrix.CellDataElementName;
         }
         // The new value is validated only when it differs from the current one. An invalid XML
         // tag throws ArgumentException before anything is assigned, so the RDL keeps its old name
         // and no change event is raised.
         set
         {
            if (_rdlMatrix.CellDataElementName != value)
            {
               if (!XmlUtil.IsValidXmlTag(value))
               {
                  throw new ArgumentException(ReportingResourceHelper.GetResourceString("XmlDataElementName_InvalidInput"));
               }
               _rdlMatrix.CellDataElementName = value;
               OnPropertyChanged(nameof(CellDataElementName));
            }
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public MatrixCellDataElementOutputEnum CellDataElementOutput
      {
         get
         {
            // Stored in the RDL matrix. ToXml emits CellDataElementOutput only when the value is
            // not Output.
            return _rdlMatrix.CellDataElementOutput;
         }
         set
         {
            if (_rdlMatrix.CellDataElementOutput != value)
            {
               _rdlMatrix.CellDataElementOutput = value;
               OnPropertyChanged(nameof(CellDataElementOutput));
            }
         }
      }

      [Expandable(ExpansionMode.NotVisible)]
      public override ICollection<DrawCommand> DrawingCommands
      {
         get
         {
            // A fresh list is built on each read from the resolved style. Background commands are
            // appended before border commands, so the border follows the background in the command
            // order.
            List<DrawCommand> commands = new List<DrawCommand>();
            StyleInfo style = ResolvedStyle;
            DrawingHelper.AppendBackgroundCommands(commands, this, style);
            DrawingHelper.AppendBorderCommands(commands, this, style);
            return commands;
         }
      }
      #endregion

      #region Creation

      /// <summary>
      /// When ExtraParameters holds no MatrixCreationOptions, the matrix comes from a fixed
      /// template with one dynamic column grouping, one dynamic row grouping, one row, one column,
      /// a corner textbox and one cell. Otherwise CreateMatrixFromOptions writes the XML. Either
      /// way the fragment is parsed into a Matrix under the visual parent's owner report and Link,
      /// wrapped in a DesignMatrix, and initialised from the creation parameters.
      /// </summary>
      public static DesignMatrix CreateInstance(CreationParameters createParams)
      {
         MatrixCreationOptions options = createParams.ExtraParameters as MatrixCreationOptions;
         XmlNode matrixNode;
         if (options == null)
         {
            // Placeholders map to the Format arguments below: {0} matrix, {1} corner textbox, {2}
            // column grouping, {3} column header textbox, {4} row grouping, {5} row header
            // textbox, {6} cell textbox. The sizes 1in and 12pt are fixed in this path. Reordering
            // either the placeholders or the arguments swaps names between parts.
            string matrixRDL = "<Matrix Name=\"{0}\">\r\n" + // NOXLAT
                               "   <Corner>\r\n" + // NOXLAT
                               "      <ReportItems>\r\n" + // NOXLAT
                               "         <Textbox Name=\"{1}\">\r\n" + // NOXLAT
                               "            <Value/>\r\n" + // NOXLAT
                               "         </Textbox>\r\n" + // NOXLAT
                               "      </ReportItems>\r\n" + // NOXLAT
                               "   </Corner>\r\n" + // NOXLAT
                               "   <ColumnGroupings>\r\n" + // NOXLAT
                               "      <ColumnGrouping>\r\n" + // NOXLAT
                               "         <Height>12pt</Height>\r\n" + // NOXLAT
                               "         <DynamicColumns>\r\n" + // NOXLAT
                               "            <Grouping Name=\"{2}\">\r\n" + // NOXLAT
                               "               <GroupExpressions>\r\n" + // NOXLAT
                               "                  <GroupExpression/>\r\n" + // NOXLAT
                               "               </GroupExpressions>\r\n" + // NOXLAT
                               "            </Grouping>\r\n" + // NOXLAT
                               "            <ReportItems>\r\n" + // NOXLAT
                               "               <Textbox Name=\"{3}\">\r\n" + // NOXLAT
                               "                  <Value/>\r\n" + // NOXLAT
                               "               </Textbox>\r\n" + // NOXLAT
                               "            </ReportItems>\r\n" + // NOXLAT
                               "         </DynamicColumns>\r\n" + // NOXLAT
                               "      </ColumnGrouping>\r\n" + // NOXLAT
                               "   </ColumnGroupings>\r\n" + // NOXLAT
                               "   <RowGroupings>\r\n" + // NOXLAT
                               "      <RowGrouping>\r\n" + // NOXLAT
                               "         <Width>1in</Width>\r\n" + // NOXLAT
                               "         <DynamicRows>\r\n" + // NOXLAT
                               "            <Grouping Name=\"{4}\">\r\n" + // NOXLAT
                               "               <GroupExpressions>\r\n" + // NOXLAT
                               "                  <GroupExpression/>\r\n" + // NOXLAT
                               "               </GroupExpressions>\r\n" + // NOXLAT
                               "            </Grouping>\r\n" + // NOXLAT
                               "            <ReportItems>\r\n" + // NOXLAT
                               "               <Textbox Name=\"{5}\">\r\n" + // NOXLAT
                               "                  <Value/>\r\n" + // NOXLAT
                               "               </Textbox>\r\n" + // NOXLAT
                               "            </ReportItems>\r\n" + // NOXLAT
                               "         </DynamicRows>\r\n" + // NOXLAT
                               "      </RowGrouping>\r\n" + // NOXLAT
                               "   </RowGroupings>\r\n" + // NOXLAT
                               "   <MatrixRows>\r\n" + // NOXLAT
                               "      <MatrixRow>\r\n" + // NOXLAT
                               "         <Height>12pt</Height>\r\n" + // NOXLAT
                               "         <MatrixCells>\r\n" + // NOXLAT
                               "            <MatrixCell>\r\n" + // NOXLAT
                               "               <ReportItems>\r\n" + // NOXLAT
                               "                  <Textbox Name=\"{6}\">\r\n" + // NOXLAT
                               "                     <Value/>\r\n" + // NOXLAT
                               "                  </Textbox>\r\n" + // NOXLAT
                               "               </ReportItems>\r\n" + // NOXLAT
                               "            </MatrixCell>\r\n" + // NOXLAT
                               "         </MatrixCells>\r\n" + // NOXLAT
                               "      </MatrixRow>\r\n" + // NOXLAT
                               "   </MatrixRows>\r\n" + // NOXLAT
                               "   <MatrixColumns>\r\n" + // NOXLAT
                               "      <MatrixColumn>\r\n" + // NOXLAT
                               "         <Width>1in</Width>\r\n" + // NOXLAT
                               "      </MatrixColumn>\r\n" + // NOXLAT
                               "   </MatrixColumns>\r\n" + // NOXLAT
                               "</Matrix>"; // NOXLAT

            DesignReport report = createParams.VisualParent.GetDesignReport();
            LayoutItemNames itemNames = report.DesignItemNames;
            DesignGroupingNames groupingNames = report.DesignGroupingNames;
            // Each generated name is added to its local set right away, so the next
            // GenerateVirtualName call with the same base text avoids it. For example, the column
            // and row header textboxes share groupHeaderText but still receive distinct names.
            // Item names and grouping names use separate sets because they come from separate
            // registries.
            HashSet<string> itemVirtualNames = new HashSet<string>();
            HashSet<string> groupingVirtualNames = new HashSet<string>();
            string matrixText = ReportingResourceHelper.GetResourceString("DesignerModel_DesignMatrix_DefaultName");
            string textboxText = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");
            string cornerText = ReportingResourceHelper.GetResourceString("DesignerModel_DesignCorner_DefaultName");
            string groupingText = ReportingResourceHelper.GetResourceString("DesignerModel_DesignGrouping_DefaultName");
            string groupHeaderText = ReportingResourceHelper.GetResourceString("DesignerModel_DesignMatrix_DefaultGroupHeaderName");

            string matrixName = itemNames.GenerateVirtualName(matrixText, true, itemVirtualNames);
            itemVirtualNames.Add(matrixName);
            string cornerName = itemNames.GenerateVirtualName(cornerText, false, itemVirtualNames);
            itemVirtualNames.Add(cornerName);
            string columnHeaderName = itemNames.GenerateVirtualName(groupHeaderText, false, itemVirtualNames);
            itemVirtualNames.Add(columnHeaderName);
            string rowHeaderName = itemNames.GenerateVirtualName(groupHeaderText, false, itemVirtualNames);
            itemVirtualNames.Add(rowHeaderName);
            string cellName = itemNames.GenerateVirtualName(textboxText, false, itemVirtualNames);
            itemVirtualNames.Add(cellName);

            // Both groupings share the same base text. Recording the column grouping name first
            // makes the row grouping receive a different one.
            string columnGroupingName = groupingNames.GenerateVirtualName(groupingText, groupingVirtualNames);
            groupingVirtualNames.Add(columnGroupingName);
            string rowGroupingName = groupingNames.GenerateVirtualName(groupingText, groupingVirtualNames);
            groupingVirtualNames.Add(rowGroupingName);

            matrixNode = ObservableItem.CreateRDLFragment(string.Format(matrixRDL,
                                                                        matrixName,
                                                                        cornerName,
                                                                        columnGroupingName,
                                                                        columnHeaderName,
                                                                        rowGroupingName,
                                                                        rowHeaderName,
                                                                        cellName));
         }
         else
         {
            matrixNode = CreateMatrixFromOptions(createParams, options);
         }

         Matrix rdlMatrix = new Matrix(createParams.VisualParent.GetOwnerReport(), createParams.VisualParent.Link, matrixNode);
         // Template path only: the empty GroupExpression entries parsed from the template are
         // removed, so both default groupings start with no group expressions. The options path
         // keeps whatever options.ColumnGrouping and options.RowGrouping wrote.
         if (options == null)
         {
            rdlMatrix.ColumnGroupings.Items[0].DynamicColumns.Grouping.GroupExpressions.Items.Clear();
            rdlMatrix.RowGroupings.Items[0].DynamicRows.Grouping.GroupExpressions.Items.Clear();
         }

         // The RDL now has all five parts, so the constructor creates none of them here.
         DesignMatrix matrix = new DesignMatrix(createParams.VisualParent, rdlMatrix);
         matrix.InitialiseCreatedItem(createParams);
         return matrix;
      }

      /// <summary>
      /// Sizing starts from two rows and two columns and adds one of each when the matching
      /// subtotal header is given. For example, a row subtotal without a column subtotal gives
      /// rowCount 3 and columnCount 2. The computed row height becomes both the column grouping
      /// height and the matrix row height. The computed column width becomes both the row grouping
      /// width and the matrix column width.
      /// </summary>
      static XmlNode CreateMatrixFromOptions(CreationParameters createParams, MatrixCreationOptions options)
      {
         int rowCount = 2;
         if (options.RowSubtotalHeader != null)
         {
            rowCount++;
         }

         int columnCount = 2;
         if (options.ColumnSubtotalHeader != null)
         {
            columnCount++;
         }

         double columnWidth = CalculateColumnWidth(createParams, columnCount);
         // Sizes are truncated to two decimals before formatting. For example, 13.3369 becomes
         // 1333.69, then 1333, then 13.33. Truncation never rounds a value above the computed
         // limit.
         string rowHeightText = RSize.Format(Math.Truncate(CalculateRowHeight(createParams, options.Style, rowCount) * 100.0) / 100.0, RSizeUnit.Points);
         string columnWidthText = RSize.Format(Math.Truncate(columnWidth * 100.0) / 100.0, RSizeUnit.Points);

         // The writer is disposed at the end of the using block before ToString is read, which
         // flushes any buffered output into the StringBuilder.
         StringBuilder matrixRDL = new StringBuilder();
         using (XmlWriter writer = XmlWriter.Create(matrixRDL))
         {
            // Writes the Name attribute, the optional style, DataSetName when not blank, and
            // Filters when there are any. It then writes Corner, ColumnGroupings, RowGroupings,
            // MatrixRows and MatrixColumns in that order. options.Filters is read without a null
            // check, so it must be a collection, even an empty one.
            writer.WriteStartElement("Matrix");
            writer.WriteAttributeString("Name", options.Name);
            if (options.Style != null)
            {
               options.Style.ToXml(writer);
            }

            if (!string.IsNullOrWhiteSpace(options.DataSetName))
            {
               writer.WriteElementString("DataSetName", options.DataSetName);
            }

            if (options.Filters.Count > 0)
            {
               writer.WriteStartElement("Filters");
               foreach (DesignFilter filter in options.Filters)
               {
                  filter.ToXml(writer);
               }
               writer.WriteEndElement();
            }

            // The Corner element is always written. A null CornerItem leaves it empty, because
            // WriteTextBoxItem writes nothing for null.
            writer.WriteStartElement("Corner");
            WriteTextBoxItem(writer, options.CornerItem);
            writer.WriteEndElement();

            writer.WriteStartElement("ColumnGroupings");
            writer.WriteStartElement("ColumnGrouping");
            writer.WriteElementString("Height", rowHeightText);
            // Inside DynamicColumns the order is grouping, sorting, optional subtotal, then the
            // header ReportItems. The three WriteEndElement calls that follow close
            // DynamicColumns, ColumnGrouping and ColumnGroupings in that order.
            writer.WriteStartElement("DynamicColumns");
            if (options.ColumnGrouping != null)
            {
               options.ColumnGrouping.ToXml(writer);
            }
            WriteSortingCriteria(writer, options.ColumnSorting);
            if (options.ColumnSubtotalHeader != null)
            {
               // The subtotal is written under the same condition that added one to columnCount
               // above, so the width split matches the columns that appear.
               writer.WriteStartElement("Subtotal");
               WriteTextBoxItem(writer, options.ColumnSubtotalHeader);
               writer.WriteEndElement();
            }
            WriteTextBoxItem(writer, options.ColumnGroupHeader);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("RowGroupings");
            writer.WriteStartElement("RowGrouping");
            writer.WriteElementString("Width", columnWidthText);
            // This mirrors the column side with the row options. The row grouping's Width uses the
            // column width computed for the matrix columns.
            writer.WriteStartElement("DynamicRows");
            if (options.RowGrouping != null)
            {
               options.RowGrouping.ToXml(writer);
            }
            WriteSortingCriteria(writer, options.RowSorting);
            if (options.RowSubtotalHeader != null)
            {
               writer.WriteStartElement("Subtotal");
               WriteTextBoxItem(writer, options.RowSubtotalHeader);
               writer.WriteEndElement();
            }
            WriteTextBoxItem(writer, options.RowGroupHeader);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            // One MatrixRow with one MatrixCell pairs with the single MatrixColumn written next,
            // keeping each row's cell count equal to the column count.
            writer.WriteStartElement("MatrixRows");
            writer.WriteStartElement("MatrixRow");
            writer.WriteElementString("Height", rowHeightText);
            writer.WriteStartElement("MatrixCells");
            writer.WriteStartElement("MatrixCell");
            WriteTextBoxItem(writer, options.CellItem);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteStartElement("MatrixColumns");
            writer.WriteStartElement("MatrixColumn");
            writer.WriteElementString("Width", columnWidthText);
            writer.WriteEndElement();
            writer.WriteEndElement();

            writer.WriteEndElement();
         }
         return ObservableItem.CreateRDLFragment(matrixRDL.ToString());
      }

      /// <summary>
      /// With a default size, the row height is the default textbox height plus the style's top and
      /// bottom padding, and the maximum comes from LayoutDesignItem for that height times the row
      /// count. Without one, the row height is 12pt and the maximum is the bounds height. The
      /// result is reduced so that all rows fit within the maximum.
      /// </summary>
      static double CalculateRowHeight(CreationParameters createParams, DesignStyle style, int countRows)
      {
         double maxHeight;
         double rowHeight;
         if (createParams.HasDefaultSize)
         {
            double textboxHeight = DesignTextbox.DefaultHeight;
            if (style != null)
            {
               string paddingTop = style.PaddingTop.DesignTimeEvaluateString(false);
               string paddingBottom = style.PaddingBottom.DesignTimeEvaluateString(false);
               double paddingTopValue;
               // Padding that cannot be converted adds nothing, so an unparsable value leaves the
               // textbox height at its default.
               if (DesignRSize.ConvertSizeToWpfUnit(paddingTop, out paddingTopValue, CultureInfo.InvariantCulture))
               {
                  textboxHeight += paddingTopValue;
               }
               double paddingBottomValue;
               if (DesignRSize.ConvertSizeToWpfUnit(paddingBottom, out paddingBottomValue, CultureInfo.InvariantCulture))
               {
                  textboxHeight += paddingBottomValue;
               }
            }
            maxHeight = LayoutDesignItem.CalculateMaxAllowedHeight(createParams, textboxHeight * countRows);
            rowHeight = RSize.ConvertDouble(textboxHeight, RSizeUnit.WpfUnits, RSizeUnit.Points);
         }
         else
         {
            maxHeight = createParams.Bounds.Height;
            rowHeight = _defaultHeightPoints;
         }

         // Both sides are compared in points. Example: a maximum of 30pt with countRows 3 and a
         // 12pt row gives 36 > 30, so each row becomes 10pt. At exactly 36pt the 12pt height is
         // kept.
         double maxHeightPoints = RSize.ConvertDouble(maxHeight, RSizeUnit.WpfUnits, RSizeUnit.Points);
         if (rowHeight * countRows > maxHeightPoints)
         {
            rowHeight = maxHeightPoints / countRows;
         }
         return rowHeight;
      }

      /// <summary>
      /// The comparison is done in WPF units and only the final width is converted to points.
      /// Example: three columns give 96 × 3 = 288; with a maximum of 240, each column becomes 80
      /// before conversion. When 288 fits, 96 is kept.
      /// </summary>
      static double CalculateColumnWidth(CreationParameters createParams, int countColumns)
      {
         double maxWidth;
         double columnWidth = _defaultColumnWidth;
         double totalWidth = columnWidth * countColumns;
         if (createParams.HasDefaultSize)
         {
            maxWidth = LayoutDesignItem.CalculateMaxAllowedWidth(createParams, totalWidth);
         }
         else
         {
            maxWidth = createParams.Bounds.Width;
         }

         if (totalWidth > maxWidth)
         {
            columnWidth = maxWidth / countColumns;
         }
         return RSize.ConvertDouble(columnWidth, RSizeUnit.WpfUnits, RSizeUnit.Points);
      }

      static void WriteSortingCriteria(XmlWriter writer, ICollection<DesignSortBy> sorting)
      {
         // A null or empty collection writes no Sorting element at all, rather than an empty one.
         if (sorting != null && sorting.Count > 0)
         {
            writer.WriteStartElement("Sorting");
            foreach (DesignSortBy sortBy in sorting)
            {
               sortBy.ToXml(writer);
            }
            writer.WriteEndElement();
         }
      }

      static void WriteTextBoxItem(XmlWriter writer, DesignTextbox textbox)
      {
         // A null textbox writes nothing, so the enclosing element is left without ReportItems.
         if (textbox != null)
         {
            writer.WriteStartElement("ReportItems");
            textbox.ToXml(writer);
            writer.WriteEndElement();
         }
      }
      #endregion

      #region Methods

      #region Configure Rows/Cols

      #region  Add/Remove
      /// <summary>
      /// A null position appends the column at the end. A column not found in the collection gives
      /// IndexOf −1, which the other overload clamps to 0. The new column is 1in wide.
      /// </summary>
      public DesignMatrixColumn InsertColumn(DesignMatrixColumn at)
      {
         int insertColumnIndex = (at != null) ? _matrixColumns.IndexOf(at) : _matrixColumns.Count;
         string rdlContent = "<MatrixColumn>\r\n" + // NOXLAT
                             "   <Width>1in</Width>\r\n" + // NOXLAT
                             "</MatrixColumn>";  // NOXLAT
         return InsertColumn(insertColumnIndex, rdlContent);
      }

      public DesignMatrixColumn InsertColumn(int insertColumnIndex, string columnRdlSource)
      {
         // The index is clamped into the range 0..Count. For example, with two columns an index of
         // 5 becomes 2 and an index of −1 becomes 0.
         insertColumnIndex = Math.Max(Math.Min(insertColumnIndex, _matrixColumns.Count), 0);
         List<VisualDesignItem> newVisualItems = new List<VisualDesignItem>();

         // The static column grouping supplies the header above each matrix column. When it has to
         // be created, it is appended last, and its height change is processed at that last index
         // before the column is added.
         DesignColumnGrouping column;
         if (GetStaticColumnGrouping(out column))
         {
            newVisualItems.Add(column);
            ProcessSizeChange(Component.ColumnGrouping, _columnGroupings.Count - 1, true);
         }

         DesignReport report = GetDesignReport();
         string textboxName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");
         string staticColumnTextboxName = report.DesignItemNames.GenerateName(textboxName, false);
         // The static column textbox uses GenerateName rather than a virtual name. The same name
         // source is used again for each row's cell below.
         string staticColumnRDL = string.Format(CultureInfo.InvariantCulture, "<StaticColumn>\r\n" + // NOXLAT
                                                                               "   <ReportItems>\r\n" + // NOXLAT
                                                                               "      <Textbox Name=\"{0}\">" + // NOXLAT
                                                                               "\r\n" + // NOXLAT
                                                                               "         <Value/>\r\n" + // NOXLAT
                                                                               "      </Textbox>\r\n" + // NOXLAT
                                                                               "   </ReportItems>\r\n" + // NOXLAT
                                                                               "</StaticColumn>", // NOXLAT
                                                                               staticColumnTextboxName);

         ReportDefn ownerReport = report.GetOwnerReport();
         StaticColumn staticColumn = new StaticColumn(report.GetOwnerReport(), column.Link, ObservableItem.CreateRDLFragment(staticColumnRDL));
         DesignStaticColumn designStaticColumn = new DesignStaticColumn(column, staticColumn);

         // The static column goes in at the same index as the new matrix column, so static column
         // i stays the header of matrix column i.
         column.StaticColumns.Insert(insertColumnIndex, designStaticColumn);
         newVisualItems.AddRange(designStaticColumn.DesignItems);

         string columnRDL = columnRdlSource;
         MatrixColumn matrixColumn = new MatrixColumn(ownerReport, this.Link, ObservableItem.CreateRDLFragment(columnRDL));
         DesignMatrixColumn matrixCol = new DesignMatrixColumn(this, matrixColumn);
         this._matrixColumns.Insert(insertColumnIndex, matrixCol);
         newVisualItems.Add(matrixCol);

         // Each row gets a new cell at the same index. This keeps every row's cell count equal to
         // the column count, which ProcessWidthChange relies on when it reads
         // row.MatrixCells[columnIndex] for each column.
         foreach (DesignMatrixRow row in _matrixRows)
         {
            staticColumnTextboxName = report.DesignItemNames.GenerateName(textboxName, false);
            staticColumnRDL = string.Format(CultureInfo.InvariantCulture, "<MatrixCell>\r\n" + // NOXLAT
                                                                          "   <ReportItems>\r\n" + // NOXLAT
                                                                          "      <Textbox Name=\"{0}\">" + // NOXLAT
                                                                          "\r\n" + // NOXLAT
                                                                          "         <Value/>\r\n" + // NOXLAT
                                                                          "      </Textbox>\r\n" + // NOXLAT
                                                                          "   </ReportItems>\r\n" + // NOXLAT
                                                                          "</MatrixCell>", // NOXLAT
                                                                          staticColumnTextboxName);

            MatrixCell rdlCell = new MatrixCell(ownerReport, row.Link, ObservableItem.CreateRDLFragment(staticColumnRDL));
            DesignMatrixCell newCell = new DesignMatrixCell(row, rdlCell);
            row.MatrixCells.Insert(insertColumnIndex, newCell);
            newVisualItems.AddRange(newCell.DesignItems);
         }

         // Notifications are raised only after every collection has been changed, so listeners see
         // the finished structure: first the new visual items, then VisualChildren on the matrix,
         // the static grouping and each row.
         OnVisualItemsAdded(newVisualItems);
         this.OnNonDesignPropertyChanged(nameof(VisualChildren));
         column.OnNonDesignPropertyChanged(nameof(VisualChildren));
         foreach (DesignMatrixRow row in _matrixRows)
         {
            row.OnNonDesignPropertyChanged(nameof(VisualChildren));
         }

         // The width change starts at the inserted index, so that column resizes and every column
         // to its right is told its offset moved.
         ProcessSizeChange(Component.Column, insertColumnIndex, false);
         return matrixCol;
      }

      /// <summary>
      /// At least one column is always kept; with a single column this does nothing. columnToRemove
      /// must belong to this matrix, because its index is used to remove matching cells and static
      /// columns.
      /// </summary>
      public void RemoveColumn(DesignMatrixColumn columnToRemove)
      {
         if (_matrixColumns.Count > 1)
         {
            int removeIndex = _matrixColumns.IndexOf(columnToRemove);

            _matrixColumns.RemoveAt(removeIndex);
            columnToRemove.Delete();
            // The cell at the removed index is taken out of each row before it is deleted, keeping
            // the remaining cells aligned with the remaining columns.
            foreach (DesignMatrixRow row in _matrixRows)
            {
               DesignMatrixCell matCell = row.MatrixCells[removeIndex];
               row.MatrixCells.RemoveAt(removeIndex);
               matCell.Delete();

               // Normally it is the designer that must fire change events
               // caused by the designmodel changes. However in this case,
               // the property takes its name by the number of cells created and so
               // updating here saves extensive refactoring in respect to name generation.
               row.OnPropertyChanged(nameof(DesignMatrixRow.VisualChildren));
            }

            // Only the last column grouping is checked, because the static grouping is looked for
            // there. When that grouping is dynamic, there are no static columns to remove.
            int groupingRemoveIndex = _columnGroupings.Count - 1;
            DesignColumnGrouping removeGrouping = _columnGroupings[groupingRemoveIndex];
            if (!removeGrouping.IsDynamic)
            {
               if (_matrixColumns.Count == 1)
               {
                  // If the last column is removed then also remove the associate
                  // grouping.
                  _columnGroupings.RemoveAt(groupingRemoveIndex);
                  removeGrouping.Delete();
                  ProcessSizeChange(Component.ColumnGrouping, 0, true);
               }
               else
               {
                  // Otherwise remove the associated static column and its
                  // textbox.
                  DesignStaticColumn staticColumn = removeGrouping.StaticColumns[removeIndex];
                  removeGrouping.StaticColumns.RemoveAt(removeIndex);
                  // The loop walks from the end, so if Delete removes an item from DesignItems,
                  // the indices still to be visited are not shifted.
                  for (int designIndex = staticColumn.DesignItems.Count; designIndex > 0; --designIndex)
                  {
                     staticColumn.DesignItems[designIndex - 1].Delete();
                  }
               }
            }

            // −1 marks no single column as resized, so every column and cell from index 0 onwards
            // gets offset notifications.
            ProcessSizeChange(Component.Column, -1, false);
            OnPropertyChanged(nameof(VisualChildren));
         }
      }

      /// <summary>
      /// Delegates with no RDL source, so the other overload builds a default row with one cell per
      /// column.
      /// </summary>
      public DesignMatrixRow InsertRow(DesignMatrixRow at)
      {
         int insertRowIndex = (at != null) ? _matrixRows.IndexOf(at) : _matrixRows.Count;
         return InsertRow(insertRowIndex, null);
      }

      public DesignMatrixRow InsertRow(int insertRowIndex, string rowRdlSource)
      {
         // Clamped into 0..Count exactly as in InsertColumn.
         insertRowIndex = Math.Max(Math.Min(insertRowIndex, _matrixRows.Count), 0);
         List<VisualDesignItem> newVisualItems = new List<VisualDesignItem>();

         // Row groupings take horizontal space, so a newly created static row grouping is
         // processed as a width change at its last index.
         DesignRowGrouping rowGroup;
         if (GetStaticRowGrouping(out rowGroup))
         {
            newVisualItems.Add(rowGroup);
            ProcessSizeChange(Component.RowGrouping, _rowGroupings.Count - 1, false);
         }

         DesignReport report = GetDesignReport();
         string textboxName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");
         string staticRowTextboxName = report.DesignItemNames.GenerateName(textboxName, false);
         string staticRowRDL = string.Format(CultureInfo.InvariantCulture, "<StaticRow>\r\n" + // NOXLAT
                                                                           "   <ReportItems>\r\n" + // NOXLAT
                                                                           "      <Textbox Name=\"{0}\">" + // NOXLAT
                                                                           "\r\n" + // NOXLAT
                                                                           "         <Value/>\r\n" + // NOXLAT
                                                                           "      </Textbox>\r\n" + // NOXLAT
                                                                           "   </ReportItems>\r\n" + // NOXLAT
                                                                           "</StaticRow>", // NOXLAT
                                                                           staticRowTextboxName);

         ReportDefn ownerReport = report.GetOwnerReport();
         StaticRow staticRow = new StaticRow(report.GetOwnerReport(), rowGroup.Link, ObservableItem.CreateRDLFragment(staticRowRDL));
         DesignStaticRow designStaticRow = new DesignStaticRow(rowGroup, staticRow);

         // Inserted at the same index as the new matrix row, so static row i stays the header of
         // matrix row i.
         rowGroup.StaticRows.Insert(insertRowIndex, designStaticRow);
         newVisualItems.AddRange(designStaticRow.DesignItems);

         MatrixRow matrixRow;
         DesignMatrixRow matRow;
         // The default row gets one cell per matrix column. Its cell textboxes take virtual names
         // from a set local to this row, so the names differ within the row. A supplied source is
         // parsed as is, without checking its cell count. Both branches adjust the height for
         // padding.
         if (string.IsNullOrWhiteSpace(rowRdlSource))
         {
            HashSet<string> virtualNames = new HashSet<string>();
            StringBuilder allCells = new StringBuilder();
            for (int columnNumber = 0; columnNumber < _matrixColumns.Count; ++columnNumber)
            {
               string textboxVirtualName = report.DesignItemNames.GenerateVirtualName(textboxName, false, virtualNames);
               virtualNames.Add(textboxVirtualName);

               allCells.AppendFormat("<MatrixCell>\r\n" + // NOXLAT
                                     "   <ReportItems>\r\n" + // NOXLAT
                                     "      <Textbox Name=\"{0}\">" + // NOXLAT
                                     "\r\n" + // NOXLAT
                                     "         <Value/>\r\n" + // NOXLAT
                                     "      </Textbox>\r\n" + // NOXLAT
                                     "   </ReportItems>\r\n" + // NOXLAT
                                     "</MatrixCell>\r\n", // NOXLAT
                                     textboxVirtualName);
            }
            string matrixRowRDL = string.Format("<MatrixRow>\r\n" + // NOXLAT
                                                "   <Height>12pt</Height>\r\n" + // NOXLAT
                                                "   <MatrixCells>\r\n" + // NOXLAT
                                                "{0}\r\n" + // NOXLAT
                                                "   </MatrixCells>\r\n" + // NOXLAT
                                                "</MatrixRow>", // NOXLAT
                                                allCells.ToString());

            matrixRow = new MatrixRow(ownerReport, this.Link, ObservableItem.CreateRDLFragment(matrixRowRDL));
            matRow = new DesignMatrixRow(this, matrixRow);
            matRow.AdjustHeightForPadding();
         }
         else
         {
            matrixRow = new MatrixRow(ownerReport, this.Link, ObservableItem.CreateRDLFragment(rowRdlSource));
            matRow = new DesignMatrixRow(this, matrixRow);
            matRow.AdjustHeightForPadding();
         }

         _matrixRows.Insert(insertRowIndex, matRow);
         newVisualItems.Add(matRow);

         OnVisualItemsAdded(newVisualItems);
         this.OnNonDesignPropertyChanged(nameof(VisualChildren));
         rowGroup.OnNonDesignPropertyChanged(nameof(VisualChildren));

         // The height change starts at the inserted row, so rows below it and the matching static
         // rows are told they moved.
         this.ProcessSizeChange(Component.Row, insertRowIndex, true);
         return matRow;
      }

      /// <summary>
      /// At least one row is always kept; with a single row this does nothing. Each cell of the
      /// removed row is deleted before the row itself.
      /// </summary>
      public void RemoveRow(DesignMatrixRow rowToRemove)
      {
         if (_matrixRows.Count > 1)
         {
            int removeIndex = _matrixRows.IndexOf(rowToRemove);

            _matrixRows.RemoveAt(removeIndex);
            foreach (DesignMatrixCell matCell in rowToRemove.MatrixCells)
            {
               matCell.Delete();
            }
            rowToRemove.Delete();

            // As in RemoveColumn, only the last row grouping is checked for a static row to remove
            // at the same index.
            int groupingRemoveIndex = _rowGroupings.Count - 1;
            DesignRowGrouping removeGrouping = _rowGroupings[groupingRemoveIndex];
            if (!removeGrouping.IsDynamic)
            {
               if (_matrixRows.Count == 1)
               {
                  // If the last row is removed then also remove the associate
                  // grouping.
                  _rowGroupings.RemoveAt(groupingRemoveIndex);
                  removeGrouping.Delete();
                  ProcessSizeChange(Component.RowGrouping, 0, false);
               }
               else
               {
                  // Otherwise remove the associated static row and its
                  // textbox.
                  DesignStaticRow staticRow = removeGrouping.StaticRows[removeIndex];
                  removeGrouping.StaticRows.RemoveAt(removeIndex);
                  // Walks backwards for the same reason as in RemoveColumn: deletions cannot shift
                  // items not yet visited.
                  for (int designIndex = staticRow.DesignItems.Count; designIndex > 0; --designIndex)
                  {
                     staticRow.DesignItems[designIndex - 1].Delete();
                  }
               }
            }

            // −1 sends offset notifications to every row and static row from index 0.
            ProcessSizeChange(Component.Row, -1, true);
            OnPropertyChanged(nameof(VisualChildren));
         }
      }

      /// <summary>
      /// The header name is generated and recorded first, so the subtotal textbox receives a
      /// different virtual name. The grouping name comes from GenerateName. The template has a
      /// subtotal positioned Before, and the Format arguments map to {0} grouping, {1} subtotal
      /// textbox and {2} header textbox.
      /// </summary>
      public DesignColumnGrouping InsertColumnGrouping(DesignColumnGrouping at)
      {
         int insertGroupingIndex = (at != null) ? _columnGroupings.IndexOf(at) : _columnGroupings.Count;

         DesignReport report = GetDesignReport();
         HashSet<string> textboxVirtualNames = new HashSet<string>();
         string textboxText = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");
         string headerTextboxName = report.DesignItemNames.GenerateVirtualName(textboxText, false, textboxVirtualNames);
         string groupingName = report.DesignGroupingNames.GenerateName(ReportingResourceHelper.GetResourceString("DesignerModel_DesignGrouping_DefaultName"));
         textboxVirtualNames.Add(headerTextboxName);

         string subtotalTextboxName = report.DesignItemNames.GenerateVirtualName(textboxText, false, textboxVirtualNames);
         textboxVirtualNames.Add(subtotalTextboxName);

         string rowGroupingRDL = string.Format("<ColumnGrouping>\r\n" + // NOXLAT
                                               "   <Height>12pt</Height>\r\n" + // NOXLAT
                                               "   <DynamicColumns>\r\n" + // NOXLAT
                                               "      <Grouping Name=\"{0}\">\r\n" + // NOXLAT
                                               "         <GroupExpressions>\r\n" + // NOXLAT
                                               "            <GroupExpression/>\r\n" + // NOXLAT
                                               "         </GroupExpressions>\r\n" + // NOXLAT
                                               "      </Grouping>\r\n" + // NOXLAT
                                               "      <Subtotal>\r\n" + // NOXLAT
                                               "         <Position>Before</Position>\r\n" + // NOXLAT
                                               "         <ReportItems>\r\n" + // NOXLAT
                                               "            <Textbox Name=\"{1}\">\r\n" + // NOXLAT
                                               "               <Value/>\r\n" + // NOXLAT
                                               "            </Textbox>\r\n" + // NOXLAT
                                               "         </ReportItems>\r\n" + // NOXLAT
                                               "      </Subtotal>\r\n" + // NOXLAT
                                               "      <ReportItems>\r\n" + // NOXLAT
                                               "         <Textbox Name=\"{2}\">\r\n" + // NOXLAT
                                               "            <Value/>\r\n" + // NOXLAT
                                               "         </Textbox>\r\n" + // NOXLAT
                                               "      </ReportItems>\r\n" + // NOXLAT
                                               "   </DynamicColumns>\r\n" + // NOXLAT
                                               "</ColumnGrouping>",
                                               groupingName, subtotalTextboxName, headerTextboxName);
         return InsertColumnGrouping(insertGroupingIndex, rowGroupingRDL);
      }

      public DesignColumnGrouping InsertColumnGrouping(int insertGroupingIndex, string groupRdlSource)
      {
         // Clamped into 0..Count, so a position from IndexOf returning −1 inserts at the front.
         insertGroupingIndex = Math.Max(Math.Min(insertGroupingIndex, _columnGroupings.Count), 0);
         DesignReport report = GetDesignReport();
         ReportDefn ownerReport = report.GetOwnerReport();
         ColumnGrouping rdlColumnGrouping = new ColumnGrouping(report.GetOwnerReport(), Link, ObservableItem.CreateRDLFragment(groupRdlSource));

         // When the parsed Grouping is not populated, its group expressions are cleared so the new
         // grouping carries none.
         bool grouping = rdlColumnGrouping.DynamicColumns.Grouping.IsPopulated;
         if (!grouping)
         {
            rdlColumnGrouping.DynamicColumns.Grouping.GroupExpressions.Items.Clear();
         }

         DesignColumnGrouping columnGrouping = new DesignColumnGrouping(this, rdlColumnGrouping);
         columnGrouping.AdjustHeightForPadding();
         // The subtotal is forced off and turned back on only when the source had it visible and
         // the grouping is populated. A visible subtotal on an unpopulated grouping ends up
         // hidden; a hidden subtotal stays hidden.
         bool showSubtotal = columnGrouping.DynamicColumns.IsSubtotalVisible;
         columnGrouping.DynamicColumns.IsSubtotalVisible = false;
         if (showSubtotal && grouping)
         {
            columnGrouping.DynamicColumns.IsSubtotalVisible = true;
         }

         this._columnGroupings.Insert(insertGroupingIndex, columnGrouping);
         List<VisualDesignItem> newVisualItems = new List<VisualDesignItem>();
         newVisualItems.Add(columnGrouping);
         OnVisualItemsAdded(newVisualItems);
         this.OnNonDesignPropertyChanged(nameof(VisualChildren));

         // Column groupings stack vertically. The grouping at the inserted index resizes, those
         // after it move down, and the corner's height changes.
         ProcessSizeChange(Component.ColumnGrouping, insertGroupingIndex, true);

         return columnGrouping;
      }

      /// <summary>
      /// Nothing happens unless the grouping belongs to this matrix, is dynamic, and at least one
      /// other dynamic column grouping remains. For example, with two dynamic groupings one can be
      /// removed; with one dynamic and one static grouping, nothing is removed. Static groupings
      /// are never removed here.
      /// </summary>
      public void RemoveColumnGrouping(DesignColumnGrouping groupingToRemove)
      {
         int removeGroupingIndex = _columnGroupings.IndexOf(groupingToRemove);
         if (removeGroupingIndex >= 0)
         {
            if (groupingToRemove.IsDynamic)
            {
               bool fullyDynamic = false;
               foreach (DesignColumnGrouping grouping in _columnGroupings)
               {
                  if (!Object.ReferenceEquals(grouping, groupingToRemove))
                  {
                     if (grouping.IsDynamic)
                     {
                        fullyDynamic = true;
                        break;
                     }
                  }
               }

               if (fullyDynamic)
               {
                  _columnGroupings.RemoveAt(removeGroupingIndex);
                  groupingToRemove.Delete();

                  // For a group removal let the entire layout know all the items need
                  // re-sizing
                  ProcessSizeChange(Component.ColumnGrouping, -1, true);

                  // A visible subtotal added one first-column width to CanvasWidth, so after
                  // removal the remaining subtotals get a horizontal offset notice too.
                  if (groupingToRemove.DynamicColumns.IsSubtotalVisible)
                  {
                     ProcessSizeChange(Component.Subtotal, -1, false);
                  }

                  OnPropertyChanged(nameof(VisualChildren));
               }
            }
         }
      }

      /// <summary>
      /// Built the same way as InsertColumnGrouping: the header name is recorded first so the
      /// subtotal name differs. The template uses a 1in width and a subtotal positioned Before.
      /// </summary>
      public DesignRowGrouping InsertRowGrouping(DesignRowGrouping at)
      {
         int insertGroupingIndex = (at != null) ? _rowGroupings.IndexOf(at) : _rowGroupings.Count;

         DesignReport report = GetDesignReport();
         HashSet<string> textboxVirtualNames = new HashSet<string>();
         string textboxText = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");
         string headerTextboxName = report.DesignItemNames.GenerateVirtualName(textboxText, false, textboxVirtualNames);
         string groupingName = report.DesignGroupingNames.GenerateName(ReportingResourceHelper.GetResourceString("DesignerModel_DesignGrouping_DefaultName"));
         textboxVirtualNames.Add(headerTextboxName);

         string subtotalTextboxName = report.DesignItemNames.GenerateVirtualName(textboxText, false, textboxVirtualNames);
         textboxVirtualNames.Add(subtotalTextboxName);

         string rowGroupingRDL = string.Format("<RowGrouping>\r\n" + // NOXLAT
                                               "   <Width>1in</Width>\r\n" + // NOXLAT
                                               "   <DynamicRows>\r\n" + // NOXLAT
                                               "      <Grouping Name=\"{0}\">\r\n" + // NOXLAT
                                               "         <GroupExpressions>\r\n" + // NOXLAT
                                               "            <GroupExpression/>\r\n" + // NOXLAT
                                               "         </GroupExpressions>\r\n" + // NOXLAT
                                               "      </Grouping>\r\n" + // NOXLAT
                                               "      <Subtotal>\r\n" + // NOXLAT
                                               "         <Position>Before</Position>\r\n" + // NOXLAT
                                               "         <ReportItems>\r\n" + // NOXLAT
                                               "            <Textbox Name=\"{1}\">\r\n" + // NOXLAT
                                               "               <Value/>\r\n" + // NOXLAT
                                               "            </Textbox>\r\n" + // NOXLAT
                                               "         </ReportItems>\r\n" + // NOXLAT
                                               "      </Subtotal>\r\n" + // NOXLAT
                                               "      <ReportItems>\r\n" + // NOXLAT
                                               "         <Textbox Name=\"{2}\">\r\n" + // NOXLAT
                                               "            <Value/>\r\n" + // NOXLAT
                                               "         </Textbox>\r\n" + // NOXLAT
                                               "      </ReportItems>\r\n" + // NOXLAT
                                               "   </DynamicRows>\r\n" + // NOXLAT
                                               "</RowGrouping>",  // NOXLAT
                                               groupingName, subtotalTextboxName, headerTextboxName);
         return InsertRowGrouping(insertGroupingIndex, rowGroupingRDL);
      }

      public DesignRowGrouping InsertRowGrouping(int insertGroupingIndex, string rowGroupingSource)
      {
         // Clamped into 0..Count as in the other insert methods.
         insertGroupingIndex = Math.Max(Math.Min(insertGroupingIndex, _rowGroupings.Count), 0);
         DesignReport report = GetDesignReport();
         ReportDefn ownerReport = report.GetOwnerReport();
         RowGrouping rdlRowGrouping = new RowGrouping(report.GetOwnerReport(), Link, ObservableItem.CreateRDLFragment(rowGroupingSource));

         bool grouping = rdlRowGrouping.DynamicRows.Grouping.IsPopulated;
         if (!grouping)
         {
            rdlRowGrouping.DynamicRows.Grouping.GroupExpressions.Items.Clear();
         }

         DesignRowGrouping rowGrouping = new DesignRowGrouping(this, rdlRowGrouping);
         // Subtotal visibility follows the same rule as for column groupings: kept only when the
         // source shows it and the grouping is populated.
         bool showSubtotal = rowGrouping.DynamicRows.IsSubtotalVisible;
         rowGrouping.DynamicRows.IsSubtotalVisible = false;
         if (showSubtotal && grouping)
         {
            rowGrouping.DynamicRows.IsSubtotalVisible = true;
         }

         this._rowGroupings.Insert(insertGroupingIndex, rowGrouping);
         List<VisualDesignItem> newVisualItems = new List<VisualDesignItem>();
         newVisualItems.Add(rowGrouping);
         OnVisualItemsAdded(newVisualItems);
         this.OnNonDesignPropertyChanged(nameof(VisualChildren));

         // Row groupings sit side by side, so the insertion is processed as a width change from
         // the inserted index.
         ProcessSizeChange(Component.RowGrouping, insertGroupingIndex, false);

         return rowGrouping;
      }

      /// <summary>
      /// Mirrors RemoveColumnGrouping: only a dynamic grouping is removed, and only while another
      /// dynamic row grouping remains.
      /// </summary>
      public void RemoveRowGrouping(DesignRowGrouping groupingToRemove)
      {
         int removeGroupingIndex = _rowGroupings.IndexOf(groupingToRemove);
         if (removeGroupingIndex >= 0)
         {
            if (groupingToRemove.IsDynamic)
            {
               bool fullyDynamic = false;
               foreach (DesignRowGrouping grouping in _rowGroupings)
               {
                  if (!Object.ReferenceEquals(grouping, groupingToRemove))
                  {
                     if (grouping.IsDynamic)
                     {
                        fullyDynamic = true;
                        break;
                     }
                  }
               }

               if (fullyDynamic)
               {
                  _rowGroupings.RemoveAt(removeGroupingIndex);
                  groupingToRemove.Delete();

                  // For a group removal let the entire layout know all the items need
                  // re-sizing
                  ProcessSizeChange(Component.RowGrouping, -1, false);

                  // A visible row subtotal added one first-row height to CanvasHeight, so the
                  // remaining subtotals get a vertical offset notice.
                  if (groupingToRemove.DynamicRows.IsSubtotalVisible)
                  {
                     ProcessSizeChange(Component.Subtotal, -1, true);
                  }

                  OnPropertyChanged(nameof(VisualChildren));
               }
            }
         }
      }
      #endregion

      /// <summary>
      /// isHeight selects the axis. The callers pair Row and ColumnGrouping with height, Column and
      /// RowGrouping with width, and Subtotal with either. UpdateAllVisuals runs after the
      /// notifications in every case.
      /// </summary>
      internal void ProcessSizeChange(Component part, int partIndex, bool isHeight)
      {
         if (isHeight)
         {
            ProcessHeightChange(part, partIndex);
         }
         else
         {
            ProcessWidthChange(part, partIndex);
         }
         UpdateAllVisuals();
      }

      /// <summary>
      /// Begins by marking the matrix's own Height and CanvasHeight as changed, without cascading.
      /// The rest of the method decides which row groupings, rows, static rows, subtotals and
      /// column groupings receive position or size notices.
      /// </summary>
      void ProcessHeightChange(Component part, int partIndex)
      {
         InvalidateProperties(this, _vertSizeOnly, false);
         int changedRowIndex;
         // A subtotal-only change moves just the visible row subtotals of dynamic groupings, and
         // then returns before the row loop.
         if (part == Component.Subtotal)
         {
            foreach (DesignRowGrouping grouping in _rowGroupings)
            {
               DesignDynamicRows dynamicRows = grouping.DynamicRows;
               if (grouping.IsDynamic && dynamicRows.IsSubtotalVisible)
               {
                  InvalidateProperties(dynamicRows.Subtotal, _vertOffsetOnly, true);
               }
            }
            return;
         }

         // A row change can alter the height of every row grouping, so each one gets size notices.
         // Visible subtotals of dynamic groupings also get offset notices, and static groupings
         // get offset notices too.
         if (part == Component.Row)
         {
            changedRowIndex = partIndex;
            foreach (DesignRowGrouping grouping in _rowGroupings)
            {
               InvalidateProperties(grouping, _vertSizeOnly, true);
               if (grouping.IsDynamic)
               {
                  if (grouping.DynamicRows.IsSubtotalVisible)
                  {
                     InvalidateProperties(grouping.DynamicRows.Subtotal, _vertOffsetOnly, true);
                  }
               }
               else
               {
                  InvalidateProperties(grouping, _vertOffsetOnly, true);
               }
            }
         }
         else
         {
            // For any other part, −1 makes the loop below start at row 0 and treat no row as
            // resized, so every row and static row gets offset notices only.
            changedRowIndex = -1;
            foreach (DesignRowGrouping grouping in _rowGroupings)
            {
               InvalidateProperties(grouping, _vertOffsetOnly, true);
            }
         }

         // Example: inserting at row 2 of 4 notifies rows 2 and 3 of an offset. It resizes static
         // row 2 and moves static row 3. Dynamic groupings are untouched by the loop, because it
         // never reaches row 0.
         for (int rowIndex = Math.Max(changedRowIndex, 0); rowIndex < _matrixRows.Count; ++rowIndex)
         {
            InvalidateProperties(_matrixRows[rowIndex], _vertOffsetOnly, true);
            foreach (DesignRowGrouping grouping in _rowGroupings)
            {
               if (grouping.IsDynamic)
               {
                  // A dynamic row grouping spans the rows, so it is handled once, at row 0. If row
                  // 0 itself changed, the grouping resizes; otherwise its visible subtotal gets
                  // all four vertical notices.
                  if (rowIndex == 0)
                  {
                     DesignDynamicRows dynamicRows = grouping.DynamicRows;
                     InvalidateProperties(grouping, _vertOffsetOnly, true);
                     if (rowIndex == changedRowIndex)
                     {
                        InvalidateProperties(grouping, _vertSizeOnly, true);
                     }
                     else if (dynamicRows.IsSubtotalVisible)
                     {
                        InvalidateProperties(dynamicRows.Subtotal, _vertAllChange, true);
                     }
                  }
               }
               else if (rowIndex < grouping.StaticRows.Count)
               {
                  DesignStaticRow staticRow = grouping.StaticRows[rowIndex];
                  if (rowIndex == changedRowIndex)
                  {
                     InvalidateProperties(staticRow, _vertSizeOnly, true);
                  }
                  else
                  {
                     InvalidateProperties(staticRow, _vertOffsetOnly, true);
                  }
               }
            }
         }

         // Column groupings stack above the cells. The corner's height follows them, the grouping
         // at partIndex resizes, and later groupings move down. With partIndex −1, all of them get
         // offset notices only.
         if (part == Component.ColumnGrouping)
         {
            InvalidateProperties(_corner, _vertSizeOnly, true);
            for (int groupingIndex = Math.Max(partIndex, 0); groupingIndex < _columnGroupings.Count; ++groupingIndex)
            {
               DesignColumnGrouping grouping = ColumnGroupings[groupingIndex];
               if (groupingIndex == partIndex)
               {
                  InvalidateProperties(grouping, _vertSizeOnly, true);
               }
               else
               {
                  InvalidateProperties(grouping, _vertOffsetOnly, true);
               }
            }
         }
      }

      /// <summary>
      /// Horizontal mirror of ProcessHeightChange with two differences. Matrix column notices do
      /// not cascade. Every cell in each affected column is also notified, resized in the changed
      /// column and moved in the others.
      /// </summary>
      void ProcessWidthChange(Component part, int partIndex)
      {
         InvalidateProperties(this, _horzSizeOnly, false);
         int changedColumnIndex;
         if (part == Component.Subtotal)
         {
            foreach (DesignColumnGrouping grouping in _columnGroupings)
            {
               DesignDynamicColumns dynamicColumns = grouping.DynamicColumns;
               if (grouping.IsDynamic && dynamicColumns.IsSubtotalVisible)
               {
                  InvalidateProperties(dynamicColumns.Subtotal, _horzOffsetOnly, true);
               }
            }
            return;
         }

         if (part == Component.Column)
         {
            changedColumnIndex = partIndex;
            foreach (DesignColumnGrouping grouping in _columnGroupings)
            {
               InvalidateProperties(grouping, _horzSizeOnly, true);
               if (grouping.IsDynamic)
               {
                  if (grouping.DynamicColumns.IsSubtotalVisible)
                  {
                     InvalidateProperties(grouping.DynamicColumns.Subtotal, _horzOffsetOnly, true);
                  }
               }
               else
               {
                  InvalidateProperties(grouping, _horzOffsetOnly, true);
               }
            }
         }
         else
         {
            changedColumnIndex = -1;
            foreach (DesignColumnGrouping grouping in _columnGroupings)
            {
               InvalidateProperties(grouping, _horzOffsetOnly, true);
            }
         }

         for (int columnIndex = Math.Max(changedColumnIndex, 0); columnIndex < _matrixColumns.Count; ++columnIndex)
         {
            InvalidateProperties(_matrixColumns[columnIndex], _horzOffsetOnly, false);
            foreach (DesignMatrixRow row in _matrixRows)
            {
               // Indexes each row's cells by column number, which relies on every row holding one
               // cell per matrix column.
               DesignMatrixCell cell = row.MatrixCells[columnIndex];
               if (columnIndex == changedColumnIndex)
               {
                  InvalidateProperties(cell, _horzSizeOnly, true);
               }
               else
               {
                  InvalidateProperties(cell, _horzOffsetOnly, true);
               }
            }

            foreach (DesignColumnGrouping grouping in _columnGroupings)
            {
               if (grouping.IsDynamic)
               {
                  if (columnIndex == 0)
                  {
                     InvalidateProperties(grouping, _horzOffsetOnly, true);
                     DesignDynamicColumns dynamicColumns = grouping.DynamicColumns;
                     // When column 0 is the one that changed, a dynamic grouping resizes and its
                     // visible subtotal moves. Otherwise the subtotal gets all four horizontal
                     // notices.
                     if (columnIndex == changedColumnIndex)
                     {
                        InvalidateProperties(grouping, _horzSizeOnly, true);
                        if (dynamicColumns.IsSubtotalVisible)
                        {
                           InvalidateProperties(dynamicColumns.Subtotal, _horzOffsetOnly, true);
                        }
                     }
                     else if (dynamicColumns.IsSubtotalVisible)
                     {
                        InvalidateProperties(dynamicColumns.Subtotal, _horzAllChange, true);
                     }
                  }
               }
               else if (columnIndex < grouping.StaticColumns.Count)
               {
                  DesignStaticColumn staticColumn = grouping.StaticColumns[columnIndex];
                  if (columnIndex == changedColumnIndex)
                  {
                     InvalidateProperties(staticColumn, _horzSizeOnly, true);
                  }
                  else
                  {
                     InvalidateProperties(staticColumn, _horzOffsetOnly, true);
                  }
               }
            }
         }

         // The corner's width follows the row groupings. The grouping at partIndex resizes and
         // those after it move right.
         if (part == Component.RowGrouping)
         {
            InvalidateProperties(_corner, _horzSizeOnly, true);
            for (int groupingIndex = Math.Max(partIndex, 0); groupingIndex < _rowGroupings.Count; ++groupingIndex)
            {
               DesignRowGrouping grouping = RowGroupings[groupingIndex];
               if (groupingIndex == partIndex)
               {
                  InvalidateProperties(grouping, _horzSizeOnly, true);
               }
               else
               {
                  InvalidateProperties(grouping, _horzOffsetOnly, true);
               }
            }
         }
      }

      /// <summary>
      /// Returns true only when a grouping had to be created. Only the last column grouping is
      /// examined, so a static grouping at any other position is not found. A new one has a 12pt
      /// height and one static column, is adjusted for padding, and is appended at the end. In both
      /// paths the out value ends up non-null.
      /// </summary>
      bool GetStaticColumnGrouping(out DesignColumnGrouping staticColumnGrouping)
      {
         bool created = true;
         staticColumnGrouping = null;
         if (_columnGroupings.Count > 0)
         {
            int lastIndex = _columnGroupings.Count - 1;
            DesignColumnGrouping lastGrouping = _columnGroupings[lastIndex];
            if (!lastGrouping.IsDynamic)
            {
               staticColumnGrouping = lastGrouping;
               created = false;
            }
         }

         if (created)
         {
            DesignReport report = GetDesignReport();
            string textboxName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");
            string staticTextboxName = report.DesignItemNames.GenerateName(textboxName, false);
            string columnGroupingRDL = string.Format(CultureInfo.InvariantCulture, "<ColumnGrouping>\r\n" + // NOXLAT
                                                                                   "   <Height>12pt</Height>\r\n" + // NOXLAT
                                                                                   "   <StaticColumns>\r\n" + // NOXLAT
                                                                                   "      <StaticColumn>\r\n" + // NOXLAT
                                                                                   "         <ReportItems>\r\n" + // NOXLAT
                                                                                   "            <Textbox Name=\"{0}\">\r\n" + // NOXLAT
                                                                                   "               <Value></Value>\r\n" + // NOXLAT
                                                                                   "            </Textbox>\r\n" + // NOXLAT
                                                                                   "         </ReportItems>\r\n" + // NOXLAT
                                                                                   "      </StaticColumn>\r\n" + // NOXLAT
                                                                                   "   </StaticColumns>\r\n" + // NOXLAT
                                                                                   "</ColumnGrouping>", // NOXLAT
                                                                                   staticTextboxName);
            // The RDL grouping is created under _rdlMatrix, whereas the insert methods use Link.
            ColumnGrouping rdlColumnGrouping = new ColumnGrouping(report.GetOwnerReport(), _rdlMatrix, ObservableItem.CreateRDLFragment(columnGroupingRDL));
            staticColumnGrouping = new DesignColumnGrouping(this, rdlColumnGrouping);
            staticColumnGrouping.AdjustHeightForPadding();
            _columnGroupings.Add(staticColumnGrouping);
         }
         return created;
      }

      /// <summary>
      /// Row counterpart of GetStaticColumnGrouping. A created grouping is 1in wide and holds one
      /// static row; it is appended without a padding adjustment.
      /// </summary>
      bool GetStaticRowGrouping(out DesignRowGrouping staticRowGrouping)
      {
         bool created = true;
         staticRowGrouping = null;
         if (_rowGroupings.Count > 0)
         {
            int lastIndex = _rowGroupings.Count - 1;
            DesignRowGrouping lastGrouping = _rowGroupings[lastIndex];
            if (!lastGrouping.IsDynamic)
            {
               staticRowGrouping = lastGrouping;
               created = false;
            }
         }

         if (created)
         {
            DesignReport report = GetDesignReport();
            string textboxName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");
            string staticTextboxName = report.DesignItemNames.GenerateName(textboxName, false);
            string rowGroupingRDL = string.Format(CultureInfo.InvariantCulture, "<RowGrouping>\r\n" + // NOXLAT
                                                                                "   <Width>1in</Width>\r\n" + // NOXLAT
                                                                                "   <StaticRows>\r\n" + // NOXLAT
                                                                                "      <StaticRow>\r\n" + // NOXLAT
                                                                                "      <ReportItems>\r\n" + // NOXLAT
                                                                                "         <Textbox Name=\"{0}\">\r\n" + // NOXLAT
                                                                                "            <Value></Value>\r\n" + // NOXLAT
                                                                                "         </Textbox>\r\n" + // NOXLAT
                                                                                "      </ReportItems>\r\n" + // NOXLAT
                                                                                "      </StaticRow>\r\n" + // NOXLAT
                                                                                "   </StaticRows>\r\n" + // NOXLAT
                                                                                "</RowGrouping>", // NOXLAT
                                                                                staticTextboxName);
            RowGrouping rdlRowGrouping = new RowGrouping(report.GetOwnerReport(), _rdlMatrix, ObservableItem.CreateRDLFragment(rowGroupingRDL));
            staticRowGrouping = new DesignRowGrouping(this, rdlRowGrouping);
            _rowGroupings.Add(staticRowGrouping);
         }
         return created;
      }

      #endregion

      static void InvalidateProperties(VisualDesignItem item, PropertyChangedEventArgs[] properties, bool cascade)
      {
         // Per property, the non-design notice fires first and then, when cascade is set, the
         // cascading one, before the next property is processed.
         foreach (PropertyChangedEventArgs property in properties)
         {
            item.OnNonDesignPropertyChanged(property);
            if (cascade)
            {
               item.OnCascadePropertyChanged(property);
            }
         }
      }

      /// <summary>
      /// The single-argument form serialises with forceOutput set to false.
      /// </summary>
      internal override void ToXml(XmlWriter writer)
      {
         ToXml(writer, false);
      }

      /// <summary>
      /// base.ToXml writes the inherited content inside the Matrix element first. The five parts
      /// follow in a fixed order, and forceOutput is passed to each. The three optional trailing
      /// elements come last.
      /// </summary>
      internal override void ToXml(XmlWriter writer, bool forceOutput)
      {
         //Requires corner, column groupings, row groupings, matrix rows
         //and matrix columns to exist
         writer.WriteStartElement("Matrix");
         base.ToXml(writer);
         RdlPersistenceHelper.Serialize(writer, _corner, forceOutput);

         _columnGroupings.ToXml(writer, forceOutput);

         _rowGroupings.ToXml(writer, forceOutput);

         _matrixRows.ToXml(writer, forceOutput);

         _matrixColumns.ToXml(writer, forceOutput);

         // LTR is not written, so it acts as the value assumed when the element is missing.
         if (this.LayoutDirection != MatrixLayoutDirectionEnum.LTR)
         {
            writer.WriteElementString("LayoutDirection", this.LayoutDirection.ToString());
         }

         RdlPersistenceHelper.Serialize(writer, "GroupsBeforeRowHeaders", this.GroupsBeforeRowHeaders, 0);
         RdlPersistenceHelper.Serialize(writer, "CellDataElementName", this.CellDataElementName);
         // Output is not written, so only the other choices appear in the XML.
         if (this.CellDataElementOutput != MatrixCellDataElementOutputEnum.Output)
         {
            writer.WriteElementString("CellDataElementOutput", this.CellDataElementOutput.ToString());
         }

         writer.WriteEndElement();
      }

      /// <summary>
      /// Delete the item from the model - in most cases this means doing the same
      /// to the associated RDL structure too.
      /// </summary>
      public override void Delete()
      {
         // base.Delete runs first, then names are released from the report's registries. With no
         // report reachable, that release is skipped. For each grouping, the Grouping name is
         // freed, and the subtotal item names are freed only when the subtotal is visible.
         base.Delete();

         DesignReport report = GetDesignReport();
         if (report != null)
         {
            foreach (DesignColumnGrouping group in _columnGroupings)
            {
               DesignDynamicColumns dynamicCols = group.DynamicColumns;
               report.DesignGroupingNames.Remove(dynamicCols.Grouping.Name);
               if (dynamicCols.IsSubtotalVisible)
               {
                  foreach (LayoutDesignItem item in dynamicCols.Subtotal.DesignItems)
                  {
                     report.DesignItemNames.Remove(item.Name);
                  }
               }
            }

            foreach (DesignRowGrouping group in _rowGroupings)
            {
               DesignDynamicRows dynamicRows = group.DynamicRows;
               report.DesignGroupingNames.Remove(dynamicRows.Grouping.Name);
               if (dynamicRows.IsSubtotalVisible)
               {
                  foreach (LayoutDesignItem item in dynamicRows.Subtotal.DesignItems)
                  {
                     report.DesignItemNames.Remove(item.Name);
                  }
               }
            }
         }
      }
      #endregion

      #region Overrides of VisualDesignItem

      protected override void UpdateChildEditorStates()
      {
         // To include itself
         base.UpdateChildEditorStates();
         // A single argument instance carries IsEditorVisible to every column grouping, row
         // grouping, dynamic subtotal, matrix column and matrix row.
         PropertyChangedEventArgs args = new PropertyChangedEventArgs(IsEditorVisiblePropertyName);
         foreach (DesignColumnGrouping group in _columnGroupings)
         {
            group.OnNonDesignPropertyChanged(args);
            if (group.IsDynamic)
            {
               group.DynamicColumns.Subtotal.OnNonDesignPropertyChanged(args);
            }
         }

         foreach (DesignRowGrouping group in _rowGroupings)
         {
            group.OnNonDesignPropertyChanged(args);
            if (group.IsDynamic)
            {
               group.DynamicRows.Subtotal.OnNonDesignPropertyChanged(args);
            }
         }

         foreach (DesignMatrixColumn column in _matrixColumns)
         {
            column.OnNonDesignPropertyChanged(args);
         }

         foreach (DesignMatrixRow row in _matrixRows)
         {
            row.OnNonDesignPropertyChanged(args);
         }
      }
      #endregion

      #region Child Changes and Sizing

      /// <summary>
      /// Handle the changes for the child properties - if the change is
      /// in the named style - then process the whole matrix.
      /// </summary>
      protected override void OnChildPropertyChanged(ObservableItem child, string propertyName)
      {
         // A change with no child counts as local unless the property is NamedStyle. A change from
         // a child counts as non-local when walking its DesignParent chain up to this matrix
         // passes through Style. Non-local style changes refresh all visuals rather than going to
         // the base handler.
         bool localProperty = true;
         if (child == null)
         {
            localProperty = (propertyName != nameof(NamedStyle));
         }
         else
         {
            for (var subTreeChild = child; subTreeChild != null && subTreeChild != this; subTreeChild = subTreeChild.DesignParent)
            {
               if (subTreeChild == Style)
               {
                  localProperty = false;
                  break;
               }
            }
         }
         if (localProperty)
         {
            base.OnChildPropertyChanged(child, propertyName);
            // Only size objects under a matrix whose parent is a DesignReportPart trigger this.
            // Column and row grouping sizes report CanvasWidth to the parent; row and column
            // grouping sizes report CanvasHeight.
            if (child is DesignRSize && (DesignParent is DesignReportPart))
            {
               if ((child.DesignParent is DesignMatrixColumn) || (child.DesignParent is DesignRowGrouping))
               {
                  OnParentPropertyChanged(nameof(CanvasWidth));
               }
               else if ((child.DesignParent is DesignMatrixRow) || (child.DesignParent is DesignColumnGrouping))
               {
                  OnParentPropertyChanged(nameof(CanvasHeight));
               }
            }
         }
         else
         {
            UpdateAllVisuals();
         }
      }

      /// <summary>
      /// Same formula as CanvasWidth, using each size's minimum layout value. Example: minimum
      /// column widths of 10 and 20, a row grouping of 15 and one dynamic column subtotal give 10 +
      /// 20 + 15 + 10 = 55.
      /// </summary>
      internal override double MinimumWidthWithChildren()
      {
         double width = 0.0;
         double? firstColumnWidth = null;
         foreach (DesignMatrixColumn column in MatrixColumns)
         {
            if (!firstColumnWidth.HasValue)
            {
               firstColumnWidth = column.Width.MinimumLayoutValue;
               width += firstColumnWidth.Value;
            }
            else
            {
               width += column.Width.MinimumLayoutValue;
            }
         }

         foreach (DesignRowGrouping grouping in RowGroupings)
         {
            width += grouping.Width.MinimumLayoutValue;
         }

         if (firstColumnWidth.HasValue)
         {
            foreach (DesignColumnGrouping grouping in ColumnGroupings)
            {
               if (grouping.IsDynamic && grouping.DynamicColumns.IsSubtotalVisible)
               {
                  width += firstColumnWidth.Value;
               }
            }
         }
         return width;
      }

      /// <summary>
      /// Same formula as CanvasHeight, using minimum values. The first row's minimum is added once
      /// per visible dynamic row subtotal, and nothing is added when there are no rows.
      /// </summary>
      internal override double MinimumHeightWithChildren()
      {
         double height = 0.0;
         double? firstRowHeight = null;
         foreach (DesignMatrixRow row in MatrixRows)
         {
            if (!firstRowHeight.HasValue)
            {
               firstRowHeight = row.Height.MinimumLayoutValue;
               height += firstRowHeight.Value;
            }
            else
            {
               height += row.Height.MinimumLayoutValue;
            }
         }

         foreach (DesignColumnGrouping grouping in ColumnGroupings)
         {
            height += grouping.Height.MinimumLayoutValue;
         }

         if (firstRowHeight.HasValue)
         {
            foreach (DesignRowGrouping grouping in RowGroupings)
            {
               if (grouping.IsDynamic && grouping.DynamicRows.IsSubtotalVisible)
               {
                  height += firstRowHeight.Value;
               }
            }
         }
         return height;
      }

      internal override void AdjustForNewParent(Rect newParentBounds)
      {
         // Every column width, column grouping height, row height and row grouping width is
         // adjusted against the new parent's width and height before the base class adjusts the
         // matrix itself.
         foreach (DesignMatrixColumn column in _matrixColumns)
         {
            column.Width.AdjustForNewParent(0.0, newParentBounds.Width, newParentBounds.Height);
         }

         foreach (DesignColumnGrouping grouping in _columnGroupings)
         {
            grouping.Height.AdjustForNewParent(0.0, newParentBounds.Width, newParentBounds.Height);
         }

         foreach (DesignMatrixRow row in _matrixRows)
         {
            row.Height.AdjustForNewParent(0.0, newParentBounds.Width, newParentBounds.Height);
         }

         foreach (DesignRowGrouping grouping in _rowGroupings)
         {
            grouping.Width.AdjustForNewParent(0.0, newParentBounds.Width, newParentBounds.Height);
         }

         base.AdjustForNewParent(newParentBounds);
      }
      #endregion

      /// <summary>
      /// Names the matrix part whose size changed. It tells ProcessSizeChange which branch of the
      /// height or width logic runs.
      /// </summary>
      internal enum Component
      {
         ColumnGrouping = 0,
         RowGrouping = 1,
         Column = 2,
         Row = 3,
         Subtotal = 4,
      }
   }
}
