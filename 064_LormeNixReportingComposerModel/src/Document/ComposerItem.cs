/*
 * Abstract base for document items that write themselves to XML. At construction it fetches a
 * localized type label from resources, using a key built from the runtime class name.
 */
using System.Xml;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.ComposerModel.Document
{
    public abstract class ComposerItem : ComposerBase
    {
        #region Fields

        /// <summary>
        /// Protected internal so that subclasses can replace the label after construction.
        /// </summary>
        protected internal string _displayTypeName;

        #endregion

        #region Properties

        [System.ComponentModel.Browsable(false)]
        public string DisplayTypeName
        {
            get { return _displayTypeName; }
        }

        #endregion
        #region Constructors

        public ComposerItem(ComposerItem parent)
            : base(parent)
        {
            // GetType gives the most-derived class, so a ContextFilter looks up
            // "ComposerItem_TypeName_ContextFilter".
            string resourceKey = "ComposerItem_TypeName_" + this.GetType().Name;

            _displayTypeName = ReportingResourceHelper.GetResourceString(resourceKey);
        }

        #endregion

        #region Public Methods
        #endregion

        #region Protected Methods
        protected override void DoCleanUp()
        {
            base.DoCleanUp();
        }
        #endregion

        public abstract void ToXml(XmlWriter writer);
    }
}
