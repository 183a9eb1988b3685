/*
 * Identifies one customized UI control by its container, control and parent names, optionally
 * narrowed to a user and a dependent entity id, and carries that control's attribute values. The
 * IsSameControl overloads find the matching stored record, either by full identity or by the three
 * names alone.
 */
using System;
using System.Collections;
using LormeNix.Infrastructure.Entity;
using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;


namespace LormeNix.Common.BusinessEntities.ControlSettings
{
    [Serializable]
    public class CustomizationControl : CacheableEntity
    {
        #region Fields
        private string _container;
        private string _control;
        private string _parent;
        private Guid? _userID;
        private Guid? _dependentEntityID;
        /// <summary>
        /// Created inline, so every instance starts with an empty collection whichever constructor
        /// ran. There is no setter, so callers add to or clear this one instance.
        /// </summary>
        private LormeNix.Infrastructure.Entity.EntityCollection<CustomizationAttributeValue> _attributeValueCollection = new EntityCollection<CustomizationAttributeValue>();
        #endregion

        #region Constructors
        public CustomizationControl()
        {
            _container = string.Empty;
            _control = string.Empty;
            _parent = string.Empty;
        }

        /// <summary>
        /// Stores the arguments as given. Unlike the parameterless constructor, it does not turn
        /// null names into empty strings, and the comparisons below call CompareTo on these fields.
        /// </summary>
        public CustomizationControl(Guid id, string container, string control, string parent, Guid? userID, Guid? dependentEntityID)
            : base(id)
        {
            _container = container;
            _control = control;
            _parent = parent;
            _userID = userID;
            _dependentEntityID = dependentEntityID;
        }
        #endregion


        #region Public Properties
        public string Container
        {
            get { return _container; }
            set { this.Set(ref _container, value, "Container"); }
        }

        public string Control
        {
            get { return _control; }
            set { this.Set(ref _control, value, "Control"); }
        }

        public string Parent
        {
            get { return _parent; }
            set { this.Set(ref _parent, value, "Parent"); }
        }

        public Guid? UserID
        {
            get { return _userID; }
            set { this.Set(ref _userID, value, "UserID"); }
        }

        public Guid? DependentEntityID
        {
            get { return _dependentEntityID; }
            set { this.Set(ref _dependentEntityID, value, "DependentEntityID"); }
        }

        public LormeNix.Infrastructure.Entity.EntityCollection<CustomizationAttributeValue> AttributeValueCollection
        {
            get { return _attributeValueCollection; }
        }

        /// <summary>
        /// This is the same instance as AttributeValueCollection, exposed as an IList, so changes
        /// made through either are seen by both.
        /// </summary>
        public IList<CustomizationAttributeValue> AttributeValues
        {
            get
            {
                return AttributeValueCollection;
            }
        }
        #endregion


        #region Public Instance Methods
        public bool IsSameControl(CustomizationControl control)
        {
            bool sameControl = false;
            if (control != null)
            {
                // Full identity: the three names must compare as equal and both nullable ids must
                // be equal. Two nulls count as equal, but null and a value do not. A null argument
                // gives false.
                sameControl =
                    _container.CompareTo(control.Container) == 0 &&
                    _control.CompareTo(control.Control) == 0 &&
                    _parent.CompareTo(control.Parent) == 0 &&
                    this._userID == control.UserID &&
                    this._dependentEntityID == control.DependentEntityID;
            }
            return sameControl;
        }
        /// <summary>
        /// Matches on names only and ignores UserID and DependentEntityID. The parameter order is
        /// container, parent, control, while the fields go container, control, parent.
        /// </summary>
        public bool IsSameControl(string containerName, string parentName, string controlName)
        {
            bool sameControl =
            _container.CompareTo(containerName) == 0 && _control.CompareTo(controlName) == 0 &&
                    _parent.CompareTo(parentName) == 0;
            return sameControl;
        }

        public bool IsSameControl(string containerName, string parentName, string controlName,
                                  Guid? userID, Guid? dependentEntityID)
        {
            if (_container.CompareTo(containerName) == 0 &&
                    _control.CompareTo(controlName) == 0 &&
                    _parent.CompareTo(parentName) == 0 &&
                    this._userID == userID &&
                    this._dependentEntityID == dependentEntityID)
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
