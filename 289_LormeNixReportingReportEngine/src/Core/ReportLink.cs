using System;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Base of every element of a report definition: it knows the definition that owns it, its
    /// parent element and a number unique within its definition.
    /// </summary>
    [Serializable]
    public abstract class ReportLink
    {
        private ReportDefn _ownerReport;
        private ReportLink _parent;
        private int _objectNumber;

        protected ReportLink(ReportDefn reportDefinition, ReportLink parent)
        {
            _ownerReport = reportDefinition;
            _parent = parent;
            _objectNumber = reportDefinition == null ? 0 : reportDefinition.GetObjectNumber();
        }

        internal ReportDefn OwnerReport
        {
            get { return _ownerReport; }
            set { _ownerReport = value; }
        }

        internal ReportLink Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        internal int ObjectNumber
        {
            get { return _objectNumber; }
            set { _objectNumber = value; }
        }

        /// <summary>
        /// The report page that holds this element, or null when it is not inside one.
        /// </summary>
        internal ReportPage OwnerReportPage
        {
            get
            {
                TryGetAncestor(out ReportPage page);
                return page;
            }
        }

        /// <summary>
        /// The nearest table, matrix, list or chart that holds this element.
        /// </summary>
        internal DataRegion DataRegionContainer
        {
            get
            {
                TryGetAncestor(out DataRegion dataRegion);
                return dataRegion;
            }
        }

        /// <summary>
        /// The section (body, page header or page footer) that holds this element.
        /// </summary>
        internal ReportLink ParentPageComponent
        {
            get
            {
                for (ReportLink link = _parent; link != null; link = link.Parent)
                {
                    if (link is Body || link is PageHeader || link is PageFooter)
                        return link;
                }
                return null;
            }
        }

        internal virtual void FinalPass()
        {
        }

        internal virtual void LayoutFinalPass()
        {
        }

        /// <summary>
        /// Tells against which dimension a relative size in the given expression is measured.
        /// </summary>
        internal virtual RelativeTo GetRelativeDimension(Expression expression, out bool isCustomProperty)
        {
            isCustomProperty = false;
            return RelativeTo.Width;
        }

        /// <summary>
        /// The page region (header, body or footer) the element stands in, or null when it stands
        /// in none.
        /// </summary>
        internal PageRegion? GetParentPageRegion()
        {
            for (ReportLink link = this; link != null; link = link.Parent)
            {
                if (link is PageHeader)
                    return PageRegion.Header;
                if (link is PageFooter)
                    return PageRegion.Footer;
                if (link is Body)
                    return PageRegion.Body;
            }
            return null;
        }

        internal bool TryGetAncestor<T>(out T ancestor) where T : class
        {
            for (ReportLink link = _parent; link != null; link = link.Parent)
            {
                ancestor = link as T;
                if (ancestor != null)
                    return true;
            }
            ancestor = null;
            return false;
        }

        /// <summary>
        /// Finds the nearest ancestor that can size this element.
        /// </summary>
        internal bool TryGetSizeScope(out ISizeScope sizeScope)
        {
            for (ReportLink link = _parent; link != null; link = link.Parent)
            {
                sizeScope = link as ISizeScope;
                if (sizeScope != null && sizeScope.CanSize(this))
                    return true;
            }
            sizeScope = null;
            return false;
        }

        internal bool IsDescendantOf(ReportLink ancestor)
        {
            if (ancestor == null)
                return false;
            for (ReportLink link = _parent; link != null; link = link.Parent)
            {
                if (link == ancestor)
                    return true;
            }
            return false;
        }

        internal bool IsCurrentOrDescendantOf(ReportLink ancestor)
        {
            return ancestor != null && (this == ancestor || IsDescendantOf(ancestor));
        }
    }
}
