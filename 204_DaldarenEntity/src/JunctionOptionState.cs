/*
 * Persists an option-modification state through SerializeHelper in both directions. After
 * deserialization, it replaces every JunctionTemplateSelection value found in property updates
 * with the result of JunctionTemplateSelection.Intern.
 */
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Serialization;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Entity
{
    [Serializable]
    public class JunctionOptionState : OptionModifyState, IPersist, ISerializable, IDeserializationCallback
    {
        #region IDeserializationCallback
        /// <summary>
        /// The runtime calls this after the whole object graph is deserialized. Updates that are
        /// not OptionModifyPropertyData, and values of other types, are left unchanged.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            foreach(var update in Updates)
            {
                if (update is OptionModifyPropertyData opt)
                {
                    foreach(var prop in opt.PropertyChanges)
                    {
                        if (prop.Value is JunctionTemplateSelection template)
                        {
                            // Writes the result of Intern back into the change, replacing the
                            // deserialized instance.
                            prop.Value = JunctionTemplateSelection.Intern(template);
                        }

                    }
                }
            }
        }
        #endregion IDeserializationCallback

        #region Construction
        protected JunctionOptionState() { }

        public JunctionOptionState(IOptionModify entity) : base(entity) { }
        #endregion Construction

        #region Serialize and Restore
         /// <summary>
         /// All field writing is delegated to SerializeHelper.DataOut; it is virtual so subclasses
         /// can override it.
         /// </summary>
         public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            SerializeHelper.DataOut( this, info, context );
        }

        /// <summary>
        /// ISerializable requires this constructor. It restores state through
        /// SerializeHelper.DataIn, the counterpart of DataOut.
        /// </summary>
        protected JunctionOptionState( SerializationInfo info, StreamingContext context )
        {
            SerializeHelper.DataIn( this, info, context );
        }
        #endregion Serialize and Restore

        #region abstract methods
        /// <summary>
        /// Properties is the only modification kind declared here.
        /// </summary>
        public enum ModificationID
        {
            Properties,
        }

        
        #endregion abstract methods
    }
}
