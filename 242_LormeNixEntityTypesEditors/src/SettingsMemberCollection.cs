/*
 * Holds display settings for member types and answers ordering questions about a list that keeps
 * visible members ahead of hidden ones. MemberSettings is a plain record filled by its constructor
 * and changeable through setters. MemberSettingsCollection counts the visible entries and turns a
 * list index into a display position or into first/last flags within the visible block or the
 * hidden block. Those methods rely on each block being contiguous, with visible members first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.EntityTypes.Editors
{
    /// <summary>
    /// Mutable record of one member type's settings; each field is set from the constructor
    /// parameter in the same position.
    /// </summary>
    internal class MemberSettings
    {
        private int _number;
        private string _typeName;
        private string _name;
        private string _settingsName;
        private bool _canEditSettingsName;
        private bool _visible;
        private string _matCompatTypeName;
        private string _matCompatOptions;
        private bool _canEditMatCompatOptions;
        private int _imageType;
        private string _defaultTypeName;

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string SettingsName
        {
            get { return _settingsName; }
            set { _settingsName = value; }
        }

        public bool CanEditSettingsName
        {
            get { return _canEditSettingsName; }
            set { _canEditSettingsName = value; }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public string MatCompatTypeName
        {
            get { return _matCompatTypeName; }
            set { _matCompatTypeName = value; }
        }

        public string MatCompatOptions
        {
            get { return _matCompatOptions; }
            set { _matCompatOptions = value; }
        }

        public bool CanEditMatCompatOptions
        {
            get { return _canEditMatCompatOptions; }
            set { _canEditMatCompatOptions = value; }
        }

        public int ImageType
        {
            get { return _imageType; }
            set { _imageType = value; }
        }

        public string DefaultTypeName
        {
            get { return _defaultTypeName; }
            set { _defaultTypeName = value; }
        }

        public MemberSettings(int memberTypeNumber, string memberTypeName, string memberName, string settingsMemberName, bool canEditSettingsMember, bool isVisible,
                                  string materialCompatibilityMemberTypeName, string materialCompatibilityOptions, bool canEditMaterialCompatibilityOptions, int imageType,
                                    string defaultMemberTypeName)
        {
            _number = memberTypeNumber;
            _typeName = memberTypeName;
            _name = memberName;
            _settingsName = settingsMemberName;
            _canEditSettingsName = canEditSettingsMember;
            _visible = isVisible;
            _matCompatTypeName = materialCompatibilityMemberTypeName;
            _matCompatOptions = materialCompatibilityOptions;
            _canEditMatCompatOptions = canEditMaterialCompatibilityOptions;
            _imageType = imageType;
            _defaultTypeName = defaultMemberTypeName;
        }

    }


    internal class MemberSettingsCollection : List<MemberSettings>
    {
        #region Properties

        /// <summary>
        /// Rescans the whole list on every read; the count is not stored.
        /// </summary>
        public int NumberOfVisibleMemberTypes
        {
            get
            {
                int num = 0;
                for (int memberSettingsIndex = 0; memberSettingsIndex < this.Count; memberSettingsIndex++)
                {
                    if (this[memberSettingsIndex].Visible)
                    {
                        num++;
                    }
                }
                return num;
            }
        }

        #endregion Properties 


        #region Constructors

        public MemberSettingsCollection() : base()
        { }

        public MemberSettingsCollection(int capacity) : base(capacity)
        { }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Returns a zero-based position: a visible member's rank among visible members, or a
        /// hidden member's rank among hidden ones plus the visible count. With visible members
        /// first this equals memberIndex; e.g. [V, V, H, H] with index 3 gives 2 + 1 = 3. An index
        /// out of range returns 1.
        /// </summary>
        public int GetDisplayOrderOfMember(int memberIndex)
        {
            int displayOrder = 1;

            //if not visible. Since this is a sorted list, the display order can not be
            //determined from only its current list position. This needs to return the true indexing
            if (memberIndex >= 0 && memberIndex < this.Count)
            {
                if (this[memberIndex].Visible)
                {
                    // Starting at -1 makes the first visible member counted get position 0.
                    int visibleMemberIndexCount = -1;//since the list is sorted by visibility first
                    for (int iMemberIndex = 0; iMemberIndex < this.Count; iMemberIndex++)
                    {
                        //this is a count of all visible members
                        if (this[iMemberIndex].Visible)
                        {
                            visibleMemberIndexCount++;
                        }

                        if (iMemberIndex == memberIndex)
                        {
                            displayOrder = visibleMemberIndexCount;
                            break;
                        }
                    }
                }
                else//not visible. Since this is list is sorted by visibility first, we have to correct for the correct index.
                {
                    // Starting at -1 makes the first hidden member get an offset of 0 past the
                    // visible block.
                    int notVisibleMemberIndexCount = -1;

                    for (int jMemberIndex = 0; jMemberIndex < this.Count; jMemberIndex++)
                    {
                        //this is a count of all non-visible members
                        if (!this[jMemberIndex].Visible)
                        {
                            notVisibleMemberIndexCount++;
                        }

                        if (jMemberIndex == memberIndex)
                        {
                            //add the total number of visible members
                            displayOrder = this.NumberOfVisibleMemberTypes + notVisibleMemberIndexCount;
                            break;
                        }
                    }
                }
            }

            return displayOrder;
        }

        /// <summary>
        /// First within its own block: a visible member must be at index 0, a hidden one at the
        /// index just past the visible block, e.g. 2 in [V, V, H]. Out-of-range indexes give false.
        /// </summary>
        public bool IsMemberTypeIndexFirstInList(int indexToCheck)
        {
            bool isFirst = false;

            if (indexToCheck >= 0 && indexToCheck < this.Count)
            {
                if (this[indexToCheck].Visible)
                {
                    isFirst = (indexToCheck == 0);
                }
                else
                {
                    isFirst = (indexToCheck == this.NumberOfVisibleMemberTypes);
                }
            }

            return isFirst;
        }

        /// <summary>
        /// Last within its own block: a visible member at the visible count minus one, a hidden one
        /// at the final index; e.g. in [V, V, H] indexes 1 and 2 are both last. Out-of-range
        /// indexes give false.
        /// </summary>
        public bool IsMemberTypeIndexLastInList(int indexToCheck)
        {
            bool isLast = false;

            if (indexToCheck >= 0 && indexToCheck < this.Count)
            {
                if (this[indexToCheck].Visible)
                {
                    isLast = (indexToCheck == this.NumberOfVisibleMemberTypes - 1);
                }
                else
                {
                    isLast = (indexToCheck == this.Count - 1);
                }
            }

            return isLast;
        }

        #endregion Public Methods
    }
}
