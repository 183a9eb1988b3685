/*
 * Draws a ruler strip in inches or centimetres: a tiled DrawingBrush paints the tick marks on two
 * rectangles, and a Canvas per rectangle holds the numeric labels. Every label and tick position
 * is a fixed unit width multiplied by ZoomRate, and both ticks and labels thin out as ZoomRate
 * drops. The constructor builds everything once from the default values. Later changes to
 * MeasurementUnit, ZoomRate, WidthOfRuler or RulerOffset all run OnZoomRateChanged, which rebuilds
 * labels and brush for the current unit.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// Interaction logic for Ruler.xaml
    /// </summary>
    public partial class Ruler : UserControl
    {
        /// <summary>
        /// Has no change callback, so setting Type does not redraw anything in this class.
        /// </summary>
        private static readonly DependencyProperty TypeProperty =
          DependencyProperty.Register("Type", typeof(RulerType), typeof(Ruler), new PropertyMetadata(RulerType.Horizontal));

        /// <summary>
        /// MeasurementUnit, ZoomRate, WidthOfRuler and RulerOffset share one callback, so changing
        /// any of them rebuilds the whole ruler for the current unit.
        /// </summary>
        private static readonly DependencyProperty MeasurementUnitProperty =
            DependencyProperty.Register("MeasurementUnit", typeof(MeasurementUnits), typeof(Ruler),
            new PropertyMetadata(MeasurementUnits.Inches, OnZoomRateChanged));

        private static readonly DependencyProperty ZoomRateProperty =
            DependencyProperty.Register("ZoomRate", typeof(double), typeof(Ruler), 
            new PropertyMetadata(1.0, OnZoomRateChanged));

        /// <summary>
        /// Applied as the Width of the tick rectangles, and used as the limit past which no label
        /// is placed.
        /// </summary>
        private static readonly DependencyProperty WidthOfRulerProperty =
            DependencyProperty.Register("WidthOfRuler", typeof(double), typeof(Ruler),
            new PropertyMetadata(800.0, OnZoomRateChanged));

        private static readonly DependencyProperty RulerOffsetProperty =
          DependencyProperty.Register("RulerOffset", typeof(double), typeof(Ruler), new PropertyMetadata(0.0, OnZoomRateChanged));

        public enum MeasurementUnits : int { Inches, Centimeters }
        public enum RulerType : int { Horizontal, Vertical }

        /// <summary>
        /// Constructor. If the ruler type is Inches, creates the number from the DependencyProperty.
        /// </summary>
        public Ruler()
        {
            // InitializeComponent must come first because the create methods write to the named
            // rectangles and canvases it sets up.
            InitializeComponent();
            // This first build uses the defaults, Inches at zoom 1.0 and width 800; values set
            // afterwards are handled by OnZoomRateChanged.
            if (MeasurementUnit == MeasurementUnits.Inches)
            {
                CreateNumberInches();
            }
            else if (MeasurementUnit == MeasurementUnits.Centimeters)
            {
                CreateNumberCentimetres();
            }
        }

        /// <summary>
        /// Gets or sets the type of this ruler.
        /// </summary>
        public RulerType Type
        {
            get { return (RulerType)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the measurement unit of this ruler.
        /// </summary>
        public MeasurementUnits MeasurementUnit
        {
            get { return (MeasurementUnits)GetValue(MeasurementUnitProperty); }
            set { SetValue(MeasurementUnitProperty, value); }
        }

        /// <summary>
        /// Gets or sets the zoom ratio of this ruler.
        /// </summary>
        public double ZoomRate
        {
            get { return (double)GetValue(ZoomRateProperty); }
            set { SetValue(ZoomRateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the Width of the ruler.
        /// </summary>
        public double WidthOfRuler
        {
            get { return (double)GetValue(WidthOfRulerProperty); }
            set { SetValue(WidthOfRulerProperty, value); }
        }

        /// <summary>
        /// Gets or sets the offset of the ruler.
        /// </summary>
        public double RulerOffset
        {
            get { return (double)GetValue(RulerOffsetProperty); }
            set { SetValue(RulerOffsetProperty, value); }
        }

        /// <summary>
        /// Creates the numbers part of the Inches type ruler.
        /// </summary>
        private void CreateNumberInches()
        {
            DrawingBrush rulerBrush = CreateRulerInchesBrush();
            rulerX.Fill = rulerBrush;
            rulerY.Fill = rulerBrush;
            double width = WidthOfRuler;
            rulerX.Width = width;
            rulerY.Width = width;


            // 96 units per labelled inch at zoom 1, since WPF measures in units of 1/96 inch. This
            // matches the 96 * ZoomRate tile width of CreateRulerInchesBrush, so each label lines
            // up with a tile boundary.
            double widthPerNumber = 96 * ZoomRate;
            // Caps the loop at labels 0 to 199 when the width check alone would allow more.
            int numberCount = 200;

            rulerXNumber.Children.Clear();
            for (int i = 0; i < numberCount; i++)
            {
                // At zoom 1 and width 800, labels 0 to 8 are placed at 0, 96, ... 768, and i = 9
                // stops the loop because 864 exceeds 800.
                if (i * widthPerNumber > width) break;
                // Below zoom 0.2 only even labels are kept; at zoom 0.1 they are 9.6 apart, giving
                // 0, 2, ... 82 before 84 * 9.6 = 806.4 passes 800.
                if (ZoomRate < 0.2 && i % 2 != 0) continue;
                TextBlock txt = new TextBlock();
                txt.Text = i.ToString();
                Canvas.SetTop(txt, 0);
                // Shifts the label left by 3 units for one digit and 6 for two, so the text sits
                // roughly centred on its mark.
                if (i < 10)
                {
                    Canvas.SetLeft(txt, widthPerNumber * i - 3);
                }
                else
                {
                    Canvas.SetLeft(txt, widthPerNumber * i - 6);
                }
                rulerXNumber.Children.Add(txt);
            }

            rulerYNumber.Children.Clear();
            for (int i = 0; i < numberCount; i++)
            {
                if (i * widthPerNumber > width) break;
                if (ZoomRate < 0.2 && i % 2 != 0) continue;
                TextBlock txt = new TextBlock();
                txt.Text = i.ToString();
                // Each vertical label is turned by -180 degrees, so it reads upside down relative
                // to the horizontal labels; its left offset is unchanged.
                txt.LayoutTransform = new RotateTransform(-180.0);
                Canvas.SetTop(txt, 0);
                if (i < 10)
                {
                    Canvas.SetLeft(txt, widthPerNumber * i - 3);
                }
                else
                {
                    Canvas.SetLeft(txt, widthPerNumber * i - 6);
                }
                rulerYNumber.Children.Add(txt);

            }
        }

        /// <summary>
        /// Creates the numbers part of the Centimetres type ruler.
        /// </summary>
        private void CreateNumberCentimetres()
        {
            DrawingBrush rulerBrush = CreateRulerCentimetresBrush();
            rulerXCentimetres.Fill = rulerBrush;
            rulerYCentimetres.Fill = rulerBrush;


            double width = WidthOfRuler;
            rulerXCentimetres.Width = width;
            rulerYCentimetres.Width = width;


            // 37.79527559055118 is 96 / 2.54, the 96-unit inch expressed per centimetre, and it
            // equals four tick steps of CreateRulerCentimetresBrush, so there is one label per
            // tile. At zoom 1 and width 800, labels 0 to 21 fit, since 22 * 37.795 = 831.5.
            double widthPerNumber = 37.79527559055118 * ZoomRate;
            int numberCount = 300;

            rulerXNumberCentimetres.Children.Clear();
            for (int i = 0; i < numberCount; i++)
            {
                if (i * widthPerNumber > width) break;
                // At zoom 0.1 or less only 0 and labels such as 2, 6, 10, 14, where i + 2 is a
                // multiple of 4, survive. All of these are even, so the next filter removes
                // nothing more.
                if (ZoomRate <= 0.1 && (i + 2) % 4 != 0 && i != 0) continue;
                // From just above 0.1 up to 0.4 only even labels remain.
                if (ZoomRate <= 0.4 && i % 2 != 0) continue;
                TextBlock txt = new TextBlock();
                txt.Text = i.ToString();
                Canvas.SetTop(txt, 0);
                if (i < 10)
                {
                    Canvas.SetLeft(txt, widthPerNumber * i - 3);
                }
                else
                {
                    Canvas.SetLeft(txt, widthPerNumber * i - 6);
                }
                rulerXNumberCentimetres.Children.Add(txt);
            }

            rulerYNumberCentimetres.Children.Clear();
            for (int i = 0; i < numberCount; i++)
            {
                if (i * widthPerNumber > width) break;
                if (ZoomRate <= 0.1 && (i + 2) % 4 != 0 && ZoomRate <= 0.1 && (i + 2) % 4 != 0 && i != 0) continue;
                if (ZoomRate <= 0.4 && i % 2 != 0) continue;
                TextBlock txt = new TextBlock();
                txt.Text = i.ToString();
                txt.LayoutTransform = new RotateTransform(-180.0);
                Canvas.SetTop(txt, 0);
                if (i < 10)
                {
                    Canvas.SetLeft(txt, widthPerNumber * i - 3);
                }
                else
                {
                    Canvas.SetLeft(txt, widthPerNumber * i - 6);
                }
                rulerYNumberCentimetres.Children.Add(txt);
            }
        }

        /// <summary>
        /// Creates the Inches ruler drawing from the application zoom level.
        /// </summary>
        /// <returns>Retourne le dessin du ruleur.</returns>
        private DrawingBrush CreateRulerInchesBrush()
        {
            // Eight steps of 12 * ZoomRate make one 96 * ZoomRate tile, the distance between two
            // inch labels; lines go at steps 1 to 7, and step 8 is where the next tile begins.
            double widthPerSixteen = 12 * ZoomRate;

            GeometryGroup lineGroup = new GeometryGroup();

            LineGeometry one = new LineGeometry(new Point(widthPerSixteen, 6), new Point(widthPerSixteen, 12));
            LineGeometry two = new LineGeometry(new Point(widthPerSixteen * 2, 6), new Point(widthPerSixteen * 2, 12));
            LineGeometry three = new LineGeometry(new Point(widthPerSixteen * 3, 6), new Point(widthPerSixteen * 3, 12));
            // Step 4 is the tile's middle and is drawn longer, from y 4 to 16, while the other
            // steps run from 6 to 12.
            LineGeometry fore = new LineGeometry(new Point(widthPerSixteen * 4, 4), new Point(widthPerSixteen * 4, 16));
            LineGeometry five = new LineGeometry(new Point(widthPerSixteen * 5, 6), new Point(widthPerSixteen * 5, 12));
            LineGeometry six = new LineGeometry(new Point(widthPerSixteen * 6, 6), new Point(widthPerSixteen * 6, 12));
            LineGeometry seven = new LineGeometry(new Point(widthPerSixteen * 7, 6), new Point(widthPerSixteen * 7, 12));

            // numbers will not show up if the size is too small

            if (ZoomRate >= 0.4)
            {
                lineGroup.Children.Add(one);
                lineGroup.Children.Add(two);
                lineGroup.Children.Add(three);
                lineGroup.Children.Add(five);
                lineGroup.Children.Add(six);
                lineGroup.Children.Add(seven);
            }
            // From 0.2 up to 0.4 the middle line is drawn alone; below 0.2 the group stays empty
            // and the brush paints no ticks.
            if (ZoomRate >= 0.2)
            {
                lineGroup.Children.Add(fore);
            }


            Drawing drawing = new GeometryDrawing(
                Brushes.Black,
                new Pen(Brushes.Black, 0.5),
                lineGroup);

            DrawingBrush rulerBrush = new DrawingBrush(drawing);
            rulerBrush.Stretch = Stretch.None;
            rulerBrush.TileMode = TileMode.Tile;
            // Absolute viewport: each tile is one label interval wide and 20 units high, and
            // TileMode.Tile repeats it along the whole rectangle.
            rulerBrush.Viewport = new Rect(0, 0, widthPerSixteen * 8, 20);
            rulerBrush.ViewportUnits = BrushMappingMode.Absolute;
            rulerBrush.Viewbox = new Rect(0, 0, 1, 1);
            rulerBrush.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;

            return rulerBrush;
        }

        /// <summary>
        /// Creates the centimetres ruler drawing from the application zoom level.
        /// </summary>
        /// <returns>Retourne le dessin du ruleur.</returns>
        private DrawingBrush CreateRulerCentimetresBrush()
        {
            // 9.448818897637794 is 37.79527559055118 / 4, so four steps of this width make one
            // centimetre label interval, matching the tile width set below.
            double widthPerFifteen = 9.448818897637794 * ZoomRate;

            GeometryGroup lineGroup = new GeometryGroup();

            LineGeometry one = new LineGeometry(new Point(widthPerFifteen, 6), new Point(widthPerFifteen, 12));
            LineGeometry two = new LineGeometry(new Point(widthPerFifteen * 2, 4), new Point(widthPerFifteen * 2, 16));
            LineGeometry three = new LineGeometry(new Point(widthPerFifteen * 3, 6), new Point(widthPerFifteen * 3, 12));

            // numbers will not show up if the size is too small

            if (ZoomRate > 0.4)
            {
                // Thresholds here are strict: all three lines above zoom 0.4, only the middle one
                // above 0.3, and none at 0.3 or below.
                lineGroup.Children.Add(one);
                lineGroup.Children.Add(three);
            }
            if (ZoomRate > 0.3)
            {
                lineGroup.Children.Add(two);
            }


            Drawing drawing = new GeometryDrawing(
                Brushes.Black,
                new Pen(Brushes.Black, 0.5),
                lineGroup);

            DrawingBrush rulerBrush = new DrawingBrush(drawing);
            rulerBrush.Stretch = Stretch.None;
            rulerBrush.TileMode = TileMode.Tile;
            rulerBrush.Viewport = new Rect(0, 0, widthPerFifteen * 4, 20);
            rulerBrush.ViewportUnits = BrushMappingMode.Absolute;
            rulerBrush.Viewbox = new Rect(0, 0, 1, 1);
            rulerBrush.ViewboxUnits = BrushMappingMode.RelativeToBoundingBox;

            return rulerBrush;
        }

        /// <summary>
        /// This is called when the ZoomRate, MeasurementUnit, WidthOfRuler or RulerOffset DependencyProperty has changed.
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="args"></param>
        private static void OnZoomRateChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // The callback is registered only on Ruler properties, so the cast always sees a
            // Ruler.
            Ruler ruler = (Ruler)dependencyObject;
            // Only the current unit's elements are rebuilt; the rectangles and canvases of the
            // other unit keep whatever they last held. Each create method clears its canvases
            // first, so repeated rebuilds do not stack labels.
            if (ruler.MeasurementUnit == MeasurementUnits.Inches)
            {
                ruler.CreateNumberInches();
            }
            else if (ruler.MeasurementUnit == MeasurementUnits.Centimeters)
            {
                ruler.CreateNumberCentimetres();
            }
        }
    }
}
