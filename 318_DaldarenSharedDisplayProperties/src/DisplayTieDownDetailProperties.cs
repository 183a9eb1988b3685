/*
 * Supplies the tie-down detail shown in a property grid. TieDownDetailProperties is a serializable
 * settings object with no fields of its own, so copying, comparing and setting defaults have
 * nothing to carry. DisplayTieDownDetailProperties wraps one of these and, for a truss and a local
 * point, asks the truss design engine for engineering display properties, which become its only
 * composite entry. SetModeledTrussInfo obtains that entry for a single selection. AppearingMerged
 * obtains it once for a multi-select, grouping points by truss and giving every sibling the same
 * result.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Runtime.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.TrussRuleHelpers;
using Daldaren.Utilities;
using ModeledTrussInterface = LormeNix.ModeledTruss;
using Daldaren.Engineering;

namespace Daldaren.Shared.DisplayProperties
{
        [Serializable()]
        public class TieDownDetailProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable, IRoofTrussDetailProperty
        {
                #region Methods

                public void SetTieDownData()
                {
                }

                public void SetTieDownData(TieDownDetailProperties src)
                {
                }

                public TieDownDetailProperties() : base()
                {
                }// end TieDownDetailProperties

                public TieDownDetailProperties(TieDownDetailProperties src) : this()
                {
                }

                public override void InitializeDefaultValues()
                {
                }

                /// <summary>
                /// Returns a separate instance built by the copy constructor.
                /// </summary>
                public IRoofTrussDetailProperty Copy()
                {
                        return new TieDownDetailProperties(this);
                }

                /// <summary>
                /// Any TieDownDetailProperties counts as the same. A null argument or any other
                /// type does not, because the test is only on the type.
                /// </summary>
                public bool SameDetailProperties(object obj)
                {
                        return (obj is TieDownDetailProperties);
                }

                #region ISerialize

                // we are going to customizing the serialization mechanism.  We will serialize to a member string
                //      built from our attributes.
                protected TieDownDetailProperties(SerializationInfo info, StreamingContext context)
                {
                        // The formatter calls this constructor when deserializing an ISerializable
                        // type; SerializeHelper fills the object from the info.
                        SerializeHelper.DataIn(this, info, context);
                }//end of constructor

                public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
                {
                        // Paired with the deserializing constructor above; both reading and
                        // writing go through SerializeHelper.
                        SerializeHelper.DataOut(this, info, context);
                }

                #endregion ISerialize
                #endregion // Methods
        }

        /// <summary>
        /// Wraps a TieDownDetailProperties for display and adds the engine's engineering properties
        /// as a composite entry when there are any. That entry is collected into the composite list
        /// by the next GetProperties call that finds the list empty.
        /// </summary>
        public class DisplayTieDownDetailProperties : CompositeDisplayProperties, LormeNix.ModeledTruss.Details.ITieDownData, LormeNix.ModeledTruss.Details.ITrussDetailData,
                                                        IDisplayRoofTrussDetailProperty, IDisplayModeledTrussDetailProperty
        {
                #region Data

                // we require an EngineeringDisplayProperties.  We query the engine for these.
                private LormeNix.DisplayProperties.IDisplayProperties engineeringDisplayProperties;
                /// <summary>
                /// Protected, so derived display classes can reach it. GetBaseProperties and
                /// ContainedDetailProperties return this same instance.
                /// </summary>
                protected TieDownDetailProperties containedProperties;
                /// <summary>
                /// Set by the constructors: false from the parameterless one, true from the
                /// single-argument one. When true, SetModeledTrussInfo sets the engineering object
                /// to null instead of querying the engine.
                /// </summary>
                private bool jobProps;
                /// <summary>
                /// The point on the truss that is sent to the engine for the tie-down query; the
                /// single-argument constructor supplies a new default Point2D.
                /// </summary>
                private LormeNix.Geometry.Point2D localLocation;
                private LormeNix.ModeledTruss.IModeledTruss modeledTruss;        // the truss we are a friend of
                private bool inEditMode;

                #endregion Data

                #region Properties

                [Browsable(false)]
                public LormeNix.DisplayProperties.IDisplayProperties EngineeringDisplayProperties
                {
                        get { return engineeringDisplayProperties; }
                        set
                        {
                                engineeringDisplayProperties = value;
                                // when the engineering display properties are set, we reset our composite properties so they may be collected
                                this.CompositeProperties.Clear();
                        }
                }

                /// <summary>
                /// Returns the jobProps flag that the constructor recorded.
                /// </summary>
                [Browsable(false)]
                public bool ShowingAsJobPropertiesAndValidWeb
                {
                        get { return jobProps; }
                }

                [Browsable(false)]
                public LormeNix.Geometry.Point2D LocalLocation
                {
                        get { return localLocation; }
                }

                [Browsable(false)]
                public LormeNix.ModeledTruss.IModeledTruss ModeledTruss
                {
                        get { return modeledTruss; }
                }

                [Browsable(false)]
                public bool InEditMode
                {
                        get { return inEditMode; }
                        set { inEditMode = value; }
                }

                #endregion // Properties

                #region Methods

                public DisplayTieDownDetailProperties()
                {
                        containedProperties = new TieDownDetailProperties();
                }// DisplayTieDownDetailProperties

                /// <summary>
                /// Delegates with inJobProperties true, so SetModeledTrussInfo sets the engineering
                /// object to null for this instance instead of querying the engine.
                /// </summary>
                public DisplayTieDownDetailProperties(TieDownDetailProperties props)
                        : this(props, true, new LormeNix.Geometry.Point2D())
                {
                }

                public DisplayTieDownDetailProperties(TieDownDetailProperties props, bool inJobProperties, LormeNix.Geometry.Point2D localLocation)
                {
                        // The wrapper holds its own instance, built from props, rather than the
                        // caller's object.
                        containedProperties = new TieDownDetailProperties(props);

                        jobProps = inJobProperties;
                        this.localLocation = localLocation;
                }

                /// <summary>
                /// Casts the member problem to IModeledTruss, which throws if it is some other
                /// type. The engineering object changes only when bearing tie-downs are shown. With
                /// a truss and outside job properties, it comes from an engine query for this one
                /// truss and point; otherwise, or if the engine throws, it is set to null. The
                /// field is assigned directly, not through EngineeringDisplayProperties, so the
                /// composite list is not cleared. The new value appears only at a GetProperties
                /// call that finds the list empty.
                /// </summary>
                public void SetModeledTrussInfo(IMemberProblem mp)
                {
                        this.modeledTruss = ((LormeNix.ModeledTruss.IModeledTruss)mp);
                        if (ShowBearingTieDownDetailProperty)
                        {
                                LormeNix.TrussDesignEngine.ITrussDesignEngine engine = TrussDesignEngineUtility.Engine;
                                if (this.ModeledTruss != null && jobProps == false)
                                {
                                        // The engine takes a map from truss to points; here the
                                        // map holds one truss with a single point, LocalLocation.
                                        Dictionary<LormeNix.ModeledTruss.IModeledTruss, List<LormeNix.Geometry.Point2D>> truss = new
                                        Dictionary<LormeNix.ModeledTruss.IModeledTruss, List<LormeNix.Geometry.Point2D>>();
                                        List<LormeNix.Geometry.Point2D> listOfLocalLocations = new List<LormeNix.Geometry.Point2D>();
                                        listOfLocalLocations.Add(LocalLocation);
                                        truss.Add(this.ModeledTruss, listOfLocalLocations);

                                        try
                                        {
                                                this.engineeringDisplayProperties = engine.GetTieDownDisplayProperties(truss);
                                        }
                                        catch
                                        {
                                                this.engineeringDisplayProperties = null;
                                        }
                                }
                                else
                                {
                                        this.engineeringDisplayProperties = null;
                                }
                        }
                }

                public override void AppearingMerged(LormeNix.DisplayProperties.DisplayPropertiesBase[] mergeSibling)
                {
                        // only do this for the very first of the multi-select
                        if (this != mergeSibling[0]) return;
                        // The engine is queried only when it exists and the TrussView
                        // configuration is active; otherwise no sibling's engineering object
                        // changes.
                        if (Daldaren.Engineering.TrussDesignEngineUtility.EngineExists &&
                                        ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TrussView))
                        {
                                Dictionary<LormeNix.ModeledTruss.IModeledTruss, List<LormeNix.Geometry.Point2D>> trusses = null;
                                LormeNix.TrussDesignEngine.ITrussDesignEngine engine = Daldaren.Engineering.TrussDesignEngineUtility.Engine;
                                foreach (LormeNix.DisplayProperties.DisplayPropertiesBase mergeprops in mergeSibling)
                                {
                                        DisplayTieDownDetailProperties pillar = (mergeprops as DisplayTieDownDetailProperties);
                                        // Only siblings whose contained detail properties are
                                        // non-null contribute a truss and point to the query.
                                        if (pillar.ContainedDetailProperties != null)
                                        {
                                                // The map is created for the first contributing
                                                // sibling, so if no sibling contributes, the engine
                                                // receives null.
                                                if (trusses == null)
                                                {
                                                        trusses = new Dictionary<LormeNix.ModeledTruss.IModeledTruss, List<LormeNix.Geometry.Point2D>>();
                                                }

                                                List<LormeNix.Geometry.Point2D> locations;
                                                // Points are grouped per truss, and a point already
                                                // listed for that truss, compared with Equals, is
                                                // not added again. For example, siblings at (T,p),
                                                // (T,p), (T,q) and (U,p) give T with [p, q] and U
                                                // with [p].
                                                if (trusses.TryGetValue(pillar.ModeledTruss, out locations))
                                                {
                                                        bool shouldAdd = true;
                                                        foreach (LormeNix.Geometry.Point2D loc in locations)
                                                        {
                                                                if (loc.Equals(pillar.LocalLocation))
                                                                {
                                                                        shouldAdd = false;
                                                                }
                                                        }

                                                        if (shouldAdd)
                                                        {
                                                                locations.Add(pillar.LocalLocation);
                                                        }
                                                }
                                                else
                                                {
                                                        List<LormeNix.Geometry.Point2D> newlocations = new List<LormeNix.Geometry.Point2D>();
                                                        newlocations.Add(pillar.LocalLocation);
                                                        trusses.Add(pillar.ModeledTruss, newlocations);
                                                }
                                        }
                                }

                                LormeNix.DisplayProperties.IDisplayProperties engineeringProperties;

                                try
                                {
                                        // One call covers the whole selection; if the engine
                                        // throws, every sibling gets null.
                                        engineeringProperties = engine.GetTieDownDisplayProperties(trusses);
                                }
                                catch
                                {
                                        engineeringProperties = null;
                                }

                                // Every sibling gets the same engineering object. The property clears
                                // each sibling's composite list, so it is rebuilt with the merged data.
                                foreach (LormeNix.DisplayProperties.DisplayPropertiesBase mergeprops in mergeSibling)
                                {
                                        (mergeprops as DisplayTieDownDetailProperties).EngineeringDisplayProperties = engineeringProperties;
                                }
                        }
                }

                /// <summary>
                /// The composite list holds at most one entry, the engineering object, and stays
                /// empty when that object is null. In that case the GetProperties overrides run
                /// this again on every call until an engineering object is set.
                /// </summary>
                private void SetCompositeProperties()
                {
                        this.CompositeProperties.Clear();

                        if (EngineeringDisplayProperties != null)
                        {   // the engineering display properties are settable from the outside
                                this.CompositeProperties.Add(EngineeringDisplayProperties);
                        }
                }

                /// <summary>
                /// The composite list is rebuilt lazily, only when it is empty. The
                /// EngineeringDisplayProperties setter empties it, so a newly assigned value is
                /// picked up here.
                /// </summary>
                public override PropertyDescriptorCollection GetProperties()
                {
                        if (this.CompositeProperties.Count == 0)
                        {
                                SetCompositeProperties();
                        }

                        return base.GetProperties();
                }

                public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
                {
                        if (this.CompositeProperties.Count == 0)
                        {
                                SetCompositeProperties();
                        }

                        return base.GetProperties(attributes);
                }

                [Browsable(false)]
                public override string DisplayPropertyName
                {
                        get { return Strings.Text(Strings.ID.TrussDetail_TieDown); }
                }

                [Browsable(false)]
                public override string DisplayPropertyTypeName
                {
                        get { return Strings.Text(Strings.ID.TrussDetail_TieDown); }
                }

                public override PropertiesBase GetBaseProperties()
                {
                        return containedProperties;
                }

                public override SettingCategory SettingDefaultCategory
                {
                        get { return DefaultSettingCategories.RoofTrussDetail; }
                }

                /// <summary>
                /// Constructs a new Guid on each read, but always with the same value.
                /// </summary>
                [Browsable(false)]
                public Guid SettingsID
                {
                        get { return new Guid("3FADFCB4-BC6C-4CDE-A391-D55AD34511A1"); }
                }

                [Browsable(false)]
                public IRoofTrussDetailProperty ContainedDetailProperties
                {
                        get
                        {
                                return (IRoofTrussDetailProperty)this.GetBaseProperties();
                        }
                }

                /// <summary>
                /// An explicit ITieDownData member, so it is reachable only through that interface;
                /// it reports TrussDetailType.BirdsMouth.
                /// </summary>
                LormeNix.ModeledTruss.Details.TrussDetailType LormeNix.ModeledTruss.Details.ITieDownData.DetailType
                {
                        get
                        {
                                return LormeNix.ModeledTruss.Details.TrussDetailType.BirdsMouth;
                        }
                }

                /// <summary>
                /// True only when the application supports truss integration and the TrussView
                /// configuration is active. When it is false, SetModeledTrussInfo records the truss
                /// but leaves the engineering object untouched.
                /// </summary>
                [Browsable(false)]
                public bool ShowBearingTieDownDetailProperty
                {
                        get
                        {
                                return (LormeNix.Settings.ApplicationSettings.ApplicationSupportsTrussIntegration && ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.TrussView));
                        }
                }

                #endregion // Methods
        }
}
