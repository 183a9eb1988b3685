/*
 * Describes the regions available at run time and a collection type for them. RuntimeRegionInfo
 * carries an ID, name, category and brand. RuntimeRegions keeps a static Regions list that all
 * callers share, apart from the instance list that Add and Clone use.
 */
using System;
using System.Collections;
using Daldaren.RegData;

namespace Daldaren.Shared
{
    public class RuntimeRegionInfo
    {
        long regionID = 0x5fffffffffffffff;

        public RuntimeRegionInfo()
        {
            RegionID = 0x5fffffffffffffff;
            RegionName = string.Empty;
        }

        /// <summary>
        /// Only the ID is set; name and category keep their empty-string initializers.
        /// </summary>
        public RuntimeRegionInfo(long ID)
        {
            RegionID = ID;
        }

        public long RegionID
        {
            get { return regionID; }
            set { regionID = value; }
        }

        string regionName = string.Empty;
        public string RegionName
        {
            get { return regionName; }
            set { regionName = value; }
        }

        string regionCategory = string.Empty;
        public string RegionCategory
        {
            get { return regionCategory; }
            set { regionCategory = value; }
        }

        /// <summary>
        /// Each instance asks Branding.GetBrandInfo for its brand when it is created, and the
        /// setter can replace it.
        /// </summary>
        Brand regionBrand = Branding.GetBrandInfo();
        public Brand RegionBrand
        {
            get { return regionBrand; }
            set { regionBrand = value; }
        }
    }

    public class RuntimeRegions : CollectionBase, ICloneable
    {
        /// <summary>
        /// Static, so every RuntimeRegions instance and the region settings read the same list; Add
        /// fills the separate instance list instead.
        /// </summary>
        public static ArrayList Regions = new ArrayList();

        long availableRegions;
        public long AvailableRegions
        {
            get { return availableRegions; }
        }

        public RuntimeRegions()
        {

        }

        public int Add(RuntimeRegionInfo region)
        {
            return List.Add(region);
        }

        public void LoadRegionData()
        {
        }

        /// <summary>
        /// Shallow: the clone gets its own list but the same RuntimeRegionInfo objects, so a change
        /// made to one through either collection is seen in both.
        /// </summary>
        public object Clone()
        {
            RuntimeRegions other = new RuntimeRegions();
            foreach (RuntimeRegionInfo info in this.List)
            {
                other.Add(info);
            }
            return other;
        }
    }
}
