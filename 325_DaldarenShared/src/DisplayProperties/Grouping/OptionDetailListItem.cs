/*
 * Display entry for one option, carrying its name, option code, entity id, option type and a list
 * of child entries. Entity id and option type have no setters and are set only by the
 * four-argument constructor; the parameterless constructor leaves them at their defaults.
 * AddOptionDetail accepts children only when the option type is Elevation, so entries of any other
 * type cannot gain children through that method.
 */
using System;
using System.Collections.Generic;
using Daldaren.Shared.DisplayProperties.Options;
using System.ComponentModel;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties.Grouping
{
    [Serializable]
    public class OptionDetailListItem : DisplayPropertiesBase
    {
        private string _name = "";
        #region Property: Name
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
            }
        }
        #endregion

        private string _optionCode;
        #region Property: OptionCode
        [Browsable(false)]
        public string OptionCode
        {
            get { return _optionCode; }
            set { _optionCode = value; }
        }
        #endregion

        /// <summary>
        /// Read-only: written only by the four-argument constructor, otherwise it stays Guid.Empty.
        /// </summary>
        private Guid _entityID;
        #region Property: EntityID
        [Browsable(false)]
        public Guid EntityID
        {
            get { return _entityID; }
        }
        #endregion

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            // Falls back to an empty string when Name has been set to null.
            get { return Name ?? string.Empty; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Name ?? string.Empty; }
        }

        private bool _shouldExpand;
        #region Property: ShouldExpand
        public bool ShouldExpand
        {
            get { return _shouldExpand; }
            set { _shouldExpand = value; }
        }

        #endregion
        /// <summary>
        /// Read-only; the parameterless constructor leaves it at the enum's default value.
        /// </summary>
        private OptionType _optionType;
        #region Property: OptionType
        [Browsable(false)]
        public OptionType OptionType
        {
            get { return _optionType; }
        }
        #endregion

        /// <summary>
        /// ActivateOption and IsActiveOption are two separate flags; nothing in this class keeps
        /// them in step.
        /// </summary>
        private bool _activateOption;
        #region Property: ActivateOption
        [Browsable(false)]
        public bool ActivateOption
        {
            get { return _activateOption; }
            set { _activateOption = value; }
        }
        #endregion

        private bool _active = false;
        #region Property: IsActiveOption
        [Browsable(false)]
        public bool IsActiveOption
        {
            get { return _active; }
            set { _active = value; }
        }
        #endregion

        private List<OptionDetailListItem> _children = new List<OptionDetailListItem>();
        #region Property: Children
        /// <summary>
        /// No setter, but the returned list is the live one, so callers can still change its
        /// contents directly without the Elevation check.
        /// </summary>
        public List<OptionDetailListItem> Children
        {
            get { return _children; }
        }
        #endregion

        public OptionDetailListItem() : base()
        {

        }

        public OptionDetailListItem(string name, string optionCode, Guid entityID, OptionType optionType) : base()
        {
            _name = name;
            _optionCode = optionCode;
            _entityID = entityID;
            _optionType = optionType;
        }

        /// <summary>
        /// Appends the item and returns true only for Elevation entries. For any other type the
        /// item is dropped and false is returned, so callers should check the result.
        /// </summary>
        public bool AddOptionDetail(OptionDetailListItem optionDetail)
        {
            if (OptionType == OptionType.Elevation)
            {
                _children.Add(optionDetail);
                return true;
            }
            return false;
        }

    }
}
