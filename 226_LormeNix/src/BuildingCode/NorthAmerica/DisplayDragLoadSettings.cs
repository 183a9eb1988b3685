/*
 * Exposes the drag load part of a North American building code object as a property-grid node: a
 * validated DOL value set, and one DisplayDragLoadCondition child per entry of the LoadingOptions
 * drag load condition array. The array lives on the building code object, not here, so the add and
 * remove methods change it and the child list together and keep child i bound to array element i.
 * Restraint rows reach back into this node through GetMinSpan and DragLoadConditionArray.
 */
namespace LormeNix.BuildingCode.NorthAmerica
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using Engineering.BuildingCode;
    using Engineering.DisplayProperties;
    using Defaults;
    using Infrastructure.UI;
    using LormeNix.Engineering;

    /// <summary>
    /// Drag load conditions settings parameters
    /// </summary>
    public class DisplayDragLoadSettings : LormeNix.DisplayProperties.DisplayPropertiesBase
    {
        #region Fields（Private）
        /// <summary>
        /// Building code object that backs DragDOL and DragLoadConditionArray; edits write straight
        /// into it.
        /// </summary>
        private Engineering.BuildingCode.BuildingCodePropertiesNA _buildingCodeProperties;

        /// <summary>
        /// Kept only on this node and handed to restraint rows through GetMinSpan; starts at 0.
        /// </summary>
        private float _upperEndDragLoadDist;

        /// <summary>
        /// Stored only on this node; not written to the building code object.
        /// </summary>
        private bool _isContinuousBearingTruss;
        #endregion

        #region Constructors

        public DisplayDragLoadSettings(Engineering.BuildingCode.BuildingCodePropertiesNA data)
        {
            this._buildingCodeProperties = data;
            // A missing array is replaced by a new DragLoadCondArray on the building code object
            // itself before any children are built.
            if (DragLoadConditionArray == null)
            {
                this.DragLoadConditionArray = new Defaults.DragLoadCondArray();
            }

            for (int i = 0; i < this.DragLoadConditionArray.Count; i++)
            {
                // Each child carries index i of at least 0, so the overridden Add passes it
                // straight to the base list without creating another condition.
                this.Add(new DisplayDragLoadCondition(this.DragLoadConditionArray[i], i, this));
            }
        }
        #endregion

        #region Properties
        [LormeNix.DisplayProperties.LocCategory(LormeNix.BuildingCode.NorthAmerica.Resources.DisplayNameStrings.DisplayNameStringID.DragLoadSetting_DOLCategory)]
        [LormeNix.DisplayProperties.LocDisplayName(LormeNix.BuildingCode.NorthAmerica.Resources.DisplayNameStrings.DisplayNameStringID.DragLoadSetting_DOLName)]
        [Editor(typeof(EngineeringDisplayEditor<DOLControl, LormeNix.BuildingCode.NorthAmerica.Loading.DOL>), typeof(System.Drawing.Design.UITypeEditor))]
        [TypeConverter(typeof(DOLConverter))]
        public LormeNix.BuildingCode.NorthAmerica.Loading.DOL DragDOL
        {
            get
            {
                return this._buildingCodeProperties.LoadingOptions.SeismicDOL;
            }

            set
            {
                // Validation runs before the assignment, so an out-of-range DOL throws and the
                // stored one is left unchanged.
                DisplayDragLoadSettings.ValidateDOL(value);
                this._buildingCodeProperties.LoadingOptions.SeismicDOL = value;
            }
        }

        [Browsable(false)]
        public float UpperEndDragLoadDist
        {
            get
            {
                return this._upperEndDragLoadDist;
            }

            set
            {
                this._upperEndDragLoadDist = value;
            }
        }

        [Browsable(false)]
        public bool IsContinuousBearingTruss
        {
            get
            {
                return this._isContinuousBearingTruss;
            }

            set
            {
                this._isContinuousBearingTruss = value;
            }
        }

        [Browsable(false)]
        public DragLoadCondArray DragLoadConditionArray
        {
            get
            {
                // Pure pass-through; assigning a new array does not rebuild the child nodes.
                return this._buildingCodeProperties.LoadingOptions.DragLoadConditionArray;
            }

            set
            {
                this._buildingCodeProperties.LoadingOptions.DragLoadConditionArray = value;
            }
        }

        [Browsable(false)]
        internal float GetMinSpan
        {
            get
            {
                // Returns UpperEndDragLoadDist; restraint rows pass it alongside Dist2.
                return this.UpperEndDragLoadDist;
            }
        }

        [Browsable(false)]
        public BuildingCodeProperties Entity
        {
            get
            {
                if (this._buildingCodeProperties == null)
                {
                    // Caution: This should never be called, we must have a valid reference.
                    // reset it to default for now to avoid a crash.
                    this._buildingCodeProperties = new BuildingCodeIBC2000();
                }

                // After the fallback, the substitute also backs DragDOL and
                // DragLoadConditionArray, since they read the same field.
                return this._buildingCodeProperties;
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                // DisplayPropertyName and DisplayPropertyTypeName read the same resource key.
                return LormeNix.Foundation.ResourceManagement.GlobalResources.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA_DragLoadSettings");
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return LormeNix.Foundation.ResourceManagement.GlobalResources.GetString("LormeNix_Engineering_BuildingCode_BuildingCodePropertiesNA_DragLoadSettings");
            }
        }

        [Browsable(false)]
        public override LormeNix.DisplayProperties.SettingCategory SettingDefaultCategory
        {
            get
            {
                return LormeNix.DisplayProperties.SettingCategory.Design;
            }
        }
        #endregion

        #region Public methods
        public void AddDragLoadCondition(DragLoadCondition condition)
        {
            // Array first, then child: the new child's index is this.Count before adding, e.g.
            // with three children it gets 3, matching the element just appended as long as both
            // lists were aligned.
            this.DragLoadConditionArray.Add(condition);
            this.Add(new DisplayDragLoadCondition(condition, this.Count, this));
        }

        public void RemoveDragLoadCondition(int index)
        {
            // Removes the same position from the array and the child list, which relies on the two
            // being aligned.
            this.DragLoadConditionArray.RemoveAt(index);
            this.RemoveAt(index);
            // Later children shift down and are renumbered; removing index 1 of four leaves the
            // former children 2 and 3 with indexes 1 and 2.
            for (int i = index; i < this.Count; i++)
            {
                ((DisplayDragLoadCondition)this[i]).UpdateIndex(i);
            }
        }
        #endregion

        #region Add
        // When an unindexed condition item is added,
        // also add a new "Drag Load Condition item"
        public override void Add(LormeNix.DisplayProperties.IDisplayProperties properties)
        {
            var temp = properties as DisplayDragLoadCondition;
            // An unindexed condition is not added itself: a default DragLoadCondition is appended
            // and a fresh child bound to it at the last index takes its place.
            if (temp != null && temp.index == -1)
            {
                this.DragLoadConditionArray.Add(new Defaults.DragLoadCondition());
                base.Add(new DisplayDragLoadCondition(this.DragLoadConditionArray[this.DragLoadConditionArray.Count - 1], this.DragLoadConditionArray.Count - 1, this));
                return;
            }

            // Indexed conditions and any other display objects are added unchanged.
            base.Add(properties);
        }
        #endregion
        
        #region Validate the DOL Values
        private static bool DOLValueInRange(double value)
        {
            // Inclusive bounds: 0.5 and 2.0 pass, 0.49 fails.
            return (value >= 0.5 && value <= 2.0);
        }

        private static void ValidateDOL(LormeNix.BuildingCode.NorthAmerica.Loading.DOL dol)
        {
            string outOfRangeMessage = " value is out of range, enter a value between 0.5 and 2.0";

            // The Drag Load DOL values must be between 0.5 and 2.0
            if (!DOLValueInRange(dol.WoodDry))
            {
                // Checks stop at the first failing component, in the order dry lumber, plate grip,
                // plate metal, so only one is reported per attempt.
                throw new ArgumentOutOfRangeException("DOL Dry Lumber", "Dry lumber" + outOfRangeMessage);
            }
            else if (!DOLValueInRange(dol.Nail))
            {
                throw new ArgumentOutOfRangeException("DOL Plate Grip", "Plate grip" + outOfRangeMessage);
            }
            else if (!DOLValueInRange(dol.Plate))
            {
                throw new ArgumentOutOfRangeException("DOL Plate Metal", "Plate metal" + outOfRangeMessage);
            }
        }
        #endregion
    }
}
