/*
 * Holds the option-modification state for a holdown connector component: it is built from an
 * IOptionModify entity through the base OptionModifyState, and SerializeHelper writes it out and
 * reads it back in. Its nested ModificationID enum lists the kinds of modification this state can
 * describe.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.MemberProblem;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.Entity
{
    [Serializable]
    public class HoldownConnectorComponentOptionState : OptionModifyState,  IPersist
    {
        protected HoldownConnectorComponentOptionState()
        {
        }

        public HoldownConnectorComponentOptionState(IOptionModify entity)
            : base(entity)
        {

        }

        #region IPersist Members

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) => SerializeHelper.DataOut(this, info, context);

        protected HoldownConnectorComponentOptionState(SerializationInfo info, StreamingContext context) => SerializeHelper.DataIn(this, info, context);

        public virtual void OnDeserialization(object sender)
        {
        }

        #endregion

        #region constants
        /// <summary>
        /// Its single member, HoldownComponentProperties, has the integer value 0 when cast.
        /// </summary>
        public enum ModificationID
        {
            HoldownComponentProperties,
        }
        #endregion
    }
}
