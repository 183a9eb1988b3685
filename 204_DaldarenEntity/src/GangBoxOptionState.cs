/*
 * Serializable option-modification state for gang boxes. It adds to OptionModifyState only a
 * ModificationID enum with two kinds of change, Properties (0) and Location (1), and persistence
 * hooks that hand the work to SerializeHelper.
 */
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Entity
{
  [Serializable]
  public class GangBoxOptionState : OptionModifyState, IPersist
  {
    public enum ModificationID
    {
      Properties = 0,
      Location
    };

    protected GangBoxOptionState()
    {
    }

    public GangBoxOptionState(IOptionModify entity) : base(entity)
    {
    }

    #region Serialization

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      Serialization.SerializeHelper.DataOut(this, info, context);
    }

    protected GangBoxOptionState(SerializationInfo info, StreamingContext context)
    {
      Serialization.SerializeHelper.DataIn(this, info, context);
    }

    public void OnDeserialization(object sender)
    {
    }

    #endregion
  }
}
