/*
 * Extends the base member loads with three factored load sets (back side, front side and top
 * only), each holding start and end normal and start and end tractor values in a UnitMemberLoads.
 * Set methods replace a set with a new instance. Add methods add deltas to the current values
 * through the matching Set. Initialize starts the sets at defaults, while the constructors shown
 * do not assign the sets themselves. Clone gives the copy its own sets.
 */
using LormeNix.Analogs.Analysis;
using System;

namespace LormeNix.Analogs.Analysis{[Serializable]public class MbrLoads:AlmedexMbrLoads{public MbrLoads():base(){}
/// <summary>
/// The argument order is end normal, end tractor, start normal, start tractor. This differs from
/// the Set and Add methods, which take start normal, end normal, start tractor, end tractor.
/// </summary>
public MbrLoads(float en,float et,float sn,float st):base(){FactoredEndNormal=en;FactoredEndTractor=et;FactoredStartNormal=sn;FactoredStartTractor=st;}
private UnitMemberLoads _loadsBackSide;private UnitMemberLoads _loadsFrontSide;private UnitMemberLoads _loadsTopOnly;public float FactoredStartNormalBackSide{get{return _loadsBackSide.FactoredStartNormal;}}
public float FactoredEndNormalBackSide {get{return _loadsBackSide.FactoredEndNormal;}}
public float FactoredStartTractorBackSide {get{return _loadsBackSide.FactoredStartTractor;}}
public float FactoredEndTractorBackSide {get{return _loadsBackSide.FactoredEndTractor;}}
public float FactoredStartNormalFrontSide {get{return _loadsFrontSide.FactoredStartNormal;}}
public float FactoredEndNormalFrontSide {get{return _loadsFrontSide.FactoredEndNormal;}}
public float FactoredStartTractorFrontSide {get{return _loadsFrontSide.FactoredStartTractor;}}
public float FactoredEndTractorFrontSide {get{return _loadsFrontSide.FactoredEndTractor;}}
public float FactoredStartNormalTopOnly {get{return _loadsTopOnly.FactoredStartNormal;}}
public float FactoredEndNormalTopOnly {get{return _loadsTopOnly.FactoredEndNormal;}}
public float FactoredStartTractorTopOnly {get{return _loadsTopOnly.FactoredStartTractor;}}
public float FactoredEndTractorTopOnly {get{return _loadsTopOnly.FactoredEndTractor;}}
public void SetBackSideLoads(float startNormal,float endNormal,float startTractor,float endTractor){_loadsBackSide=UnitMemberLoads.NewInstance(startNormal,endNormal,startTractor,endTractor);}
public void SetFrontSideLoads(float startNormal,float endNormal,float startTractor,float endTractor){_loadsFrontSide=UnitMemberLoads.NewInstance(startNormal,endNormal,startTractor,endTractor);}
public void SetTopOnlyLoads(float startNormal,float endNormal,float startTractor,float endTractor){_loadsTopOnly=UnitMemberLoads.NewInstance(startNormal,endNormal,startTractor,endTractor);}
/// <summary>
/// Example: back side (1, 2, 3, 4) plus AddBackSideLoads(1, 1, 0, -4) gives (2, 3, 3, 0).
/// </summary>
public void AddBackSideLoads(float startNormal,float endNormal,float startTractor,float endTractor){SetBackSideLoads(_loadsBackSide.FactoredStartNormal+startNormal,_loadsBackSide.FactoredEndNormal+endNormal,_loadsBackSide.FactoredStartTractor+startTractor,_loadsBackSide.FactoredEndTractor+endTractor);}
public void AddFrontSideLoads(float startNormal,float endNormal,float startTractor,float endTractor){SetFrontSideLoads(_loadsFrontSide.FactoredStartNormal+startNormal,_loadsFrontSide.FactoredEndNormal+endNormal,_loadsFrontSide.FactoredStartTractor+startTractor,_loadsFrontSide.FactoredEndTractor+endTractor);}
public void AddTopOnlyLoads(float startNormal,float endNormal,float startTractor,float endTractor){SetTopOnlyLoads(_loadsTopOnly.FactoredStartNormal+startNormal,_loadsTopOnly.FactoredEndNormal+endNormal,_loadsTopOnly.FactoredStartTractor+startTractor,_loadsTopOnly.FactoredEndTractor+endTractor);}
/// <summary>
/// True only when the base part and all three sets are at defaults.
/// </summary>
public override bool IsDefaultInstance(){return base.IsDefaultInstance()&&_loadsBackSide.IsDefaultInstance()&&_loadsFrontSide.IsDefaultInstance()&&_loadsTopOnly.IsDefaultInstance();}
/// <summary>
/// The base part is reset first, then each set gets a fresh default.
/// </summary>
public override void Initialize(){base.Initialize();_loadsBackSide=UnitMemberLoads.DefaultInstance();_loadsFrontSide=UnitMemberLoads.DefaultInstance();_loadsTopOnly=UnitMemberLoads.DefaultInstance();}
/// <summary>
/// Side sets are cloned so the two objects do not share them. When the source is a plain
/// AlmedexMbrLoads, only the base part is copied.
/// </summary>
public override void Copy (AlmedexMbrLoads from){if (null==from||this==from){return;}base.Copy(from);MbrLoads f=from as MbrLoads;if (null!=f){_loadsBackSide=(UnitMemberLoads)f._loadsBackSide.Clone();_loadsFrontSide=(UnitMemberLoads)f._loadsFrontSide.Clone();_loadsTopOnly=(UnitMemberLoads)f._loadsTopOnly.Clone();}}
/// <summary>
/// The base clone is kept, and its three sets are replaced by clones of this object's sets.
/// </summary>
public override object Clone (){MbrLoads newMiMbrLoads=(MbrLoads)base.Clone();newMiMbrLoads._loadsBackSide=(UnitMemberLoads)_loadsBackSide.Clone();newMiMbrLoads._loadsFrontSide=(UnitMemberLoads)_loadsFrontSide.Clone();newMiMbrLoads._loadsTopOnly=(UnitMemberLoads)_loadsTopOnly.Clone();return newMiMbrLoads;}}}
