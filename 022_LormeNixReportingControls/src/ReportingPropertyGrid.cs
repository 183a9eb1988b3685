/*
 * Keeps a SelectedDataModel dependency property and the grid's own selection pointing at the same
 * IDataModel, and rewrites the text of validation errors raised inside the grid. A selection
 * change sets SelectedDataModel, and that property's change callback sets SelectedItem back. Each
 * direction checks for an equal value first, so the round trip stops after one pass. The
 * constructor attaches one handler that replaces each new error's content with a more readable
 * message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Grids.PropertyData;
using System.Reflection;

namespace LormeNix.Reporting.Controls
{
    using Actipro = ActiproSoftware.Windows.Controls.Grids;
    public class ReportingPropertyGrid : Actipro.PropertyGrid
    {
        /// <summary>
        /// Defaults to null; OnSelectedDataModelChanged pushes each non-null new value into
        /// SelectedItem.
        /// </summary>
        public static readonly DependencyProperty SelectedDataModelProperty =
                DependencyProperty.Register("SelectedDataModel", typeof(IDataModel), typeof(ReportingPropertyGrid),
                    new PropertyMetadata(null, OnSelectedDataModelChanged));

        public ReportingPropertyGrid()
        {
            // Handle Grid Validation Error to show a readable error message.
            Validation.AddErrorHandler(this, OnPropertyGridValidationError);
        }

        # region >> DependencyProperty
        /// <summary>
        /// Gets or sets the data model of the selected item.
        /// </summary>
        public IDataModel SelectedDataModel
        {
            get { return (IDataModel)GetValue(SelectedDataModelProperty); }
            set { SetValue(SelectedDataModelProperty, value); }
        }
        #endregion

        # region >> Member Overrides

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // A selection that only removes items clears SelectedDataModel, while an added first
            // item that is not an IDataModel leaves the previous value in place.
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                IDataModel dataModel = e.AddedItems[0] as IDataModel;
                if (dataModel != null && SelectedDataModel != dataModel)
                {
                    SelectedDataModel = dataModel;
                }
            }
            else
            {
                SelectedDataModel = null;
            }
            base.OnSelectionChanged(e);
        }

        #endregion

        #region >> Private Event

        private void OnPropertyGridValidationError(object sender, ValidationErrorEventArgs e)
        {
            // The ErrorContent of the ValidationError is the Exception message,
            // but when there's a TargetInvocationException, the real message is in the InnerException.
            // An empty message is ignored because the format text parsing exception message is empty.
            if (e.Action == ValidationErrorEventAction.Added)
            {
                string message = GetValidationErrorMessage(e.Error);
                if(!string.IsNullOrEmpty(message))
                    e.Error.ErrorContent = message;
            }
        }

        private static string GetValidationErrorMessage(ValidationError error)
        {
            if (error != null)
            {
                // When the exception is a TargetInvocationException with an inner exception, the
                // inner message is used; otherwise the existing ErrorContent text is kept. A null
                // error or null content yields an empty string, which the caller ignores so the
                // original content stays.
                if (error.Exception is TargetInvocationException && error.Exception.InnerException != null)
                {
                    return error.Exception.InnerException.Message;
                }
                else if (error.ErrorContent != null)
                {
                    return error.ErrorContent.ToString();
                }
            }
            return string.Empty;
        }

        private static void OnSelectedDataModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ReportingPropertyGrid reportingPropertyGrid = d as ReportingPropertyGrid;
            if (reportingPropertyGrid != null)
            {
                IDataModel dataModel = e.NewValue as IDataModel;
                // A null new value is not pushed, so clearing SelectedDataModel leaves the grid's
                // SelectedItem as it was.
                if( dataModel != null && dataModel != reportingPropertyGrid.SelectedItem)
                {
                    reportingPropertyGrid.SelectedItem = dataModel;
                }
            }
        } 
        #endregion
    }
}
