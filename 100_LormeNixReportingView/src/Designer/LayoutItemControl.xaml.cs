using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.DesignerModel.Helpers;


namespace LormeNix.Reporting.View.Designer
{
    /// <summary>
    /// Interaction logic for LayoutItemControl.xaml
    /// </summary>
    public partial class LayoutItemControl : VisualItemControl
    {
        #region Fields (1) 

        /// <summary>
        /// Cached drawing commands from the view model; null means not yet fetched, so the next
        /// render reads them again from the DataContext.
        /// </summary>
        private ICollection<DrawCommand> _drawingCommands;

        #endregion Fields 


        #region Constructors (1) 

        /// <summary>
        /// Canvas item that draws the prepared commands of its design item and redraws when that
        /// item reports a visual change.
        /// </summary>
        public LayoutItemControl()
		{
			this.InitializeComponent();
		}

		#endregion Constructors 

		#region Methods (4) 


		// Protected Methods (2) 

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            //it is not possible to directly convert in this class as it doesn't know about the physical layout item so the
            //conversion is performed in the viewmodel and we can access the converted drawing commands anytime from now on
            if (_drawingCommands == null)
            {
                IVisualDesignItem visualDesignItem = this.DataContext as IVisualDesignItem;
                if (visualDesignItem != null)
                {
                    _drawingCommands = visualDesignItem.DrawingCommands;
                }
            }

            // An empty or missing list draws nothing beyond the base rendering; null entries in
            // the list are skipped.
            if (_drawingCommands != null && _drawingCommands.Count > 0)
            {
                foreach (var command in _drawingCommands)
                {
                    if (command != null)
                    {
                        command.Draw(drawingContext);
                    }
                }
            }
        }

        protected override void OnVisualDesignItemChanged(IVisualDesignItem oldItem, IVisualDesignItem newItem)
        {
            base.OnVisualDesignItemChanged(oldItem, newItem);
            // Unhooking the old item stops it from invalidating this control after it has been
            // replaced.
            if (oldItem != null)
            {
                oldItem.DesignVisualChanged -= OnLayoutItemVisualChanged;
            }
            if (newItem != null)
            {
                newItem.DesignVisualChanged += OnLayoutItemVisualChanged;
            }
            // The cache is cleared here, so the next render fetches the commands of the new item.
            _drawingCommands = null;
            this.InvalidateVisual();
        }

        // Private Methods (2) 

        private void OnLayoutItemVisualChanged(object source, EventArgs e)
        {
            RefreshVisual();
        }

		internal void RefreshVisual()
		{
            // Clearing the cache first makes the next OnRender fetch fresh commands instead of
            // redrawing the stale ones.
            _drawingCommands = null;
            this.InvalidateVisual();
		}

		#endregion Methods 
    }
}
