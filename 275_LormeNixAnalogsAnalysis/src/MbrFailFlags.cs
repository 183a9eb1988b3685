/*
 * Holds seven member failure flags, all false after construction, with read-only Is properties
 * aliasing six of them. Copy, Clone and the undo memento carry all seven flags; the memento packs
 * them into one bool array inside an object array.
 */
using System;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis{[Serializable]public sealed class MbrFailFlags:IMbrFailFlags,ICloneable,ISpecializedUndoRedoMemento{private bool _cSI;private bool _iPBukl;private bool _oPBukl;private bool _bearing;private bool _bearingMbr;private bool _shear;private bool _turboWeb;public bool bCSI{get{return _cSI;}set{_cSI=value;}}
public bool bIPBukl{get{return _iPBukl;}set{_iPBukl=value;}}
public bool bOPBukl{get{return _oPBukl;}set{_oPBukl=value;}}
public bool bBearing{get{return _bearing;}set{_bearing=value;}}
public bool bBearingMbr{get{return _bearingMbr;}set{_bearingMbr=value;}}
public bool bShear{get{return _shear;}set{_shear=value;}}
public bool bTurboWeb{get{return _turboWeb;}set{_turboWeb=value;}}
public bool IsCSILargerThanOne{get{return bCSI;}}
public bool IsInPlaneBuklingFailed{get{return bIPBukl;}}
public bool IsOutPlaneBuklingFailed {get{return bOPBukl;}}
public bool IsBearingStressExceeded {get{return bBearing;}}
public bool IsInsufficientContact {get{return bBearingMbr;}}
public bool IsShearFailed {get{return bShear;}}
public MbrFailFlags (){Initialize();}
public void Initialize (){bCSI=false;bIPBukl=false;bOPBukl=false;bBearing=false;bBearingMbr=false;bShear=false;bTurboWeb=false;}
/// <summary>
/// A null source, or this same object, leaves the flags unchanged.
/// </summary>
public void Copy (MbrFailFlags from ){if (null==from||this==from){return;}bCSI=from.bCSI;bIPBukl=from.bIPBukl;bOPBukl=from.bOPBukl;bBearing=from.bBearing;bBearingMbr=from.bBearingMbr;bShear=from.bShear;bTurboWeb=from.bTurboWeb;}
/// <summary>
/// A memberwise copy is a full copy here, since every field is a bool.
/// </summary>
public object Clone (){return MemberwiseClone();}
UndoRedoMemento ISpecializedUndoRedoMemento.GetData(){return new UndoRedoMemento(new object[] {new [] {_cSI, _iPBukl, _oPBukl, _bearing, _bearingMbr, _shear, _turboWeb, } }, true);}
/// <summary>
/// Indices 0 to 6 must match the order that GetData packs them in.
/// </summary>
void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento){bool[] of =(bool[])((object[])memento.StateData)[0];_cSI=of[0];_iPBukl=of[1];_oPBukl=of[2];_bearing=of[3];_bearingMbr=of[4];_shear=of[5];_turboWeb=of[6];}}}
