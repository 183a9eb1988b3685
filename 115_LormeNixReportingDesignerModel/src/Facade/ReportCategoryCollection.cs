/*
 * Holds report definition categories as a list and converts them to and from an XML memento of
 * their ids. BuildMemento writes only the ids, sorted by Guid, under a ReportCategoryIds root.
 * RestoreFromMemento clears the list, reads the ids back, loads each category through the report
 * definition category manager and sorts the result by sequence. ToString and DisplayText join the
 * categories' UI names with commas.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Reporting.BusinessLogic.ReportDefinitions;
using LormeNix.Reporting.BusinessManagers.ReportDefinitions;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Facade
{

    public class ReportCategoryCollection : List<ReportDefinitionCategory>, IDocumentMemento
    {
        #region Public Variables

        public string DisplayText
        {
            get { return ToString(); }
        }

        #endregion

        #region Construction

        public ReportCategoryCollection()
        {
        }

        /// <summary>
        /// Copies the given categories into the new list.
        /// </summary>
        public ReportCategoryCollection(List<ReportDefinitionCategory> collection)
            : base(collection)
        {
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            int index = 0;
            StringBuilder outputString = new StringBuilder();
        while(index < this.Count)
            {
                ReportDefinitionCategory category = this[index];
                // A separator goes before every name but the first; names A, B and C give A, B, C.
                if (outputString.Length > 0)
                {
                    outputString.Append(", ");
                }
                outputString.Append(category.UiName);
                index += 1;
            }
            return outputString.ToString();

        }


        #endregion

        #region Memento

        private const string _rootTag = "ReportCategoryIds";
        private const string _categoryIdTag = "CategoryId";

        public string BuildMemento(object context)
        {
            StringBuilder builder = new StringBuilder();
            List<Guid> ids = new List<Guid>(this.Count);
            foreach (ReportDefinitionCategory category in this)
            {
                ids.Add(category.Id);
            }
            // Guid ordering makes the memento text the same for any order of the same categories.
            ids.Sort();

            using (XmlWriter writer = XmlWriter.Create(builder))
            {
                XmlHelper.WriteValueCollection(writer, _rootTag, _categoryIdTag, ids);
            }
            return builder.ToString();
        }

        public void RestoreFromMemento(string memento, DocumentUpdateResult result)
        {
            // Empty the collection
            this.Clear();
            // The list is emptied before this check, so a blank memento restores an empty
            // collection.
            if (string.IsNullOrWhiteSpace(memento))
            {
                return;
            }
            using (TextReader reader = new StringReader(memento))
            {
                using (XmlReader xmlReader = XmlReader.Create(reader))
                {
                    // Advances past the declaration and other non-element nodes to the root
                    // element.
                    while (xmlReader.NodeType != XmlNodeType.Element)
                    {
                        // read until the start element
                        xmlReader.Read();
                    }

                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.LocalName == _rootTag)
                        {
                            // The ids come back as strings and are parsed one by one below.
                            IList<string> ids = XmlHelper.ReadStringCollection(xmlReader);

                            var categoryManager = ManagerBCMapper.Instance.GetManagerBC<ReportDefinitionCategoryManagerBC, ReportDefinitionCategory>();
                            foreach (string idString in ids)
                            {
                                Guid id;
                                // Malformed ids and ids with no matching category are dropped
                                // without error, so the restored list can be shorter than the
                                // memento.
                                if (Guid.TryParse(idString, out id))
                                {
                                    ReportDefinitionCategory category = categoryManager.Get(id);
                                    if (category != null)
                                    {
                                        this.Add(category);
                                    }
                                }
                            }
                        }

                        // This sort runs whenever the first node is an element, even when the root
                        // name differs, in which case it sorts an empty list.
                        this.Sort(ReportDefinitionCategoryBC.CompareBySequence);
                    }
                }
            }
        }

        #endregion

    }
}
