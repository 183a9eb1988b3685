/*
 * Captures where a row sits in a grouped DevExpress grid: the row's group level plus the display
 * texts of every grouped column, ordered by group index. Captures are compared by value.
 * AppendText writes one capture as the level, then each value after a '!', then a closing '|',
 * escaping those two characters with a backslash. ParseText splits such text back into captures,
 * so several appended captures can be restored from one string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.Xpf.Grid;

namespace LormeNix.Common.UI.Services
{
    internal class GroupCriteria : IEquatable<GroupCriteria>
    {
        #region class parse ops

        /// <summary>
        /// Split points are '|' and '!' only when not preceded by a backslash, so the escaped
        /// characters written by AppendText stay inside a value.
        /// </summary>
        private static readonly Regex _rowDelimiter = new Regex("(?<!\\\\)\\|", RegexOptions.Compiled);
        private static readonly Regex _groupDelimiter = new Regex("(?<!\\\\)!", RegexOptions.Compiled);

        #endregion

        #region instance immutable

        private readonly int _groupIndex;
        private readonly IEnumerable<string> _groupValues;

        #endregion

        #region instance ctor

        public GroupCriteria(GridControl grid, int rowHandle)
        {
            _groupIndex = grid.GetRowLevelByRowHandle(rowHandle);

            // Values come from all grouped columns, not only those down to this row's level, so
            // two captures are equal only when both the level and the full value sequence match.
            _groupValues = grid.Columns.Where(column => column.GroupIndex >= 0)
                                                        .OrderBy(column => column.GroupIndex)
                                                        .Select(column => grid.GetCellDisplayText(rowHandle, column))
                                                        .ToList();
        }

        private GroupCriteria(int groupIndex, IEnumerable<string> groupValues)
        {
            _groupIndex = groupIndex;
            _groupValues = groupValues;
        }

        #endregion

        #region instance Equality

        public bool Equals(GroupCriteria other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            return _groupIndex == other._groupIndex && _groupValues.SequenceEqual(other._groupValues);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as GroupCriteria);
        }

        public override int GetHashCode()
        {
            var hash = _groupIndex.GetHashCode();
            foreach (var value in _groupValues)
            {
                // Multiplies the running hash by 33 and XORs in each value's hash in turn, so the
                // same values in another order usually hash differently, in line with the
                // order-sensitive SequenceEqual.
                hash = (hash << 5) + hash ^ value.GetHashCode();
            }

            return hash;
        }

        #endregion

        #region instance pmethods

        internal void AppendText(StringBuilder sb)
        {
            sb.Append(_groupIndex);
            foreach (var value in _groupValues)
            {
                // simple escaping
                sb.Append('!').Append(value.Replace("|", "\\|").Replace("!", "\\!"));
            }
            // Example: level 1 with values "A|B" and "C" is written as 1!A\|B!C| and parses back
            // to the same capture.
            sb.Append('|');
        }

        #endregion

        #region class pmethods

        internal static IEnumerable<GroupCriteria> ParseText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Enumerable.Empty<GroupCriteria>();
            }

            var list = new List<GroupCriteria>();

            foreach (var row in _rowDelimiter.Split(text))
            {
                if (row == string.Empty)
                {
                    continue;
                }

                var values = _groupDelimiter.Split(row);
                // A row holding only its level, as written when no column is grouped, is dropped
                // here; int.Parse throws if the leading part is not a number.
                if (values.Length > 1)
                {
                    var groupIndex = int.Parse(values[0]);
                    // note simple escaping
                    var groupValues = values.Skip(1).Select(t => t.Replace("\\|", "|").Replace("\\!", "!")).ToArray();
                    list.Add(new GroupCriteria(groupIndex, groupValues));
                }
            }

            return list;
        }

        #endregion
    }
}
