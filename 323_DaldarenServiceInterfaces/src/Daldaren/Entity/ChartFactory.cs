using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Geom = Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;
using System.Drawing;

namespace Daldaren.Entity
{
    /// <summary>
    /// Class provides method for helping create tabular text charts.
    /// </summary>
    public static class ChartFactory
    {
        /// <summary>
        /// Sets up the footer block for a chart. This assumes <paramref name="footerBlock"/> has not been created yet.
        /// </summary>
        /// <param name="args">The creation args to create <paramref name="footerBlock"/>.</param>
        /// <param name="cellFont">The default font for <paramref name="footerBlock"/>.</param>
        /// <param name="location">The location of the chart.</param>
        /// <param name="tableMaxWidth">The max width of the table (will determine width of footer).</param>
        /// <param name="footerBlock">The footer block.</param>
        /// <param name="footerText">The footer chart text.</param>
        /// <param name="verticalMarginSize">The vertical margin of footer.</param>
        /// <param name="horizontalMarginSize">The horizontal margin size.</param>
        private static void SetupFooterBlock(TextBlockCreationArgs args, OptiFont cellFont, Geom.FPoint location, float tableMaxWidth, 
            ITextBlock footerBlock, string footerText, float verticalMarginSize, float horizontalMarginSize)
        {
            // The footer is always one cell; an empty or null footer text collapses it to zero
            // rows, zero columns and zero size percentages so the block is created but holds
            // nothing.
            TextBlockProperties footerBlockProps = new TextBlockProperties();
            footerBlockProps.RowCount = 1;
            footerBlockProps.ColumnCount = 1;
            float columnWidthPercent = 1.0f;
            float rowHeightPercent = 1.0f;

            if (String.IsNullOrEmpty(footerText))
            {
                footerBlockProps.RowCount = 0;
                footerBlockProps.ColumnCount = 0;
                columnWidthPercent = 0.0f;
                rowHeightPercent = 0.0f;
            }

            //Build footer block
            args = new TextBlockCreationArgs(location, columnWidthPercent, rowHeightPercent, footerBlockProps);
            // The footer block is optional, so creation and sizing are skipped when it is null.
            if (footerBlock != null)
                footerBlock.Create(args);

            if (footerText != null && footerText.Length > 0 && footerBlock != null)
            {
                ITextBlockCell footerChartCell = footerBlock[0, 0];
                footerChartCell.VerticalMargin = verticalMarginSize / 2;
                footerChartCell.HorizontalMargin = horizontalMarginSize;
                footerChartCell.Properties.Text = footerText;
                footerChartCell.Properties.CellFont = cellFont;
                footerChartCell.Properties.TextJustification = TextJustificationStyles.Left;
                footerChartCell.Properties.AlignTextToBoxBasedOnJustification = true;

                // Line count ignores blank lines, so "A\n\nB" counts 2, and the footer height is
                // the tallest single line times that count.
                int numLines = footerText.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Length;
                SizeF calculatedSizeFooter = footerChartCell.CalculateLargestTextSizeInCell();
                // The footer is at least as wide as the table; a wider footer grows past it and
                // the caller then widens the whole table to match.
                float calculatedWidth = Math.Max(tableMaxWidth, calculatedSizeFooter.Width + horizontalMarginSize * 2);

                footerBlock.Size = new SizeF(calculatedWidth, calculatedSizeFooter.Height * numLines);
            }
        }


        /// <summary>
        /// Create a chart using the provided blocks and data.
        /// </summary>
        /// <param name="titleBlock">Title text block.</param>
        /// <param name="headerBlock">Header text block.</param>
        /// <param name="listBlock">List text block.</param>
        /// <param name="location">The location for the chart.</param>
        /// <param name="cellFont">Font to use for the header and list texts.</param>
        /// <param name="chartTitle">Title text.</param>
        /// <param name="titleJust">Title justification style.</param>
        /// <param name="headerData">The header text values.</param>
        /// <param name="headerJust">The header justification.</param>
        /// <param name="listRows">Array of <see cref="ChartListRow"/>; one for each row of data.</param>
        /// <param name="listJust">Justification of the list text.</param>
        /// <param name="verticalMarginSize">Margin in the vertical direction ini the cells.</param>
        /// <param name="horizontalMarginSize">Marging in the horizontal direction in the cells.</param>
        /// <param name="listBlockCellTypes">Cell styles for the cells in the list.</param>
        /// <param name="footerBlock">The footer text block.</param>
        /// <param name="footerText">The footer text.</param>
        public static void CreateChart(ITextBlock titleBlock, ITextBlock headerBlock, ITextBlock listBlock, Geom.FPoint location, 
            OptiFont cellFont, string chartTitle, TextJustificationStyles titleJust, 
            string[] headerData, TextJustificationStyles headerJust, ChartListRow[] listRows, 
            TextJustificationStyles listJust, float verticalMarginSize, float horizontalMarginSize,
            TextBlockCellType[] listBlockCellTypes, ITextBlock footerBlock = null, string footerText = "")
        {
            // The list block takes its column count from the header, so every row must hold at
            // least headerData.Length cells or the row indexer below fails.
            TextBlockProperties titleBlockProps = new TextBlockProperties();
            TextBlockProperties headerBlockProps = new TextBlockProperties();
            TextBlockProperties listBlockProps = new TextBlockProperties();
            titleBlockProps.RowCount = 1;
            headerBlockProps.RowCount = 1;
            listBlockProps.RowCount = listRows.Length;
            titleBlockProps.ColumnCount = 1;
            headerBlockProps.ColumnCount = headerData.Length;
            listBlockProps.ColumnCount = headerData.Length;

            // All blocks are created at the same location and shifted down afterwards once their
            // heights are known.
            TextBlockCreationArgs args = new TextBlockCreationArgs(location, 1.0f, 1.0f, titleBlockProps);
            titleBlock.Create(args);

            ITextBlockCell currCell;
            // currCell stays pointed at the title cell because its measured size is needed after
            // the header and list blocks are created.
            currCell = titleBlock[0, 0];
            currCell.VerticalMargin = verticalMarginSize;
            currCell.Properties.Text = chartTitle;
            currCell.Properties.CellFont = cellFont;
            currCell.Properties.TextJustification = titleJust;

            args = new TextBlockCreationArgs(location, 1.0f, 1.0f, headerBlockProps);
            headerBlock.Create(args);

            args = new TextBlockCreationArgs(location, 1.0f, 1.0f, listBlockProps);
            listBlock.Create(args);

            //Calculate title text heights, widths, and positions
            SizeF calculatedSizeTitle = currCell.CalculateLargestTextSizeInCell();
            float titleHeight = calculatedSizeTitle.Height;
            float headerCellHeight = 0;

            //Calculate text widths, heights and positions
            float[] rowHeight = new float[listRows.Length];
            float[] columnWidth = new float[headerData.Length];
            // Each column width is the widest text in that column over the header and every list
            // row, so one long cell widens the whole column.
            for (int i = 0; i < headerBlock.Properties.ColumnCount; i++)
            {
                ITextBlockCell cell;
                cell = headerBlock[0, i];
                cell.HorizontalMargin = horizontalMarginSize;
                cell.VerticalMargin = verticalMarginSize;

                TextBlockCellProperties blockProperties = cell.Properties;
                blockProperties.CellFont = cellFont;
                blockProperties.TextJustification = headerJust;
                blockProperties.Text = headerData[i];

                SizeF calculatedSize = cell.CalculateLargestTextSizeInCell();
                headerCellHeight = Math.Max(calculatedSize.Height, headerCellHeight);
                columnWidth[i] = Math.Max(calculatedSize.Width, columnWidth[i]);
            }

            // A null or short cell type array is allowed; columns past its end keep their default
            // cell type.
            int numCellTypes = listBlockCellTypes == null ? 0 : listBlockCellTypes.Length;
            for (int i = 0; i < listBlock.Properties.RowCount; i++)
            {
                //Minimizes indexer invocations
                ChartListRow rowData = listRows[i];
                for (int j = 0; j < listBlock.Properties.ColumnCount; j++)
                {
                    ChartListCell cellData = rowData[j];
                    ITextBlockCell cell = listBlock[i, j];
                    cell.HorizontalMargin = horizontalMarginSize;
                    cell.VerticalMargin = verticalMarginSize;

                    TextBlockCellProperties blockProperties = cell.Properties;
                    blockProperties.CellFont = cellFont;
                    blockProperties.TextJustification = listJust;
                    blockProperties.Text = cellData.Value;
                    // Color.Empty means no row color, leaving the font color as it is.
                    if(rowData.Color != Color.Empty)
                        blockProperties.CellFontColor = rowData.Color;
                    if (j < numCellTypes)
                        blockProperties.CellType = listBlockCellTypes[j];

                    SizeF calculatedSize = cell.CalculateLargestTextSizeInCell();
                    rowHeight[i] = Math.Max(calculatedSize.Height, rowHeight[i]);
                    columnWidth[j] = Math.Max(calculatedSize.Width, columnWidth[j]);
                }
            }

            //Calculate table length
            float tableLength = 0;
            for (int i = 0; i < columnWidth.Length; i++)
            {
                tableLength += columnWidth[i];
            }

            //If title length > max length of table columns, use title length, to ensure title is readable
            tableLength = Math.Max(tableLength, calculatedSizeTitle.Width);
            

            // This must run after the table length is known, because the footer takes that length
            // as its minimum width.
            SetupFooterBlock(args, cellFont, location, tableLength, footerBlock, footerText, verticalMarginSize, horizontalMarginSize);
            
            //Use footer block length for table width if it's longer
            if (footerBlock != null)
                tableLength = Math.Max(tableLength, footerBlock.Size.Width);

            //Set head and list cell widths, and proportional length
            for (int i = 0; i < listBlock.Properties.ColumnWidthPercentages.GetLength(0); i++)
            {
                headerBlock.Properties.ColumnWidthPercentages[i] = columnWidth[i] / tableLength;
                listBlock.Properties.ColumnWidthPercentages[i] = columnWidth[i] / tableLength;
            }

            float listTableHeight = 0;
            for (int i = 0; i < rowHeight.Length; i++)
            {
                listTableHeight += rowHeight[i];
            }

            // Every block gets the same width so title, header, list and footer line up as one
            // table.
            titleBlock.Size = new SizeF(tableLength, titleHeight);
            headerBlock.Size = new SizeF(tableLength, headerCellHeight);
            listBlock.Size = new SizeF(tableLength, listTableHeight);

            //Set list block height
            for (int i = 0; i < listBlock.Properties.RowHeightPercentages.GetLength(0); i++)
            {
                listBlock.Properties.RowHeightPercentages[i] = rowHeight[i] / listTableHeight;
            }

            // Blocks stack downward from the location: header below the title, list below the
            // header, footer below the list.
            Geom.Transform shiftHeadBlockTransform = new Geom.Transform();
            shiftHeadBlockTransform.Translate(new Geom.FPoint(0, -titleHeight));
            ((IModify)headerBlock).GeometricTransform(shiftHeadBlockTransform);

            Geom.Transform shiftListBlockTransform = new Geom.Transform();
            shiftListBlockTransform.Translate(new Geom.FPoint(0, -(titleHeight + headerCellHeight)));
            ((IModify)listBlock).GeometricTransform(shiftListBlockTransform);

            //Shift footer block
            if (footerBlock != null && !String.IsNullOrEmpty(footerText))
            {
                Geom.Transform shiftFooterBlockTransform = new Geom.Transform();
                shiftFooterBlockTransform.Translate(new Geom.FPoint(0, -(titleHeight + headerCellHeight + listTableHeight)));
                ((IModify)footerBlock).GeometricTransform(shiftFooterBlockTransform);
            }
        }

        /// <summary>
        /// Create a chart using the provided blocks and data. The title is the only data row that will be displayed.
        /// The title and list cells are left justified.
        /// </summary>
        /// <param name="titleBlock">Title text block.</param>
        /// <param name="listBlock">List text block.</param>
        /// <param name="location">The location for the chart.</param>
        /// <param name="cellFont">Font to use for the header and list texts.</param>
        /// <param name="chartTitle">Title text.</param>
        /// <param name="titleJust">Title justification style.</param>
        /// <param name="listRows">Array of <see cref="ChartListRow"/>; one for each row of data.</param>
        /// <param name="listJust">Justification of the list text.</param>
        /// <param name="verticalMarginSize">Margin in the vertical direction ini the cells.</param>
        /// <param name="horizontalMarginSize">Marging in the horizontal direction in the cells.</param>
        /// <param name="listBlockCellTypes">Cell styles for the cells in the list.</param>
        public static void CreateChart(ITextBlock titleBlock, ITextBlock listBlock, Geom.FPoint location,
            OptiFont cellFont, string chartTitle, TextJustificationStyles titleJust,  ChartListRow[] listRows,
            TextJustificationStyles listJust, float verticalMarginSize, float horizontalMarginSize,
            TextBlockCellType[] listBlockCellTypes)
        {
            // With no rows there is nothing to show, so both blocks are left uncreated.
            if (listRows.Length < 1)
                return;

            // Initialize propeties
            TextBlockProperties titleBlockProps = new TextBlockProperties();
            TextBlockProperties listBlockProps = new TextBlockProperties();
            titleBlockProps.RowCount = 1;
            listBlockProps.RowCount = listRows.Length;
            titleBlockProps.ColumnCount = 1;
            // This overload always builds a single list column; only the first cell of each row is
            // shown.
            listBlockProps.ColumnCount = 1;

            //Initialize and create title text block
            TextBlockCreationArgs args = new TextBlockCreationArgs(location, 1.0f, 1.0f, titleBlockProps);
            titleBlock.Create(args);

            ITextBlockCell currCell;
            currCell = titleBlock[0, 0];
            currCell.Properties.Text = chartTitle;
            currCell.Properties.CellFont = cellFont;
            currCell.Properties.TextJustification = titleJust;

            //Initialize and create list text block
            args = new TextBlockCreationArgs(location, 1.0f, 1.0f, listBlockProps);
            listBlock.Create(args);

            //Calculate title text heights, widths, and positions
            SizeF calculatedSizeTitle = currCell.CalculateLargestTextSizeInCell();
            float titleHeight = calculatedSizeTitle.Height;

            //Calculate text widths, heights and positions
            float[] rowHeight = new float[listRows.Length];
            // The width array is sized from the first row's cells but only index 0 is filled,
            // since the column count is 1.
            float[] columnWidth = new float[listRows[0].Cells.Length];
            int numCellTypes = listBlockCellTypes == null ? 0 : listBlockCellTypes.Length;

            for (int i = 0; i < listBlock.Properties.RowCount; i++)
            {
                ChartListRow listRow = listRows[i];
                for (int j = 0; j < listBlock.Properties.ColumnCount; j++)
                {
                    ChartListCell blockData = listRow[j];
                    ITextBlockCell cell = listBlock[i, j];
                    TextBlockCellProperties cellProperties = cell.Properties;
                    cell.HorizontalMargin = horizontalMarginSize;
                    cell.VerticalMargin = verticalMarginSize;

                    //Set cell properties
                    cellProperties.CellFont = cellFont;
                    cellProperties.TextJustification = listJust;
                    cellProperties.Text = blockData.Value;
                    if (listRow.Color != Color.Empty)
                        cellProperties.CellFontColor = listRow.Color;
                    if (j < numCellTypes)
                        cellProperties.CellType = listBlockCellTypes[j];

                    //Prepare chart width and height data.
                    SizeF calculatedSize = cell.CalculateLargestTextSizeInCell();
                    rowHeight[i] = Math.Max(calculatedSize.Height, rowHeight[i]);
                    columnWidth[j] = Math.Max(calculatedSize.Width, columnWidth[j]);
                }
            }

            //Calculate table length
            float tableLength = 0;
            for (int i = 0; i < columnWidth.Length; i++)
            {
                tableLength += columnWidth[i];
            }

            //If title length > max length of table columns, use title length, to ensure title is readable
            tableLength = Math.Max(tableLength, calculatedSizeTitle.Width);

            //Set head and list cell widths, and proportional length
            for (int i = 0; i < listBlock.Properties.ColumnWidthPercentages.GetLength(0); i++)
            {
                listBlock.Properties.ColumnWidthPercentages[i] = columnWidth[i] / tableLength;
            }

            float listTableHeight = 0;
            for (int i = 0; i < rowHeight.Length; i++)
            {
                listTableHeight += rowHeight[i];
            }

            //Set sizes of blocks
            titleBlock.Size = new SizeF(tableLength, titleHeight);
            listBlock.Size = new SizeF(tableLength, listTableHeight);

            //Shift list block below the title
            Geom.Transform shiftListBlockTransform = new Geom.Transform();
            shiftListBlockTransform.Translate(new Geom.FPoint(0, -titleHeight));
            ((IModify)listBlock).GeometricTransform(shiftListBlockTransform);

            // Text angles are reset to 0 so the chart reads horizontally whatever the blocks held
            // before.
            titleBlock.TextAngle = 0;
            listBlock.TextAngle = 0;
        }

        /// <summary>
        /// Create a chart using the provided blocks and data.
        /// </summary>
        /// <param name="titleBlock">Title text block.</param>
        /// <param name="headerBlock">Header text block.</param>
        /// <param name="listBlock">List text block.</param>
        /// <param name="location">The location for the chart.</param>
        /// <param name="cellFont">Font to use for the header and list texts.</param>
        /// <param name="chartTitle">Title text.</param>
        /// <param name="titleJust">Title justification style.</param>
        /// <param name="headerData">The header text values.</param>
        /// <param name="headerJust">The header justification.</param>
        /// <param name="listData">The data as: rows[headerData.Length{columns}].</param>
        /// <param name="listJust">Justification of the list text.</param>
        /// <param name="verticalMarginSize">Margin in the vertical direction ini the cells.</param>
        /// <param name="horizontalMarginSize">Marging in the horizontal direction in the cells.</param>
        /// <param name="listBlockCellTypes">Optional <see cref="Daldaren.Shared.DisplayProperties.TextBlockCellType">TextBlockCellType</see>
        /// index corresponding to the type of cells in the list.</param>
        public static void CreateChart(ITextBlock titleBlock, ITextBlock headerBlock, ITextBlock listBlock, Geom.FPoint location, 
                OptiFont cellFont, string chartTitle, TextJustificationStyles titleJust, string[] headerData, 
                TextJustificationStyles headerJust, string[,] listData, TextJustificationStyles listJust, 
                float verticalMarginSize, float horizontalMarginSize, 
                TextBlockCellType[] listBlockCellTypes)
        {
            //Create the list to hold the list rows
            List<ChartListRow> chartListRows = new List<ChartListRow>();

            //Loop through the list data
            for (int i = 0; i < listData.GetLength(0); i++)
            {
                // Each rectangular array row becomes a ChartListRow with no color, so the main
                // overload leaves font colors alone.
                List<ChartListCell> listRow = new List<ChartListCell>();
                for (int j = 0; j < listData.GetLength(1); j++)
                {
                    listRow.Add(new ChartListCell(listData[i, j]));
                }
                chartListRows.Add(new ChartListRow(Color.Empty, listRow.ToArray()));
            }
            //Create the chart
            CreateChart(titleBlock, headerBlock, listBlock, location, cellFont, chartTitle, titleJust, headerData, headerJust, 
                chartListRows.ToArray(), listJust, verticalMarginSize, horizontalMarginSize, listBlockCellTypes);
        }


        /// <summary>
        /// Create a chart using the provided blocks and data. The title is the only data row that will be displayed.
        /// The title and list cells are left justified.
        /// </summary>
        /// <param name="titleBlock">Title text block.</param>
        /// <param name="listBlock">List text block.</param>
        /// <param name="location">The location for the chart.</param>
        /// <param name="cellFont">Font to use for the header and list texts.</param>
        /// <param name="chartTitle">Title text.</param>
        /// <param name="titleJust">Title justification style.</param>
        /// <param name="listData">The data as: rows[headerData.Length{columns}].</param>
        /// <param name="listJust">Justification of the list text.</param>
        /// <param name="verticalMarginSize">Margin in the vertical direction ini the cells.</param>
        /// <param name="horizontalMarginSize">Marging in the horizontal direction in the cells.</param>
        /// <param name="listBlockCellTypes">Optional <see cref="Daldaren.Shared.DisplayProperties.TextBlockCellType">TextBlockCellType</see>
        /// index corresponding to the type of cells in the list.</param>
        public static void CreateChart(ITextBlock titleBlock, ITextBlock listBlock, Geom.FPoint location,
                OptiFont cellFont, string chartTitle, TextJustificationStyles titleJust, string[,] listData, 
                TextJustificationStyles listJust, float verticalMarginSize, float horizontalMarginSize,
                TextBlockCellType[] listBlockCellTypes)
        {
            //Create the list to hold the list rows
            List<ChartListRow> chartListRows = new List<ChartListRow>();

            //Loop through the list data
            for (int i = 0; i < listData.GetLength(0); i++)
            {
                // Same conversion as the header overload: one uncolored ChartListRow per array
                // row.
                List<ChartListCell> listRow = new List<ChartListCell>();
                for (int j = 0; j < listData.GetLength(1); j++)
                {
                    listRow.Add(new ChartListCell(listData[i, j]));
                }
                chartListRows.Add(new ChartListRow(Color.Empty, listRow.ToArray()));
            }
            //Create the chart
            CreateChart(titleBlock, listBlock, location, cellFont, chartTitle, titleJust, chartListRows.ToArray(), 
                listJust, verticalMarginSize, horizontalMarginSize, listBlockCellTypes);
        }

        /// <summary>
        /// Create a chart using the provided blocks and data.
        /// </summary>
        /// <param name="titleBlock">Title text block.</param>
        /// <param name="headerBlock">Header text block.</param>
        /// <param name="listBlock">List text block.</param>
        /// <param name="location">The location for the chart.</param>
        /// <param name="cellFont">Font to use for the header and list texts.</param>
        /// <param name="chartTitle">Title text.</param>
        /// <param name="titleJust">Title justification style.</param>
        /// <param name="headerData">The header text values.</param>
        /// <param name="headerJust">The header justification.</param>
        /// <param name="listData">The data as: rows[headerData.Length{columns}].</param>
        /// <param name="listJust">Justification of the list text.</param>
        /// <param name="verticalMarginSize">Margin in the vertical direction ini the cells.</param>
        /// <param name="horizontalMarginSize">Marging in the horizontal direction in the cells.</param>
        public static void CreateChart(ITextBlock titleBlock, ITextBlock headerBlock, ITextBlock listBlock, Geom.FPoint location,
                OptiFont cellFont, string chartTitle, TextJustificationStyles titleJust, string[] headerData, TextJustificationStyles headerJust,
                string[,] listData, TextJustificationStyles listJust, float verticalMarginSize, float horizontalMarginSize)
        {
            // Passing null for the cell types keeps every list cell at its default type.
            CreateChart(titleBlock, headerBlock, listBlock, location, cellFont, chartTitle, titleJust, headerData, headerJust, listData, listJust, verticalMarginSize, horizontalMarginSize, null);
        }
        
        /// <summary>
        /// Create a chart using the provided blocks and data. The title is the only data row that will be displayed.
        /// The title and list cells are left justified.
        /// </summary>
        /// <param name="titleBlock">Title text block.</param>
        /// <param name="listBlock">List text block.</param>
        /// <param name="location">The location for the chart.</param>
        /// <param name="cellFont">Font to use for the header and list texts.</param>
        /// <param name="chartTitle">Title text.</param>
        /// <param name="titleJust">Title justification style.</param>
        /// <param name="listData">The data as: rows[headerData.Length{columns}].</param>
        /// <param name="listJust">Justification of the list text.</param>
        /// <param name="verticalMarginSize">Margin in the vertical direction ini the cells.</param>
        /// <param name="horizontalMarginSize">Marging in the horizontal direction in the cells.</param>
        public static void CreateChart(ITextBlock titleBlock, ITextBlock listBlock, Geom.FPoint location,
                OptiFont cellFont, string chartTitle, TextJustificationStyles titleJust, string[,] listData, 
                TextJustificationStyles listJust, float verticalMarginSize, float horizontalMarginSize)
        {
            // Passing null for the cell types keeps every list cell at its default type.
            CreateChart(titleBlock, listBlock, location, cellFont, chartTitle, titleJust, listData, listJust, verticalMarginSize, horizontalMarginSize, null);
        }
    }
}
