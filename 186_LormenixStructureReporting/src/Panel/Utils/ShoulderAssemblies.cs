using System;
using System.Collections.Generic;
using Lormenix.PanelReports.MemberAssemblies;
using Daldaren.Entity;
using Daldaren.Shared;
using Daldaren.Member;

namespace LormeNix.Structure.Reporting.Panel.Utils
{
    /// <summary>
    /// A shoulder group data model
    /// </summary>
    public class ShoulderAssemblyGroup
    {
        /// <summary>
        /// A special ID number for this group, not to be displayed in reports
        /// </summary>
        public int GroupNum
        {
            get;
            set;
        }

        private int TotalQuantity
        {
            get
            {
                return shoulderAssemblies.Count;
            }
        }

        /// <summary>
        /// Shoulders with no bundle ID count in the total but in no bundle.
        /// </summary>
        private Dictionary<string, int> QuantitiesPerBundle = new Dictionary<string,int>();

        private void IncrementQuantity(string bundleID)
        {
            if (bundleID != null)
            {
                if (!QuantitiesPerBundle.ContainsKey(bundleID))
                {
                    QuantitiesPerBundle.Add(bundleID, 0);
                }
                QuantitiesPerBundle[bundleID] = QuantitiesPerBundle[bundleID] + 1;
            }
        }

        /// <summary>
        /// Falls back to the total whenever byBundle is false or the bundle ID is null; a bundle
        /// never seen gives 0.
        /// </summary>
        public int GetQuantity(string bundleID, bool byBundle)
        {
            if (bundleID != null && byBundle)
            {
                return QuantitiesPerBundle.ContainsKey(bundleID) ? QuantitiesPerBundle[bundleID] : 0;
            }
            return TotalQuantity;
        }

        private List<ShoulderAssembly> shoulderAssemblies = new List<ShoulderAssembly>();

        /// <summary>
        /// The list of shoulder assemblies contained by this group
        /// </summary>
        public List<ShoulderAssembly> ContainedShoulderAssemblies
        {
            get
            {
                // Returns a copy so callers cannot add shoulders without updating the bundle
                // counts.
                return new List<ShoulderAssembly>(shoulderAssemblies);
            }
        }


        /// <summary>
        /// Puts a shoulder assembly in this group
        /// </summary>
        /// <param name="shoulder"></param>
        public void Add(ShoulderAssembly shoulder)
        {
            shoulderAssemblies.Add(shoulder);
            IncrementQuantity(shoulder.BundleID);
        }

        /// <summary>
        /// Tests if a shoulder assembly can be put into this group.
        /// Requires the same number and identical set of member assemblies
        /// </summary>
        /// <param name="shoulder"></param>
        /// <returns></returns>
        public bool ConsolidatesWith(ShoulderAssembly shoulder)
        {
            if (shoulderAssemblies.Count > 0)
            {
                List<MemberAssembly> referenceMembers = shoulderAssemblies[0].MemberAssemblies;
                if (referenceMembers.Count == shoulder.MemberAssemblies.Count)
                {
                    bool consolidatable = true;
                    foreach (MemberAssembly test in shoulder.MemberAssemblies)
                    {
                        bool foundInReference = false;
                        foreach (MemberAssembly reference in referenceMembers)
                        {
                            if (test.Ply == reference.Ply &&
                                Math.Abs(test.Length - reference.Length) <= Units.ToleranceDistance &&
                                test.MaterialName == reference.MaterialName &&
                                test.Type == reference.Type)
                            {
                                foundInReference = true;
                                break;
                            }
                        }
                        if (!foundInReference)
                        {
                            consolidatable = false;
                            break;
                        }
                    }
                    return consolidatable;
                }
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// A Shoulder Assembly data model object
    /// </summary>
    public class ShoulderAssembly : IComparable<ShoulderAssembly>
    {
        /// <summary>
        /// The first assembly supplies the wall, bundle name and bundle ID for the whole shoulder.
        /// </summary>
        private List<MemberAssembly> memberAssemblies = new List<MemberAssembly>();

        /// <summary>
        /// The X coordinate of the start of the opening that created this shoulder (in wall coordinates)
        /// </summary>
        public float StartX
        {
            get; set;
        }

        /// <summary>
        /// The X coordinate of the end of the opening that created this shoulder (in wall coordinates)
        /// </summary>
        public float EndX
        {
            get; set;
        }

        /// <summary>
        /// The collection of MemberAssemblies that make up the shoulder
        /// </summary>
        public List<MemberAssembly> MemberAssemblies
        {
            get
            {
                return memberAssemblies;
            }
        }

        /// <summary>
        /// Interface to the enclosing wall
        /// </summary>
        public IWoodWallComponent ParentComponent
        {
            get
            {
                if (memberAssemblies.Count > 0)
                {
                    return memberAssemblies[0].ParentComponent;
                }
                return null;
            }
        }

        /// <summary>
        /// The loaded bundle name, to be displayed on reports
        /// </summary>
        public string BundleName
        {
            get
            {
                string val = null;
                foreach (MemberAssembly assembly in MemberAssemblies)
                {
                    val = assembly.BundleName;
                    break;
                }
                return val;
            }
        }

        /// <summary>
        /// The loaded bundle ID
        /// </summary>
        public string BundleID
        {
            get
            {
                string val = null;
                foreach (MemberAssembly assembly in MemberAssemblies)
                {
                    val = assembly.BundleID;
                    break;
                }
                return val;
            }
        }

        private List<MemberAssembly> KingStudAssemblies
        {
            get
            {
                List<MemberAssembly> kingStudAssemblies = new List<MemberAssembly>();
                foreach (MemberAssembly assembly in MemberAssemblies)
                {
                    if (assembly.Type == MemberType.King)
                    {
                        kingStudAssemblies.Add(assembly);
                    }
                }
                return kingStudAssemblies;
            }
        }

        private List<MemberAssembly> TrimmerAssemblies
        {
            get
            {
                List<MemberAssembly> trimmerAssemblies = new List<MemberAssembly>();
                foreach (MemberAssembly assembly in MemberAssemblies)
                {
                    if (assembly.Type == MemberType.Trim)
                    {
                        trimmerAssemblies.Add(assembly);
                    }
                }
                return trimmerAssemblies;
            }
        }

        /// <summary>
        /// Compare by KIng stud member assemblies, then trimmers, then everything else
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public int CompareTo(ShoulderAssembly other)
        {
            List<MemberAssembly> myKingStuds = KingStudAssemblies;
            List<MemberAssembly> myTrimmers = TrimmerAssemblies;
            List<MemberAssembly> theirKingStuds = other.KingStudAssemblies;
            List<MemberAssembly> theirTrimmers = other.TrimmerAssemblies;

            if (myKingStuds.Count != theirKingStuds.Count)
            {
                return myKingStuds.Count.CompareTo(theirKingStuds.Count);
            }

            if (myTrimmers.Count != theirTrimmers.Count)
            {
                return myTrimmers.Count.CompareTo(theirTrimmers.Count);
            }

            if (MemberAssemblies.Count != other.MemberAssemblies.Count)
            {
                return MemberAssemblies.Count.CompareTo(other.MemberAssemblies.Count);
            }

            for (int i = 0; i < myKingStuds.Count; ++i)
            {
                MemberAssembly myAssembly = myKingStuds[i];
                MemberAssembly theirAssembly = theirKingStuds[i];

                int comp = myAssembly.CompareTo(theirAssembly);
                if (comp != 0)
                {
                    return comp;
                }
            }

            for (int i = 0; i < myTrimmers.Count; ++i)
            {
                MemberAssembly myAssembly = myTrimmers[i];
                MemberAssembly theirAssembly = theirTrimmers[i];

                int comp = myAssembly.CompareTo(theirAssembly);
                if (comp != 0)
                {
                    return comp;
                }
            }

            return 0;
        }
    }
}
