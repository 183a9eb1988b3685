namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Sorts
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LormeNix.Common.BusinessEntities.FilterConfiguration;
    using LormeNix.Foundation.Utilities.Comparers;
    using LormeNix.Management.Reporting.Entities;
    using LormeNix.Reporting.ReportEngine.DataContext;

    /// <summary>
    /// Class representing the sort settings
    /// </summary>
    public class SortSettings
    {
        /// <summary>
        /// Sorts a context part
        /// </summary>
        private readonly IntelligentStringComparer _stringComparer = new IntelligentStringComparer(System.StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Initializes a new instance of the <see cref="SortSettings" /> class
        /// </summary>
        public SortSettings()
        {
        }

        /// <summary>
        /// Sorts the specific context part based on the parameter
        /// </summary>
        /// <param name="part1">Data part 1 to be compared</param>
        /// <param name="part2">Data part 2 to be compared</param>
        /// <returns>Sorted context part</returns>
        public int Compare(DataContextPart part1, DataContextPart part2)
        {
            // The raw context id strings are compared, with no parsing and no fetched data.
            var context1 = ManagementContextManager.GetContextId(part1.ContextValue);
            var context2 = ManagementContextManager.GetContextId(part2.ContextValue);
            // The comparison is natural and case-insensitive, so "A2" sorts before "a10".
            return this._stringComparer.Compare(context1, context2);
        }

        /// <summary>
        /// Compares two data parts
        /// </summary>
        /// <param name="list">List containing the data</param>
        /// <param name="part1">Data part 1 to be compared</param>
        /// <param name="part2">Data part 2 to be compared</param>
        /// <returns>Comparison status</returns>
        public int Compare(IList<Tuple<long, string>> list, DataContextPart part1, DataContextPart part2)
        {
            // A null list returns 0, so every pair counts as equal and the input order is kept.
            if (list == null || (!list.Any() && list.Count < 2))
            {
                return 0;
            }

            long id1 = 0;
            long id2 = 0;
            // This branch applies only when both parts hold exactly ItemInfo; a subclass does not
            // take it.
            if (part1.ApplicationData.GetType() == typeof(ItemInfo) && part2.ApplicationData.GetType() == typeof(ItemInfo))
            {
                var application1 = (ItemInfo)part1.ApplicationData;
                var application2 = (ItemInfo)part2.ApplicationData;
                if (long.TryParse(ManagementContextManager.GetContextId(part1.ContextValue), out id1) &&
                    long.TryParse(ManagementContextManager.GetContextId(part2.ContextValue), out id2))
                {
                    // Both SortOrder values are boxed, so they reach the comparer's object
                    // overload.
                    return this._stringComparer.Compare((object)application1.SortOrder, (object)application2.SortOrder);
                }

                // When either id fails to parse, the ItemInfo pair counts as equal and the list is
                // not consulted.
                return 0;
            }

            // The list lookup needs both ids to be whole numbers, and otherwise the pair counts as
            // equal.
            if (long.TryParse(ManagementContextManager.GetContextId(part1.ContextValue), out id1) &&
                long.TryParse(ManagementContextManager.GetContextId(part2.ContextValue), out id2))
            {
                // An id missing from the list gives a null value to the comparer.
                return this._stringComparer.Compare(this.GetDataToSort(list, id1), this.GetDataToSort(list, id2));
            }

            return 0;
        }

        /// <summary>
        /// Gets the sort data
        /// </summary>
        /// <param name="list">List containing the sort data</param>
        /// <param name="id">Id of the specific sort data</param>
        /// <returns>Data to sort</returns>
        private string GetDataToSort(IList<Tuple<long, string>> list, long id)
        {
            string data = null;
            // The first tuple for an id is used, so a duplicate id is only ever looked up by its
            // first occurrence.
            if (list.Any(p => p.Item1 == id) && list.FirstOrDefault(p => p.Item1 == id) != null)
            {
                data = list.FirstOrDefault(p => p.Item1 == id).Item2;
            }

            return data;
        }

        /// <summary>
        /// Gets the business object type of the specific context part based on its context value
        /// </summary>
        /// <param name="contextPart">Data part</param>
        /// <returns>Business object type of the specific context part</returns>
        public static CommonBusinessObjectType? GetBusinessObjectType(DataContextPart contextPart)
        {
            CommonBusinessObjectType? businessObjectType = null;
            var item = contextPart.ContextValue;
            // A context value with no comma has no type, and the method returns null.
            if (item.Contains(','))
            {
                var parser = item.Split(',');
                // Taking the second field and removing ")" turns "(12,ProductionGroup)" into
                // "ProductionGroup".
                var retVal = ResourceHelper.RemoveCharacters(parser[1], ")");
                if (!string.IsNullOrWhiteSpace(retVal))
                {
                    // Enum.Parse is case-sensitive and throws on an unknown name, so the text must
                    // match a member name exactly.
                    businessObjectType = (CommonBusinessObjectType)Enum.Parse(typeof(CommonBusinessObjectType), retVal);
                }
            }

            return businessObjectType;
        }

        /// <summary>
        /// Compares bundle packs
        /// </summary>
        /// <param name="list">List containing the data</param>
        /// <param name="part1">Data part 1 to be compared</param>
        /// <param name="part2">Data part 2 to be compared</param>
        /// <returns>Comparison status</returns>
        public int CompareBundlePacks(IList<Tuple<long, long, string>> list, DataContextPart part1, DataContextPart part2)
        {
            long id1 = 0;
            long id2 = 0;
            // Both ids must parse as whole numbers, and otherwise the pair counts as equal.
            if (long.TryParse(ManagementContextManager.GetContextId(part1.ContextValue), out id1) && long.TryParse(ManagementContextManager.GetContextId(part2.ContextValue), out id2))
            {
                return this._stringComparer.Compare(this.GetBundlePackReference(list, id1), this.GetBundlePackReference(list, id2));
            }

            return 0;
        }

        /// <summary>
        /// Compares the bundle pack names
        /// </summary>
        /// <param name="list">List containing the data</param>
        /// <param name="id">Id of the specific bundle pack</param>
        /// <returns>Bundle Pack Reference</returns>
        private string GetBundlePackReference(IList<Tuple<long, long, string>> list, long id)
        {
            string result = null;
            // Only the first tuple for an id is read, and a missing id gives null.
            if (list.Any(p => p.Item1 == id))
            {
                result = list.FirstOrDefault(p => p.Item1 == id).Item3;
            }

            return result;
        }

        /// <summary>
        /// Compares two values
        /// </summary>
        /// <param name="list">List containing the data</param>
        /// <param name="part1">Data part 1 to be compared</param>
        /// <param name="part2">Data part 2 to be compared</param>
        /// <returns>Comparison value</returns>
        public int CompareValues(IList<Tuple<long, int, string>> list, DataContextPart part1, DataContextPart part2)
        {
            long id1 = 0;
            long id2 = 0;
            // Both ids must parse as whole numbers, and otherwise the pair counts as equal.
            if (long.TryParse(ManagementContextManager.GetContextId(part1.ContextValue), out id1) && long.TryParse(ManagementContextManager.GetContextId(part2.ContextValue), out id2))
            {
                return this._stringComparer.Compare(this.GetListValue(list, id1), this.GetListValue(list, id2));
            }

            return 0;
        }

        /// <summary>
        /// Gets the list value
        /// </summary>
        /// <param name="list">List containing the data</param>
        /// <param name="id">Id of the data to be filtered</param>
        /// <returns>List value to be sorted</returns>
        private string GetListValue(IList<Tuple<long, int, string>> list, long id)
        {
            string result = null;
            // The type column is ignored, so the first tuple with a matching id gives the value.
            if (list.Any(p => p.Item1 == id))
            {
                result = list.FirstOrDefault(p => p.Item1 == id).Item3;
            }

            return result;
        }

        /// <summary>
        /// Compares two values for groups
        /// </summary>
        /// <param name="list">List containing the data</param>
        /// <param name="part1">Data part 1 to be compared</param>
        /// <param name="part2">Data part 2 to be compared</param>
        /// <param name="type1">Type of data part 1</param>
        /// <param name="type2">Type of data part 2</param>
        /// <returns>Comparison value</returns>
        public int CompareForGroups(IList<Tuple<long, int, string>> list, DataContextPart part1, DataContextPart part2, int type1, int type2)
        {
            long id1 = 0;
            long id2 = 0;
            // Both ids must parse as whole numbers, and otherwise the pair counts as equal.
            if (long.TryParse(ManagementContextManager.GetContextId(part1.ContextValue), out id1) && long.TryParse(ManagementContextManager.GetContextId(part2.ContextValue), out id2))
            {
                return this._stringComparer.Compare(this.GetValue(list, id1, type1), this.GetValue(list, id2, type2));
            }

            return 0;
        }

        /// <summary>
        /// Gets the value
        /// </summary>
        /// <param name="list">List containing the data</param>
        /// <param name="id">Id of the data to be filtered</param>
        /// <param name="type">Type of the data to be filtered</param>
        /// <returns>List to be sorted</returns>
        private string GetValue(IList<Tuple<long, int, string>> list, long id, int type)
        {
            string result = null;
            // A tuple matches only when both the id and the type code agree, so a type of -1 never
            // finds a value.
            if (list.Any(p => p.Item1 == id && p.Item2 == type))
            {
                result = list.FirstOrDefault(p => p.Item1 == id && p.Item2 == type).Item3;
            }

            return result;
        }

        /// <summary>
        /// Compares the strings
        /// </summary>
        /// <param name="list">List of items to compare</param>
        /// <param name="part1">Data part1 to be compared</param>
        /// <param name="part2">Data part2 to be compared</param>
        /// <returns>Comparison data</returns>
        public int CompareStrings(IList<Tuple<string, string>> list, DataContextPart part1, DataContextPart part2)
        {
            // A list with fewer than two entries makes every pair count as equal.
            if (list == null || !list.Any() || list.Count < 2)
            {
                return 0;
            }

            // The lookup is keyed by the whole context value, compared with ordinal equality.
            var res = this._stringComparer.Compare(this.GetNameInfo(list, part1.ContextValue), this.GetNameInfo(list, part2.ContextValue));

            // Check that the properties are not equal
            if (res > 0)
            {
                return 1;
            }

            if (res < 0)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Gets the name info
        /// </summary>
        /// <param name="list">List containing the sort data</param>
        /// <param name="id">Id of the specific sort data</param>
        /// <returns>Data to sort</returns>
        private string GetNameInfo(IList<Tuple<string, string>> list, string id)
        {
            string data = null;
            // Only the first tuple whose key equals the context value is used, and a missing key
            // gives null.
            if (list.Any(p => p.Item1 == id))
            {
                data = list.FirstOrDefault(p => p.Item1 == id).Item2;
            }

            return data;
        }

        /// <summary>
        /// Gets the group type of the specific context part based on its context value
        /// </summary>
        /// <param name="part">Data part</param>
        /// <returns>Group type of the specific context part</returns>
        public int GetGroupType(DataContextPart part)
        {
            // These codes (3 and 4) differ from the 12 and 9 used by ProductionGroupSortOrderSort,
            // so each sort must pair with a query that uses the same codes.
            var businessObjectType = GetBusinessObjectType(part);
            if (businessObjectType.HasValue)
            {
                switch (businessObjectType.GetValueOrDefault())
                {
                    case LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.ProductionGroup:
                        return 3;
                    case LormeNix.Common.BusinessEntities.FilterConfiguration.CommonBusinessObjectType.DeliveryGroup:
                        return 4;
                }
            }

            // -1 covers a part with no type and any type other than these two, and it never
            // matches a row.
            return -1;
        }
    }
}
