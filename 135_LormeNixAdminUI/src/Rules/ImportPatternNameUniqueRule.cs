/*
 * Chooses the collection of import templates, product templates or accumulation group schemes from
 * whichever of four view model types is the data source. The entered name fails when two or more
 * entries in that collection match it.
 */
using System.Linq;
using System.Windows.Controls;
using LormeNix.Admin.UI.Dialogs.Import;
using LormeNix.Administration.BusinessEntities.Integration;
using LormeNix.Administration.Resources.LabelResources.aqIPT;
using LormeNix.Administration.Resources.LabelResources.aqIXML;
using LormeNix.Administration.Resources.LabelResources.aqMGMT;
using LormeNix.Foundation.UI.Validation.Rules;

namespace LormeNix.Admin.UI.Rules
{
	public class ImportPatternNameUniqueRule : RuleBase
	{
		public override ValidationResult DoValidate(object value, System.Globalization.CultureInfo cultureInfo)
		{
			// Stays null when the data source is none of the four types, and in that case any name
			// passes.
			Infrastructure.Entity.EntityCollection<MgmtScheme> currentConfigurationCollection = null;
			var viewModel = Context.DataSource as FacilityConfig.FacilityImportTemplatesViewModel;
			var importPatternsViewModel = Context.DataSource as EditImportTemplateViewModel;
			var productsTemplate = Context.DataSource as FacilityConfig.Products.EditProductsTemplateViewModel;
			var accumulationGroupScheme = Context.DataSource as FacilityConfig.Products.AccumulationGroupSchemesViewModel;

			if (viewModel != null)
				currentConfigurationCollection = viewModel.AllImportTemplates;
			else if (importPatternsViewModel != null)
				currentConfigurationCollection = importPatternsViewModel.AllImportTemplates;
			else if (productsTemplate != null)
				currentConfigurationCollection = productsTemplate.AllProductsTemplates;
			else if ( accumulationGroupScheme!=null)
				currentConfigurationCollection = accumulationGroupScheme.AllAccumulationGroupSchemes;

			// The value is cast to string, so only string values are handled. Leading and trailing
			// spaces are ignored on both sides of the comparison.
			var name = ((string)(value)).Trim();
			// A single match passes; two or more fail. For example, " Daily " against stored names
			// "daily" and "Daily " gives 2 matches once trimmed and compared ignoring case, so it
			// fails.
			if (!string.IsNullOrWhiteSpace(name) && currentConfigurationCollection != null &&
			    currentConfigurationCollection.Where(ip => ip.Name.Trim().Equals(name, System.StringComparison.InvariantCultureIgnoreCase)).Count() > 1)
			{
				return new ValidationResult(false, Message);
			}
			return ValidationResult.ValidResult;
		}
	}
}
