/*
 * Carries the values a job creator dialog starts from: a category name, a customer name, a site
 * address, a structure count and three per-structure lists.
 */
using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;

namespace LormeNix.Projects.UI.Dialogs.JobCreator
{
	public class JobCreatorDialogInitializationData
	{
		#region Fields
		private string _otCategoryName;
		private string _customerName;
		/// <summary>
		/// Starts as an empty address, so callers can read OTSiteAddress without assigning it
		/// first; the setter can still replace it or set it to null.
		/// </summary>
		private JobCreatorSiteAddress _otSiteAddress = new JobCreatorSiteAddress();
		/// <summary>
		/// Set on its own; nothing in this class keeps it equal to the lengths of the three
		/// structure lists.
		/// </summary>
		private int _numberOfStructures;
		/// <summary>
		/// Each structure list is created here and exposed only through a getter, so callers fill
		/// it in place and the property is never null.
		/// </summary>
		private List<string> _structureCategoryNames = new List<string>();
		private List<string> _structureImportPatternNames = new List<string>();
		private List<JobCreatorSiteAddress> _structureSiteAddresses = new List<JobCreatorSiteAddress>();
		#endregion

		#region Properties
		public string OTCategoryName
		{
			get { return _otCategoryName; }
			set { _otCategoryName = value; }
		}

		public string CustomerName
		{
			get { return _customerName; }
			set { _customerName = value; }
		}

		public JobCreatorSiteAddress OTSiteAddress
		{
			get { return _otSiteAddress; }
			set { _otSiteAddress = value; }
		}

		public int NumberOfStructures
		{
			get { return _numberOfStructures; }
			set { _numberOfStructures = value; }
		}

		public List<string> StructureCategoryNames
		{
			get { return _structureCategoryNames; }
		}

		public List<string> StructureImportPatternNames
		{
			get { return _structureImportPatternNames; }
		}

		public List<JobCreatorSiteAddress> StructureSiteAddresses
		{
			get { return _structureSiteAddresses; }
		}
		#endregion
	}
}
