/*
 * Shows a thumbnail of a structure model, or a no-image placeholder, inside a user control. The
 * image reader is found once, at construction, by searching a named assembly, and without one
 * every update shows the placeholder. Setting StructureDbId or StructureModelPath calls GetImage.
 * GetImage prefers the id, resolves it to a file path, reads the first thumbnail and decodes its
 * bytes. The change callback then shows either the image or the placeholder.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.Foundation.PluginsAPI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
  public partial class ImagePreviewUC : UserControl
  {
    /// <summary>
    /// The CLR wrapper below stores long? values and reads them back with a cast to long?.
    /// </summary>
    public static readonly DependencyProperty StructureDbIdProperty = DependencyProperty.Register(
      "StructureDbId", typeof(object), typeof(ImagePreviewUC), new PropertyMetadata(OnStructureDbIdChanged));

    public static readonly DependencyProperty StructureModelPathProperty = DependencyProperty.Register(
        "StructureModelPath",
        typeof(string),
        typeof(ImagePreviewUC),
        new PropertyMetadata(OnStructureModelPathChanged));

    private readonly IImageReader _modelPersistanceAPI;

    [DllImport("gdi32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool DeleteObject(IntPtr hObject);

    public ImagePreviewUC()
    {
      InitializeComponent();
      // Only the first reader found is used. If the search finds none, _modelPersistanceAPI stays
      // null and GetImage always returns null.
      IEnumerable<IImageReader> imagesReaders = TypeSearcher.GetInstancesFromRootFolder<IImageReader>(new string[] { "LormeNix.Integration.Utilities.dll" }, TypeSearchOptions.None);
      _modelPersistanceAPI = imagesReaders.FirstOrDefault<IImageReader>();
    }

    public long? StructureDbId
    {
      get => (long?)GetValue(StructureDbIdProperty);
      set => SetValue(StructureDbIdProperty, value);
    }

    public string StructureModelPath
    {
      get => (string)GetValue(StructureModelPathProperty);
      set => SetValue(StructureModelPathProperty, value);
    }

    /// <summary>
    /// Runs on every change of StructureDbId. GetImage reads both properties, so the id decides the
    /// image and the path counts only while the id is null.
    /// </summary>
    private static void OnStructureDbIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var myUserControl = (ImagePreviewUC)d;
      var image = myUserControl.GetImage();
      if (image != null)
      {
        // On success the image replaces the placeholder. On failure the previous Source is left in
        // place but hidden.
        myUserControl._structurePreviewImage.Source = image;
        myUserControl._structurePreviewImage.Visibility = Visibility.Visible;
        myUserControl._noImage.Visibility = Visibility.Collapsed;
      }
      else
      {
        myUserControl._structurePreviewImage.Visibility = Visibility.Collapsed;
        myUserControl._noImage.Visibility = Visibility.Visible;
      }
    }

    /// <summary>
    /// Does the same update as OnStructureDbIdChanged. While StructureDbId has a value, setting a
    /// new path does not change the image shown.
    /// </summary>
    private static void OnStructureModelPathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var myUserControl = (ImagePreviewUC)d;

      var image = myUserControl.GetImage();
      if (image != null)
      {
        myUserControl._structurePreviewImage.Source = image;
        myUserControl._structurePreviewImage.Visibility = Visibility.Visible;
        myUserControl._noImage.Visibility = Visibility.Collapsed;
      }
      else
      {
        myUserControl._structurePreviewImage.Visibility = Visibility.Collapsed;
        myUserControl._noImage.Visibility = Visibility.Visible;
      }
    }

    private ImageSource GetImage()
    {
      ImageSource imageSource = null;
      if (this._modelPersistanceAPI != null)
      {
        // Stays empty when neither an id nor a non-blank path is set, and that skips the read
        // below.
        string path = string.Empty;
        if (StructureDbId.HasValue)
        {
          path = ModelRetrievalAPI.GetModelPathByOwnerId(StructureDbId.Value).FilePath;
        }
        else if (!string.IsNullOrWhiteSpace(StructureModelPath))
        {
          path = StructureModelPath;
        }

        IModelImage modelImage = null;

        if (!string.IsNullOrWhiteSpace(path))
        {
          modelImage = this._modelPersistanceAPI.ReadImages(path, ImageUsages.Thumbnail).FirstOrDefault<IModelImage>();
        }

        if (modelImage != null)
        {
          // The using block disposes the stream when decoding ends, so each branch below must
          // finish reading it inside the block.
          using (MemoryStream memoryStream = new MemoryStream(modelImage.Image))
          {
            // Images marked Invalid are decoded through System.Drawing and converted from a GDI
            // bitmap. All others go straight into a WPF BitmapImage.
            if (modelImage.Usage == ImageUsages.Invalid)
            {
              using (Bitmap bitmap = new Bitmap(memoryStream))
              {
                // GetHbitmap creates a GDI object that the managed Bitmap does not release.
                // DeleteObject in the finally block frees it even if the conversion throws.
                IntPtr hBitmap = bitmap.GetHbitmap();
                try
                {
                  imageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                }
                finally
                {
                  DeleteObject(hBitmap);
                }
              }
            }
            else
            {
              BitmapImage bitmapImage = new BitmapImage();
              bitmapImage.BeginInit();
              // OnLoad makes EndInit read the whole stream at once, so the image stays usable
              // after the MemoryStream is disposed.
              bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
              bitmapImage.StreamSource = memoryStream;
              bitmapImage.EndInit();
              imageSource = bitmapImage;
            }
          }
        }
      }

      return imageSource;
    }
  }
}
