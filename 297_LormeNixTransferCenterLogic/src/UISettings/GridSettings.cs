/*
 * Saves and restores the column sort order of a DevExpress GridControl as one compact XML
 * attribute. Sort turns the internal SortInfo list into a comma-separated string of column
 * positions, with ":d" marking descending, and parses that string back. ExtractFromUI reads the
 * sorted columns from the grid in priority order, and ApplyToUI clears the grid's sorting and
 * reapplies the list. EqualsDefaults also sets the flag behind SortSpecified, which XmlSerializer
 * checks before writing Sort. ToGroupXml calls EqualsDefaults before serializing, so the flag is
 * current when the attribute is written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

using DevExpress.Data;
using DevExpress.Xpf.Grid;

using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic.UISettings
{
    /// <summary>
    /// Stores information about a grid.  Currently, doesn't store columns' width.
    /// </summary>
    public sealed class GridSettings : BaseSettings
    {
        [XmlAttribute]
        public string Sort
        {
            get
            {
                // For a list of {column 2, descending} then {column 0, ascending}, this yields
                // "2:d,0".
                return string.Join(",", _sortInfos.Select(delegate(SortInfo info)
                    {
                        return info.ColumnIndex.ToString(CultureInfo.InvariantCulture) + (info.IsDescending ? ":d" : string.Empty);
                    }));
            }

            set
            {
                _sortInfos.Clear();

                // A null or empty string leaves the list empty, which means no saved sorting.
                if(!string.IsNullOrEmpty(value))
                {
                    var columns = value.Split(new[] { ',' });

                    var sortIndex = 0;
                    foreach(var column in columns)
                    {
                        var splitInfo = column.Split(new[] { ':' });
                        var info = new SortInfo();

                        // An entry that is not an integer makes int.Parse throw, so the whole
                        // value fails to load.
                        info.ColumnIndex = int.Parse(splitInfo[0], CultureInfo.InvariantCulture);
                        // Any suffix other than exactly "d" is read as ascending.
                        if (splitInfo.Length == 2 && splitInfo[1] == "d")
                        {
                            info.IsDescending = true;
                        }

                        // Priority comes from position in the string: "2:d,0" gives column 2
                        // SortIndex 0 and column 0 SortIndex 1.
                        info.SortIndex = sortIndex++;

                        _sortInfos.Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// XmlSerializer writes Sort only when this is true. It starts true, so Sort is written
        /// until EqualsDefaults has run.
        /// </summary>
        public bool SortSpecified
        {
            get
            {
                return _hasNonDefaultSorting;
            }
        }

        internal List<SortInfo> SortInfos
        {
            get
            {
                return _sortInfos;
            }
        }

        /// <summary>
        /// This class holds sorting information about a column.
        /// </summary>
        public sealed class SortInfo
        {
            public int ColumnIndex
            {
                get;
                set;
            }

            public bool IsDescending
            {
                get;
                set;
            }

            public int SortIndex
            {
                get;
                set;
            }

            /// <summary>
            /// SortIndex is left out, so the SequenceEqual in EqualsDefaults compares only column
            /// and direction, in list order.
            /// </summary>
            public override bool Equals(object obj)
            {
                var otherInfo = obj as SortInfo;
                return otherInfo != null && ColumnIndex == otherInfo.ColumnIndex && IsDescending == otherInfo.IsDescending;
            }

            public override int GetHashCode()
            {
                var hashCode = ColumnIndex.GetHashCode();
                hashCode.BuildHashCodePart(IsDescending);
                return hashCode;
            }
        };

        readonly List<SortInfo> _sortInfos = new List<SortInfo>();
        bool _hasNonDefaultSorting = true;

        internal override bool EqualsDefaults(BaseSettings defaults)
        {
            var defaultGridSettings = defaults as GridSettings;

            // If there is no GridSettings default, the sort counts as non-default. An empty
            // current sort always counts as default, even when the registered default has sorting.
            // Otherwise any difference in order, column or direction counts as non-default.
            _hasNonDefaultSorting = defaultGridSettings != null ? SortInfos.Count > 0 && !SortInfos.SequenceEqual(defaultGridSettings.SortInfos) : true;

            return !_hasNonDefaultSorting;
        }

        internal override BaseSettings CreateNew()
        {
            return new GridSettings();
        }

        /// <summary>
        /// This should be called for all known grids when loading or refreshing the UI settings.
        /// </summary>
        internal static void RegisterKnownItem(SettingsGroup group, string gridId, string defaultSorting = null)
        {
            var grid = new GridSettings
            {
                Id = gridId,
                Sort = defaultSorting
            };
            group.RegisterKnownItem(grid);
        }

        [ExcludeFromCodeCoverage]
        internal override bool HandlesUIElement(IFrameworkInputElement uiElement)
        {
            return uiElement is GridControl;
        }

        [ExcludeFromCodeCoverage]
        internal override void ApplyToUI(IFrameworkInputElement uiElement)
        {
            var grid = uiElement as GridControl;
            // An empty list leaves whatever sorting the grid already has.
            if(grid != null && _sortInfos.Count > 0)
            {
                grid.ClearSorting();

                var columnCount = grid.Columns.Count;

                var index = 0;
                foreach(var sortInfo in _sortInfos)
                {
                    // A saved column past the grid's end is skipped. Index still advances, so the
                    // columns after it keep their relative priority.
                    if(sortInfo.ColumnIndex < columnCount)
                    {
                        var column = grid.Columns[sortInfo.ColumnIndex];
                        column.SortIndex = index;
                        column.SortOrder = sortInfo.IsDescending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
                    }
                    ++index;
                }
            }
        }

        [ExcludeFromCodeCoverage]
        internal override void ExtractFromUI(IFrameworkInputElement uiElement)
        {

            var grid = uiElement as GridControl;
            if (grid != null)
            {
                _sortInfos.Clear();

                var columnIndex = 0;
                // Position in grid.Columns is the index that ApplyToUI uses, so the two stay
                // aligned only while the column order is the same.
                foreach (var column in grid.Columns)
                {
                    var sortOrder = column.SortOrder;
                    if (sortOrder != ColumnSortOrder.None)
                    {
                        var info = new SortInfo();
                        info.ColumnIndex = columnIndex;
                        info.IsDescending = sortOrder == ColumnSortOrder.Descending;
                        info.SortIndex = column.SortIndex;
                        _sortInfos.Add(info);
                    }
                    ++columnIndex;
                }

                // Ordering by the grid's SortIndex makes the saved string list columns from
                // highest to lowest sort priority.
                _sortInfos.Sort(delegate (SortInfo x, SortInfo y)
                {
                    return x.SortIndex.CompareTo(y.SortIndex);
                });
            }
        }
    }
}
