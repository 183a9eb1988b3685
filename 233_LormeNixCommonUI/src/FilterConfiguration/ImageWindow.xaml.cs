/*
 * A WPF window that shows a structure image preview behind the IImageWindow interface.
 * StructureDbId and StructureModelPath pass straight through to the embedded _imagePreviewUC
 * control. The explicit interface members route Show, Close and Closed to the window's own
 * members, so a caller holding only the interface can open the window, close it and learn when it
 * has closed.
 */
using System;
using System.Windows;
using LormeNix.Common.UI.UserControls.FilterConfiguration;
using LormeNix.Common.UI.Services;

namespace LormeNix.Common.UI.FilterConfiguration
{
    /// <summary>
    /// Interaction logic for ImageWindow.xaml
    /// </summary>
    public partial class ImageWindow : Window, IImageWindow
    {
        public ImageWindow()
        {
            InitializeComponent();
        }

        public long? StructureDbId
        {
            get
            {
                return this._imagePreviewUC.StructureDbId;
            }
            set
            {
                // The control's setter runs only when the value actually changes, so assigning the
                // current id again does nothing.
                if (value != this._imagePreviewUC.StructureDbId)
                {
                    this._imagePreviewUC.StructureDbId = value;
                }
            }
        }

        public string StructureModelPath
        {
            get
            {
                return this._imagePreviewUC.StructureModelPath;
            }
            set
            {
                if (value != this._imagePreviewUC.StructureModelPath)
                {
                    this._imagePreviewUC.StructureModelPath = value;
                }
            }
        }

        #region IImageWindow Members

        void IImageWindow.Show()
        {
            this.Show();
        }

        void IImageWindow.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Handlers attached through the interface are attached to Window.Closed itself. The quick
        /// search view model relies on this to clear its reference when the user closes the
        /// preview.
        /// </summary>
        event EventHandler IImageWindow.Closed
        {
            add
            {
                this.Closed += value;
            }
            remove
            {
                this.Closed -= value;
            }
        }
        #endregion

    }
}
