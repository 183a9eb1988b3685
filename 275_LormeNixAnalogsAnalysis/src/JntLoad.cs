/*
 * Extends the base joint load with three factored load sets (back side, front side and top only),
 * each an X load, Y load and moment held in a UnitJntLoad. Set methods replace a set with a new
 * instance. Add methods read the current values, add the deltas and store the sums through the
 * matching Set method. Initialize and the three-float constructor start all three sets at
 * defaults, and Copy and Clone give each copy its own sets.
 */
using LormeNix.Analogs.Analysis;
using System;

namespace LormeNix.Analogs.Analysis{[Serializable]public class JntLoad:AlmedexJntLoad{private UnitJntLoad _loadBackSide;private UnitJntLoad _loadFrontSide;private UnitJntLoad _loadFromTop;public float FactoredLoadXBackSide{get{return _loadBackSide.FactoredLoadX;}}
public float FactoredLoadYBackSide{get{return _loadBackSide.FactoredLoadY;}}
public float FactoredMomentBackSide{get{return _loadBackSide.FactoredMoment;}}
public float FactoredLoadXFrontSide{get{return _loadFrontSide.FactoredLoadX;}}
public float FactoredLoadYFrontSide{get{return _loadFrontSide.FactoredLoadY;}}
public float FactoredMomentFrontSide{get{return _loadFrontSide.FactoredMoment;}}
public float FactoredLoadXTopOnly{get{return _loadFromTop.FactoredLoadX;}}
public float FactoredLoadYTopOnly{get{return _loadFromTop.FactoredLoadY;}}
public float FactoredMomentTopOnly{get{return _loadFromTop.FactoredMoment;}}
public void SetBackSideLoads(float loadX,float loadY,float moment){_loadBackSide=UnitJntLoad.NewInstance(loadX,loadY,moment);}
public void SetFrontSideLoads(float loadX,float loadY,float moment){_loadFrontSide=UnitJntLoad.NewInstance(loadX,loadY,moment);}
public void SetTopOnlyLoads(float loadX,float loadY,float moment){_loadFromTop=UnitJntLoad.NewInstance(loadX,loadY,moment);}
/// <summary>
/// Example: back side (10, 0, 5) plus AddBackSideLoads(2, -1, 0) gives (12, -1, 5).
/// </summary>
public void AddBackSideLoads(float loadX,float loadY,float moment){SetBackSideLoads(_loadBackSide.FactoredLoadX+loadX,_loadBackSide.FactoredLoadY+loadY,_loadBackSide.FactoredMoment+moment);}
public void AddFrontSideLoads(float loadX,float loadY,float moment){SetFrontSideLoads(_loadFrontSide.FactoredLoadX+loadX,_loadFrontSide.FactoredLoadY+loadY,_loadFrontSide.FactoredMoment+moment);}
public void AddTopOnlyLoads(float loadX,float loadY,float moment){SetTopOnlyLoads(_loadFromTop.FactoredLoadX+loadX,_loadFromTop.FactoredLoadY+loadY,_loadFromTop.FactoredMoment+moment);}
/// <summary>
/// True only when the base part and all three sets are at defaults.
/// </summary>
public override bool IsDefaultInstance(){return base.IsDefaultInstance()&&_loadBackSide.IsDefaultInstance()&&_loadFrontSide.IsDefaultInstance()&&_loadFromTop.IsDefaultInstance();}
public override void Initialize(){base.Initialize();_loadBackSide=UnitJntLoad.DefaultInstance();_loadFrontSide=UnitJntLoad.DefaultInstance();_loadFromTop=UnitJntLoad.DefaultInstance();}
/// <summary>
/// The given values go to the base through AddLoads, which is called before the side sets are
/// assigned, so the sets start at defaults whatever the arguments are.
/// </summary>
public JntLoad(float lX,float lY,float lZ){AddLoads(lX,lY,lZ);_loadBackSide=UnitJntLoad.DefaultInstance();_loadFrontSide=UnitJntLoad.DefaultInstance();_loadFromTop=UnitJntLoad.DefaultInstance();}
/// <summary>
/// When the source is only a base joint load, the three sets keep their current values.
/// </summary>
public override void Copy (AlmedexJntLoad from){if (null==from||this==from){return;}base.Copy(from);JntLoad f=from as JntLoad;if (null!=f){_loadBackSide=(UnitJntLoad)f._loadBackSide.Clone();_loadFrontSide=(UnitJntLoad)f._loadFrontSide.Clone();_loadFromTop=(UnitJntLoad)f._loadFromTop.Clone();}}
public override object Clone (){JntLoad newMiMbrLoads=(JntLoad)base.Clone();newMiMbrLoads._loadBackSide=(UnitJntLoad)_loadBackSide.Clone();newMiMbrLoads._loadFrontSide=(UnitJntLoad)_loadFrontSide.Clone();newMiMbrLoads._loadFromTop=(UnitJntLoad)_loadFromTop.Clone();return newMiMbrLoads;}}}
