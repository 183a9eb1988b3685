/*
 * Implements the sync filters as six settable string lists that take part in custom serialization.
 * The public constructor starts every list empty. The serialization constructor passes its info to
 * SerializationHelper.SetFields, and GetObjectData passes it to GetFieldData, so both paths depend
 * on that helper's handling of the private fields.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Serialization;
using System.Runtime.Serialization;

namespace LormeNix.Integration.FramingModel.Implementation
{
    [Serializable]
    public class ModelSyncFilters : IModelSyncFilters, ISerializable
    {
        private List<string> _releaseGroups;
        private List<string> _productionGroups;
        private List<string> _deliveryGroups;
        private List<string> _levels;
        private List<string> _packages;
        private List<string> _bomShoppingCartGroups;

        public List<string> ReleaseGroups
        {
            get { return _releaseGroups; }
            set { _releaseGroups = value; }
        }
        public List<string> ProductionGroups
        {
            get { return _productionGroups; }
            set { _productionGroups = value; }
        }
        public List<string> DeliveryGroups
        {
            get { return _deliveryGroups; }
            set { _deliveryGroups = value; }
        }
        public List<string> Levels
        {
            get { return _levels; }
            set { _levels = value; }
        }
        public List<string> Packages
        {
            get { return _packages; }
            set { _packages = value; }
        }
        public List<string> BOMShoppingCartGroups
        {
            get { return _bomShoppingCartGroups; }
            set { _bomShoppingCartGroups = value; }
        }
        /// <summary>
        /// Each list starts empty rather than null, so names can be added at once. A setter can
        /// still replace any list, including with null.
        /// </summary>
        public ModelSyncFilters()
        {
            _releaseGroups = new List<string>();
            _levels = new List<string>();
            _deliveryGroups = new List<string>();
            _productionGroups = new List<string>();
            _packages = new List<string>();
            _bomShoppingCartGroups = new List<string>();
        }

        /// <summary>
        /// Protected, as the ISerializable pattern expects. It does not chain to the public
        /// constructor, so any list that SetFields does not assign stays null.
        /// </summary>
        protected ModelSyncFilters(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Virtual so a subclass can add its own data. An override has to call this base so the six
        /// lists still get written.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }
    }
}
