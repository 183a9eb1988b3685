/*
 * Edit model for adding or editing a single logical printer. The edit mode picks the window title
 * and chooses which database check the printer business component runs. Validation merges the base
 * entity rules with those database rules into Errors.
 */
using LormeNix.Reporting.BusinessEntities.Printers;
using LormeNix.Reporting.BusinessLogic.Printers;
using LormeNix.Reporting.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using System.Collections.Generic;

namespace LormeNix.Reporting.ViewModel.Viewer
{
	public class LogicalPrinterConfigurationViewModel : BaseViewModel<OutputLogicalPrinter>
	{
		public LogicalPrinterConfigurationViewModel(OutputLogicalPrinter outputLogicalPrinter, EditMode mode)
			: base(outputLogicalPrinter, mode)
		{
		}

		#region Properties

		public string WindowTitle
		{
			get
			{
				if (Mode == EditMode.AddNew)
				{
					return ReportingResourceHelper.GetResourceString("LogicalPrinter_AddNew_Title");
				}
				return ReportingResourceHelper.GetResourceString("LogicalPrinter_Edit_Title");
			}
		}

		/// <summary>
		/// Fixed input limits exposed for binding: 50 characters for the name and 200 for the
		/// description.
		/// </summary>
		public int NameMaxLength
		{
			get
			{
				return 50;
			}

		}

		public int DescriptionMaxLength
		{
			get
			{
				return 200;
			}
		}

		#endregion

		#region Methods
		public override bool CanClose(bool closeResult)
		{
			if (!closeResult)
			{
				return true;
			}
			return base.CanClose(closeResult);
		}

		public override void Validate()
		{
			// Remove the previous errors before we begin our validation
			Errors.Clear();
			// Validate the entity
			base.Validate();
			// The component is looked up through the mapper by the entity type name, using the
			// default data context.
			OutputLogicalPrinterBC printerBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext, typeof(OutputLogicalPrinter).Name) as OutputLogicalPrinterBC;
			List<BrokenRule> brokenRuleList = null;
			// Modes other than Edit and AddNew add no database rules, leaving only the base
			// validation results.
			switch (Mode)
			{
				case EditMode.Edit:
					brokenRuleList = printerBC.ValidateForDatabaseUpdate(Entity);
					break;
				case EditMode.AddNew:
					brokenRuleList = printerBC.ValidateForDatabaseInsert(Entity);
					break;
				default:
					break;
			}
			if (brokenRuleList != null && brokenRuleList.Count > 0)
			{
				Errors.AddRange(brokenRuleList.ToArray());
			}
		}
		#endregion
	}
}
