/*
 * Shows the view model's symbol collection as a grid of thumbnails on a canvas, previews one
 * chosen symbol at a larger size, and lets the user add, edit, copy and delete user-defined
 * symbols through a SymbolEditor dialog. CreateSymbolDisplay is the central redraw: it clears the
 * canvas, builds empty grid cells, fills them with symbols in collection order, then redraws the
 * preview. A single click enlarges ("focuses") a cell and remembers it in shared fields, and a
 * double click copies that cell's id into the preview labels. Stroke color, fill color, angle and
 * line weight are read from the controls on every redraw. Every change to the collection sets
 * HasChanges and redraws, and OK validates scale, angle and line weight before closing with a true
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using LormeNix.Foundation.Utilities.SymbolsLibrary;
using LormeNix.Materials.ModelAccess;
using LormeNix.MaterialManagement.Resources;
using Color = System.Windows.Media.Color;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Interaction logic for MaterialSymbolView.xaml
    /// </summary>
    public partial class MaterialSymbolView : Window
    {
        /// <summary>
        /// Position of the focused cell within _symbolsCanvas.Children, or -1 when no cell is
        /// focused; the double-click handler relies on it.
        /// </summary>
        private int _currentIndex = -1;
        /// <summary>
        /// Last focused cell; Edit, Copy and Delete read the symbol id from its label, and
        /// ResetOldSymbol restores its layout.
        /// </summary>
        private SymbolDisplay _previousDisplay;
        /// <summary>
        /// Z-index, left and top of the focused cell as they were before FocusSymbol enlarged and
        /// possibly shifted it, kept so ResetOldSymbol can put the cell back.
        /// </summary>
        private int _zIndex;
        private double _left;
        private double _top;
        /// <summary>
        /// Every drawing and editing method reads the collection through this cast, so DataContext
        /// must be set before any of them runs.
        /// </summary>
        private InventoryViewModel ViewModel => (InventoryViewModel)DataContext;

        public MaterialSymbolView(InventoryViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;

            // Both combo boxes list the static properties of Colors rather than colors, so the
            // actual color is later read with GetValue(null, null).
            _strokeColorComboBox.ItemsSource = typeof(Colors).GetProperties();
            _fillColorComboBox.ItemsSource = typeof(Colors).GetProperties();

            // The preview reads this label back as a Guid, so it must hold a Guid from the start;
            // Guid.Empty means no symbol is previewed.
            _selectedSymbolIdLabel.Content = Guid.Empty;
            _selectedSymbolIsUserDefinedLabel.Content = null;

            _strokeColorComboBox.SelectedItem = GetColorInfo(Colors.Black);
            _fillColorComboBox.SelectedItem = GetColorInfo(Colors.Transparent);
            _scaleTextBox.Text = @"100";
            _angleTextBox.Text = @"0";
            _lineWeightComboBox.SelectedValue = 1;
            _lineWeightComboBox.Text = @"1";

            // DataContext is assigned above, so the first full draw can read the collection.
            CreateSymbolDisplay();
        }

        /// <summary>
        /// Returns one less than the collection's Count; DrawGrid uses it only to decide how many
        /// rows the canvas needs.
        /// </summary>
        private int GetSymbolCount()
        {
            return ViewModel.Data.SymbolCollection.Count - 1;
        }

        /// <summary>
        /// Shared by the draw and editor paths: a missing color selection falls back to black for
        /// both stroke and fill, an unparsable angle becomes 0 through TryParse, and a missing line
        /// weight becomes 1.
        /// </summary>
        private void GetSymbolProperties(out Color strokeColor, out Color fillColor, out float angle, out int lineWeight)
        {
            strokeColor = _strokeColorComboBox.SelectedItem == null ? Colors.Black: (Color)(_strokeColorComboBox.SelectedItem as PropertyInfo).GetValue(null, null);
            fillColor = _fillColorComboBox.SelectedItem == null ? Colors.Black : (Color)(_fillColorComboBox.SelectedItem as PropertyInfo).GetValue(null, null);
            float.TryParse(_angleTextBox.Text, out angle);
            lineWeight = _lineWeightComboBox.SelectedItem != null ? Convert.ToInt16(_lineWeightComboBox.SelectedItem) : 1;
        }

        /// <summary>
        /// Builds only empty SymbolDisplay cells; DrawSymbols later fills them by child index, so
        /// this must run first on a cleared canvas.
        /// </summary>
        private void DrawGrid()
        {
            int symbolCount = GetSymbolCount();
            double w = _symbolsCanvas.Width / Symbol.Width;
            // For example, a 400-wide canvas with Symbol.Width 40 gives 10 columns, and 23 symbols
            // need Math.Ceiling(2.3) = 3 rows.
            double rowCount = Math.Ceiling((double)symbolCount / w);
            double h = rowCount * Symbol.Height;
            // The canvas never shrinks below its MinHeight, so a short collection still gets a
            // full page of empty cells.
            _symbolsCanvas.Height = Math.Max(_symbolsCanvas.MinHeight, h);
            double top = 0;
            double left = 0;

            // The do-while always adds at least one cell and keeps adding whole rows until the
            // next row would start at or below the canvas height.
            do
            {
                SymbolDisplay symbolDisplay = new SymbolDisplay();
                Canvas.SetLeft(symbolDisplay, left);
                Canvas.SetTop(symbolDisplay, top);
                _symbolsCanvas.Children.Add(symbolDisplay);

                left += Symbol.Width;
                // Wraps to a new row once the next cell would start at or past the right edge.
                if (left >= _symbolsCanvas.Width)
                {
                    left = 0;
                    top += Symbol.Height;
                }
            } while (top < _symbolsCanvas.Height);
        }

        /// <summary>
        /// Fills the cell at child position index, which DrawGrid must already have created; the
        /// cell's labels keep the id and user-defined flag that focusing and the buttons read
        /// later.
        /// </summary>
        private void DrawSymbol(SymbolHandle symbol, Color symbolStrokeColor, Color symbolFillColor, float symbolAngle, int symbolLineWeight, int index)
        {
            SymbolDisplay element = _symbolsCanvas.Children[index] as SymbolDisplay;
            element.SymbolIdLabel.Content = symbol.Id;
            element.SymbolIsUserDefinedLabel.Content = symbol.IsUserDefined;
            Point centerOfRegion = new Point(element.Width / 2, element.Height / 2);

            var shapes = ShapesXMLConverter.ToShapes(symbol.Composite);
            foreach (var shape in shapes)
            {
                shape.Stroke = new SolidColorBrush(symbolStrokeColor);
                // A weight of 0 draws a hairline of 0.25, and any other weight is halved, so
                // weight 3 gives a thickness of 1.5.
                shape.StrokeThickness = symbolLineWeight == 0 ? 0.25f : symbolLineWeight / 2f;
                shape.Fill = new SolidColorBrush(symbolFillColor);
                // The rotation center is given in the shape's own coordinates, so the margin is
                // subtracted to make every shape turn about the center of the cell.
                shape.RenderTransform = new RotateTransform(symbolAngle, centerOfRegion.X - shape.Margin.Left, centerOfRegion.Y - shape.Margin.Top);
                element.SymbolCanvas.Children.Add(shape);
            }
        }

        private void DrawSymbols()
        {
            // Cells are about to be redrawn, so any enlarged cell is restored and the remembered
            // index dropped.
            ResetOldSymbol();
            _currentIndex = -1;

            GetSymbolProperties(out Color symbolStrokeColor,out Color symbolFillColor,out float symbolAngle,out int symbolLineWeight);
            int index = 0;

            foreach (SymbolHandle symbol in ViewModel.Data.SymbolCollection)
            {
                // Entries with an empty id are skipped without advancing index, so the visible
                // cells stay packed with no gaps.
                if (symbol.Id == Guid.Empty)
                {
                    continue;
                }

                DrawSymbol(symbol, symbolStrokeColor, symbolFillColor, symbolAngle, symbolLineWeight, index);
                index++;
            }
        }

        /// <summary>
        /// Redraws the large preview from the id held in _selectedSymbolIdLabel; if no symbol has
        /// that id, including Guid.Empty, the preview stays blank.
        /// </summary>
        public void DrawSelectedSymbol()
        {
            _selectedSymbolCanvas.Children.Clear();
            Guid id = (Guid)_selectedSymbolIdLabel.Content;

            SymbolHandle symbol = ViewModel.Data.SymbolCollection.Find(id);
            if (symbol != null)
            {
                Color symbolStrokeColor = _strokeColorComboBox.SelectedItem == null ? Colors.Black : (Color)(_strokeColorComboBox.SelectedItem as PropertyInfo).GetValue(null, null);
                Color symbolFillColor = _fillColorComboBox.SelectedItem == null ? Colors.Black : (Color)(_fillColorComboBox.SelectedItem as PropertyInfo).GetValue(null, null);
                float.TryParse(_angleTextBox.Text, out float symbolAngle);
                int symbolLineWeight = _lineWeightComboBox.SelectedItem != null ? Convert.ToInt16(_lineWeightComboBox.SelectedItem) : 1;

                Point centerOfRegion = new Point(_selectedSymbolCanvas.Width / 2, _selectedSymbolCanvas.Height / 2);

                var shapes = ShapesXMLConverter.ToShapes(symbol.Composite);
                foreach (var shape in shapes)
                {
                    // Shapes are stored at Symbol size and stretched to the preview canvas; with a
                    // 200-wide preview and Symbol.Width 40 each shape is scaled by 5.
                    double scaleWidth = _selectedSymbolCanvas.Width / Symbol.Width;
                    double scaleTop = _selectedSymbolCanvas.Height / Symbol.Height;

                    ShapesHelper.ScaleShape(shape, scaleWidth, scaleTop);

                    shape.Stroke = new SolidColorBrush(symbolStrokeColor);
                    shape.StrokeThickness = symbolLineWeight == 0 ? 0.25f : symbolLineWeight / 2f;
                    shape.Fill = new SolidColorBrush(symbolFillColor);
                    shape.RenderTransform = new RotateTransform(symbolAngle, centerOfRegion.X - shape.Margin.Left, centerOfRegion.Y - shape.Margin.Top);
                    _selectedSymbolCanvas.Children.Add(shape);
                }
            }
        }

        /// <summary>
        /// Undoes FocusSymbol on the last focused cell using the saved z-index and position, then
        /// disables Copy, Edit and Delete until another cell is focused.
        /// </summary>
        private void ResetOldSymbol()
        {
            if (_previousDisplay != null)
            {
                _previousDisplay.RenderTransform = null;
                _previousDisplay.BorderThickness = new Thickness(0, 0, 1, 1);
                Panel.SetZIndex(_previousDisplay, _zIndex);
                Canvas.SetLeft(_previousDisplay, _left);
                Canvas.SetTop(_previousDisplay, _top);
            }

            _copyButton.IsEnabled = false;
            SetButtons(false);
        }

        /// <summary>
        /// Only cells that hold shapes can be focused, so clicking an empty cell leaves nothing
        /// selected.
        /// </summary>
        private void FocusSymbol(SymbolDisplay display)
        {
            if (display.SymbolCanvas.Children.Count > 0)
            {
                _currentIndex = _symbolsCanvas.Children.IndexOf(display);
                // The cell is drawn at double size and raised to z-index 150 so that it covers its
                // neighbours.
                display.RenderTransform = new ScaleTransform(2, 2);
                display.BorderThickness = new Thickness(1, 1, 2, 2);

                _zIndex = Panel.GetZIndex(display);
                Panel.SetZIndex(display, 150);

                _left = Canvas.GetLeft(display);
                // A cell touching the right edge is moved one width to the left so the enlarged
                // cell stays on the canvas: with canvas width 400 and cell width 40, a cell at 360
                // moves to 320.
                if (_left + display.Width >= _symbolsCanvas.Width)
                {
                    double left = _left - display.Width;
                    Canvas.SetLeft(display, left);
                }

                _top = Canvas.GetTop(display);
                // The same shift applies upwards for a cell touching the bottom edge.
                if (_top + display.Height >= _symbolsCanvas.Height)
                {
                    double top = _top - display.Height;
                    Canvas.SetTop(display, top);
                }

                _copyButton.IsEnabled = true;

                // Any symbol can be copied, but Edit and Delete are enabled only for user-defined
                // symbols; the cast needs the bool that DrawSymbol put into this label.
                if ((bool)display.SymbolIsUserDefinedLabel.Content)
                {
                    SetButtons(true);
                }

                _previousDisplay = display;
            }
        }

        /// <summary>
        /// Full redraw in the order grid, symbols, preview; the handlers call it after any change
        /// to colors, weight, angle or the collection.
        /// </summary>
        public void CreateSymbolDisplay()
        {
            _symbolsCanvas.Children.Clear();
            DrawGrid();
            DrawSymbols();
            DrawSelectedSymbol();
        }

        /// <summary>
        /// Parses as float and checks the inclusive range, so "2.5" passes a 0 to 9 check and text
        /// that does not parse always fails.
        /// </summary>
        private bool IsValueAllowed(string s, int minAllowed, int maxAllowed)
        {
            if (float.TryParse(s, out float value) && value >= minAllowed && value <= maxAllowed)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A click inside a cell usually lands on one of its shapes or labels, so the handler walks
        /// up the visual tree until it reaches the enclosing SymbolDisplay.
        /// </summary>
        private void SymbolsCanvas_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 1)
            {
                SymbolDisplay element = null;
                if (e.OriginalSource is SymbolDisplay)
                {
                    element = e.OriginalSource as SymbolDisplay;
                }
                else if (e.OriginalSource is FrameworkElement)
                {
                    DependencyObject current = e.OriginalSource as FrameworkElement;
                    while (current != null && !(current is SymbolDisplay))
                    {
                        current = VisualTreeHelper.GetParent(current);
                    }

                    element = current as SymbolDisplay;
                }

                if (element != null)
                {
                    // Any earlier focus is undone before the new cell is enlarged.
                    ResetOldSymbol();
                    _currentIndex = -1;
                    FocusSymbol(element);
                }
            }
            else if (e.ClickCount == 2 && _currentIndex != -1)
            {
                // Choosing a symbol turns off the default setting, so the property controls are
                // enabled again.
                if (_isDefaultCheckBox.IsChecked == true)
                {
                    _isDefaultCheckBox.IsChecked = false;
                    _strokeColorComboBox.IsEnabled = true;
                    _fillColorComboBox.IsEnabled = true;
                    _scaleTextBox.IsEnabled = true;
                    _angleTextBox.IsEnabled = true;
                    _lineWeightComboBox.IsEnabled = true;
                }

                var display = (SymbolDisplay)_symbolsCanvas.Children[_currentIndex];
                _selectedSymbolCanvas.Children.Clear();
                // The preview follows the focused cell's id and flag, copied from the cell's
                // labels.
                _selectedSymbolIdLabel.Content = display.SymbolIdLabel.Content;
                _selectedSymbolIsUserDefinedLabel.Content = display.SymbolIsUserDefinedLabel.Content;
                DrawSelectedSymbol();
            }
        }

        /// <summary>
        /// Checking the box clears the previewed symbol and resets every property control to the
        /// same defaults the constructor uses before disabling them; unchecking only enables the
        /// controls again.
        /// </summary>
        private void IsDefaultCheckBox_Click(object sender, RoutedEventArgs e)
        {
            bool check = _isDefaultCheckBox.IsChecked == true;
            if (check)
            {
                _selectedSymbolCanvas.Children.Clear();
                _selectedSymbolIdLabel.Content = Guid.Empty;
                _selectedSymbolIsUserDefinedLabel.Content = null;
                // Changing these selections raises SelectionChanged, which redraws through the
                // handlers below.
                _strokeColorComboBox.SelectedItem = GetColorInfo(Colors.Black);
                _fillColorComboBox.SelectedItem = GetColorInfo(Colors.Transparent);
                _scaleTextBox.Text = @"100";
                _angleTextBox.Text = @"0";
                _lineWeightComboBox.Text = @"1";
            }

            _strokeColorComboBox.IsEnabled = !check;
            _fillColorComboBox.IsEnabled = !check;
            _scaleTextBox.IsEnabled = !check;
            _angleTextBox.IsEnabled = !check;
            _lineWeightComboBox.IsEnabled = !check;
        }

        private void StrokeColorComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CreateSymbolDisplay();
        }

        private void FillColorComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CreateSymbolDisplay();
        }

        private void LineWeightComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CreateSymbolDisplay();
        }

        /// <summary>
        /// The angle is applied when the text box loses focus rather than on every keystroke.
        /// </summary>
        private void AngleTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            CreateSymbolDisplay();
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            CloseView(false);
        }

        private void CloseView(bool dialogResult)
        {
            DialogResult = dialogResult;
            Close();
        }

        /// <summary>
        /// Checks scale 1 to 1000, angle 0 to 360 and line weight 0 to 9; only the first failing
        /// value is reported, and the dialog stays open.
        /// </summary>
        private void OKButton_OnClick(object sender, RoutedEventArgs e)
        {
            string message = null;

            if (!IsValueAllowed(_scaleTextBox.Text, 1, 1000))
            {
                message = Resource.MaterialSymbol_Scale_InvalidMessage;
            }
            else if (!IsValueAllowed(_angleTextBox.Text, 0, 360))
            {
                message = Resource.MaterialSymbol_Angle_InvalidMessage;
            }
            else if (!IsValueAllowed(_lineWeightComboBox.Text, 0, 9))
            {
                message = Resource.MaterialSymbol_LineWeight_InvalidMessage;
            }

            if (message != null)
            {
                MessageBox.Show(message);
                return;
            }

            CloseView(true);
        }

        private void SetButtons(bool isEnabled)
        {
            _editButton.IsEnabled = isEnabled;
            _deleteButton.IsEnabled = isEnabled;
        }

        /// <summary>
        /// The owner is set so the editor opens over this window.
        /// </summary>
        private SymbolEditor CreateSymbolEditor(Color strokeColor, Color fillColor, int lineWeight)
        {
            SymbolEditor symbolEditor = new SymbolEditor(strokeColor, fillColor, lineWeight)
            {
                Owner = Window.GetWindow(this)
            };

            return symbolEditor;
        }

        /// <summary>
        /// Nothing changes if the editor is cancelled or its canvas is empty, so a new symbol that
        /// was never drawn is simply discarded.
        /// </summary>
        private void ShowSymbolEditor(SymbolEditor symbolEditor, SymbolHandle symbol, bool add)
        {
            if (symbolEditor.ShowDialog() == true && symbolEditor._editorCanvas.Children.Count > 0)
            {
                // Shapes are shrunk from editor-canvas size to Symbol size, the inverse of the
                // scaling in EditButton_OnClick; a 400-wide editor and Symbol.Width 40 give a
                // factor of 0.1.
                double scaleWidth = Symbol.Width / symbolEditor._editorCanvas.Width;
                double scaleTop = Symbol.Height / symbolEditor._editorCanvas.Height;
                List<Shape> shapeList = new List<Shape>();

                foreach (UIElement element in symbolEditor._editorCanvas.Children)
                {
                    Shape shape = (Shape)element;
                    ShapesHelper.ScaleShape(shape, scaleWidth, scaleTop);
                    shapeList.Add(shape);
                }

                // The stored composite is trimmed so its XML stays within the length limit.
                symbol.Composite = CreateLengthLimitedCompositeSymbolShape(shapeList);

                if (add)
                {
                    ViewModel.Data.SymbolCollection.Add(symbol);
                }
                else
                {
                    // An edited symbol keeps its id, so inventory rows that use it as primary or
                    // secondary symbol are told to refresh that property.
                    foreach (InventoryHandle inventoryHandle in ViewModel.GridDataSource)
                    {
                        if (inventoryHandle is MaterialSymbolInventoryHandle materialSymbolInventoryHandle)
                        {
                            if (materialSymbolInventoryHandle.PrimarySymbol?.SymbolId == symbol.Id)
                            {
                                materialSymbolInventoryHandle.ForcePropertyChanged(nameof(MaterialSymbolInventoryHandle.PrimarySymbol));
                            }

                            if (materialSymbolInventoryHandle.SecondarySymbol?.SymbolId == symbol.Id)
                            {
                                materialSymbolInventoryHandle.ForcePropertyChanged(nameof(MaterialSymbolInventoryHandle.SecondarySymbol));
                            }
                        }
                    }
                }

                ViewModel.HasChanges = true;
                CreateSymbolDisplay();
            }
        }

        private void AddButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The angle is discarded because the editor takes only colors and line weight.
            GetSymbolProperties(out Color symbolStrokeColor, out Color symbolFillColor, out float _, out int symbolLineWeight);
            
            SymbolEditor symbolEditor = CreateSymbolEditor(symbolStrokeColor, symbolFillColor, symbolLineWeight);
            int nextSortOrder = ViewModel.Data.SymbolCollection.GetNextSortOrder();
            // The new handle gets a fresh id, the next sort order and no composite; it joins the
            // collection only if ShowSymbolEditor accepts the editor result.
            SymbolHandle symbol = new SymbolHandle(Guid.NewGuid(), true,  nextSortOrder, null);

            ShowSymbolEditor(symbolEditor, symbol, true);
        }

        private void EditButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Uses the focused cell, since the Edit button is enabled only while a user-defined
            // cell is focused.
            Guid id = (Guid)_previousDisplay.SymbolIdLabel.Content;
            SymbolHandle symbol = ViewModel.Data.SymbolCollection.Find(id);

            if (symbol == null)
            {
                return;
            }

            GetSymbolProperties(out Color symbolStrokeColor, out Color symbolFillColor, out float _, out int symbolLineWeight);
            SymbolEditor symbolEditor = CreateSymbolEditor(symbolStrokeColor, symbolFillColor, symbolLineWeight);

            // Scales in the opposite direction to ShowSymbolEditor, enlarging the stored shapes to
            // fill the editor canvas.
            double scaleWidth = symbolEditor._editorCanvas.Width / Symbol.Width;
            double scaleHeight = symbolEditor._editorCanvas.Height / Symbol.Height;
            double scale = Math.Max(scaleWidth, scaleHeight);

            foreach (Shape shape in ShapesXMLConverter.ToShapes(symbol.Composite))
            {
                shape.Stroke = new SolidColorBrush(symbolStrokeColor);
                shape.Fill = new SolidColorBrush(symbolFillColor);
                shape.StrokeThickness = symbolLineWeight == 0 ? 0.25f : symbolLineWeight / 2f;
                // The stroke thickness is multiplied by the larger of the two ratios so that lines
                // keep their relative weight on the bigger canvas.
                shape.StrokeThickness *= scale;

                ShapesHelper.ScaleShape(shape, scaleWidth, scaleHeight);
                symbolEditor._editorCanvas.Children.Add(shape);
            }

            ShowSymbolEditor(symbolEditor, symbol, false);
        }

        private void CopyButton_OnClick(object sender, RoutedEventArgs e)
        {
            Guid id = (Guid)_previousDisplay.SymbolIdLabel.Content;
            SymbolHandle symbol = ViewModel.Data.SymbolCollection.Find(id);

            if (symbol != null)
            {
                int nextSortOrder = ViewModel.Data.SymbolCollection.GetNextSortOrder();
                // The copy gets a fresh id, the next sort order and a cloned composite.
                SymbolHandle symbolCopy = new SymbolHandle(Guid.NewGuid(), true, nextSortOrder, symbol.Composite.Clone());
                ViewModel.Data.SymbolCollection.Add(symbolCopy);
            }

            // HasChanges is set and the grid redrawn even when the focused id was not found.
            ViewModel.HasChanges = true;
            CreateSymbolDisplay();
        }

        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            Guid id = (Guid)_previousDisplay.SymbolIdLabel.Content;
            // The handle is fetched before removal because its sort order is still needed
            // afterwards.
            SymbolHandle symbolToRemove = ViewModel.Data.SymbolCollection.Find(id);
            ViewModel.Data.SymbolCollection.Remove(id);
            int removedSortOrder = symbolToRemove.SortOrder;

            // Closes the gap in sort order: with orders 1, 2, 3, 4 and order 2 deleted, 3 becomes
            // 2 and 4 becomes 3.
            foreach (SymbolHandle symbol in ViewModel.Data.SymbolCollection)
            {
                if (symbol.SortOrder > removedSortOrder)
                {
                    symbol.SortOrder--;
                }
            }

            // If the deleted symbol is being previewed, the preview labels are reset to no symbol.
            if (id == (Guid)_selectedSymbolIdLabel.Content)
            {
                _selectedSymbolIdLabel.Content = Guid.Empty;
                _selectedSymbolIsUserDefinedLabel.Content = null;
            }

            Guid defaultSymbolId = Guid.Empty;
            Color defaultStrokeColor = Colors.Black;
            Color defaultFillColor = Colors.Transparent;
            float defaultScale = 1;
            float defaultAngle = 0;
            int defaultLineWeight = 1;

            // Inventory rows that used the deleted symbol are reset to the default values above;
            // the last argument is true for the primary symbol and false for the secondary one.
            foreach (InventoryHandle inventoryHandle in ViewModel.GridDataSource)
            {
                if (inventoryHandle is MaterialSymbolInventoryHandle materialSymbolInventoryHandle)
                {
                    if (materialSymbolInventoryHandle.PrimarySymbol?.SymbolId == id)
                    {
                        ViewModel.UpdateMaterialSymbol(materialSymbolInventoryHandle, defaultSymbolId, defaultStrokeColor, defaultFillColor, defaultScale, defaultAngle, defaultLineWeight, true);
                    }

                    if (materialSymbolInventoryHandle.SecondarySymbol?.SymbolId == id)
                    {
                        ViewModel.UpdateMaterialSymbol(materialSymbolInventoryHandle, defaultSymbolId, defaultStrokeColor, defaultFillColor, defaultScale, defaultAngle, defaultLineWeight, false);
                    }
                }
            }

            ViewModel.HasChanges = true;
            CreateSymbolDisplay();
        }

        /// <summary>
        /// Linear search of the Colors properties for the first one whose value equals color; a
        /// color with no named property yields null, which leaves the combo box with no selection.
        /// </summary>
        private PropertyInfo GetColorInfo(Color color)
        {
            var colorsProperties = typeof(Colors).GetProperties();

            foreach (PropertyInfo colorProperty in colorsProperties)
            {
                Color colorPropertyValue = (Color)colorProperty.GetValue(null, null);
                if (color == colorPropertyValue)
                {
                    return colorProperty;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes shapes from the end of the list one at a time until the serialized XML is at
        /// most 4000 characters, then tells the user how many shapes were removed.
        /// </summary>
        private CompositeSymbolShape CreateLengthLimitedCompositeSymbolShape(List<Shape> shapes)
        {
            int removedSymbols = 0;
            var compositeSymbolShape = shapes.ToCompositeSymbolShape();
            var symbolShapes = new List<SymbolShape>(compositeSymbolShape.Shapes);

            while (compositeSymbolShape.ToXml().Length > 4000)
            {
                removedSymbols++;

                int symbolIndexRemove = symbolShapes.Count - 1;
                symbolShapes.RemoveAt(symbolIndexRemove);

                // The composite is given the shortened array each time, so the next ToXml call
                // measures the reduced shape list.
                compositeSymbolShape.Shapes = symbolShapes.ToArray();
            }

            if (removedSymbols > 0)
            {
                MessageBox.Show(string.Format(Resource.Symbol_ExcededMaximumLength, removedSymbols), @"Symbol Editor");
            }

            return compositeSymbolShape;
        }
    }
}
