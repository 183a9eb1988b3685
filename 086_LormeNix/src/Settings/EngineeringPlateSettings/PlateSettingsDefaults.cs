/*
 * Holds the plate design defaults: joint type defaults, minimum bite and minimum plate size
 * groups, and custom joint locations. The static constructor picks one set of setting ids by
 * design standard, and InitializeDefaultValues uses those ids to load each part from
 * SettingsManagerBC once the design engine check passes. Copy rebuilds every part from another
 * instance; each overload falls back to the stored values, or to factory custom joints, when its
 * source is missing. SortByJointType orders joint type defaults by acronym, and AllPlateTypes
 * lists the distinct plate type names found in the truss plating material lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LormeNix.Common.BusinessManagers;
using LormeNix.DisplayProperties;
using LormeNix.EngineeringApp;
using LormeNix.EngineeringApp.Interfaces;
using LormeNix.EngineeringInterfaces;
using LormeNix.Foundation.Units;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Infrastructure.ProductInfo;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.PlateSettings.Objects;
using LormeNix.Utilities.Defaults;
using LormeNix.Configuration;
using LormeNix.Common;

namespace LormeNix.Settings.EngineeringPlateSettings
{
    public static class DesignEngineExistenceChecker
    {
        /// <summary>
        /// The path is the machine configuration path built with an empty sub path, followed
        /// directly by the assembly's simple name and ".dll".
        /// </summary>
        private static bool DoesAssemblyExist(System.Reflection.AssemblyName assembly)
        {
            return System.IO.File.Exists(ConfigLibrary.BuildConfigurationPath(ConfigAreaEnum.Machine, "") + assembly.Name + ".dll");
        }

        /// <summary>
        /// Three outcomes: no dll file gives true, a dll that loads gives true, and a dll whose
        /// load throws gives false.
        /// </summary>
        public static bool IsDesignEngineLoaded()
        {
            var assembly = new System.Reflection.AssemblyName("LormeNix.TrussDesignEngine, Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");
            if(DoesAssemblyExist(assembly))
            {
                try
                {
                    // Assembly.Load throws rather than returning null when loading fails, so the
                    // false result in practice comes from the catch below.
                    return System.Reflection.Assembly.Load(assembly) != null;
                }
                catch
                {
                    return false;
                }
            }
            // Reached only when no dll file is found at the configuration path.
            return true;
        }
    }

    [Serializable]
    public class PlateSettingsDefaults : PersistedPropertiesBase
    {
        /// <summary>
        /// Keys into SettingsManagerBC for each stored part, assigned once by the static
        /// constructor according to the design standard.
        /// </summary>
        public static Guid JointTypeDefaultsSettingId;
        public static Guid MinPlatesSettingId;
        public static Guid MinBitesSettingId;
        public static Guid PlateSettingsDefaultsId;

        public PlateSettingsDefaults()
            : base()
        { }

        public JointTypeDefaults[] JointTypeDefaults
        {
            get { return _jointTypeDefaults; }
            set { _jointTypeDefaults = value; }
        }
        public MinimumGroupList<float> MinBites
        {
            get { return _minBites; }
            set { _minBites = value; }
        }
        public MinimumGroupList<MinimumPlateSize> MinPlates
        {
            get { return _minPlates; }
            set { _minPlates = value; }
        }
        public CustomJointLocations CustomJoints
        {
            get { return _customJoints; }
            set { _customJoints = value; }
        }

        /// <summary>
        /// Returns without change on a null source or on copying onto itself. Otherwise every field
        /// is replaced by newly built objects, and a null source field makes its overload load the
        /// stored defaults, so the target does not end up with null there.
        /// </summary>
        public void Copy(PlateSettingsDefaults from)
        {
            if(from == null || this == from) { return; }

            _jointTypeDefaults = Copy(from._jointTypeDefaults);
            _minBites = Copy(from._minBites);
            _minPlates = Copy(from._minPlates);
            _customJoints = Copy(from._customJoints);
        }

        /// <summary>
        /// Rebuilds each joint type from its members, orientations, acronym, perimeter flags and
        /// plate size and plate type collections. Each source entry must have non-null Member,
        /// MinimumPlateSizes and PreferredPlateTypes. A null source array gives the stored list
        /// sorted by acronym, without the "0UNDEFINED" rename that InitializeDefaultValues applies.
        /// </summary>
        private static JointTypeDefaults[] Copy(JointTypeDefaults[] from)
        {
            JointTypeDefaults[] to = null;
            if(from != null)
            {
                to = new JointTypeDefaults[from.Length];

                for(int i = 0; i < from.Length; i++)
                {
                    //copy the member specific info first
                    var members = new JointMemberDefaults[from[i].Member.Length];
                    // Each member is created from its code, and its MinimumBites entries are added
                    // one by one into the new member's own collection.
                    for(int j = 0; j < from[i].Member.Length; j++)
                    {
                        members[j] = new JointMemberDefaults(from[i].Member[j].Code);
                        foreach(KeyValuePair<string, int> kvp in from[i].Member[j].MinimumBites)
                        {
                            members[j].MinimumBites.Add(kvp.Key, kvp.Value);
                        }
                        members[j].ReduceGripArea = from[i].Member[j].ReduceGripArea;
                        members[j].PerimeterViolationPreference = from[i].Member[j].PerimeterViolationPreference;
                        members[j].PerimeterViolationTolerance = from[i].Member[j].PerimeterViolationTolerance;
                    }
                    var orientationsList = new List<OrientationData>();
                    // A null Orientations array becomes an empty array in the copy.
                    if(from[i].Orientations != null)
                    {
                        foreach(IOrientationData orient in from[i].Orientations)
                        {
                            // Each entry must really be an OrientationData, or the cast throws
                            // InvalidCastException.
                            OrientationData orientationData = Copy((OrientationData)orient);
                            orientationsList.Add(orientationData);
                        }
                    }

                    to[i] = new JointTypeDefaults(members);
                    to[i].Orientations = orientationsList.ToArray();
                    to[i].Acronym = from[i].Acronym;
                    to[i].AllowPerimeterViolations = from[i].AllowPerimeterViolations;
                    to[i].iPerimViolOrient = from[i].iPerimViolOrient;
                    // Plate sizes and preferred plate types are added into the collections the new
                    // JointTypeDefaults already holds, not assigned by reference.
                    foreach(KeyValuePair<string, int> kvp in from[i].MinimumPlateSizes)
                    {
                        to[i].MinimumPlateSizes.Add(kvp.Key, kvp.Value);
                    }
                    foreach(string type in from[i].PreferredPlateTypes)
                    {
                        to[i].PreferredPlateTypes.Add(type);
                    }
                }
            }
            else
            {
                to = SortByJointType(SettingsManagerBC.Get<JointTypeDefaults[]>(JointTypeDefaultsSettingId) 
                    ?? new JointTypeDefaults[0]);
            }
            return to;
        }

        /// <summary>
        /// Copies each group's description, id and minimums, then the MemberDepths and Spans arrays
        /// value by value. The source's Groups, each group's Minimums, MemberDepths and Spans must
        /// all be non-null. A null source discards the fresh list and uses the stored min-bites
        /// list, or an empty list.
        /// </summary>
        private static MinimumGroupList<float> Copy(MinimumGroupList<float> from)
        {
            var to = new MinimumGroupList<float>();

            if(from != null)
            {
                to.Groups = new MinimumGroup<float>[from.Groups.Length];
                for(int j = 0; j < from.Groups.Length; j++)
                {
                    to.Groups[j] = new MinimumGroup<float>();
                    to.Groups[j].Description = from.Groups[j].Description;
                    to.Groups[j].GroupId = from.Groups[j].GroupId;
                    to.Groups[j].Minimums = new Minimums<float>[from.Groups[j].Minimums.Length];
                    for(int k = 0; k < from.Groups[j].Minimums.Length; k++)
                    {
                        to.Groups[j].Minimums[k] = Copy(from.Groups[j].Minimums[k]);
                    }
                }

                // New arrays are filled element by element, so the copy shares no array with the
                // source.
                to.MemberDepths = new float[from.MemberDepths.Length];
                for(int i = 0; i < from.MemberDepths.Length; i++)
                {
                    to.MemberDepths[i] = from.MemberDepths[i];
                }

                to.Spans = new float[from.Spans.Length];
                for(int i = 0; i < from.Spans.Length; i++)
                {
                    to.Spans[i] = from.Spans[i];
                }
            }
            else
            {
                to = SettingsManagerBC.Get<MinimumGroupList<float>>(MinBitesSettingId) ?? 
                    new MinimumGroupList<float>();
            }
            return to;
        }

        /// <summary>
        /// Same layout as the float overload, but each minimum goes through the MinimumPlateSize
        /// copy and a null source reads MinPlatesSettingId.
        /// </summary>
        private static MinimumGroupList<MinimumPlateSize> Copy(MinimumGroupList<MinimumPlateSize> from)
        {
            var to = new MinimumGroupList<MinimumPlateSize>();

            if(from != null)
            {
                to.Groups = new MinimumGroup<MinimumPlateSize>[from.Groups.Length];
                for(int j = 0; j < from.Groups.Length; j++)
                {
                    to.Groups[j] = new MinimumGroup<MinimumPlateSize>();
                    to.Groups[j].Description = from.Groups[j].Description;
                    to.Groups[j].GroupId = from.Groups[j].GroupId;
                    to.Groups[j].Minimums = new Minimums<MinimumPlateSize>[from.Groups[j].Minimums.Length];
                    for(int k = 0; k < from.Groups[j].Minimums.Length; k++)
                    {
                        to.Groups[j].Minimums[k] = Copy(from.Groups[j].Minimums[k]);
                    }
                }

                to.MemberDepths = new float[from.MemberDepths.Length];
                for(int i = 0; i < from.MemberDepths.Length; i++)
                {
                    to.MemberDepths[i] = from.MemberDepths[i];
                }

                to.Spans = new float[from.Spans.Length];
                for(int i = 0; i < from.Spans.Length; i++)
                {
                    to.Spans[i] = from.Spans[i];
                }
            }
            else
            {
                to = SettingsManagerBC.Get<MinimumGroupList<MinimumPlateSize>>(MinPlatesSettingId) ?? 
                    new MinimumGroupList<MinimumPlateSize>();
            }
            return to;
        }

        /// <summary>
        /// Each joint type is rebuilt with its name, id, description, image and checked state,
        /// followed by copies of its members, lines, points, plate locations and joint center.
        /// Lines and points must implement ICloneable.
        /// </summary>
        private static CustomJointLocations Copy(CustomJointLocations from)
        {
            CustomJointLocations to = new CustomJointLocations();

            if (from != null)
            {
                for (int i = 0; i < from.Count; i++)
                {
                    CustomJointTypeLoc customTypeFrom = from[i];
                    CustomJointTypeLoc customTypeTo = new CustomJointTypeLoc(customTypeFrom.Name, customTypeFrom.ID,
                        customTypeFrom.Description, customTypeFrom.ImageName, customTypeFrom.IsChecked);

                    foreach (CustomJointMember m in customTypeFrom.Members)
                    {
                        customTypeTo.AddMember(new CustomJointMember(m));
                    }

                    foreach (ICustomJointLine l in customTypeFrom.Lines)
                    {
                        customTypeTo.AddLine((ICustomJointLine)((ICloneable)l).Clone());
                    }

                    foreach (ICustomJointPoint p in customTypeFrom.Points)
                    {
                        customTypeTo.AddPoint((ICustomJointPoint)((ICloneable)p).Clone());
                    }

                    customTypeTo.PlateLocations = customTypeFrom.PlateLocations.Copy();

                    if (customTypeFrom.JointCenter != null)
                    {
                        // The clone is cast to CustomIntersectPoint, so the stored joint center
                        // must be of that runtime type.
                        customTypeTo.JointCenter = (CustomIntersectPoint)((CustomPoint)customTypeFrom.JointCenter).Clone();
                    }

                    to.Add(customTypeTo);
                }
            }

            // A null source and a source with zero entries both end here, and the empty result is
            // replaced by the factory custom joint settings.
            if (to.Count == 0)
            {
                to = CustomJointLocations.CreateDefaultCustomJointSettings();
            }
            return to;
        }

        /// <summary>
        /// The source's Orientations array must be non-null; its shorts are copied into a new array
        /// of the same length.
        /// </summary>
        private static OrientationData Copy(OrientationData from)
        {
            var to = new OrientationData();
            to.AllowAsymmetricPlating = from.AllowAsymmetricPlating;
            to.EntityTypeId = from.EntityTypeId;
            to.OrientationsTriedBeforePlate = from.OrientationsTriedBeforePlate;
            to.Orientations = new short[from.Orientations.Length];
            for(int i = 0; i < from.Orientations.Length; i++)
            {
                to.Orientations[i] = from.Orientations[i];
            }

            return to;
        }

        /// <summary>
        /// Reads every entry through the indexer into a new array and carries over EntityTypeId.
        /// </summary>
        private static Minimums<float> Copy(Minimums<float> from)
        {
            float[] size = new float[from.Count];
            for(int i = 0; i < from.Count; i++)
            {
                size[i] = from[i];
            }
            return new Minimums<float>(size) { EntityTypeId = from.EntityTypeId };
        }

        /// <summary>
        /// A new MinimumPlateSize is made for every entry, copying its length, width and both
        /// no-handling values, so the copy holds no source entry.
        /// </summary>
        private static Minimums<MinimumPlateSize> Copy(Minimums<MinimumPlateSize> from)
        {
            MinimumPlateSize[] size = new MinimumPlateSize[from.Count];
            for(int i = 0; i < from.Count; i++)
            {
                size[i] = new MinimumPlateSize();
                size[i].Length = from[i].Length;
                size[i].LengthNoHandling = from[i].LengthNoHandling;
                size[i].Width = from[i].Width;
                size[i].WidthNoHandling = from[i].WidthNoHandling;
            }
            return new Minimums<MinimumPlateSize>(size) { EntityTypeId = from.EntityTypeId };
        }

        /// <summary>
        /// When the design engine check returns false, the method returns early and the fields keep
        /// whatever they held before. Otherwise each part is read from the store, with an empty
        /// fallback for the first three. Example: stored acronyms "KING", "0UNDEFINED" and "HEEL"
        /// sort to "0UNDEFINED", "HEEL", "KING", and the first is then renamed "UNDEFINED", which
        /// keeps it in first place.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            if (!DesignEngineExistenceChecker.IsDesignEngineLoaded()) return;

            _jointTypeDefaults = SortByJointType(SettingsManagerBC.Get<JointTypeDefaults[]>(JointTypeDefaultsSettingId) ?? 
                new JointTypeDefaults[0]);
            // the "0" will only be used for sorting list
            if(_jointTypeDefaults.Length > 0 && _jointTypeDefaults[0].Acronym == "0UNDEFINED")
            {
                _jointTypeDefaults[0].Acronym = "UNDEFINED";
            }
            _minBites = SettingsManagerBC.Get<MinimumGroupList<float>>(MinBitesSettingId) ??
                new MinimumGroupList<float>();
            _minPlates = SettingsManagerBC.Get<MinimumGroupList<MinimumPlateSize>>(MinPlatesSettingId) ?? 
                new MinimumGroupList<MinimumPlateSize>();

            // Populate the custom joints.
            _customJoints = GetCustomJointSettings();

            // The ?? fallbacks above, together with SortByJointType never returning null, leave a
            // null result from GetCustomJointSettings as the only way to reach this message.
            if(_jointTypeDefaults == null || _minBites == null || _minPlates == null || _customJoints == null)
            {
                MessageBox.Show("PlateSettingsDefaults have not been added to the database!",
                    "PlateSettingsDefaults", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Uses the Canada or United States settings manager, chosen by the same IsCanadianVersion
        /// flag as the static constructor, and asks it for the custom joint settings of the root
        /// organization.
        /// </summary>
        private CustomJointLocations GetCustomJointSettings()
        {
            var settingsManager = EngineeringSettingsManager.Instance;

            DesignStandard designStandard = settingsManager.IsCanadianVersion ? DesignStandard.Canada : DesignStandard.UnitedStates;
            IDesignStandardBasedSettingsManager manager =
                settingsManager[designStandard];

            IOrganization root = ManagerBCMapper.Instance.GetManagerBC<LormeNix.Common.ConfigurationBlockComponent.Logic.OrganizationManagerBC,
                LormeNix.Common.BusinessEntities.BusinessOrganizationConfiguration.Organization>().GetRootOrganization();
            return manager.GetCustomJointSettings(root);
        }

        /// <summary>
        /// Collects every acronym, sorts that list, then places each entry at the position of its
        /// acronym in the sorted list. A null array gives an empty array. IndexOf returns the first
        /// match, so duplicate acronyms share one slot. Example: "B", "A", "B" sorts to "A", "B",
        /// "B". Both "B" entries go to slot 1, the later one overwriting the earlier, and slot 2
        /// stays null.
        /// </summary>
        public static JointTypeDefaults[] SortByJointType(JointTypeDefaults[] jointTypeDefaultArray)
        {
            JointTypeDefaults[] sortedArray = new JointTypeDefaults[0];
            if (jointTypeDefaultArray != null)
            {
                sortedArray = new JointTypeDefaults[jointTypeDefaultArray.Length];
                List<string> sortedList = new List<string>();
                foreach (JointTypeDefaults typeDefaults in jointTypeDefaultArray)
                {
                    sortedList.Add(typeDefaults.Acronym);
                }

                sortedList.Sort();

                foreach (JointTypeDefaults typeDefaults in jointTypeDefaultArray)
                {
                    int index = sortedList.IndexOf(typeDefaults.Acronym);
                    if (index >= 0)
                    {
                        sortedArray[index] = typeDefaults;
                    }
                }
            }
            return sortedArray;
        }

        
        /// <summary>
        /// Runs once, before the class is first used. The IsCanadianVersion value read at that
        /// point fixes which id set every later load and copy uses for the rest of the process.
        /// </summary>
        static PlateSettingsDefaults()
        {
            if(EngineeringSettingsManager.Instance.IsCanadianVersion)
            {
                JointTypeDefaultsSettingId = new Guid("b5c8ef81-20d8-419a-abe6-9cc0981ddfed");
                MinPlatesSettingId = new Guid("084a5619-f8e2-49ef-b844-9e24a646b771");
                MinBitesSettingId = new Guid("ebf15ab2-4f71-46a8-bcb3-c69eaa810335");
                PlateSettingsDefaultsId = new Guid("604D51C0-95E4-49A9-9A65-CC7665871CBF");
            }
            else
            {
                JointTypeDefaultsSettingId = new Guid("23089fd4-210a-4073-8778-b34e116123ee");
                MinPlatesSettingId = new Guid("51110a4a-4557-450f-857c-d803017d7096");
                MinBitesSettingId = new Guid("e8bec79c-31a4-4b6d-ae2a-038508bfa860");
                PlateSettingsDefaultsId = new Guid("49B7D382-7971-4167-983F-F57AAAF80BA7");
            }
        }

        /// <summary>
        /// Back the public properties; they are filled only by InitializeDefaultValues or Copy, and
        /// stay null until one of them runs.
        /// </summary>
        private JointTypeDefaults[] _jointTypeDefaults;
        private MinimumGroupList<float> _minBites;
        private MinimumGroupList<MinimumPlateSize> _minPlates;
        private CustomJointLocations _customJoints;

        /// <summary>
        /// Built fresh on each get. All consider lists of the truss plating category are fetched
        /// with a null second argument, and every plate in them is gathered. Each PlateType is then
        /// kept once, in the order it is first met.
        /// </summary>
        public static List<string> AllPlateTypes
        {
            get
            {
                IApplicationCategory plateCategory =  
                    MaterialApi.MaterialLists.GetApplicationCategory
                        (ApplicationCategoryEnum.TrussPlating);
                IList<IConsiderList> considerLists = MaterialApi.MaterialLists.GetConsiderLists(plateCategory, null);
                List<IPlate> allPlates = new List<IPlate>();
                foreach(IConsiderList list in considerLists)
                {
                    allPlates.AddRange(MaterialApi.MaterialLists.GetMaterials<IPlate>(list));
                }

                List<string> allTypes = new List<string>();
                foreach(IPlate plate in allPlates)
                {
                    if(!allTypes.Contains(plate.PlateType))
                        allTypes.Add(plate.PlateType);
                }
                return allTypes;
            }
        }
    }
}
