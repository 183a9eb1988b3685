using DevExpress.Data;
using DevExpress.XtraGrid;
using LormeNix.DevEx.Structure.Enums;
using System;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for DevEx custom summary event args.
    /// </summary>
    public class LormeNixDevExCustomSummaryEventArgs
    {
        /// <summary>
        /// Values are read from and written to the grid's summary args. TotalValue is written back
        /// through them.
        /// </summary>
        private CustomSummaryEventArgs _wrappedCustomSummaryEventArgs;
        internal CustomSummaryEventArgs WrappedCustomSummaryEventArgs
        {
            get
            {
                return _wrappedCustomSummaryEventArgs;
            }
        }

        internal LormeNixDevExCustomSummaryEventArgs(CustomSummaryEventArgs args)
        {
            _wrappedCustomSummaryEventArgs = args;
        }

        /// <summary>
        /// Returns a value specifying the calculation stage of a grid's custom summary.
        /// </summary>
        public LormeNixDevExCustomSummaryProcess SummaryProcess => CustomSummaryProcessEnumConverter.ConvertFromDevExpress(this._wrappedCustomSummaryEventArgs.SummaryProcess);

        /// <summary>
        /// Returns the data row for which the calculation is being performed.
        /// </summary>
        public Object Row => _wrappedCustomSummaryEventArgs.Row;

        /// <summary>
        /// Returns the group level of a summary item.
        /// </summary>
        public int GroupLevel => this._wrappedCustomSummaryEventArgs.GroupLevel;

        /// <summary>
        /// Returns the handle of a group row, whose footer contains a summary.
        /// </summary>
        public int GroupRowHandle => this._wrappedCustomSummaryEventArgs.GroupRowHandle;

        /// <summary>
        /// Gets or sets the total value.
        /// </summary>
        public object TotalValue
        {
            get => this._wrappedCustomSummaryEventArgs.TotalValue;
            // Holds the running result across calls in the summary stages, so it must be assigned
            // on every call that changes it.
            set => this._wrappedCustomSummaryEventArgs.TotalValue = value;
        }
        /// <summary>
        /// Gets or sets a value that identifies whether the calculation is completed.
        /// </summary>
        public bool TotalValueReady
        {
            get => this._wrappedCustomSummaryEventArgs.TotalValueReady;
            // Set to true to keep the grid from calling again for the remaining rows.
            set => this._wrappedCustomSummaryEventArgs.TotalValueReady = value;
        }

        /// <summary>
        /// Returns the value of a grid column in the currently processed row (that is Row).
        /// </summary>
        public object FieldValue => this._wrappedCustomSummaryEventArgs.FieldValue;


        /// <summary>
        /// Indicates whether the custom summary's value is calculated for a group summary item.
        /// </summary>
        public virtual bool IsGroupSummary
        {
            get
            {
                return this._wrappedCustomSummaryEventArgs.IsGroupSummary;
            }
        }

        /// <summary>
        /// Indicates whether the custom summary's value is calculated for a total summary item.
        /// </summary>
        public virtual bool IsTotalSummary
        {
            get
            {
                return this._wrappedCustomSummaryEventArgs.IsTotalSummary;
            }
        }

        /// <summary>
        /// Returns the grid's summary item for which the calculation is being performed.
        /// </summary>
        public object Item
        {
            get
            {
                // The group item type is checked before the general summary item type, so group
                // items get the more specific wrapper.
                if (this._wrappedCustomSummaryEventArgs.Item is GridGroupSummaryItem)
                {
                    return new LormeNixDevExGridGroupSummaryItem((GridGroupSummaryItem)this._wrappedCustomSummaryEventArgs.Item);
                }
                if (this._wrappedCustomSummaryEventArgs.Item is GridSummaryItem)
                {
                    return new LormeNixDevExGridSummaryItem((GridSummaryItem)this._wrappedCustomSummaryEventArgs.Item);
                }
                else
                {
                    // Item types that are neither group nor summary items are returned unwrapped.
                    return this._wrappedCustomSummaryEventArgs.Item;
                }

            }
        }
        /// <summary>
        /// Returns the handle of the currently processed row (that is Row).
        /// </summary>
        public int RowHandle
        {
            get
            {
                return this._wrappedCustomSummaryEventArgs.RowHandle;
            }
        }
    }
}
