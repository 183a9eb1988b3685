/*
 * Wraps an engine ReportClass, exposing its class name and instance name as change-notifying
 * properties and writing them out as a Class element. A class counts as populated only when both
 * names are non-empty. For navigation paths, a class whose designer parent is the report names the
 * report's ModulesClasses group as its parent node. That places it under that group rather than
 * directly under the report.
 */
using System;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.SystemHelper;
using System.Xml;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	[Serializable]
	public class DesignReportClass : BaseDesignItem
	{
		private LormeNix.Reporting.ReportEngine.Core.ReportClass _rdlReportClass;

		#region Constructor
		internal DesignReportClass(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.ReportClass rdlReportClass) : 
			base(parent, rdlReportClass)
		{
			_rdlReportClass = rdlReportClass;
		}
		#endregion

		#region Properties
		[Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly)]
		public string ClassName
		{
			get { return _rdlReportClass.ClassName; }
			set
			{
				if (_rdlReportClass.ClassName != value)
				{
					_rdlReportClass.ClassName = value;
					OnPropertyChanged("ClassName");
				}
			}
		}
		[Expandable(ExpansionMode.NotVisible), Comparable(ExpansionMode.VisibleOnly)]
		public string InstanceName
		{
			// The instance name is held in the Nm of a name object, unlike ClassName, which is a
			// plain string.
			get { return _rdlReportClass.InstanceName.Nm; }
			set
			{
				if (_rdlReportClass.InstanceName.Nm != value)
				{
					_rdlReportClass.InstanceName.Nm = value;
					OnPropertyChanged("InstanceName");
				}
			}
		}
		#endregion

		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			get { return !string.IsNullOrEmpty(ClassName) && !string.IsNullOrEmpty(InstanceName); }
		}

        public override IDocumentPathNode PathNodeParent
        {
            get
            {
                DesignReport designReport = DesignParent as DesignReport;
                if (designReport == null)
                {
                    // Any other designer parent falls back to the base behaviour.
                    return base.PathNodeParent;
                }
                else
                {
                    return designReport.ModulesClasses;
                }
            }
        }

		internal override void ToXml(System.Xml.XmlWriter writer)
		{
			writer.WriteStartElement("Class");
			writer.WriteElementString("ClassName", this.ClassName);
			// Both elements are written even when empty, whatever IsPopulated reports.
			writer.WriteElementString("InstanceName", this.InstanceName);
			writer.WriteEndElement(); 
		}
	}
}
