/*
 * Holds three float force components and persists them through a versioned primitive formatter;
 * FieldsOut returns null and FieldsIn ignores its input, so only primitives are stored.
 */
using LormeNix.Persistence.Utilities;
using System.Collections;
using System;

namespace LormeNix.Analogs.Analysis{[Serializable]public sealed class EngrAction:AlmedexEngrAction,IMMDLFormatterPersist{public EngrAction(float ax,float mo,float sh){_axial=ax;_moment=mo;_shear=sh;}
public EngrAction (){}
/// <summary>
/// The stream order is axial, shear, moment, which differs from the constructor's argument order;
/// PrimitivesOut must write in this same order.
/// </summary>
void IMMDLFormatterPersist.PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader,byte fileVersion){_axial=primitiveTypeReader.ReadSingle();_shear=primitiveTypeReader.ReadSingle();_moment=primitiveTypeReader.ReadSingle();}
byte IMMDLFormatterPersist.CurrentClassVersion{get{return 0;}}
void IMMDLFormatterPersist.PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter){primitiveTypeWriter.Write(_axial);primitiveTypeWriter.Write(_shear);primitiveTypeWriter.Write(_moment);}
void IMMDLFormatterPersist.FieldsIn(IList savedObjectData,byte fileVersion,string[] savedFieldNames){}
IList IMMDLFormatterPersist.FieldsOut(){return null;}}}
