/*
 * Makes an option-modify entity's state persistable and serializable through the standard
 * ISerializable pair, GetObjectData and a protected deserializing constructor, with
 * SerializeHelper handling both writing and reading.
 */
using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.Entity.SheetZones
{
  [Serializable]
  public class SheetMemberOptionState : OptionModifyState, IPersist, ISerializable
  {
    public enum ModificationID
    {
      Properties
    }

    protected SheetMemberOptionState()
    {}

    public SheetMemberOptionState( IOptionModify entity )
      : base( entity )
    {}

    [SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
    public virtual void  GetObjectData( SerializationInfo info, StreamingContext context )
    {
      SerializeHelper.DataOut( this, info, context );
    }

    /// <summary>
    /// The runtime formatter calls this during deserialization, so it must stay paired with
    /// GetObjectData.
    /// </summary>
    protected SheetMemberOptionState( SerializationInfo info, StreamingContext context )
    {
      SerializeHelper.DataIn( this, info, context );
    }
  }
}
