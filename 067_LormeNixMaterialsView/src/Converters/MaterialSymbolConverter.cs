/*
 * Draws a small preview of a material symbol: its shapes scaled into a 20 by 20 box, coloured and
 * rotated from the handle's settings, followed by a scale label. A new Canvas is built on every
 * call, and it comes back empty when the symbol id is Guid.Empty or the definition is not found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.SymbolsLibrary;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Security;

namespace LormeNix.Materials.View.Converters
{
  internal sealed class MaterialSymbolConverter : OneWayToTargetValueConverter
  {
    #region Methods (1)

    // Public Methods (1) 

    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
      double width = 20;
      double height = 20;
      // The canvas is three boxes wide so the label at x = 25 fits beside the 20-unit symbol.
      var materialSymbolCanvas = new Canvas { Width = width * 3, Height = height, Margin = new Thickness(5, 0, 0, 0) };

      var materialSymbol = value as MaterialSymbolHandle;
      if (materialSymbol != null && materialSymbol.SymbolId != Guid.Empty)
      {
        double scaleX = width / Symbol.Width;
        double scaleY = height / Symbol.Height;

        var renderMidPoint = new Point(width / 2, height / 2);

        SymbolHandle symbol = MaterialApi.Definitions.GetSymbol(materialSymbol.SymbolId);
        if (symbol != null)
        {
          IEnumerable<Shape> shapes = symbol.Composite.ToShapes();
          foreach (Shape shape in shapes)
          {
            ShapesHelper.ScaleShape(shape, scaleX, scaleY);

            // The stored angle is converted to degrees, the unit RotateTransform expects.
            double angleRotation = ((UnitConverter<AngleMeasurementUnit, double>)UnitsAPI.Instance.GetConverter(MeasurementType.Angle)).ConvertToExternal(materialSymbol.Angle, AngleMeasurementUnit.Degree);
            // RotateTransform centres are in the shape's own coordinates, so the box midpoint (10,
            // 10) is shifted by the shape's margin, e.g. a left margin of 4 gives a centre x of 6.
            double shapeMidPointX = renderMidPoint.X - shape.Margin.Left;
            double shapeMidPointY = renderMidPoint.Y - shape.Margin.Top;

            shape.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString(materialSymbol.StrokeColor));
            // A zero line weight still draws a 0.25 stroke; otherwise half the weight is used,
            // e.g. 3 gives 1.5.
            shape.StrokeThickness = materialSymbol.LineWeight == 0 ? 0.25 : materialSymbol.LineWeight / 2d;
            shape.Fill = new SolidColorBrush((Color)ColorConverter.ConvertFromString(materialSymbol.FillColor));
            shape.RenderTransform = new RotateTransform(angleRotation, shapeMidPointX, shapeMidPointY);
            materialSymbolCanvas.Children.Add(shape);
          }

          // Scale is shown as a percentage, e.g. 0.5 displays "50%".
          var tb = new TextBlock { Text = string.Format("{0}%", materialSymbol.Scale * 100), Margin = new Thickness(3) };
          Canvas.SetLeft(tb, 25);
          materialSymbolCanvas.Children.Add(tb);
        }
      }

      return materialSymbolCanvas;
    }

    #endregion Methods
  }
}
