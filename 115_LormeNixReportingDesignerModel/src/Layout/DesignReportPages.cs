/*
 * Keeps the designer's list of report pages in step with the engine's ReportPages and supports
 * snapshots of it. BuildMemento writes the pages as XML, giving some in full and others as
 * name-only stubs depending on a set of page names passed as context, and the two context
 * factories build that set for page-add and page-delete snapshots. RestoreFromMemento rebuilds the
 * list from such XML, reusing existing page objects for stubs, creating pages from full entries
 * and deleting pages the snapshot no longer names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    [Serializable]
    public class DesignReportPages : ObservableFacadeCollection<DesignReportPage, ReportPage>
    {
        private ReportPages _rdlReportPages;

        /// <summary>
        /// The base collection is built over the engine's page list; AddReportPage adds to both
        /// lists directly.
        /// </summary>
        internal DesignReportPages(BaseDesignItem parent, ReportPages rdlReportPages) : base("ReportPages", parent, rdlReportPages.Items)
        {
            this._rdlReportPages = rdlReportPages;
        }

        #region Overrides

        protected internal override DesignReportPage CreateItem(BaseDesignItem parent, ReportPage rdlItem)
        {
            return new DesignReportPage(parent, rdlItem);
        }

        public override string BuildMemento(object context)
        {
            StringBuilder s = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(s))
            {
                writer.WriteStartElement(CollectionElement);
                // The context decides the shape: null or an empty set writes every page as a stub,
                // and an empty set is also filled with all page names; a non-empty set writes its
                // named pages as stubs and every other page in full, adding those names to the
                // set.
                HashSet<string> writtenPages = context as HashSet<string>;
                bool collectWrittenPages = writtenPages != null && writtenPages.Count < 1;
                bool onlySummaryRequired = writtenPages != null && writtenPages.Count > 0;
                foreach (DesignReportPage p in this)
                {
                    if (collectWrittenPages) writtenPages.Add(p.Name);

                    if (!onlySummaryRequired || writtenPages.Contains(p.Name))
                    {
                        // create an empty page with only the name attribute
                        writer.WriteStartElement("ReportPage");
                        writer.WriteAttributeString("Name", p.Name);
                        writer.WriteEndElement();
                    }
                    else
                    {
                        p.ToXml(writer);
                        if (writtenPages != null) writtenPages.Add(p.Name);
                    }
                }
                writer.WriteEndElement();
            }
            return s.ToString();
        }

        public override void RestoreFromMemento(string memento, DocumentUpdateResult result)
        {
            result.ReportItemsChanged = true;
            // A blank snapshot empties the list; unlike pages dropped further down, the removed
            // pages are not passed to Delete.
            if (string.IsNullOrWhiteSpace(memento))
            {
                Clear();
                result.DocumentSummaryRootUpdated = true;
                return;
            }
            using (StringReader stringReader = new StringReader(memento))
            using (XmlReader reader = XmlReader.Create(stringReader))
            {
                // XML without the expected collection root leaves the current pages as they are.
                if (!XmlHelper.TryReadToRootElement(reader) || reader.LocalName != CollectionElement)
                {
                    result.DocumentSummaryRootUpdated = true;
                    return;
                }
                Dictionary<string, DesignReportPage> existingPagesByName = new Dictionary<string, DesignReportPage>();
                HashSet<string> updatedPageNames = new HashSet<string>();

                // Page names must be unique here, because Dictionary.Add throws on a repeated key;
                // the same holds for pages deserialized below.
                foreach (DesignReportPage p in this)
                {
                    existingPagesByName.Add(p.Name, p);
                }
                // first clear down the pages, so we don't deal with interim checking
                this.Clear();
                while (XmlHelper.GetNextNamedElement(reader, "ReportPage"))
                {
                    // A full entry creates a new page from the XML; an empty element is a stub
                    // that carries only a Name.
                    if (!reader.IsEmptyElement)
                    {
                        DesignReportPage page = RdlPersistenceHelper.DeserializeNode(DesignParent, typeof(DesignReportPage), reader) as DesignReportPage;
                        this.Add(page);
                        existingPagesByName.Add(page.Name, page);
                        updatedPageNames.Add(page.Name);
                        result.ReportItemsChanged = true;
                    }
                    else
                    {
                        string pageName = null;
                        if (XmlHelper.TryFindSingleAttribute(reader, "Name", ref pageName))
                        {
                            DesignReportPage viewablePage;
                            // A stub reuses the page object that existed before the restore; a
                            // stub naming an unknown page is dropped.
                            if (existingPagesByName.TryGetValue(pageName, out viewablePage))
                            {
                                updatedPageNames.Add(viewablePage.Name);
                                Add(viewablePage);
                            }
                        }
                        else
                        {
                            XmlHelper.SkipXmlElement(reader);
                        }
                    }
                }
                // Pages that existed before the restore but are named by no entry are deleted; for
                // example, restoring a snapshot taken before a page was added removes that page.
                foreach (DesignReportPage page in existingPagesByName.Values)
                {
                    if (!updatedPageNames.Contains(page.Name))
                    {
                        page.Delete();
                        result.ReportItemsChanged = true;
                    }
                }
            }
            result.DocumentSummaryRootUpdated = true;
        }

        #endregion

        /// <summary>
        /// An empty set makes BuildMemento write every page as a stub and record all current names
        /// in the set.
        /// </summary>
        public static object CreateMementoAddPageContext()
        {
            return new HashSet<string>();
        }

        /// <summary>
        /// Lists every page except the one being deleted, so BuildMemento writes that page in full
        /// and the rest as stubs; for example, pages A, B and C with B deleted give {A, C}.
        /// </summary>
        public object CreateMementoDeletePageContext(string deletionPageName)
        {
            HashSet<string> writtenPages = new HashSet<string>();
            foreach (DesignReportPage p in this)
            {
                if (p.Name != deletionPageName)
                {
                    writtenPages.Add(p.Name);
                }
            }
            // A null entry keeps the set non-empty when the deleted page is the only one, so it is
            // still written in full rather than being taken for the add-page context.
            if (writtenPages.Count < 1) writtenPages.Add(null);
            return writtenPages;
        }

        /// <summary>
        /// Null is ignored; otherwise the page is added both to the engine's page list and to this
        /// collection's items.
        /// </summary>
        public void AddReportPage(DesignReportPage designReportPage)
        {
            if (designReportPage == null)
                return;

            ReportPage rdlReportPage = designReportPage.RdlReportPage;
            _rdlReportPages.Items.Add(rdlReportPage);
            Items.Add(designReportPage);
        }
    }
}
