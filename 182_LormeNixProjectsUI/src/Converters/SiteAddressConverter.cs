using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Converters
{

	/// <summary>
	/// This converter generates site addresses for Jobsite tooltips.
	/// </summary>
	public class SiteAddressConverter : IValueConverter
	{

		/// <summary>
		/// Converts the Jobsite, Project or Group object to a string that represents a site address.
		/// </summary>
		/// <param name="value">When the binding is applied, this is an instance of a Jobsite, a Project or a Group whose Structure has a Jobsite.</param>
		/// <param name="targetType">When the binding is applied, this is should be a string (<see cref="System.String"/>).</param>
		/// <param name="parameter">The converter parameter.  Currently ignored.</param>
		/// <param name="culture">The culture being used.</param>
		/// <returns>The Site Address contained in the specified object or the containing object depending on the configuration.</returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The value is tested as a job site, then a project, then a group, in that order.
			// Anything else is returned unchanged.
			JobSiteInfo jobSiteInfo = value as JobSiteInfo;
			Project project = value as Project;
			Group group = value as Group;
			string result = string.Empty;

			if (jobSiteInfo != null)
			{
				// This gives three lines: the street; the city, state and postal code separated by
				// spaces; and the country name. The last line is empty when no country is set.
				result = string.Format(CultureInfo.CurrentCulture, "{0}\n{1} {2} {3}\n{4}", jobSiteInfo.PostalAddress.Street,
					jobSiteInfo.PostalAddress.City, jobSiteInfo.PostalAddress.State,
					jobSiteInfo.PostalAddress.PostalCode,
					jobSiteInfo.PostalAddress.Country == null ? "" : jobSiteInfo.PostalAddress.Country.Name);
				return result;
			}
			else if (project != null)
			{
				result = string.Format(CultureInfo.CurrentCulture, "{0}\n{1} {2} {3}\n{4}", project.PostalAddress.Street,
					project.PostalAddress.City, project.PostalAddress.State, project.PostalAddress.PostalCode,
					project.PostalAddress.Country == null ? "" : project.PostalAddress.Country.Name);
				return result;
			}
			else if (group != null)
			{
				// A group has no address of its own. Its GroupContainerId is looked up as a
				// structure, and the text is empty when no structure is cached under it.
				IEntityCache<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure> structureEntityCache =
					EntityCacheFactory.Instance.GetCache<LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures.Structure>();

				Structure structure = structureEntityCache.GetValue(group.GroupContainerId);

				if (structure != null)
				{
					// This uses a different layout from the other branches: Environment.NewLine,
					// an optional second street line, a comma after the city, and no country.
					result = ConvertJobSiteInfoToString(structure.JobSiteInfo);
				}
				
				return result;
			}
			return value;
		}

		/// <summary>
		/// Converts the Jobsite object to a string.
		/// </summary>
		/// <param name="jobSiteInfo">The Jobsite object to convert to a string.</param>
		/// <returns>A site address string.</returns>
		private string ConvertJobSiteInfoToString(JobSiteInfo jobSiteInfo)
		{
			// A structure with no job site gives empty text.
			if (jobSiteInfo == null)
			{
				return string.Empty;
			}
			StringBuilder builder = new StringBuilder(jobSiteInfo.PostalAddress.Street);
			builder.Append(Environment.NewLine);
			// Only an exactly empty Street2 is left out. A null Street2 still adds an empty line.
			if (jobSiteInfo.PostalAddress.Street2 != string.Empty)
			{
				builder.AppendFormat("{0}{1}", jobSiteInfo.PostalAddress.Street2, Environment.NewLine);
			}
			builder.AppendFormat("{0}, {1} {2}", jobSiteInfo.PostalAddress.City, jobSiteInfo.PostalAddress.State,
				jobSiteInfo.PostalAddress.PostalCode);

			return builder.ToString();
		}

		/// <summary>
		/// Converts the string to the original object.  This currently throws a <see cref="System.NotSupportedException"/>.
		/// </summary>
		/// <param name="value">The site address as a string.</param>
		/// <param name="targetType">The target type to change it into.</param>
		/// <param name="parameter">The converter parameter.  This is ignored.</param>
		/// <param name="culture">The culture to use.</param>
		/// <returns>The original object as an instance of <see cref="LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders.JobSiteInfo"/>.</returns>
		/// <exception cref="NotSupportedException">Not supported yet.</exception>
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

	}
}
