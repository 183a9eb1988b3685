/*
 * Groups a report's code modules and report classes into one designer object, building both
 * wrapper collections from the engine's CodeModules and Classes with the same parent item.
 * Population and XML output defer to the two collections, modules first and then classes. ToString
 * formats a resource string for the property grid's summary text.
 */
using System;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	[Serializable]
	public class DesignModulesClasses : ObservableItem
	{
		private DesignCodeModules				_designCodeModules;
		private DesignReportClasses				_designReportClasses;

		internal DesignModulesClasses(BaseDesignItem parent, CodeModules modules, Classes classes)
			: base(parent)
		{
			_designCodeModules = new DesignCodeModules(parent, modules);
			_designReportClasses = new DesignReportClasses(parent, classes);
		}

		public ObservableCollection<DesignCodeModule>	CodeModules			{ get { return _designCodeModules; } }
		public ObservableCollection<DesignReportClass>	ReportClasses		{ get { return _designReportClasses; } }

		[Expandable(ExpansionMode.NotVisible)]
		internal override bool							IsPopulated			{ get { return _designCodeModules.IsPopulated || _designReportClasses.IsPopulated; } }

		internal override void							ToXml(System.Xml.XmlWriter writer)
		{
			_designCodeModules.ToXml(writer);
			_designReportClasses.ToXml(writer);
		}

		/// <summary>
		/// To allow the default text view in property grid
		/// </summary>
		public override string ToString()
		{
			// The format arguments are the number of modules whose AssociatedCriCounts is null and
			// the total number of report classes.
			return string.Format(ReportingResourceHelper.GetResourceString("DesignerModel_DesignModulesClasses_NoModulesClassesDefined"),
				CountNonAssociatedModules(), _designReportClasses.Count);
		}

		/// <summary>
		/// Scans every code module and returns 0 when there are none.
		/// </summary>
		private int CountNonAssociatedModules()
		{
			int nonAssociatedModules = 0;
			foreach (var subModule in _designCodeModules)
			{
				if (subModule.AssociatedCriCounts == null)
				{
					++nonAssociatedModules;
				}
			}
			return nonAssociatedModules;
		}
	}
}
