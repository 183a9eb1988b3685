/*
 * Keeps grouping names unique. RenameItemHierarchy rewrites the Name attribute of Grouping
 * elements in XML so that none is empty, already in this catalogue or repeated within the XML.
 * AddNamesFromRdlReport fills the catalogue from the groupings in a report definition's aggregate
 * scope.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;

namespace LormeNix.Reporting.DesignerModel
{
    public class DesignGroupingNames : Namespace<DesignGrouping>
    {
        public DesignGroupingNames()
            :base()
        {
		}

		/// <summary>
		/// Renames all objects held in the Xml document.
		/// </summary>
		/// <param name="xmlReportItems">The XmlElement that contains the ReportItems.</param>
		public void RenameItemHierarchy(XmlElement xmlReportItems)
		{
			// While restrictions are suspended, the XML is returned untouched.
			if (AreNameRestrictionsSuspended)
			{
				return;
			}

			HashSet<string> reservedNames = new HashSet<string>();
			string defaultName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignGrouping_DefaultName");

			// GetElementsByTagName finds nested groupings too, in document order, so earlier
			// elements keep their names and later duplicates are renamed; two groupings both named
			// G1 leave the first as G1 and give the second a generated name.
			XmlNodeList reportGroupings = xmlReportItems.GetElementsByTagName("Grouping");
			foreach (XmlNode reportGrouping in reportGroupings)
			{
				bool requiresRenaming = true;
				XmlElement designGroupingElem = reportGrouping as XmlElement;
				if (designGroupingElem.HasAttribute("Name"))
				{
					string name = designGroupingElem.GetAttribute("Name");
					// An empty name, a name already in the catalogue or a name already seen in
					// this pass all force a rename.
					if (!string.IsNullOrEmpty(name) && !Contains(name) && !reservedNames.Contains(name))
					{
						requiresRenaming = false;
						reservedNames.Add(name);
					}
				}
				if (requiresRenaming)
				{
					// The new name is reserved at once so that later generated names in the same
					// pass cannot repeat it.
					string newName = GenerateVirtualName(defaultName, reservedNames);
					designGroupingElem.SetAttribute("Name", newName);
					reservedNames.Add(newName);
				}
			}
		}

		/// <summary>
		/// Adds all the Grouping names within the specified RDL report to this catalogue.
		/// </summary>
		/// <param name="rdlReport">The Report instance to import Grouping names from.</param>
		internal void AddNamesFromRdlReport(Report rdlReport)
		{
			// Unlike RenameItemHierarchy, which silently returns, this throws when restrictions
			// are suspended.
			if (AreNameRestrictionsSuspended)
			{
				throw new InvalidOperationException("AddNamesFromRdlReport() should not be called when name restrictions are suspended.");
			}

			System.Collections.IDictionaryEnumerator dictEnum = (System.Collections.IDictionaryEnumerator)rdlReport.ReportDefinition.LUAggrScope.GetEnumerator();
			while (dictEnum.MoveNext())
			{
				// Only entries whose value is a Grouping are added, keyed by the dictionary key
				// and stored with a null value.
				if (dictEnum.Value is Grouping)
				{
					this.Add(dictEnum.Key as string, null);
				}
			}
		}
	}
}
