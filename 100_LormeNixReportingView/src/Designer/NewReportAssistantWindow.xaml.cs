using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessManagers.Pages;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources.Properties;
using LormeNix.Reporting.ReportEngine.PageEngine;
using LormeNix.Reporting.Utilities;

namespace LormeNix.Reporting.View.Designer
{
	/// <summary>
	/// Dialog window that assists in setting up a new report.
	/// </summary>
	public partial class NewReportAssistantWindow : BaseWindow
	{
		#region Constructor
		/// <summary>
		/// Validation.Error bubbles up from every bound control, so one handler on the window
		/// rewrites the messages for the whole form.
		/// </summary>
		public NewReportAssistantWindow()
		{
			InitializeComponent();

			// Originally the window was a normal window but it has been changed to be a dialog window (i.e. without maximize or minimize decorators).
			WindowHelper.MakeDialogWindow(this);

			// Register an Validation.Error event handler, which will set the original
			// validation error message from DataItem to the tool tip content.
			System.Windows.Controls.Validation.AddErrorHandler(this, OnValidationError);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Obtain the original validation error message from DataItem (set by newly created exception types before throwing)
		/// and assign it to the the tool tip content.
		/// </summary>
		private void OnValidationError(object sender, ValidationErrorEventArgs e)
		{
			// Only newly added errors are rewritten; removed errors are ignored.
			if (e.Action == ValidationErrorEventAction.Added)
			{
				var errorMessage = GetValidationErrorMessage(e.Error);

				// An empty result leaves the binding's own error content in place.
				if (!string.IsNullOrEmpty(errorMessage))
				{
					e.Error.ErrorContent = errorMessage;
				}
			}
		}

		private static string GetValidationErrorMessage(System.Windows.Controls.ValidationError error)
		{
			if (error != null)
			{
				// A setter that throws under reflection reaches the binding wrapped in a
				// TargetInvocationException, so the inner message is the readable one.
				if (error.Exception is TargetInvocationException && error.Exception.InnerException != null)
				{
					return error.Exception.InnerException.Message;
				}
				else if (error.ErrorContent != null)
				{
					return error.ErrorContent.ToString();
				}
			}

			// An empty string tells the caller to keep the existing error content.
			return string.Empty;
		}
		#endregion
	}
}
