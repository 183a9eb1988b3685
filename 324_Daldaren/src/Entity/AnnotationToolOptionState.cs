/*
 * Keeps the modify state for an annotation tool option. The public constructor hands the
 * IOptionModify entity to the base state. Both serialization paths move the fields through
 * SerializeHelper: out in GetObjectData, and back in through the protected constructor.
 */
using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared.DisplayProperties.Options;

namespace Daldaren.Entity
{
  [Serializable]
  public class AnnotationToolOptionState : OptionModifyState
  {
    public enum ModificationID
    {
      Properties = 0,
      Border = 1
    }

    #region construction and destruction
    protected AnnotationToolOptionState()
    {
    }

    public AnnotationToolOptionState( IOptionModify entity ) : base( entity )
    {
    }

    public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
    {
      SerializeHelper.DataOut( this, info, context );
    }

    #region Serialization
    /// <summary>
    /// Fields here come only from SerializeHelper.DataIn, not from an entity.
    /// </summary>
    protected AnnotationToolOptionState( SerializationInfo info, StreamingContext context )
    {
      SerializeHelper.DataIn( this, info, context );
    }

    public virtual void OnDeserialization( object sender )
    {
    }
    #endregion
    #endregion
  }

}
