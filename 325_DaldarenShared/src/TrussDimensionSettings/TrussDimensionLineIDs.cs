using Daldaren.LocalizedStrings;
using System.Reflection;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.TrussDimensionSettings
{
    /// <summary>
    /// Class to support the building of the truss dimensioning settings and such.
    /// </summary>
    /// <remarks>
    /// We could use an xml asset for this, but just decided to go with a runtime
    /// build of a table of values with localized strings id and enum in a class
    /// instead with support class to support attribute tags.
    /// </remarks>
    public class RuntimeTrussDimensionSettingInfo
    {
        #region Public Properties

        public string DimensionDisplayName
        {
            get { return this._dimensionDisplayName; }
        }

        public Enum DimensionDisplayCategory
        {
            get { return this._dimensionDisplayCategory; }
        }

        public int DisplayCategorySortHint
        {
            get { return this._displayCategorySortHint; }
        }

        public Enum DimensionLineID
        {
            get { return this._dimensionLineID; }
        }
        #endregion

        #region Ctor

        /// <summary>
        /// Plain value holder for one tagged enum member, filled in by
        /// TrussDimensionSettingsBuilder.
        /// </summary>
        public RuntimeTrussDimensionSettingInfo
            (
            string displayName, 
            Enum displayCategory, 
            int categorySortHint, 
            Enum dimensionLineID
            )
        {
            this._dimensionDisplayName = displayName;
            this._dimensionDisplayCategory = displayCategory;
            this._displayCategorySortHint = categorySortHint;
            this._dimensionLineID = dimensionLineID;
        }
        #endregion

        #region Private Members
        private string _dimensionDisplayName;
        private Enum _dimensionDisplayCategory;
        private int _displayCategorySortHint;
        private Enum _dimensionLineID;
        #endregion
    }

    /// <summary>
    ///  Attribute Tag Class to our enumerations, 
    /// </summary>
    /// <remarks>
    ///  We are having to make these nice dispalyable names since
    ///  TrussDimensionLineIDs is shared amongst other trusses that use this to dimension.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class TrussDimensionSettingAttribute : Attribute
    {
        #region Public Properties
        
        /// <summary>
        /// This returns the display able name of the Truss Dimension Line
        /// </summary>
        public Enum DimensionDisplayNameID
        {
            get { return this._dimensionDisplayNameID; }
        }

        /// <summary>
        /// This returns the category of where it is to be dipslayed in the display properties grid
        /// </summary>
        public Enum DimensionDisplayCategoryID
        {
            get { return this._dimensionDisplayCategoryID; }
        }

        /// <summary>
        /// This returns the sort hint for the category 
        /// </summary>
        /// <remarks>
        /// The category will place in the grid based upon the sortBasedOn
        /// ordering.
        /// </remarks>
        public int DisplayCategorySortHint
        {
            get { return this._displayCategorySortHint; }
        }

        #endregion

        /// <summary>
        /// Attribute arguments must be constants, so the IDs come in as object; anything that is
        /// not an enum falls back to PropertyStrings.General.
        /// </summary>
        public TrussDimensionSettingAttribute(
            object dimensionDisplayNameID,
            object dimensionDisplayCategoryID,
            int categorySortHint)
        {
            this._displayCategorySortHint = categorySortHint;

            if (dimensionDisplayNameID is Enum)
            {
                this._dimensionDisplayNameID = (Enum)dimensionDisplayNameID;
            }
            else
            {
                this._dimensionDisplayNameID = PropertyStrings.General;
            }

            if (dimensionDisplayCategoryID is Enum)
            {
                this._dimensionDisplayCategoryID = (Enum)dimensionDisplayCategoryID;
            }
            else
            {
                this._dimensionDisplayCategoryID = PropertyStrings.General;
            }
        }

        #region Private Members
        private Enum _dimensionDisplayNameID;
        private Enum _dimensionDisplayCategoryID;
        private int _displayCategorySortHint;
        #endregion
    }

    public static class TrussDimensionSettingsBuilder
    {
        #region Public Properties
        public static List<RuntimeTrussDimensionSettingInfo> TrussDimensionSettingData
        {
            get
            {
                // The lock makes sure only one thread builds the list; the returned list is
                // shared, so callers must not change it.
                lock (_trussDimensionSettingDataLock)
                {
                    if (_trussDimensionSettingData == null)
                    {
                        InitializeSettingsData();
                    }
                }
                // Read outside the lock, which is fine because the field is set once and not reset
                // afterwards.
                return _trussDimensionSettingData;
            }
        }
        #endregion

        #region Private Members
        private static List<RuntimeTrussDimensionSettingInfo> _trussDimensionSettingData = null;
        private static readonly object _trussDimensionSettingDataLock = new object();
        #endregion

        #region Private Methods
        private static void InitializeSettingsData()
        {
            // Scans every enum in ServiceInterfaces.dll next to the executable; a missing file
            // throws on first access, and the list stays null so the next access tries again.
            var enumTypes = Assembly.LoadFile(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\') , "ServiceInterfaces.dll")).GetTypes().Where(t => t.IsEnum).ToList();

            // Assigned before it is filled, so an exception inside the loop leaves a partial list
            // that is not rebuilt.
            _trussDimensionSettingData = new List<RuntimeTrussDimensionSettingInfo>();

            foreach (Type dimensionEnumTypes in enumTypes)
            {
                foreach (var v in dimensionEnumTypes.GetEnumNames())
                {
                    // Walks member names, so several names sharing one value each read
                    // their own field.
                    var name = v.ToString();
                    FieldInfo fi = dimensionEnumTypes.GetField(name);
                    Enum enumValue = (Enum)Enum.Parse(dimensionEnumTypes, name);
                    var settingAttribute = fi.GetCustomAttribute(typeof(TrussDimensionSettingAttribute), false) as TrussDimensionSettingAttribute;

                    if ((enumValue != null) && (settingAttribute != null))
                    {
                        // Display names only come from Strings.ID values; any other enum ID gives
                        // an empty name.
                        var displayName = (settingAttribute.DimensionDisplayNameID is Strings.ID) ? Strings.Text((Strings.ID)settingAttribute.DimensionDisplayNameID) : string.Empty;

                        RuntimeTrussDimensionSettingInfo tdsEntry = new RuntimeTrussDimensionSettingInfo(displayName, settingAttribute.DimensionDisplayCategoryID, settingAttribute.DisplayCategorySortHint, enumValue);

                        _trussDimensionSettingData.Add(tdsEntry);
                    }
                }
            }
        }
        #endregion
    }
}
