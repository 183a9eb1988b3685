using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Attributes;

using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
   /// <summary>
   /// A table header or footer
   /// </summary>
   /// <remarks>
   /// DesignTablePart is complicated because Header and Footer elements are both subtypes of ReportLink rather than being
   /// specialised types in their own right.
   /// </remarks>
   public class DesignTablePart : VisualDesignItem
   {
      #region Private Fields
      private DesignTableRows _tableRows;
      #endregion

      #region Internal Constructors
      /// <summary>
      /// Initializes a new instance of the <see cref="DesignTablePart"/> class.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="rdlItem">The RDL item.</param>
      internal DesignTablePart(BaseDesignItem parent, ReportEngine.Core.ReportLink rdlItem)
         : base(parent, rdlItem)
      {
         // Only a Header, Details or Footer link has rows to wrap. Every row-based member below
         // reads _tableRows, so callers must pass one of these three.
         Header rdlHeader = rdlItem as Header;
         if (rdlHeader != null)
         {
            // An empty RDL rows list is created first so the design collection always has a list
            // to mirror, even for a part with no rows yet.
            if (rdlHeader.TableRows == null)
               rdlHeader.TableRows = CreateRDLTableRows();

            _tableRows = new DesignTableRows(this, rdlHeader.TableRows);
         }
         else
         {
            ReportEngine.Core.Details rdlDetails = rdlItem as ReportEngine.Core.Details;
            if (rdlDetails != null)
            {
               if (rdlDetails.TableRows == null)
                  rdlDetails.TableRows = CreateRDLTableRows();

               _tableRows = new DesignTableRows(this, rdlDetails.TableRows);
            }
            else
            {
               Footer rdlFooter = rdlItem as Footer;
               if (rdlFooter != null)
               {
                  if (rdlFooter.TableRows == null)
                     rdlFooter.TableRows = CreateRDLTableRows();

                  _tableRows = new DesignTableRows(this, rdlFooter.TableRows);
               }
            }
         }

         // Since this class represents a part of a table (but is actually implemented in terms of a table header or footer
         // which is an element of a report link) and which occupies no space as a node, it should never be able to be 
         // navigated to.
         IsNavigable = false;
      }

      #endregion

      #region INotifyPropertyChanged - Public Properties
      /// <summary>
      /// Gets or sets the canvas left.
      /// </summary>
      /// <value>
      /// The canvas left.
      /// </value>
      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasLeft
      {
         get
         {
            return CalculateParentOffsetLeft();
         }
         // The position is derived from the table layout, so assignments are ignored.
         set
         {
         }
      }

      /// <summary>
      /// Gets or sets the canvas top.
      /// </summary>
      /// <value>
      /// The canvas top.
      /// </value>
      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasTop
      {
         get
         {
            // The stacking order is: table header, group headers (outermost first), details, group
            // footers (innermost first), table footer. For example, take a 20pt header, two groups
            // each with a 10pt header and an 8pt footer, and 12pt details. The details start 40pt
            // down and the table footer 68pt down.
            double dOffset = CalculateParentOffsetTop();
            ObservableItem parentTable = null;
            // Calculate our Y position by walking up our parent hierarchy to find our owning Table and then summing the heights
            // of the components of the grouping structure.
            if (TryFindAncestor(typeof(DesignTable), out parentTable))
            {
               DesignTable designTable = parentTable as DesignTable;
               if (DesignParent is DesignTableGroup)
               {
                  DesignTableGroup parentGroup = (DesignParent as DesignTableGroup);
                  // Groups are ordered outermost first, so every group after this index is nested
                  // inside this one.
                  int groupIndex = designTable.Groups.IndexOf(DesignParent as DesignTableGroup);
                  // A group header sits at the group's top. Only the footer needs an offset, after
                  // the header, the inner groups and the details.
                  if (this != parentGroup.Header)
                  {
                     dOffset += designTable.Details.CanvasHeight + parentGroup.Header.CanvasHeight;

                     // Each inner group contributes its header and footer above this footer. In
                     // the example above, group 0's footer is 10 + 18 + 12 = 40pt below the
                     // group's top.
                     for (int i = groupIndex + 1; i < designTable.Groups.Count; ++i)
                     {
                        DesignTableGroup otherGroup = designTable.Groups[i];
                        dOffset += otherGroup.Header.CanvasHeight + otherGroup.Footer.CanvasHeight;
                     }
                  }
               }
               else
               {
                  if (DesignParent is DesignTable && this != designTable.Header)
                  {
                     dOffset += designTable.Header.CanvasHeight;
                     if (this != designTable.Details)
                     {
                        // The outermost group's height already spans all nested groups and the
                        // details, so it is enough to place the table footer.
                        if (designTable.Groups.Count > 0)
                           dOffset += designTable.Groups[0].CanvasHeight;
                        else
                           dOffset += designTable.Details.CanvasHeight;
                     }
                     else
                     {
                        foreach (DesignTableGroup designGroup in designTable.Groups)
                        {
                           dOffset += designGroup.Header.CanvasHeight;
                        }
                     }
                  }
               }
            }

            return dOffset;
         }
         set
         {
         }
      }

      /// <summary>
      /// Gets or sets the width of the canvas.
      /// </summary>
      /// <value>
      /// The width of the canvas.
      /// </value>
      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasWidth
      {
         get
         {
            // Determine actual width based on the table width
            double dWidth = 0;
            ObservableItem parentTable = null;
            if (TryFindAncestor(typeof(DesignTable), out parentTable))
            {
               // The width follows the owning table. With no table ancestor it is 0.
               dWidth = (parentTable as DesignTable).CanvasWidth;
            }
            return dWidth;
         }
         set
         {
         }
      }

      /// <summary>
      /// Gets or sets the height of the canvas.
      /// </summary>
      /// <value>
      /// The height of the canvas.
      /// </value>
      [Expandable(ExpansionMode.NotVisible)]
      public override double CanvasHeight
      {
         get
         {
            double dHeight = 0.0;
            // The height is the sum of the row heights, so a part with no rows has height 0.
            foreach (DesignTableRow designTableRow in _tableRows)
            {
               dHeight += designTableRow.CanvasHeight;
            }
            return dHeight;
         }
         set
         {
         }
      }

      /// <summary>
      /// Gets the collection of <see cref="DesignTableRow"/> elements in this element.
      /// </summary>
      /// <value>
      /// An collection of <see cref="DesignTableRow"/> elements.
      /// </value>
      [Expandable(ExpansionMode.NotVisible)]
      public ObservableCollection<DesignTableRow> TableRows
      {
         get
         {
            return _tableRows;
         }
      }
      #endregion

      #region BaseDesignItem - Internal Properties
      /// <summary>
      /// Gets a value indicating whether this <see cref="BaseDesignItem"/> is populated.
      /// </summary>
      /// <value>
      ///   <c>true</c> if populated; otherwise, <c>false</c>.
      /// </value>
      /// <remarks>
      /// Populated items will be saved via <see cref="ToXml"/>.
      /// </remarks>
      [Expandable(ExpansionMode.NotVisible)]
      internal override bool IsPopulated
      {
         get
         {
            return _tableRows.IsPopulated;
         }
      }
      #endregion

      #region Public Overrides
      /// <summary>
      /// Gets the visual children of this element.
      /// </summary>
      /// <value>
      /// The visual children.
      /// </value>
      /// <remarks>
      /// Instances of <see cref="DesignTablePart"/> will return their child <see cref="DesignTableRow"/> elements as their
      /// visual children rather than any 'naive' implementation such as their attribute children (although of course the 
      /// latter is what appears as document tree children).
      /// </remarks>
      public override List<VisualDesignItem> VisualChildren
      {
         get
         {
            // With no rows, the base implementation's children are used instead.
            if (_tableRows.Count > 0)
            {
               List<VisualDesignItem> children = new List<VisualDesignItem>();
               foreach (DesignTableRow designTableRow in _tableRows)
               {
                  children.Add(designTableRow);
               }
               return children;
            }
            return base.VisualChildren;
         }
      }
      #endregion

      #region BaseDesignItem Overrides
      /// <summary>
      /// Renders this element to XML.
      /// </summary>
      /// <param name="writer">The XML writer.</param>
      /// <exception cref="ArgumentNullException">thrown when <paramref name="writer"/> is <c>null</c></exception>
      /// <exception cref="InvalidOperationException">thrown when the XML writer is not in the correct state</exception>
      internal override void ToXml(XmlWriter writer)
      {
         // Only the rows collection is written. The unforced overload skips rows that are not
         // populated, so an untouched part writes nothing.
         _tableRows.ToXml(writer);
      }
      #endregion

      #region DesignTablePart - Internal Methods
      /// <summary>
      /// Inserts a new row containing default content at the specified index.
      /// </summary>
      /// <param name="atIndex">The insertion index.</param>
      /// <returns>The table row.</returns>
      internal DesignTableRow InsertRow(int atIndex)
      {
         // Find out how many columns the table has so that the new rows can have enough cells
         DesignTable parentTable = DesignParent as DesignTable;
         // A group header or footer sits one level below the table, so the table is looked up
         // through the group.
         if (parentTable == null)
            parentTable = DesignParent.DesignParent as DesignTable;
         // Create some dummy RDL for the new TableRow and then create a design item around the XML that comes back
         // This will trigger us to create a virtual XML element in our parent that we can then switch to real.
         string rowStart = "<TableRow><Height>12pt</Height><TableCells>";
         string rowEnd = "</TableCells></TableRow>";
         // {0} receives the generated textbox name. The template is applied once per column so the
         // row has one cell for each table column.
         string cellTemplate =
@"<TableCell>
            <ColumnSpan>1</ColumnSpan>
            <ReportItems>
               <Textbox Name=""{0}"">
                  <Value/>
               </Textbox>
            </ReportItems>
         </TableCell>";

         int columns = parentTable.Columns.Count;
         // Pickup a couple of things we will use to make sure we name the new TextBox items uniquely
         string textBoxName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");
         LayoutItemNames names = GetDesignReport().DesignItemNames;
         // Names handed out in this loop are not in the report yet, so they are tracked here to
         // keep two new cells from getting the same name.
         HashSet<string> simultaneousNames = new HashSet<string>();

         System.Text.StringBuilder rowSource = new System.Text.StringBuilder(rowStart);
         for (int i = 0; i < columns; ++i)
         {
            // Assemble a RDL fragment for each of the columns required.
            string itemName = names.GenerateVirtualName(textBoxName, false, simultaneousNames);
            simultaneousNames.Add(itemName);
            rowSource.AppendFormat(cellTemplate, itemName);
         }
         rowSource.Append(rowEnd);

         return InsertRow(atIndex, rowSource.ToString());
      }

      /// <summary>
      /// Inserts a new row described by the specified RDL at a specified index.
      /// </summary>
      /// <param name="atIndex">The insertion index.</param>
      /// <param name="rdlSource">The RDL table row to create.</param>
      /// <returns>The table row.</returns>
      /// <remarks>
      /// This method is used to perform row insertion due to user invocation of the 'Insert Row' command.
      /// </remarks>
      internal DesignTableRow InsertRow(int atIndex, string rdlSource)
      {
         // Out-of-range indexes are clamped. -3 inserts at the front, and 99 on a part with 4 rows
         // appends at index 4.
         int rowIndex = Math.Max(Math.Min(atIndex, _tableRows.Count), 0);
         DesignTableGroup parentGroup = DesignParent as DesignTableGroup;
         DesignTable parentTable = (parentGroup == null) ? DesignParent as DesignTable : parentGroup.DesignParent as DesignTable;

         // The RDL row is built from the fragment under this part's link before its design wrapper
         // is created around it.
         TableRow rdlTableRow = new TableRow(GetOwnerReport(), Link, CreateRDLFragment(rdlSource));
         DesignTableRow designTableRow = new DesignTableRow(this, rdlTableRow);
         designTableRow.AdjustHeightForPadding();

         // The collection's change handler inserts the row's link into the RDL rows list at the
         // same index, keeping both lists aligned.
         _tableRows.Insert(rowIndex, designTableRow);
         
         // Notify the table that it should update its collection in case we've added the first client side (virtual) item
         ObservableItem ancestor = null;
         if (TryFindAncestor(typeof(DesignTable), out ancestor))
         {
            (ancestor as DesignTable).OnLayoutChanged();
         }

         // Update the brush index of the inserted row to be the same as the parent (so that alternate row shading is 
         // maintained if set.
         if (parentGroup != null)
            designTableRow.EditorBackgroundBrushIndex = parentGroup.EditorBackgroundBrushIndex;

         // Notify the Tree View and Design View that the VisualChildren might have changed (it's careful not to raise
         // the event twice if we had a virtual attribute node which is now real)
         List<VisualDesignItem> itemsAdded = new List<VisualDesignItem>();
         itemsAdded.Add(designTableRow);
         // Notifications go to whichever item owns this part in the tree: the group for group
         // headers and footers, otherwise the table.
         if (parentGroup == null)
         {
            parentTable.OnNonDesignPropertyChanged("VisualChildren");
            parentTable.OnVisualItemsAdded(itemsAdded);
         }
         else
         {
            parentGroup.OnNonDesignPropertyChanged("VisualChildren");
            parentGroup.OnVisualItemsAdded(itemsAdded);
         }
         return designTableRow;
      }

      /// <summary>
      /// Inserts a copy of a specified table row at one index higher than itself.
      /// </summary>
      /// <param name="duplicateRowIndex">The index of the row to duplicate.</param>
      /// <returns>The duplicate table row.</returns>
      /// <remarks>
      /// This method performs the functionality required for the 'Duplicate Row' toolbar button.
      /// </remarks>
      internal DesignTableRow DuplicateRow(int duplicateRowIndex)
      {
         // In order to make sure the row index is valid, clamp it to the range of existing rows
         duplicateRowIndex = Math.Min(Math.Max(duplicateRowIndex, 0), _tableRows.Count - 1);

         // Build a RDL snippet describing the row to be inserted and pass this to the generic insert method
         string rdlSnippet = ToXml(_tableRows[duplicateRowIndex]);
         // The copy is rebuilt from the row's serialised RDL, so it gets new design objects. It
         // lands directly below the source row, and a copy of the last row is appended.
         return InsertRow(duplicateRowIndex + 1, rdlSnippet);
      }

      /// <summary>
      /// Swaps two table rows.
      /// </summary>
      /// <param name="firstRowIndex">The first row index.</param>
      /// <param name="secondRowIndex">The second row index.</param>
      internal void SwapRows(int firstRowIndex, int secondRowIndex)
      {
         // In order to make sure the row indexes are valid, clamp them 
         firstRowIndex = Math.Min(Math.Max(firstRowIndex, 0), _tableRows.Count - 1);
         // Clamping means an index past the end swaps with the last row instead.
         secondRowIndex = Math.Min(Math.Max(secondRowIndex, 0), _tableRows.Count - 1);

         // Equal indexes after clamping leave the rows untouched, but the TableRows change below
         // is still raised.
         if (firstRowIndex != secondRowIndex)
         {
            // Work out which element should receive the notification that the collection is about to change and what
            // the parent table is
            DesignTableGroup parentGroup = DesignParent as DesignTableGroup;
            DesignTable parentTable = (parentGroup == null) ? DesignParent as DesignTable : parentGroup.DesignParent as DesignTable;

            // Perform the row swapping
            DesignTableRow designTableRow = _tableRows[firstRowIndex];
            // Each indexer assignment raises a Replace, which the base collection mirrors into the
            // RDL list. The RDL row order therefore follows the swap.
            _tableRows[firstRowIndex] = _tableRows[secondRowIndex];
            _tableRows[secondRowIndex] = designTableRow;

            // Notify the parent table that its contents have changed
            parentTable.OnLayoutChanged();

            // Notify the visual re-arranger that the design items have changed
            if (parentGroup != null)
            {
               parentGroup.OnNonDesignPropertyChanged("VisualChildren");
            }
            else
            {
               parentTable.OnNonDesignPropertyChanged("VisualChildren");
            }
         }

         // Notify the view model of the swap so that possible Move Row Up/Down state is up-to-date.
         OnPropertyChanged("TableRows");
      }
      #endregion
   }
}
