/*
 * Maps an output task action to an overlay image taken from the application resources. Only three
 * actions have an image. Every other action, and any value that is not an OutputTaskAction, gives
 * null.
 */
namespace LormeNix.Reporting.View.Converters
{
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using LormeNix.Reporting.BusinessEntities.Output;

  public class OutputTaskActionToGalleryImageConverter : IValueConverter
  {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
          // A value of another type or null is treated as Unknown. Unknown has no case below, so
          // the result is null.
          OutputTaskAction outputAction = OutputTaskAction.Unknown;
          if (value is OutputTaskAction)
          {
              outputAction = (OutputTaskAction)value;
          }

          ResourceKey imageKey = null;
          switch (outputAction)
          {
              case OutputTaskAction.OpenInViewer:
                  imageKey = ResourceKeys.GalleryPreviewOverlayImageKey;
                  break;

              case OutputTaskAction.SendToProcessingQueue:
                  imageKey = ResourceKeys.GalleryPrintOverlayImageKey;
                  break;

              case OutputTaskAction.PromptUser:
                  imageKey = ResourceKeys.GalleryPromptOverlayImageKey;
                  break;
          }

          // The Application.Current check matters when no WPF application is running, such as in
          // tests. FindResource throws if the key is not in any reachable dictionary.
          if (imageKey != null && Application.Current != null)
          {
              return Application.Current.FindResource(imageKey);
          }

          return null;
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
          return Binding.DoNothing;
      }
  }
}
