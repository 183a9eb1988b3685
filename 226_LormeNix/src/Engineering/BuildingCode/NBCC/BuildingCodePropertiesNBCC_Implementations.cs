/*
 * Four sealed, serializable classes describe the building-code settings for separate NBCC
 * editions. Each returns fixed identifiers, a localized display name, a location-data provider,
 * and the loading standards and occupancy categories it accepts. The main behavior is in each
 * OccupancyCategory setter. It stores the category on the base, then calls UpdateLoadingStandard
 * with the edition's matching loading standard. For the commercial-style categories it then writes
 * an importance level into LoadingStandardProperties. UpdateOccupancyCategory stores a category
 * without touching the loading standard, and the 1995 edition stores Farm whatever value either
 * route receives.
 */
namespace LormeNix.Engineering.BuildingCode.NBCC
{
    using System;
    using System.Runtime.Serialization;
    using LormeNix.Defaults;
    using LoadingStandardType = LormeNix.Engineering.BuildingCode.LoadingStandardType;
    using LormeNix.Infrastructure.Resources.Strings;

    /// <summary>
    /// Farm-only edition: both allowed lists hold a single entry, and every way of setting the
    /// occupancy here ends with Farm stored.
    /// </summary>
    [Serializable]
    public sealed class BuildingCodeNBCC1995 : BuildingCodePropertiesNBCC
    {
        /// <summary>
        /// Code, BuildingCodeEng and DesignCode each return a constant for this edition, so they
        /// depend on no stored state, including state restored by deserialization.
        /// </summary>
        public override BuildingCodeType Code
        {
            get
            {
                return BuildingCodeType.NBCC1995;
            }
        }

        public override BuildingCode BuildingCodeEng
        {
            get
            {
                return BuildingCode.NBCC1995;
            }
        }

        public override DesignCode DesignCode
        {
            get
            {
                return DesignCode.NBCC1995;
            }
        }

        /// <summary>
        /// Leaves all initial state to the base class's parameterless construction.
        /// </summary>
        public BuildingCodeNBCC1995()
        {
        }

        /// <summary>
        /// Hands source to the base copy constructor; because the parameter is typed as the shared
        /// NBCC base, an object of any NBCC edition class can be passed in.
        /// </summary>
        public BuildingCodeNBCC1995(BuildingCodePropertiesNBCC source)
            : base(source)
        {
        }

        /// <summary>
        /// Has the signature that serialization formatters call to rebuild an ISerializable object;
        /// the formatter can reach it even though it is private, and all reading is left to the
        /// base constructor.
        /// </summary>
        private BuildingCodeNBCC1995(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override OccupancyCategory OccupancyCategory
        {
            get
            {
                return base.OccupancyCategory;
            }

            // The assigned value is ignored: assigning Residential, for example, still stores Farm
            // and resets the loading standard to NBCCFarm, which keeps the stored category inside
            // AllowedOccupancyCategorys.
            set
            {
                base.OccupancyCategory = OccupancyCategory.Farm;
                this.UpdateLoadingStandard(LoadingStandardType.NBCCFarm);
            }
        }

        /// <summary>
        /// Unlike the setter, this stores Farm without calling UpdateLoadingStandard, so the
        /// current loading standard stays as it is; the category argument is not read.
        /// </summary>
        public override void UpdateOccupancyCategory(OccupancyCategory category)
        {
            base.OccupancyCategory = OccupancyCategory.Farm;
        }

        /// <summary>
        /// The display name is looked up through Strings.Text from a resource key on every read
        /// instead of being a literal in code.
        /// </summary>
        public override string Description
        {
            get
            {
                return Strings.Text(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.Building_Code_Name_NBCC1995);
            }
        }

        /// <summary>
        /// Returns the shared Instance of the 1995 provider, so location lookups for this edition
        /// use that provider's data.
        /// </summary>
        internal override LocationDataProvider LocationDataProvider
        {
            get
            {
                return LocationDataProviderNBCC1995.Instance;
            }
        }

        /// <summary>
        /// A new array is built on each read, so a caller that edits the returned array does not
        /// change what later reads return.
        /// </summary>
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                return new LoadingStandardType[]
                {
                    LoadingStandardType.NBCCFarm
                };
            }
        }

        /// <summary>
        /// Holds only Farm, the one value the setter and UpdateOccupancyCategory ever store.
        /// </summary>
        public override OccupancyCategory[] AllowedOccupancyCategorys
        {
            get
            {
                return new OccupancyCategory[]
                {
                    OccupancyCategory.Farm
                };
            }
        }
    }

    /// <summary>
    /// Edition with separate residential and commercial loading standards; the occupancy setter
    /// picks one of them and, for commercial-style categories, the importance level.
    /// </summary>
    [Serializable]
    public sealed class BuildingCodeNBCC2005 : BuildingCodePropertiesNBCC
    {
        public override BuildingCodeType Code
        {
            get
            {
                return BuildingCodeType.NBCC2005;
            }
        }

        public override BuildingCode BuildingCodeEng
        {
            get
            {
                return BuildingCode.NBCC2005;
            }
        }

        public override DesignCode DesignCode
        {
            get
            {
                return DesignCode.NBCC2005;
            }
        }

        public BuildingCodeNBCC2005()
        {
        }

        /// <summary>
        /// Copy constructor taking any NBCC edition object, as in the other editions.
        /// </summary>
        public BuildingCodeNBCC2005(BuildingCodePropertiesNBCC source)
            : base(source)
        {
        }

        private BuildingCodeNBCC2005(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Stores the category exactly as given, with no check against AllowedOccupancyCategorys
        /// and no loading-standard change; assign through OccupancyCategory instead when the
        /// loading standard must follow the category.
        /// </summary>
        public override void UpdateOccupancyCategory(OccupancyCategory category)
        {
            base.OccupancyCategory = category;
        }

        public override OccupancyCategory OccupancyCategory
        {
            get
            {
                return base.OccupancyCategory;
            }

            set
            {
                // The category is stored before the switch, so a value matching no case is still
                // kept, while the loading standard and importance level stay as they were.
                base.OccupancyCategory = value;
                switch (value)
                {
                    // Residential switches to NBCCResidential2005 and leaves ImportanceLevel
                    // untouched.
                    case OccupancyCategory.Residential:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCResidential2005);
                            break;
                        }

                    // Commercial, LowOccupancy, PostDisaster and EmergencyShelter all use
                    // NBCCCommercial2005 and differ only in the importance level written next;
                    // PostDisaster, for example, gives NBCCCommercial2005 with
                    // CommercialPostDisaster.
                    case OccupancyCategory.Commercial:
                        {
                            // The importance level is written after UpdateLoadingStandard so it
                            // lands on the LoadingStandardProperties that call leaves in place;
                            // the cast throws InvalidCastException if those properties are not
                            // LoadingStandardPropertiesNBCC.
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2005);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialNormal;
                            break;
                        }

                    case OccupancyCategory.LowOccupancy:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2005);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialLow;
                            break;
                        }

                    case OccupancyCategory.PostDisaster:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2005);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialPostDisaster;
                            break;
                        }

                    case OccupancyCategory.EmergencyShelter:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2005);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialEmergencyShelter;
                            break;
                        }

                    // Farm maps to NBCCFarm, the same enum value the 1995 edition uses, rather
                    // than to a 2005-named standard.
                    case OccupancyCategory.Farm:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCFarm);
                            break;
                        }
                }
            }
        }

        public override string Description
        {
            get
            {
                return Strings.Text(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.Building_Code_Name_NBCC2005);
            }
        }

        internal override LocationDataProvider LocationDataProvider
        {
            get
            {
                // Location lookups for this edition go through the shared 2005 provider instance.
                return LocationDataProviderNBCC2005.Instance;
            }
        }

        /// <summary>
        /// Lists only the two standards named for this edition, again as a fresh array on each
        /// read.
        /// </summary>
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                return new LoadingStandardType[]
                {
                    LoadingStandardType.NBCCResidential2005,
                    LoadingStandardType.NBCCCommercial2005
                };
            }
        }

        /// <summary>
        /// The five categories are exactly those the setter maps to NBCCResidential2005 or
        /// NBCCCommercial2005.
        /// </summary>
        public override OccupancyCategory[] AllowedOccupancyCategorys
        {
            get
            {
                return new OccupancyCategory[]
                {
                    OccupancyCategory.Residential,
                    OccupancyCategory.Commercial,
                    OccupancyCategory.PostDisaster,
                    OccupancyCategory.LowOccupancy,
                    OccupancyCategory.EmergencyShelter
                };
            }
        }
    }

    /// <summary>
    /// Same structure as the 2005 edition, with each edition-specific standard, resource key and
    /// location provider replaced by its 2010 counterpart.
    /// </summary>
    [Serializable]
    public sealed class BuildingCodeNBCC2010 : BuildingCodePropertiesNBCC
    {
        public override BuildingCodeType Code
        {
            get
            {
                return BuildingCodeType.NBCC2010;
            }
        }

        public override BuildingCode BuildingCodeEng
        {
            get
            {
                return BuildingCode.NBCC2010;
            }
        }

        public override DesignCode DesignCode
        {
            get
            {
                return DesignCode.NBCC2010;
            }
        }

        public BuildingCodeNBCC2010()
        {
        }

        public BuildingCodeNBCC2010(BuildingCodePropertiesNBCC source)
            : base(source)
        {
        }

        private BuildingCodeNBCC2010(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Stores the category without updating the loading standard, as in the other editions.
        /// </summary>
        public override void UpdateOccupancyCategory(OccupancyCategory category)
        {
            base.OccupancyCategory = category;
        }

        public override OccupancyCategory OccupancyCategory
        {
            get
            {
                return base.OccupancyCategory;
            }

            set
            {
                // Same mapping as the 2005 edition: Residential gives NBCCResidential2010, the
                // four commercial-style categories give NBCCCommercial2010 plus their own
                // importance levels, and Farm gives NBCCFarm; unmatched values are stored with no
                // further change.
                base.OccupancyCategory = value;
                switch (value)
                {
                    case OccupancyCategory.Residential:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCResidential2010);
                            break;
                        }

                    case OccupancyCategory.Commercial:
                        {
                            // As in the 2005 edition, the importance level is written only after
                            // the standard is updated, so the cast targets the updated properties.
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2010);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialNormal;
                            break;
                        }

                    case OccupancyCategory.LowOccupancy:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2010);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialLow;
                            break;
                        }

                    case OccupancyCategory.PostDisaster:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2010);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialPostDisaster;
                            break;
                        }

                    case OccupancyCategory.EmergencyShelter:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2010);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialEmergencyShelter;
                            break;
                        }

                    case OccupancyCategory.Farm:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCFarm);
                            break;
                        }
                }
            }
        }

        public override string Description
        {
            get
            {
                return Strings.Text(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.Building_Code_Name_NBCC2010);
            }
        }

        internal override LocationDataProvider LocationDataProvider
        {
            get
            {
                return LocationDataProviderNBCC2010.Instance;
            }
        }

        /// <summary>
        /// Lists only the 2010 residential and commercial standards.
        /// </summary>
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                return new LoadingStandardType[]
                {
                    LoadingStandardType.NBCCResidential2010,
                    LoadingStandardType.NBCCCommercial2010
                };
            }
        }

        public override OccupancyCategory[] AllowedOccupancyCategorys
        {
            get
            {
                return new OccupancyCategory[]
                {
                    OccupancyCategory.Residential,
                    OccupancyCategory.Commercial,
                    OccupancyCategory.PostDisaster,
                    OccupancyCategory.LowOccupancy,
                    OccupancyCategory.EmergencyShelter
                };
            }
        }
    }

    /// <summary>
    /// Same structure again, now wired to the 2015 standards, resource key and location provider.
    /// </summary>
    [Serializable]
    public sealed class BuildingCodeNBCC2015 : BuildingCodePropertiesNBCC
    {
        public override BuildingCodeType Code
        {
            get
            {
                return BuildingCodeType.NBCC2015;
            }
        }

        public override BuildingCode BuildingCodeEng
        {
            get
            {
                return BuildingCode.NBCC2015;
            }
        }

        public override DesignCode DesignCode
        {
            get
            {
                return DesignCode.NBCC2015;
            }
        }

        public BuildingCodeNBCC2015()
        {
        }

        public BuildingCodeNBCC2015(BuildingCodePropertiesNBCC source)
            : base(source)
        {
        }

        private BuildingCodeNBCC2015(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Stores the category without updating the loading standard, as in the other editions.
        /// </summary>
        public override void UpdateOccupancyCategory(OccupancyCategory category)
        {
            base.OccupancyCategory = category;
        }

        public override OccupancyCategory OccupancyCategory
        {
            get
            {
                return base.OccupancyCategory;
            }

            set
            {
                // Mapping mirrors the 2010 edition with 2015 standards; for example LowOccupancy
                // gives NBCCCommercial2015 with CommercialLow.
                base.OccupancyCategory = value;
                switch (value)
                {
                    case OccupancyCategory.Residential:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCResidential2015);
                            break;
                        }

                    case OccupancyCategory.Commercial:
                        {
                            // Standard first, then importance level, the same order the earlier
                            // editions need for the cast to apply to the updated properties.
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2015);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialNormal;
                            break;
                        }

                    case OccupancyCategory.LowOccupancy:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2015);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialLow;
                            break;
                        }

                    case OccupancyCategory.PostDisaster:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2015);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialPostDisaster;
                            break;
                        }

                    case OccupancyCategory.EmergencyShelter:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCCommercial2015);
                            ((LoadingStandardPropertiesNBCC)this.LoadingStandardProperties).ImportanceLevel = NBCCImportanceCategory.CommercialEmergencyShelter;
                            break;
                        }

                    case OccupancyCategory.Farm:
                        {
                            this.UpdateLoadingStandard(LoadingStandardType.NBCCFarm);
                            break;
                        }
                }
            }
        }

        public override string Description
        {
            get
            {
                return Strings.Text(LormeNix.Engineering.BuildingCode.Display.BuildingCodeStrings.Building_Code_Name_NBCC2015);
            }
        }

        internal override LocationDataProvider LocationDataProvider
        {
            get
            {
                // Location lookups for this edition go through the shared 2015 provider instance.
                return LocationDataProviderNBCC2015.Instance;
            }
        }

        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                return new LoadingStandardType[]
                {
                    LoadingStandardType.NBCCResidential2015,
                    LoadingStandardType.NBCCCommercial2015
                };
            }
        }

        public override OccupancyCategory[] AllowedOccupancyCategorys
        {
            get
            {
                // The five categories are exactly those the setter maps to NBCCResidential2015 or
                // NBCCCommercial2015.
                return new OccupancyCategory[]
                {
                    OccupancyCategory.Residential,
                    OccupancyCategory.Commercial,
                    OccupancyCategory.PostDisaster,
                    OccupancyCategory.LowOccupancy,
                    OccupancyCategory.EmergencyShelter
                };
            }
        }
    }
}
