/*
 * Holds an observable list of child properties and a layout orientation, and copies both from
 * another container of the same type. When PropertyCollection.AreCompatible accepts both lists,
 * copying updates the existing children in place. Otherwise it rebuilds the list from clones.
 * Either way the list instance itself is kept, and Init starts the container with an empty list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
    [Serializable]
    public abstract class ContainerProperty<T> : Property, IContainerProperty where T : IProperty
    {
        #region Fields

        private System.Windows.Controls.Orientation _orientation;
        private ObservableCollection<T> _properties;

        #endregion

        #region Constructors

        protected ContainerProperty(int? id)
            : base(id)
        {
        }

        #endregion

        #region Properties

        public System.Windows.Controls.Orientation Orientation
        {
            get { return _orientation; }
            set { Set(ref _orientation, value); }
        }

        public ObservableCollection<T> Properties
        {
            get { return _properties; }
            // Null is replaced by an empty collection, so reads after any assignment never see
            // null.
            set { SetObject(ref _properties, value ?? new ObservableCollection<T>()); }
        }

        IEnumerable<IProperty> IContainerProperty.Properties
        {
            // A lazy cast over the live collection, so enumerating it later also sees items added
            // after this getter ran.
            get { return Properties.Cast<IProperty>(); }
        }
        #endregion

        #region Methods

        protected override void DoCopyFrom(IProperty p)
        {
            var copy = (ContainerProperty<T>) p;

            base.DoCopyFrom(copy);

            Orientation = copy.Orientation;

            // The in-place loop runs over this list's count and indexes the source at the same
            // positions, so it depends on compatible lists having matching length.
            if (PropertyCollection.AreCompatible(_properties, copy.Properties))
            {
                for (int i = 0; i < _properties.Count; i++)
                    _properties[i].CopyFrom(copy._properties[i]);
            }
            else
            {
                // Clear and Add keep the same collection instance, so code holding or observing it
                // sees the rebuild as collection changes rather than a new list.
                _properties.Clear();
                foreach (T property in copy.Properties)
                    _properties.Add((T) property.Clone());
            }
        }

        protected override void Init()
        {
            base.Init();

            Properties = null;
        }
        #endregion
    }
}
