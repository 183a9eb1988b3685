/*
 * Draws a sample of a DesignStyle as a WPF element. The PreviewStyle property's change callback
 * moves PropertyChanged subscriptions from the old style, and from its BorderColor, BorderStyle
 * and BorderWidth objects, to the new style. Each notification then invalidates the visual so that
 * OnRender runs again. OnRender turns the style into a StyleInfo and builds a list of draw
 * commands for background, name text and border. It replays that list clipped to the control's
 * bounds.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.ReportEngine.Core;


namespace LormeNix.Reporting.View.Designer
{
	public class StylePreviewControl : FrameworkElement
	{
		#region Fields
		private static DependencyProperty PreviewStyleProperty;
		#endregion

		#region Static Constructor
		static StylePreviewControl()
		{
			FrameworkPropertyMetadata metadata = new FrameworkPropertyMetadata(null);
			// AffectsRender makes assigning a different style trigger a redraw, while the handlers
			// below cover edits made inside the same style object.
			metadata.AffectsRender = true;
			metadata.DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			metadata.PropertyChangedCallback = OnPreviewStylePropertyChanged;
			PreviewStyleProperty =
				DependencyProperty.Register("PreviewStyle", typeof(DesignStyle),
				typeof(StylePreviewControl), metadata);
		}
		#endregion

		#region Public Properties
		public DesignStyle PreviewStyle
		{
			get { return GetValue(PreviewStyleProperty) as DesignStyle; }
			set { SetValue(PreviewStyleProperty, value); }
		}
		#endregion
		#region Api
		private void OnPreviewStyleChanged(DesignStyle oldValue, DesignStyle newValue)
		{
			// Detaching from the old style stops its later edits from repainting this control, and
			// it keeps the style's events from holding a reference to it.
			if (oldValue != null)
			{
				oldValue.PropertyChanged -= OnPreviewStylePropertyChanged;
				oldValue.BorderColor.PropertyChanged -= OnPreviewStylePropertyChanged;
				oldValue.BorderStyle.PropertyChanged -= OnPreviewStylePropertyChanged;
				oldValue.BorderWidth.PropertyChanged -= OnPreviewStylePropertyChanged;
			}

			if (newValue != null)
			{
				newValue.PropertyChanged += OnPreviewStylePropertyChanged;
				newValue.BorderColor.PropertyChanged += OnPreviewStylePropertyChanged;
				newValue.BorderStyle.PropertyChanged += OnPreviewStylePropertyChanged;
				newValue.BorderWidth.PropertyChanged += OnPreviewStylePropertyChanged;
			}
		}
		private void OnPreviewStylePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			this.InvalidateVisual();
		}
		/// <summary>
		/// The static overload is the dependency-property callback; it forwards old and new values
		/// to the instance method and ignores values that are not DesignStyle instances.
		/// </summary>
		private static void OnPreviewStylePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			StylePreviewControl owner = obj as StylePreviewControl;
			if( owner != null )
			{
				owner.OnPreviewStyleChanged(e.OldValue as DesignStyle, e.NewValue as DesignStyle);
			}
		}
		protected override void OnRender(DrawingContext context)
		{
			base.OnRender(context);
			DesignStyle packageStyle = this.PreviewStyle;
			if (packageStyle == null)
			{
				return;
			}

			//Make the style 'sample friendly', i.e. like the start of a table cell
			StyleInfo style = packageStyle.RdlStyle.GetDesignTimeStyleInfo(false);
			style.TextAlign = TextAlignEnum.Left;
			style.VerticalAlign = VerticalAlignEnum.Top;
			style.PaddingLeft = 0;
			style.PaddingTop = 0;
			style.PaddingRight = 0;
			style.PaddingBottom = 0;
			if (style.BackgroundColor.IsEmpty)
			{
				//set background color to white otherwise you cannot see the border
				style.BackgroundColor = System.Drawing.Color.White;
			}
			// The background fills the full rect, the name text is laid out in whiteRect and the
			// border in adjustedRect, both derived from rect with the flag set to true and false
			// respectively.
			Rect rect = new Rect(RenderSize);
			Rect adjustedRect = DrawingHelper.AdjustRectangleForBorder(rect, style, false);
			Rect whiteRect = DrawingHelper.AdjustRectangleForBorder(rect, style, true);
			
			List<DrawCommand> drawCommands = new List<DrawCommand>();

            // Commands are drawn in list order, so the background goes first, the text next and
            // the border last, on top.
            DrawingHelper.AppendBackgroundFillCommands(drawCommands, rect, style);

			drawCommands.Add(PageDrawing.CreateDesignTimeStringDrawCommand(style, whiteRect, packageStyle.Name));
			DrawingHelper.AppendBorderCommands(drawCommands, adjustedRect, style);	
	
			// The clip keeps any command from painting outside RenderSize, and the Pop below
			// balances this push.
			context.PushClip(new RectangleGeometry(rect));
			foreach (DrawCommand dc in drawCommands)
			{
				// Null entries in the command list are skipped rather than drawn.
				if (dc != null)
				{
					dc.Draw(context);
				}
			}
			context.Pop();
		}
		#endregion
	}
}
