/*
 * Wraps a DevExpress GridColumn so callers can set up a grid column through LormeNix types and
 * enums. Each wrapper creates or receives an InheritedGridColumn, a GridColumn subclass that keeps
 * a reference to the wrapper that created it. Code holding only the DevExpress column can
 * therefore get that same wrapper back through ToLormeNix instead of building a new one. Most
 * members forward straight to the wrapped column. Enum properties translate in both directions
 * through converter classes, and appearance, option, view and summary properties build a fresh
 * wrapper on every read.
 */
using System;
using DevExpress.XtraGrid.Columns;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// This class offers access to the DevExpress class 
    /// GridColumn in the general LormeNix namespace.
    /// And therefore makes access to DevExpress GridControls
    /// more independent.
    /// </summary>
    public sealed class LormeNixDevExGridColumn
    {
        /// <summary>
        /// Always an InheritedGridColumn. Its LormeNixOwner is this wrapper when one of the public
        /// constructors built it, or the wrapper that first created it when it came in through the
        /// internal constructor.
        /// </summary>
        private readonly InheritedGridColumn _wrappedGridColumn;

        /// <summary>
        /// Maps a DevExpress column back to its owning wrapper. The as-cast yields null for a null
        /// argument and for any column this class did not create, and the method then returns null
        /// rather than a new wrapper. Otherwise it returns the existing owner, so repeated lookups
        /// give the same object.
        /// </summary>
        internal static LormeNixDevExGridColumn ToLormeNix(GridColumn gridColumn)
        {
            var column = gridColumn as InheritedGridColumn ;
            return column == null ? null : column.LormeNixOwner;
        }
        
        /// <summary>
        /// Hands the DevExpress column to other wrapper classes in this assembly, typed as the
        /// plain GridColumn base.
        /// </summary>
        internal GridColumn WrappedGridColumn
        {
            get
            {
                return this._wrappedGridColumn;
            }
        }

        #region Construction

        /// <summary>
        /// Creates a visible column with no field name or caption. Unlike the three-argument
        /// constructor, it does not add the column to the view's Columns.
        /// </summary>
        public LormeNixDevExGridColumn(LormeNixDevExGridView gridView)
        {
            // The back-reference is set before any other use, so ToLormeNix works from the start.
            this._wrappedGridColumn = new InheritedGridColumn(this)
            {
                Visible = true
            };
        }

        /// <summary>
        /// Creates a visible column bound to fieldName with the given caption and appends it to the
        /// view's Columns, so it belongs to that view at once. The column is fully set up before
        /// Add runs. A null gridView makes only that last step throw NullReferenceException, after
        /// the DevExpress column already exists.
        /// </summary>
        public LormeNixDevExGridColumn(LormeNixDevExGridView gridView, string fieldName, string caption)
        {
            this._wrappedGridColumn = new InheritedGridColumn(this);
            this._wrappedGridColumn.Visible = true;
            this._wrappedGridColumn.FieldName = fieldName;
            this._wrappedGridColumn.Caption = caption;
            gridView.WrappedGridView.Columns.Add(this._wrappedGridColumn);
        }

        /// <summary>
        /// Rewraps an existing column. Only columns built by this class can be passed, because any
        /// other GridColumn makes the cast throw InvalidCastException. ToLormeNix on this column
        /// still returns the wrapper that created it, not this new one.
        /// </summary>
        internal LormeNixDevExGridColumn(GridColumn toWrap)
        {
            this._wrappedGridColumn = (InheritedGridColumn)toWrap;
        }
        #endregion

        /// <summary>
        /// Returns null when DevExpress reports no editor in use, instead of wrapping a null.
        /// </summary>
        public LormeNixDevExRepositoryItem RealColumnEdit
        {
            get
            {
                if (this._wrappedGridColumn.RealColumnEdit != null)
                {
                    return this._wrappedGridColumn.RealColumnEdit.ToLormeNix();
                }
                return null;
            }
        }

        public string ToolTip
        {
            get
            {
                return this._wrappedGridColumn.ToolTip;
            }
            set
            {
                this._wrappedGridColumn.ToolTip = value;
            }
        }

        /// <summary>
        /// Returns the appearance settings (fonts and colors) that are applied to a header's caption.
        /// </summary>
        public LormeNixDevExAppearanceObject AppearanceHeader
        {
            get
            {
                return new LormeNixDevExAppearanceObject(this._wrappedGridColumn.AppearanceHeader);
            }
        }

        /// <summary>
        /// Each read builds a new filter wrapper. The setter reads WrappedColumnFilterInfo from
        /// value, so assigning null throws NullReferenceException.
        /// </summary>
        public LormeNixDevExColumnFilterInfo FilterInfo
        {
            get
            {
                return new LormeNixDevExColumnFilterInfo(this._wrappedGridColumn.FilterInfo);
            }
            set
            {
                this._wrappedGridColumn.FilterInfo =  value.WrappedColumnFilterInfo;
            }
        }

        public Type ColumnType
        {
            get
            {
                return this._wrappedGridColumn.ColumnType;
            }
        }

        public int ColumnHandle
        {
            get
            {
                return this._wrappedGridColumn.ColumnHandle;
            }
        }

        /// <summary>
        /// Gets or sets the column's sorting mode.
        /// </summary>
        public LormeNixDevExColumnSortOrder SortOrder
        {
            // The DevExpress enum is translated through ColumnSortOrderConverter on both read and
            // write, so callers only ever see the LormeNix enum. Fixed, SortMode and FilterMode
            // follow the same pattern with their own converters.
            get
            {
                return LormeNix.DevEx.Structure.Enums.ColumnSortOrderConverter.ConvertFromDevExpress(this._wrappedGridColumn.SortOrder);
            }
            set
            {
                this._wrappedGridColumn.SortOrder = LormeNix.DevEx.Structure.Enums.ColumnSortOrderConverter.ConvertFromLormeNix(value);
            }
        }

        /// <summary>
        /// Gets or sets an object that contains custom data about the column
        /// </summary>
        public object Tag
        {
            get
            {
                return this._wrappedGridColumn.Tag;
            }
            set
            {
                this._wrappedGridColumn.Tag = value;
            }
        }

        /// <summary>
        /// Specifies whether to display the column or hide it.
        /// </summary>
        public bool Visible
        {
            get
            {
                return this._wrappedGridColumn.Visible;
            }
            set
            {
                this._wrappedGridColumn.Visible = value;
            }
        }

        public string FieldName
        {
            get
            {
                return this._wrappedGridColumn.FieldName;
            }
            set
            {
                this._wrappedGridColumn.FieldName = value;
            }
        }

        public LormeNixDevExFixedStyle Fixed
        {
            get
            {
                return LormeNix.DevEx.Structure.Enums.FixedStyleConverter.ConvertFromDevExpress(this._wrappedGridColumn.Fixed);
            }
            set
            {
                this._wrappedGridColumn.Fixed = LormeNix.DevEx.Structure.Enums.FixedStyleConverter.ConvertFromLormeNix(value);
            }
        }

        public int GroupIndex
        {
            get
            {
                return this._wrappedGridColumn.GroupIndex;
            }
            set
            {
                this._wrappedGridColumn.GroupIndex = value;
            }
        }

        public int SortIndex
        {
            get
            {
                return this._wrappedGridColumn.SortIndex;
            }
            set
            {
                this._wrappedGridColumn.SortIndex = value;
            }
        }

        /// <summary>
        /// Returns the appearance settings (fonts and colors) that are applied to cells of a column.
        /// </summary>
        public LormeNixDevExAppearanceObjectEx AppearanceCell
        {
            get
            {
                return new LormeNixDevExAppearanceObjectEx(this._wrappedGridColumn.AppearanceCell);
            }
        }

        /// <summary>
        /// Returns the view descriptor that describes this GridColumn.
        /// </summary>
        public LormeNixDevExColumnView View
        {
            get
            {
                // Each read builds a new LormeNixDevExColumnView around the view that owns the
                // column.
                return new LormeNixDevExColumnView(this._wrappedGridColumn.View);
            }
        }

        /// <summary>
        /// Returns the view owning the column is a grid view.
        /// </summary>
        public LormeNixDevExGridView ViewAsGridView
        {
            get
            {
                // Unlike View, this goes through the ToLormeNix conversion on the owning view
                // instead of constructing a wrapper directly.
                return this._wrappedGridColumn.View.ToLormeNix();
            }
        }

        public LormeNixDevExRepositoryItem ColumnEdit
        {
            // Reads as null when the column has no editor of its own, rather than wrapping a null.
            // Unlike SetColumnEdit, the setter accepts null.
            get
            {
                return this._wrappedGridColumn.ColumnEdit == null ? null : this._wrappedGridColumn.ColumnEdit.ToLormeNix();
            }
            set
            {
                // A null value clears the column's editor.
                this._wrappedGridColumn.ColumnEdit = value == null ? null : value.WrappedRepositoryItem;
            }
        }

        /// <summary>
        /// Gets or sets the width of a column. 
        /// </summary>
        public int Width
        {
            get
            {
                return this._wrappedGridColumn.Width;
            }
            set
            {
                this._wrappedGridColumn.Width = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of a column.
        /// </summary>
        public string Name
        {
            get
            {
                return this._wrappedGridColumn.Name;
            }
            set
            {
                this._wrappedGridColumn.Name = value;
            }
        }

        /// <summary>
        /// Gets or sets the caption of a column.
        /// </summary>
        public string Caption
        {
            get
            {
                return this._wrappedGridColumn.Caption;
            }
            set
            {
                this._wrappedGridColumn.Caption = value;
            }
        }

        /// <summary>
        /// Gets or sets the column's sorting mode.
        /// </summary>
        public LormeNixDevExColumnSortMode SortMode
        {
            get
            {
                return LormeNix.DevEx.Structure.Enums.ColumnSortModeConverter.ConvertFromDevExpress(this._wrappedGridColumn.SortMode);
            }
            set
            {
                this._wrappedGridColumn.SortMode = LormeNix.DevEx.Structure.Enums.ColumnSortModeConverter.ConvertFromLormeNix(value);
            }
        }

        /// <summary>
        /// Gets or sets the column's filtering mode.
        /// </summary>
        public LormeNixDevExColumnFilterMode FilterMode
        {
            get
            {
                return LormeNix.DevEx.Structure.Enums.ColumnFilterModeConverter.ConvertFromDevExpress(this._wrappedGridColumn.FilterMode);
            }
            set
            {
                this._wrappedGridColumn.FilterMode = LormeNix.DevEx.Structure.Enums.ColumnFilterModeConverter.ConvertFromLormeNix(value);
            }
        }

        public LormeNixDevExOptionsColumnFilter OptionsFilter
        {
            get
            {
                return new LormeNixDevExOptionsColumnFilter(this._wrappedGridColumn.OptionsFilter);
            }
        }

        public LormeNixDevExFormatInfo DisplayFormat
        {
            get
            {
                return new LormeNixDevExFormatInfo(this._wrappedGridColumn.DisplayFormat);
            }
        }

        public LormeNixDevExOptionsColumn OptionsColumn
        {
            get
            {
                return new LormeNixDevExOptionsColumn(this._wrappedGridColumn.OptionsColumn);
            }
        }

        public int VisibleIndex
        {
            get
            {
                return this._wrappedGridColumn.VisibleIndex;
            }
            set
            {
                this._wrappedGridColumn.VisibleIndex = value;
            }
        }

        public string FieldNameSortGroup
        {
            get
            {
                return this._wrappedGridColumn.FieldNameSortGroup;
            }
            set
            {
                this._wrappedGridColumn.FieldNameSortGroup = value;
            }
        }

        public LormeNixDevExGridSummaryItem SummaryItem
        {
            get
            {
                return new LormeNixDevExGridSummaryItem(this._wrappedGridColumn.SummaryItem);
            }
        }

        /// <summary>
        /// Forwards to GridColumn.BestFit, which resizes the column to its content.
        /// </summary>
        public void BestFit()
        {
            this._wrappedGridColumn.BestFit();
        }

        /// <summary>
        /// Same effect as setting ColumnEdit, except that it fails on null.
        /// </summary>
        public void SetColumnEdit(LormeNixDevExRepositoryItem edit)
        {
            this._wrappedGridColumn.ColumnEdit = edit.WrappedRepositoryItem;
        }

        /// <summary>
        /// Forwards to GridColumn.Group, which adds the column to the view's grouping. UnGroup
        /// below reverses it.
        /// </summary>
        public void Group()
        {
            this._wrappedGridColumn.Group();
        }

        public void UnGroup()
        {
            this._wrappedGridColumn.UnGroup();
        }
        /// <summary>
        /// A class that represents a Column.
        /// </summary>
        private class InheritedGridColumn : GridColumn
        {
            /// <summary>
            /// Set once in the constructor and never changed. This is what lets ToLormeNix recover
            /// the wrapper from a bare GridColumn.
            /// </summary>
            private readonly LormeNixDevExGridColumn _lormeNixOwner;

            internal LormeNixDevExGridColumn LormeNixOwner
            {
                get
                {
                    return this._lormeNixOwner;
                }
            }

            /// <summary>
            /// The wrapper passes itself in while its own constructor is still running.
            /// LormeNixOwner is therefore valid before the column is added to any view.
            /// </summary>
            public InheritedGridColumn(LormeNixDevExGridColumn lormeNixOwner)
            {
                this._lormeNixOwner = lormeNixOwner;
            }
        }
    }
}
