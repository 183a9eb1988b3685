using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// The DesignEmbeddedImages is a wrapper around the EmbeddedImages class in the ReportEngine.
    /// It is an Observable collection of DesignEmbeddedImage definitions.
    /// The object is linked to the /Body/EmbeddedImages
    ///
    ///     <EmbeddedImages>
    ///         <EmbeddedImage Name="">
    ///             <MIMEType></MIMEType>
    ///             <ImageData> base64 encoded data </ImageData>
    ///         </EmbeddedImage>
    ///     </EmbeddedImages>
    /// </summary>
    /// 

    internal class DesignEmbeddedImages : ObservableFacadeCollection<DesignEmbeddedImage, EmbeddedImage>
    {
        #region Instance data

        private EmbeddedImages _rdlEmbeddedImages;

        #endregion

        #region Constructor

        internal DesignEmbeddedImages(BaseDesignItem parent, EmbeddedImages rdlEmbeddedImages)
            : base("EmbeddedImages", parent, rdlEmbeddedImages.Items)
        {
            _rdlEmbeddedImages = rdlEmbeddedImages;

            // NOTE : Much of the ObservableCollection is handled by ObservableFacadeCollection class.
            //        We only need to specify some default messages to be used if the collection is empty
            InitialiseSummaryMessage(ReportingResourceHelper.GetResourceString("DesignerModel_EmbeddedImages_None"),
                                     ReportingResourceHelper.GetResourceString("DesignerModel_EmbeddedImages_One"),
                                     ReportingResourceHelper.GetResourceString("DesignerModel_EmbeddedImages_Many"));
        }

        #endregion

        #region ObservableFacadeCollection overrides

        protected internal override DesignEmbeddedImage CreateItem(BaseDesignItem parent, EmbeddedImage rdlItem)
        {
            return new DesignEmbeddedImage(parent, rdlItem);
        }
        #endregion


        /// <summary>
        /// After the base restore, cached rendered images may be stale, so they are flushed and the
        /// visuals are redrawn.
        /// </summary>
        public override void RestoreFromMemento(string memento, DocumentUpdateResult result)
        {
            base.RestoreFromMemento(memento, result);

            // Need to flush all embedded images on the designerRendering.Clear cache
            DrawingHelper.FlushCachedEmbeddedImages(this.DesignParent.GetDesignReport());

            // If this was a previously valid resolved designerRendering of a ReportItem then it may
            // need to be replaced by an icon, so force the update engine to regenerate the visuals
            result.UpdateVisualsRequired = true;
        }
    }
}
