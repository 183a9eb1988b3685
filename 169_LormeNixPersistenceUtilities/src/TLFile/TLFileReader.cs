/*
 * Reads TrussList INI-style text into three lists: package groups with their child trusses,
 * delivery stacking items, and a flat truss list. Both constructors parse the input with
 * FileDataINI and then call PopulateFromINIData, which fills the lists in a fixed order. Each
 * section is read by fetching its "count" entry and then looking up the indexed keys 0 to count-1,
 * splitting each value on '|'. A missing or non-numeric count reads as 0, so an absent section
 * leaves its list empty. ConsolidateTrussItems can be called afterwards to sort and merge
 * trussList in place.
 */
using System.Collections.Generic;
using System.IO;

namespace LormeNix.Persistence.Utilities.TLFile
{
    /// <summary>Reads relevant information from a TrussList access file.</summary>
    public class TLFileReader
    {
        /// <summary>
        /// Only stored and exposed here; it stays null when a constructor gets no name.
        /// </summary>
        private string groupBaseName;
        /// <summary>
        /// These lists are created in PopulateFromINIData, so they are non-null once any
        /// constructor returns.
        /// </summary>
        private List<TLGroup> packageList;
        private List<TLItem> stackingList;
        private List<TLItem> trussList;

        /// <summary>
        /// FileDataINI matches section names and keys ignoring case, so "packages" and "Packages"
        /// both match.
        /// </summary>
        private const string SectionString_Packages = "Packages";
        private const string SectionString_Stacking = "Stacking";
        private const string SectionString_Trusses = "Trusses";

        private const string KeyString_Count = "count";
        /// <summary>
        /// Used only in the Trusses section, whose keys run "Truss_0", "Truss_1", and so on;
        /// Packages and Stacking use bare numbers.
        /// </summary>
        private const string KeyString_TrussPrefix = "Truss_";

        private const string ValueString_Truss = "Truss";
        private const string ValueString_Package = "Package";
        /// <summary>
        /// Field separator inside every indexed value.
        /// </summary>
        private const char Delim = '|';

        /// <summary>If used to read a TrussList spreadsheet file, a name to index groups from a common base name.</summary>
        public string GroupBaseName { get { return groupBaseName; } }

        /// <summary>Gets the collection of information about package groupings.</summary>
        public IReadOnlyList<TLGroup> PackageList { get { return packageList; } }

        /// <summary>Gets the collection of information about delivery stacking.</summary>
        public IReadOnlyList<TLItem> StackingList { get { return stackingList; } }

        /// <summary>Gets the collection of information about the list of all trusses.</summary>
        public IReadOnlyList<TLItem> TrussList { get { return trussList; } }

        /// <summary>Instantiates a new object of type <see cref="TLFileReader"/> using a Stream.</summary>
        /// <param name="iniTextStream">A stream of INI formatted text.</param>
        /// <param name="groupFileBaseName">If used to read a TrussList spreadsheet file, a name to use as a base common name for all groups.</param>
        public TLFileReader(Stream iniTextStream, string groupFileBaseName = null)
        {
            groupBaseName = groupFileBaseName;
            FileDataINI iniData = FileDataINI.FromStream(iniTextStream);
            PopulateFromINIData(iniData);
        }

        /// <summary>Instantiates a new object of type <see cref="TLFileReader"/> using a TextReader.</summary>
        /// <param name="iniTextReader">A TextReader of INI formatted text.</param>
        /// <param name="groupFileBaseName">If used to read a TrussList spreadsheet file, a name to use as a base common name for all groups.</param>
        public TLFileReader(TextReader iniTextReader, string groupFileBaseName = null)
        {
            groupBaseName = groupFileBaseName;
            FileDataINI iniData = FileDataINI.FromText(iniTextReader);
            PopulateFromINIData(iniData);
        }

        /// <summary>Instantiates a new object of type <see cref="TLFileReader"/> with a given INI filename.</summary>
        /// <param name="filename">The INI formatted filename to read.</param>
        public static TLFileReader FromFile(string filename)
        {
            TLFileReader tLFileReader = null;
            // Strips a leading "PCKG-" in any letter case; for example, "pckg-Job12.txt" gives
            // "Job12". Substring(5) removes exactly the five prefix characters.
            string groupBaseName = Path.GetFileNameWithoutExtension(filename);
            if (groupBaseName.StartsWith("PCKG-", System.StringComparison.InvariantCultureIgnoreCase))
            {
                groupBaseName = groupBaseName.Substring(5);
            }

            // Any exception from opening or parsing is caught, and null is returned, so callers
            // must check the result for null.
            try
            {
                // All reading happens inside the constructor, so the stream can be disposed as
                // soon as it returns. FileShare.ReadWrite allows opening while another handle has
                // the file open for writing.
                using (FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    tLFileReader = new TLFileReader(fileStream, groupBaseName);
                }
            }
            catch (System.Exception)
            {
            }

            return tLFileReader;
        }

        private void PopulateFromINIData(FileDataINI fileDataINI)
        {
            // Each list is created just before its populate method, which adds to the field
            // directly.
            packageList = new List<TLGroup>();
            PopulatePackageGroups(fileDataINI);
            stackingList = new List<TLItem>();
            PopulateDeliveryItems(fileDataINI);
            trussList = new List<TLItem>();
            PopulateTrussItems(fileDataINI);
        }

        /// <summary>
        /// Null, empty, non-numeric or out-of-range text yields 0.
        /// </summary>
        private int ConvertToInt(string numericText)
        {
            int value = 0;
            int parsedValue;
            if (int.TryParse(numericText, out parsedValue))
            {
                value = parsedValue;
            }
            return value;
        }

        /// <summary>
        /// Missing fields become "" rather than null, and fields past the third are ignored; for
        /// example, "P1|x|y|z" gives ("P1","x","y").
        /// </summary>
        private (string, string, string) GetSplitString_Package(string sourceString)
        {
            (string, string, string) tupleResult = ("", "", "");
            string[] parts = sourceString.Split(Delim);
            if (parts.Length > 0)
            {
                tupleResult.Item1 = parts[0];
            }
            if (parts.Length > 1)
            {
                tupleResult.Item2 = parts[1];
            }
            if (parts.Length > 2)
            {
                tupleResult.Item3 = parts[2];
            }
            return tupleResult;
        }

        /// <summary>
        /// The first field is parsed as an int. For example, "3|T01" gives (3,"T01"), while "T01"
        /// alone gives (0,"") because the name sits in the numeric slot.
        /// </summary>
        private (int, string) GetSplitString_TrussPackageItem(string sourceString)
        {
            (int, string) tupleResult = (0, "");
            string[] parts = sourceString.Split(Delim);
            if (parts.Length > 0)
            {
                tupleResult.Item1 = ConvertToInt(parts[0]);
            }
            if (parts.Length > 1)
            {
                tupleResult.Item2 = parts[1];
            }
            return tupleResult;
        }

        /// <summary>
        /// The fields are quantity, name and item-type text, in that order.
        /// </summary>
        private (int, string, string) GetSplitString_TrussDelivery(string sourceString)
        {
            (int, string, string) tupleResult = (0, "", "");
            string[] parts = sourceString.Split(Delim);
            if (parts.Length > 0)
            {
                tupleResult.Item1 = ConvertToInt(parts[0]);
            }
            if (parts.Length > 1)
            {
                tupleResult.Item2 = parts[1];
            }
            if (parts.Length > 2)
            {
                tupleResult.Item3 = parts[2];
            }
            return tupleResult;
        }

        /// <summary>
        /// The first three fields are quantity, name and package; two more string fields are also
        /// split out.
        /// </summary>
        private (int, string, string, string, string) GetSplitString_TrussListItem(string sourceString)
        {
            (int, string, string, string, string) tupleResult = (0, "", "", "", "");
            string[] parts = sourceString.Split(Delim);
            if (parts.Length > 0)
            {
                tupleResult.Item1 = ConvertToInt(parts[0]);
            }
            if (parts.Length > 1)
            {
                tupleResult.Item2 = parts[1];
            }
            if (parts.Length > 2)
            {
                tupleResult.Item3 = parts[2];
            }
            if (parts.Length > 3)
            {
                tupleResult.Item4 = parts[3];
            }
            if (parts.Length > 4)
            {
                tupleResult.Item5 = parts[4];
            }
            return tupleResult;
        }

        /// <summary>
        /// Any text other than Truss or Package, including "", gives Unknown, which
        /// PopulateDeliveryItems uses to drop the entry.
        /// </summary>
        private TLItemType GetItemType(string itemTypeString)
        {
            TLItemType tlItemType = TLItemType.Unknown;
            if (string.Equals(itemTypeString, ValueString_Truss, System.StringComparison.InvariantCultureIgnoreCase))
            {
                tlItemType = TLItemType.Truss;
            }
            else if (string.Equals(itemTypeString, ValueString_Package, System.StringComparison.InvariantCultureIgnoreCase))
            {
                tlItemType = TLItemType.Package;
            }
            return tlItemType;
        }

        private void PopulatePackageGroups(FileDataINI fileDataINI)
        {
            // Index keys with no entry are skipped by the null check, so gaps below count do not
            // stop the loop.
            string countEntry = fileDataINI.GetEntryValue(SectionString_Packages, KeyString_Count);
            int count = ConvertToInt(countEntry);
            for (int idx = 0; idx < count; ++idx)
            {
                string idxKeyString = idx.ToString();
                string idxEntry = fileDataINI.GetEntryValue(SectionString_Packages, idxKeyString);
                if (null != idxEntry)
                {
                    (string, string, string) package = GetSplitString_Package(idxEntry);
                    // The first field is both the group name and the name of the INI section
                    // listing that package's trusses.
                    TLGroup tlGroup = new TLGroup(package.Item1);
                    packageList.Add(tlGroup);

                    AddChildTrussItems(fileDataINI, package.Item1, tlGroup);
                }
            }
        }

        private void AddChildTrussItems(FileDataINI fileDataINI, string packageName, TLGroup packageGroup)
        {
            // If no section carries the package's name, the count reads 0 and the group stays
            // empty.
            string countEntry = fileDataINI.GetEntryValue(packageName, KeyString_Count);
            int count = ConvertToInt(countEntry);
            for (int idx = 0; idx < count; ++idx)
            {
                string idxKeyString = idx.ToString();
                string trussEntry = fileDataINI.GetEntryValue(packageName, idxKeyString);
                if (null != trussEntry)
                {
                    (int, string) trussInfo = GetSplitString_TrussPackageItem(trussEntry);
                    // The file stores quantity before name, but the TLItem constructor takes name
                    // before quantity, hence the crossed tuple items.
                    TLItem item = new TLItem(TLItemType.Truss, trussInfo.Item2, trussInfo.Item1);
                    packageGroup.Items.Add(item);
                }
            }
        }

        private void PopulateDeliveryItems(FileDataINI fileDataINI)
        {
            string countEntry = fileDataINI.GetEntryValue(SectionString_Stacking, KeyString_Count);
            int count = ConvertToInt(countEntry);
            for (int idx = 0; idx < count; ++idx)
            {
                string idxKeyString = idx.ToString();
                string idxEntry = fileDataINI.GetEntryValue(SectionString_Stacking, idxKeyString);
                if (null != idxEntry)
                {
                    (int, string, string) parsedEntry = GetSplitString_TrussDelivery(idxEntry);
                    // The item type comes from the third field, so entries with a missing or
                    // unrecognised type are not added.
                    TLItemType tlItemType = GetItemType(parsedEntry.Item3);
                    if (TLItemType.Unknown != tlItemType)
                    {
                        TLItem tlItem = new TLItem(tlItemType, parsedEntry.Item2, parsedEntry.Item1);
                        stackingList.Add(tlItem);
                    }
                }
            }
        }

        private void PopulateTrussItems(FileDataINI fileDataINI)
        {
            string countEntry = fileDataINI.GetEntryValue(SectionString_Trusses, KeyString_Count);
            int count = ConvertToInt(countEntry);
            for (int idx = 0; idx < count; ++idx)
            {
                string idxKeyString = KeyString_TrussPrefix + idx.ToString();
                string idxEntry = fileDataINI.GetEntryValue(SectionString_Trusses, idxKeyString);
                if (null != idxEntry)
                {
                    (int, string, string, string, string) parsedEntry = GetSplitString_TrussListItem(idxEntry);
                    TLItem tlItem = new TLItem(TLItemType.Truss, parsedEntry.Item2, parsedEntry.Item1);
                    // The package name comes from the third field and becomes part of the key
                    // ConsolidateTrussItems merges on.
                    tlItem.Package = parsedEntry.Item3;
                    trussList.Add(tlItem);
                }
            }
        }

        /// <summary>Sorts the truss list and consolidates items added in TrussList spreadsheet by same info.</summary>
        public int ConsolidateTrussItems()
        {
            int removedItemsCount = 0;
            // Sorting first puts items with equal name and package next to each other, which the
            // single backward pass below relies on.
            trussList.Sort(TrussItemComparison_NameAndPackage);
            TLItem item1, item2;
            //Consolidate the list to combine quantities
            for (int i = trussList.Count - 1; i > 0; --i)
            {
                item1 = trussList[i];
                item2 = trussList[i - 1];

                // Walking from the end means RemoveAt(i) only shifts items already visited. Runs
                // of three or more collapse step by step, because the surviving item2 becomes
                // item1 on the next pass. For example, A/P1 qty 2 followed by A/P1 qty 3 becomes
                // one A/P1 with qty 5, and the method returns 1.
                int result = TrussItemComparison_NameAndPackage(item1, item2);
                if (0 == result)
                {
                    item2.Quantity += item1.Quantity;
                    trussList.RemoveAt(i);
                    ++removedItemsCount;
                }
            }
            return removedItemsCount;
        }

        private int TrussItemComparison_NameAndPackage(TLItem trussItem1, TLItem trussItem2)
        {
            // Names and packages are compared ignoring case, so "a" and "A" merge. A null sorts
            // before any string, and two nulls compare equal.
            int result = string.Compare(trussItem1.Name, trussItem2.Name, System.StringComparison.InvariantCultureIgnoreCase);
            if (0 == result)
            {
                result = string.Compare(trussItem1.Package, trussItem2.Package, System.StringComparison.InvariantCultureIgnoreCase);
            }
            return result;
        }
    }
}
