/*
 * Holds an ordered list of layering settings. Default construction and deserialization both run
 * Init, which creates the list if it is missing and, when it is empty, adds one default Layer
 * entry whose label comes from a localized string. The copy constructor builds a deep copy by
 * cloning each entry, and it skips Init. Serialization goes through SerializeHelper in both
 * directions.
 */
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class LayeringManagerProperties : LormeNix.DisplayProperties.PropertiesBase, Interfaces.IPersist, ISerializable, IDeserializationCallback
    {
        #region Properties

        private List<LayeringProperties> layeringPropertiesList;
        /// <summary>
        /// Returns the live list, not a copy, so any change a caller makes affects this object
        /// directly.
        /// </summary>
        public List<LayeringProperties> LayeringPropertiesList
        {
            get
            {
                return layeringPropertiesList;
            }
        }
        #endregion

        #region Constructor

        public LayeringManagerProperties()
        {
            Init();
        }

        public LayeringManagerProperties(LayeringManagerProperties properties)
        {
            // Init is not called here, so an empty source gives an empty copy.
            layeringPropertiesList = new List<LayeringProperties>();
            foreach (LayeringProperties layeringProperty in properties.LayeringPropertiesList)
            {
                layeringPropertiesList.Add(new LayeringProperties(layeringProperty));
            }
        }

        #endregion

        #region Method

        private void Init()
        {
            // This covers a field that SerializeHelper.DataIn left null.
            if (layeringPropertiesList == null)
            {
                layeringPropertiesList = new List<LayeringProperties>();
            }

            if (layeringPropertiesList.Count == 0)
            {
                LayeringProperties layering = new LayeringProperties(LayeringType.Layer, 
                    Strings.Text(Strings.ID.LayeringPrefixAll), true, true);
                layeringPropertiesList.Add(layering);
            }
        }
        #endregion

        #region PropertiesBase

        /// <summary>
        /// Does nothing; the default entry comes from Init instead.
        /// </summary>
        public override void InitializeDefaultValues()
        {

        }

        #endregion

        #region IPersist

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        private LayeringManagerProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        /// <summary>
        /// This runs after the whole object graph is deserialized, so the default entry is added
        /// only when the restored list is null or empty.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            Init();
        }

        #endregion
    }
}
