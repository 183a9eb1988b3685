/*
 * Decides whether order transaction fields can be edited by checking the current user's
 * ManageProjects privilege at the facility of the transaction's project, which is read from the
 * entity cache.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Utilities.UI.Converters;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using ProjectManagementPrivilege = LormeNix.Infrastructure.Entity.Privilege;

namespace LormeNix.Projects.UI.Converters
{
	/// <summary>
	/// Converter holds logic to determine whether or not the OrderTransaction fields should be edittable.
	/// </summary>
	public class EnableFieldsInOTConverter : OneWayToTargetValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			bool enabled = true;
			var ot = value as OrderTransaction;
			if (ot != null)
			{
				var project = EntityCacheFactory.Instance.GetCache<Project>().GetValue(ot.ProjectId);
				if(project != null)
				{
					// The mask test needs every bit of UnrestrictedWriteAccess set; when the value
					// isn't an OrderTransaction or its project isn't cached, fields stay enabled.
					enabled = (ProjectManagementPrivilege.UnrestrictedWriteAccess == (ProjectsController.GetCurrentUserPrivilege(ProjectManagementPermission.ManageProjects, project.Facility) & ProjectManagementPrivilege.UnrestrictedWriteAccess));
				}
			}
			return enabled;
		}
	}
}
