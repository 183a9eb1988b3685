/*
 * Wraps either a roof or a ceiling plane's display properties as the single child of a composite
 * property set used for plane input, and picks one or the other from the chosen plane type. The
 * main constructor sets both incoming planes to Fix mode, builds new plane objects from their
 * properties, and attaches each original's library settings accessor. It then calls
 * SetCompositeProperties, which picks the roof or ceiling object, applies the dialog state and
 * heel offset, and makes that object the only child. Setting RoofProps or CeilingProps, or the
 * plane-type picker, runs that selection again. Input method and linked-plane segment edits go
 * only to whichever plane is contained at that moment.
 */
using System;
using System.ComponentModel;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Settings;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using OPStrings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The roof, ceiling and contained plane fields are serialized with the object, while the two
    /// picker fields are marked NonSerialized and are recomputed on each read of
    /// DisplayInputPlaneType.
    /// </summary>
    [Serializable]
    public class DisplayPlaneInputProperties : CompositeDisplayProperties, IDisplaySavablePropertiesTemplate
    {
        #region Enums

        public enum PlaneInputMethod
        {
            Entity = 0,
            Line,
            Outline,
        }

        #endregion

        #region Private Data

        /// <summary>
        /// Drives DynamicBrowsable on DisplayPlaneInputMethod, so the input method picker is shown
        /// unless a caller sets this to false.
        /// </summary>
        private bool planeInputMethodBrowsable = true;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Leaves the plane fields null, so RoofProps and CeilingProps must be assigned before any
        /// member that reads the contained plane is used.
        /// </summary>
        public DisplayPlaneInputProperties()
            : base()
        {
        }

        public DisplayPlaneInputProperties(DisplayPropertiesPlaneCeiling ceil, DisplayPropertiesPlaneRoof roof, PlaneType currentPlaneType, IBuildingCode buildingCode)
        {
            // Fix mode is written to the caller's plane properties before the new plane objects
            // are built from those same properties.
            ceil.Properties.Mode = ePlaneMode.Fix;
            roof.Properties.Mode = ePlaneMode.Fix;

            // Using copy contstructors to ensures that changes (like browsable=false)
            // don't affect the Planes Pillboxes
            ceilingProps = new DisplayPropertiesPlaneCeiling(ceil.Properties, buildingCode);
            // The new plane objects are built from properties only, so the original's accessor is
            // attached afterwards and pushed down to its children.
            SetLibrarySettingsAccessor(CeilingProps, ceil.LibrarySettingsAccessor);

            roofProps = new DisplayPropertiesPlaneRoof(roof.Properties, buildingCode);
            SetLibrarySettingsAccessor(roofProps, roof.LibrarySettingsAccessor);

            // Must be assigned before SetCompositeProperties, which reads it to choose the roof or
            // the ceiling object.
            inputPlaneType = currentPlaneType;
            SetCompositeProperties();
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// The implicit conversion to the consumer interface gives null only when displayProperty
        /// is null, so a null plane is skipped.
        /// </summary>
        private void SetLibrarySettingsAccessor(DisplayPropertiesPlane displayProperty, ILibrarySettingsAccessor settings)
        {
            ILibrarySettingsAccessorConsumer accessor = displayProperty;

            if (accessor != null)
            {
                accessor.LibrarySettingsAccessor = settings;

                // refesh the properties under the compound display properties.
                DisplayPropertiesBaseUtilities.SetLibraryAccessorRecursively(displayProperty, accessor.LibrarySettingsAccessor);
            }
        }

        /// <summary>
        /// Clears the children first, so exactly one plane is contained after each call; any
        /// PlaneType other than RoofPlane selects the ceiling object.
        /// </summary>
        private void SetCompositeProperties()
        {
            CompositeProperties.Clear();
            if (inputPlaneType == PlaneType.RoofPlane)
            {
                containedPlaneDisplayProps = roofProps;
            }
            else
            {
                containedPlaneDisplayProps = ceilingProps;
            }

            // Dialog state and heel offset are set again on every call because only the plane
            // chosen this time receives them.
            containedPlaneDisplayProps.ViewedAsDesignedDialogState = viewedAsDesignedDialog;
            containedPlaneDisplayProps.SetHeelOffset();
            CompositeProperties.Add(containedPlaneDisplayProps);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Finds the single DisplayPropertiesPlane child and then its single
        /// DisplayRoofMaterialProperties child, and returns false if either is missing.
        /// SingleOrDefault throws InvalidOperationException when more than one match exists.
        /// </summary>
        public bool UpdateModeForRoofMaterialProperties(ePlaneMode Mode)
        {
            if (CompositeProperties != null && CompositeProperties.Any())
            {
                DisplayPropertiesPlane plane = CompositeProperties.OfType<DisplayPropertiesPlane>().SingleOrDefault();
                if (plane != null && plane.CompositeProperties?.Any() == true)
                {
                    var materialProp = plane.CompositeProperties.OfType<DisplayRoofMaterialProperties>().SingleOrDefault();
                    if (materialProp == null) { return false; }

                    // Add and Alter pass through unchanged and every other mode becomes Fix, so
                    // the method returns true whenever the material child exists.
                    if (Mode == ePlaneMode.Add)
                    {
                        materialProp.Mode = ePlaneMode.Add;
                        return true;
                    }
                    else if (Mode == ePlaneMode.Alter)
                    {
                        materialProp.Mode = ePlaneMode.Alter;
                        return true;
                    }
                    else
                    {
                        materialProp.Mode = ePlaneMode.Fix;
                        return true;
                    }
                }

            }
            return false;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Assigning this does not change the contained plane; the DisplayInputPlaneType setter
        /// calls SetCompositeProperties after assigning it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public PlaneType InputPlaneType
        {
            get { return inputPlaneType; }
            set { inputPlaneType = value; }
        }

        [System.ComponentModel.Browsable(false)]
        public DisplayPropertiesPlane ContainedPlaneDisplayProps
        {
            get { return containedPlaneDisplayProps; }
        }

        [System.ComponentModel.Browsable(false)]
        public DisplayPropertiesPlane RoofProps
        {
            get { return roofProps; }
            set
            {
                roofProps = value;
                SetCompositeProperties();
            }
        }

        [System.ComponentModel.Browsable(false)]
        public DisplayPropertiesPlane CeilingProps
        {
            get { return ceilingProps; }
            set
            {
                ceilingProps = value;
                SetCompositeProperties();
            }
        }

        /// <summary>
        /// Always reads the roof object's slave flag, even when the ceiling object is contained.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsSlavePlane
        {
            get { return (RoofProps.GetBaseProperties() as PropertiesPlane).IsSlave; }
        }

        /// <summary>
        /// Only the plane contained at the time receives the outline flag; SetCompositeProperties
        /// does not carry it over when the selection switches.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public PlaneInputMethod InputMethod
        {
            get { return planeInputMethod; }
            set
            {
                if (ContainedPlaneDisplayProps != null)
                {
                    ContainedPlaneDisplayProps.InputMethodIsOutline = (value == PlaneInputMethod.Outline);
                }
                planeInputMethod = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public bool PlaneInputMethodBrowsable
        {
            get { return planeInputMethodBrowsable; }
            set { planeInputMethodBrowsable = value; }
        }

        /// <summary>
        /// Named by DynamicReadOnly on DisplayInputPlaneType, so choosing Outline input locks the
        /// plane type.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool PlaneInputTypeReadOnly
        {
            get { return InputMethod == PlaneInputMethod.Outline; }
        }

        /// <summary>
        /// Starts false, so the input method picker keeps its 0 to 1 bounds until a caller enables
        /// outline input.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool PlaneInputMethodOutlineAvailable
        {
            get { return planeInputMethodOutlineAvailable; }
            set { planeInputMethodOutlineAvailable = value; }
        }

        #endregion

        #region Data Members

        private PlaneType inputPlaneType;
        private DisplayPropertiesPlane containedPlaneDisplayProps;
        private DisplayPropertiesPlane roofProps;
        private DisplayPropertiesPlane ceilingProps;
        private PlaneInputMethod planeInputMethod;
        private bool planeInputMethodOutlineAvailable;

        #endregion

        #region Public Properties

        // Input type, which is a combination of roof/ceil/slave
        [NonSerialized()] private DisplayPropertiesPlane.DisplayPlaneType displayInputPlaneType;
        /// <summary>
        /// Both picker fields are overwritten on every read, so losing them on serialization loses
        /// nothing.
        /// </summary>
        [NonSerialized] private DisplayPropertiesPlane.DisplaySlavePlaneType displaySlaveType;

        /// <summary>
        /// For a slave plane the getter offers only the Slave choice and the setter ignores edits.
        /// Otherwise PlaneType and DisplayPlaneType are cast into each other by numeric value, so
        /// their values must line up.
        /// </summary>
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [LocDisplayName((OPStrings.ID)2651)]
        [LocDescription((OPStrings.ID)2652)]
        [CategorySortHint((OPStrings.ID)2651, 0)]
        [SortHint(0)]
        [DynamicReadOnly("PlaneInputTypeReadOnly")]
        public EnumPicker DisplayInputPlaneType
        {
            get
            {
                if (IsSlavePlane)
                {
                    displaySlaveType = DisplayPropertiesPlane.DisplaySlavePlaneType.Slave;
                    return new EnumPicker(displaySlaveType);
                }
                displayInputPlaneType = (DisplayPropertiesPlane.DisplayPlaneType)InputPlaneType;
                return new EnumPicker(displayInputPlaneType);
            }
            set
            {
                if (IsSlavePlane) return;
                displayInputPlaneType = (DisplayPropertiesPlane.DisplayPlaneType)value.CurrentData;
                InputPlaneType = (PlaneType)displayInputPlaneType;

                //save the state:
                var temp = ContainedPlaneDisplayProps.BrowsableReplaceExistPlns;
                // Swapping the contained plane would leave the newly contained plane's own flag in
                // force, so the value saved just before is copied onto it.
                SetCompositeProperties();
                ContainedPlaneDisplayProps.BrowsableReplaceExistPlns = temp;
            }
        }

        /// <summary>
        /// The getter passes the 0 to 1 bounds unless outline input is available. The setter makes
        /// replacing existing planes browsable only for Entity input and hides it for Line and
        /// Outline.
        /// </summary>
        [System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.All)]
        [LocDisplayName((OPStrings.ID)2539)]
        [LocDescription((OPStrings.ID)2540)]
        [CategorySortHint((OPStrings.ID)2651, 0)]
        [SortHint(5)]
        [DynamicBrowsable("PlaneInputMethodBrowsable")]
        public EnumPicker DisplayPlaneInputMethod
        {
            get
            {
                if (!PlaneInputMethodOutlineAvailable)
                {
                    return new EnumPicker(InputMethod, 0, 1);
                }

                return new EnumPicker(InputMethod);
            }
            set
            {
                InputMethod = (PlaneInputMethod)value.CurrentData;
                ContainedPlaneDisplayProps.BrowsableReplaceExistPlns = InputMethod == PlaneInputMethod.Entity;
            }
        }

        #region IDisplaySavablePropertiesTemplate
        /// <summary>
        /// The getter pairs the lazily created linked-plane properties with the contained plane's
        /// pitch. When the incoming value has segments, the setter first tries ChangePitch with the
        /// root pitch and stores nothing if that returns false. For example, 3 segments at root
        /// pitch 6 call ChangePitch(6, needsCheck), and on true the properties and count 3 are
        /// stored. With zero segments, no pitch change is attempted.
        /// </summary>
        [SortHint(10)]
        [LocDisplayName((OPStrings.ID)2616)]
        [LocDescription((OPStrings.ID)2617)]
        [CategorySortHint((OPStrings.ID)2662, 1)]
        [DynamicBrowsable("BrowsableSegments")]
        public LinkedPlaneControl Segments
        {
            get => new LinkedPlaneControl(LinkedPlaneProperties, containedPlaneDisplayProps.Properties.Pitch);
            set
            {
                bool canUpdate = true;
                if (value.LinkedPlaneProperties.SegmentCount > 0)
                {
                    float pitch = value.LinkedPlaneProperties.RootPitch;
                    bool needsCheck = containedPlaneDisplayProps.NeedIsVerticalCheck();
                    canUpdate = containedPlaneDisplayProps.Properties.ChangePitch(pitch, needsCheck);
                }
                if (canUpdate)
                {
                    if (value.LinkedPlaneProperties != null)
                        LinkedPlaneProperties = value.LinkedPlaneProperties;
                    containedPlaneDisplayProps.LinkedPlanesSegmentCount = value.LinkedPlaneProperties.SegmentCount;
                }
            }
        }

        /// <summary>
        /// Segments is shown only while the contained plane is in linked-plane input.
        /// </summary>
        [Browsable(false)]
        public bool BrowsableSegments => this.containedPlaneDisplayProps.IsLinkedPlaneInput;

        /// <summary>
        /// The getter never returns null, because assigning null makes the next read create a new
        /// empty object.
        /// </summary>
        [Browsable(false)]
        public PropertiesLinkedPlane LinkedPlaneProperties
        {
            get => linkedPlaneProperties ?? (linkedPlaneProperties = new PropertiesLinkedPlane());
            set => linkedPlaneProperties = value;
        }

        private PropertiesLinkedPlane linkedPlaneProperties = null; 
        #endregion

        #endregion

        #region Overrides from DisplayPropertiesBase

        /// <summary>
        /// Returns a fixed text instead of a localized string.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return "Plane Input Properties";
            }
        }

        /// <summary>
        /// The two localized texts are chosen by the slave flag, which is read from the roof
        /// object.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return (!IsSlavePlane)
                    ? Strings.Text((OPStrings.ID)14709)
                    : Strings.Text((OPStrings.ID)14710);
            }
        }

        /// <summary>
        /// Follows the roof or ceiling switch, because it returns the properties of whichever plane
        /// is contained now.
        /// </summary>
        public override PropertiesBase GetBaseProperties()
        {
            return containedPlaneDisplayProps.Properties as PropertiesBase;
        }

        #endregion
    }
}
