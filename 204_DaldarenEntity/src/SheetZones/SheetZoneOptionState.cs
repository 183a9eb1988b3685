/*
 * Records sheet zone option modifications so they can be serialized, with SerializeHelper moving
 * fields in and out of SerializationInfo. After deserialization, OnDeserialization walks every
 * property change in the updates and replaces each NonDesignMaterialSelection value with the
 * instance returned by NonDesignMaterialSelection.Intern; other update kinds and values are left
 * as they are.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Materials;

namespace Daldaren.Entity.SheetZones
{
    [Serializable]
    public class SheetZoneOptionState : OptionModifyState
    {
        /// <summary>
        /// Properties is the only modification kind defined here.
        /// </summary>
        public enum ModificationID
        {
            Properties
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        protected SheetZoneOptionState(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        #region ISercializable Implementation [ To change update code below ]

        public void OnDeserialization(object sender)
        {
            foreach (IOptionModifyData data in Updates)
            {
                OptionModifyPropertyData entityData = data as OptionModifyPropertyData;

                if (entityData != null)
                {
                    foreach (PropertyDetail detail in entityData.PropertyChanges)
                    {
                        if (detail.Value is NonDesignMaterialSelection)
                        {
                            detail.Value = NonDesignMaterialSelection.Intern((NonDesignMaterialSelection)detail.Value);
                        }
                    }
                }
            }
        }
        #endregion
        #region Constructors ==============================================================

        protected SheetZoneOptionState()
        {
        }

        /// <summary>
        /// Takes the entity being modified and passes it to the base state.
        /// </summary>
        public SheetZoneOptionState(IOptionModify entity)
            : base(entity)
        {
        }

        #endregion
    }
}
