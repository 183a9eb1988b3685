using System;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Helpers;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	/// <summary>
	/// A model representing an externally referenced report classes.
	/// </summary>
	[Serializable]
	internal class DesignReportClasses : ObservableFacadeCollection<DesignReportClass, ReportClass>
	{
		/// <summary>
		/// Collection facade over the report's class list; "Classes" is the name given to the base
		/// collection.
		/// </summary>
		private LormeNix.Reporting.ReportEngine.Core.Classes _rdlClasses;

		#region Constructors
		internal DesignReportClasses(BaseDesignItem parent, LormeNix.Reporting.ReportEngine.Core.Classes rdlClasses) : 
			base("Classes", parent, rdlClasses.Items)
		{
			_rdlClasses = rdlClasses;
		}
		#endregion

		override protected internal DesignReportClass CreateItem(BaseDesignItem parent, ReportClass rdlItem)
		{
			return new DesignReportClass(parent, rdlItem);
		}

		#region Overrides
		/// <summary>
		/// After undo or redo restores the list, the result is always marked so the side panel
		/// rebuilds its modules and classes view.
		/// </summary>
		public override void RestoreFromMemento(string memento, DocumentUpdateResult result)
		{
			base.RestoreFromMemento(memento, result);
			// Designer only: when an item removed, an event should be raised to update the side panel which uses a flag to determine if need to rebuild the structure.
			// Hence, set its flag to indicate there is a binding item change to the side panel. No action needed here for Layout Designer.
			result.ModulesAndClassesUpdated = true;
		}
		#endregion
	}
}
