/*
 * Overlay control that paints find highlights. Its draw commands live in a dependency property,
 * and replacing that value forces a re-render. Each render asks every non-null command to draw its
 * highlight onto the drawing context.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

using LormeNix.Reporting.Services.PageProcessingService.Drawing;

namespace LormeNix.Reporting.View.Viewer
{
  /// <summary>
  /// Interaction logic for FindOverlayUC.xaml
  /// </summary>
  public partial class FindOverlayUC
  {
    #region DrawingCommands

    /// <summary>
    /// The default is null, and the change callback runs only when a different collection is
    /// assigned, so adding items to the current collection does not by itself trigger a redraw.
    /// </summary>
    public static readonly DependencyProperty DrawingCommandsProperty = DependencyProperty.Register
      ( 
      "DrawingCommands", 
      typeof ( ICollection<DrawCommand> ), 
      typeof ( FindOverlayUC ), 
      new PropertyMetadata ( null, OnDrawingCommandsChanged ) );

    public ICollection<DrawCommand> DrawingCommands
    {
      get => (ICollection<DrawCommand>)GetValue(DrawingCommandsProperty);
      set => SetValue(DrawingCommandsProperty, value);
    }

    #endregion

    public FindOverlayUC()
    {
      InitializeComponent();
    }

    protected override void OnRender( DrawingContext drawingContext )
    {
      base.OnRender ( drawingContext );
      ICollection<DrawCommand> drawCommands = DrawingCommands;
      // A null or empty collection draws nothing beyond the base rendering, and null entries
      // inside the collection are skipped.
      if (drawCommands != null && drawCommands.Count > 0)
      {
        foreach ( DrawCommand command in drawCommands )
        {
          command?.DrawHighlight ( drawingContext );
        }
      }
    }

    private static void OnDrawingCommandsChanged ( DependencyObject d, DependencyPropertyChangedEventArgs e )
    {
      if ( d is FindOverlayUC thisElement )
      {
        // Invalidating the visual schedules a new OnRender pass, which picks up the new commands.
        thisElement.InvalidateVisual();
      }
    }
  }
}
