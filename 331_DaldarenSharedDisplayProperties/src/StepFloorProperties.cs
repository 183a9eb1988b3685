/*
 * Holds the settings for one stepped floor as an immutable value: step type and drop, left and
 * right ribbon, overlap, short chord and vertical counts, pitch, high and low end values, outline
 * points, decking, loading, edge framing flags and packer options. Every field except the packer
 * material is readonly, so a change is made by a New_ factory. Each factory reads all properties
 * of a source, substitutes one value (the packer factories may also pick a default material) and
 * builds a fresh object through the full private constructor, which re-wraps the decking, loading
 * and packer material objects. Loading runs the parameterless defaults first, then
 * SerializeHelper.DataIn, then upgrades data older than SerializedVersion.Current;
 * OnDeserialization then interns the packer material once the object graph is complete.
 * SetProperties pushes a floor's sheathing and live and dead loads into a new instance and keeps
 * every step-specific value.
 */
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities;
using LormeNix.Persistence.Utilities;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Materials;
using Daldaren.Serialization;
using static Daldaren.Shared.Units;
using Daldaren.SuiteHelpers;
using Daldaren.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Instances are meant to be shared and never edited. The parameterless constructor supplies
    /// defaults, the 27-argument constructor is the path for every copy, and a third constructor
    /// restores saved data.
    /// </summary>
    [FlyweightApproved]
    [Serializable]
    public sealed class StepFloorProperties : PropertiesBase, IPersist, ISerializable, ISpecializedUndoRedoMemento, ISetFloorProperties, ISettingDependency, IDeserializationCallback
    {
        #region Serialization Inner Enum
        /// <summary>
        /// Enum describing the order in which fields are serialized
        /// </summary>
        private enum SerializedVersion
        {
            /// <summary>
            /// Data whose stored version is below this value takes the legacy branch in the
            /// deserializing constructor.
            /// </summary>
            RemoveDetailTypeProperty = 1,
            /// <summary>
            /// Current must name the newest member because the full constructor stamps it into
            /// FileSerializedVersion. A new layout needs a member above 1, Current moved to it and
            /// a matching upgrade step in the deserializing constructor.
            /// </summary>
            Current = RemoveDetailTypeProperty,
        }
        #endregion

        /// <summary>
        /// Each value is set explicitly on a byte base, so an option keeps its number even if
        /// members are reordered; code that stores or compares the number relies on that.
        /// </summary>
        public enum StepOptions : byte
        {
            /// <summary>
            /// Each option carries a localized display-name key used when the option is listed for
            /// display.
            /// </summary>
            [LocDisplayName(Strings.ID.PropFloorsStepNoStep_Display)]
            NoStep = 0,
            [LocDisplayName(Strings.ID.PropFloorsStepTopStep_Display)]
            TopStep = 1,
            /// <summary>
            /// BottomStep keeps the value 2 but is marked obsolete, so code that names it gets a
            /// compiler warning, while a stored 2 still maps to this member.
            /// </summary>
            [LocDisplayName(Strings.ID.PropFloorsStepBottomStep_Display)]
            [Obsolete("Currently obsolete until we enhance to allow bottom steps")]
            BottomStep = 2,
            /// <summary>
            /// Sloped is 3.
            /// </summary>
            [LocDisplayName(Strings.ID.PropFloorsStepSloped_Display)]
            Sloped = 3,
        }

        /// <summary>
        /// Marked NonSerialized. Where the serializer honors that, a restored instance keeps the
        /// value the parameterless constructor chose from the current configuration, not the value
        /// in use when it was saved.
        /// </summary>
        [NonSerialized]
        private readonly FloorContainerProperties.ContainerInputMethod inputMethod;

        /// <summary>
        /// Defaults to TopStep in the parameterless constructor.
        /// </summary>
        private readonly StepOptions stepOption;
        /// <summary>
        /// Held in internal distance units. The default is one inch converted by UnitsFactory, and
        /// legacy data supplies it from stepOffset.
        /// </summary>
        private readonly float stepDropDistance;
        private readonly float leftRibbonWidth;
        private readonly float rightRibbonWidth;
        private readonly float leftOverlapDistance;
        private readonly float rightOverlapDistance;
        /// <summary>
        /// Zero means no slope. HasSlopedTopChord compares this with exactly 0, and New_Slope is
        /// the factory that sets it.
        /// </summary>
        private readonly float pitch;
        private readonly float leftShortChordLength;
        private readonly float rightShortChordLength;
        /// <summary>
        /// Both vertical counts default to 1, while the cut-short counts default to 0.
        /// </summary>
        private readonly int leftVerticals;
        private readonly int rightVerticals;
        private readonly int leftCutShortTopChordByVerticals;
        private readonly int rightCutShortTopChordByVerticals;
        /// <summary>
        /// Null after the parameterless constructor; it is set through New_HighEndLineSegment.
        /// </summary>
        private readonly LineSeg _highEndLineSeg;
        /// <summary>
        /// Stored by reference. Factories and SetProperties pass the source's list on, so instances
        /// copied from one another share one List object unless New_PolyPoints supplies another; an
        /// edit to that list shows in all of them. It stays null after the parameterless
        /// constructor.
        /// </summary>
        private readonly List<FPoint> _polyPoints;
        /// <summary>
        /// The full constructor rebuilds this through FloorDeckingProperties.New, and SetProperties
        /// rebuilds it with the floor's sheathing.
        /// </summary>
        private readonly FloorDeckingProperties deckingProperties;
        private readonly FloorLoadingProperties loadingProperties;
        /// <summary>
        /// These three edge flags and useSpecialFraming all default to false.
        /// </summary>
        private readonly bool frameInsideEdge;
        private readonly bool frameOutsideEdge;
        private readonly bool frameCenter;
        private readonly bool useSpecialFraming;
        private readonly float _highEndOffset;
        private readonly float _lowEndValue;
        private readonly bool _createPackers;
        /// <summary>
        /// This initializer is overwritten by both constructors: the parameterless one sets
        /// Material again, and the full one takes the passed build type.
        /// </summary>
        private readonly AccessoryBuildType _packerBuildType = AccessoryBuildType.Material;
        /// <summary>
        /// Not readonly because OnDeserialization replaces it with the interned selection after the
        /// object graph is restored.
        /// </summary>
        private DesignMaterialSelection _packerMaterial;

        #region version 1 serialized members
        /// <summary>
        /// Filled only in the deserializing constructor's legacy branch, as a holder for the old
        /// value before it is copied to stepDropDistance.
        /// </summary>
        private readonly float stepOffset;
        #endregion

        /// <summary>
        /// The full constructor and the legacy upgrade set this to SerializedVersion.Current. The
        /// parameterless constructor leaves it at 0, which counts as legacy when DataIn assigns no
        /// value.
        /// </summary>
        private readonly int FileSerializedVersion;

        /// <summary>
        /// Chosen from the program configuration by the parameterless constructor; New_InputMethod
        /// is the way to change it.
        /// </summary>
        public FloorContainerProperties.ContainerInputMethod InputMethod
        {
            get { return inputMethod; }
        }

        /// <summary>
        /// One of the StepOptions values; TopStep unless a factory has replaced it.
        /// </summary>
        public StepOptions StepOption
        {
            get { return stepOption; }
        }

        /// <summary>
        /// Distance step has been dropped below the cord elevation of the sloped or non sloped chord.
        /// </summary>
        public float StepDropDistance
        {
            get { return stepDropDistance; }
        }

        /// <summary>
        /// A left or right ribbon width of 0 means no ribbon on that side, as HasRibbon shows.
        /// </summary>
        public float LeftRibbonWidth
        {
            get { return leftRibbonWidth; }
        }

        public float RightRibbonWidth
        {
            get { return rightRibbonWidth; }
        }

        public float LeftOverlapDistance
        {
            get { return leftOverlapDistance; }
        }

        public float RightOverlapDistance
        {
            get { return rightOverlapDistance; }
        }

        /// <summary>
        /// Exposes the pitch field; New_Slope is the factory that writes it.
        /// </summary>
        public float Pitch
        {
            get { return pitch; }
        }

        public float LeftShortChordLength
        {
            get { return leftShortChordLength; }
        }

        public float RightShortChordLength
        {
            get { return rightShortChordLength; }
        }

        /// <summary>
        /// Vertical counts are plain integers with no range check anywhere in this class.
        /// </summary>
        public int LeftVerticals
        {
            get { return leftVerticals; }
        }

        public int RightVerticals
        {
            get { return rightVerticals; }
        }

        /// <summary>
        /// Defaults to 0 on both sides.
        /// </summary>
        public int LeftCutShortTopChordByVerticals
        {
            get { return leftCutShortTopChordByVerticals; }
        }

        public int RightCutShortTopChordByVerticals
        {
            get { return rightCutShortTopChordByVerticals; }
        }

        /// <summary>
        /// Returns the stored segment reference, which is the same object held by every copy made
        /// from this instance.
        /// </summary>
        public LineSeg HighEndLineSeg
        {
            get { return _highEndLineSeg; }
        }  
        
        /// <summary>
        /// Returns the stored list itself, not a copy. A caller that adds or removes points changes
        /// this instance and every instance sharing the list.
        /// </summary>
        public List<FPoint> PolyPoints
        {
            get { return _polyPoints; }
        }

        /// <summary>
        /// Returns properties that control how the bottom chord is Decked and how it is attached to the framing.
        /// </summary>        
        public FloorDeckingProperties DeckingProps
        {
            get { return deckingProperties; }
        }

        /// <summary>
        /// Returns properties that control loading of the bottom chord.
        /// </summary>
        public FloorLoadingProperties LoadingProps
        {
            get { return loadingProperties; }
        }

        /// <summary>
        /// The three framing flags are independent; none of the code here forces them to exclude
        /// one another.
        /// </summary>
        public bool FrameInsideEdge
        {
            get { return frameInsideEdge; }
        }

        public bool FrameOutsideEdge
        {
            get { return frameOutsideEdge; }
        }

        public bool FrameCenter
        {
            get { return frameCenter; }
        }

        public bool UseSpecialFraming
        {
            get { return useSpecialFraming; }
        }

        /// <summary>
        /// Defaults to 0; New_HighEndOffset replaces it.
        /// </summary>
        public float HighEndOffSet
        {
            get { return _highEndOffset; }
        }

        /// <summary>
        /// Defaults to 0; New_LowEndValue replaces it.
        /// </summary>
        public float LowEndValue
        {
            get { return _lowEndValue; }
        }

        /// <summary>
        /// False by default. Turning it on through New_CreatePackerAccessory may also fill in a
        /// default packer material.
        /// </summary>
        public bool CreatePackers
        {
            get { return _createPackers; }
        }

        /// <summary>
        /// Material unless New_PackerBuildType or the full constructor has supplied another build
        /// type.
        /// </summary>
        public AccessoryBuildType PackerBuildType
        {
            get { return _packerBuildType; }
        }

        /// <summary>
        /// May be null, in which case PackerWidth and PackerDepth report 0.
        /// </summary>
        public DesignMaterialSelection PackerMaterial
        {
            get { return _packerMaterial; }
        }

        /// <summary>
        /// Gives 0 when no packer material is chosen or it has no selected instance material, so
        /// callers need no null check; otherwise gives that material's ActualWidth.
        /// </summary>
        public float PackerWidth
        {
            get { return (PackerMaterial == null || PackerMaterial.SelectedInstanceMaterial == null) ? 0 : PackerMaterial.SelectedInstanceMaterial.ActualWidth; }
        }

        /// <summary>
        /// Uses the same fallback as PackerWidth and gives ActualDepth.
        /// </summary>
        public float PackerDepth
        {
            get { return (PackerMaterial == null || PackerMaterial.SelectedInstanceMaterial == null) ? 0 : PackerMaterial.SelectedInstanceMaterial.ActualDepth; }
        }

        /// <summary>
        /// This is an exact comparison with 0. A pitch of 0 gives false, and any nonzero value,
        /// however small or negative, gives true.
        /// </summary>
        public bool HasSlopedTopChord
        {
            get
            {
                return Pitch != 0;
            }
        }

        /// <summary>
        /// True when either side has a ribbon. For example, left 0 and right 2 gives true, and both
        /// 0 gives false.
        /// </summary>
        public bool HasRibbon
        {
            get { return LeftRibbonWidth != 0 || RightRibbonWidth != 0; }
        }

        /// <summary>
        /// Uses the same either-side rule as HasRibbon, applied to the overlap distances.
        /// </summary>
        public bool HasOverlap
        {
            get { return LeftOverlapDistance != 0 || RightOverlapDistance != 0; }
        }

        /// <summary>
        /// Uses the same either-side rule, applied to the short chord lengths.
        /// </summary>
        public bool HasShortTopChord
        {
            get { return LeftShortChordLength != 0 || RightShortChordLength != 0; }
        }

        /// <summary>
        /// Read from the program configuration on every access. The parameterless constructor uses
        /// it to pick the default input method.
        /// </summary>
        public bool IsAsiaPacific
        {
            get { return ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.AsiaPacific); }
        }

        #region Factory methods

        /// <summary>
        /// Builds an instance with every default; this is the starting point for a chain of New_
        /// calls.
        /// </summary>
        public static StepFloorProperties New()
        {
            return Intern(new StepFloorProperties());
        }

        /// <summary>
        /// Returns the same reference rather than a copy. Sharing works because the fields are
        /// readonly apart from the packer material, which only OnDeserialization replaces.
        /// </summary>
        public static StepFloorProperties New(StepFloorProperties source)
        {
            return source;
        }

        /// <summary>
        /// Copies every property from source and replaces only the input method. Like the other
        /// New_ factories, it goes through the full constructor, so decking, loading and packer
        /// material are re-wrapped and the version is stamped Current.
        /// </summary>
        public static StepFloorProperties New_InputMethod(StepFloorProperties source, FloorContainerProperties.ContainerInputMethod inputMethod)
        {
            return Intern(new StepFloorProperties(inputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth, source.RightRibbonWidth,
                source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength, source.RightShortChordLength,
                source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals, source.RightCutShortTopChordByVerticals,
                source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming, source.Pitch,
                source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// The option is stored without checks, so BottomStep is accepted here despite being
        /// obsolete.
        /// </summary>
        public static StepFloorProperties New_StepOption(StepFloorProperties source, StepOptions stepOption)
        {
            return Intern(new StepFloorProperties(source.InputMethod, stepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints,
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// The value is taken as already being in internal units; no conversion happens here.
        /// </summary>
        public static StepFloorProperties New_StepDropDistance(StepFloorProperties source, float stepDropDistance)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, stepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Only the left width changes; HasRibbon then reports true if either side is nonzero.
        /// </summary>
        public static StepFloorProperties New_LeftRibbonWidth(StepFloorProperties source, float ribbonWidth)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, ribbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Mirrors New_LeftRibbonWidth for the right side.
        /// </summary>
        public static StepFloorProperties New_RightRibbonWidth(StepFloorProperties source, float ribbonWidth)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                ribbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Only the left overlap changes; HasOverlap reflects both sides.
        /// </summary>
        public static StepFloorProperties New_LeftOverlapDistance(StepFloorProperties source, float overlapDistance)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, overlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Mirrors New_LeftOverlapDistance for the right side.
        /// </summary>
        public static StepFloorProperties New_RightOverlapDistance(StepFloorProperties source, float overlapDistance)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, overlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// The slope argument is stored as the pitch; passing 0 turns HasSlopedTopChord off.
        /// </summary>
        public static StepFloorProperties New_Slope(StepFloorProperties source, float slope)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                slope, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Only the left short chord length changes; HasShortTopChord then reports true if either
        /// side is nonzero.
        /// </summary>
        public static StepFloorProperties New_LeftShortChordLength(StepFloorProperties source, float shortChordLength)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, shortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Mirrors New_LeftShortChordLength for the right side.
        /// </summary>
        public static StepFloorProperties New_RightShortChordLength(StepFloorProperties source, float shortChordLength)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                shortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Any integer is accepted, including 0 or a negative count.
        /// </summary>
        public static StepFloorProperties New_LeftVerticals(StepFloorProperties source, int verticals)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, verticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Mirrors New_LeftVerticals for the right side.
        /// </summary>
        public static StepFloorProperties New_RightVerticals(StepFloorProperties source, int verticals)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, verticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Replaces the left cut-short count without any check against LeftVerticals.
        /// </summary>
        public static StepFloorProperties New_LeftCutShortTopChordByVerticals(StepFloorProperties source, int cutShortTopChordByVerticals)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, cutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Mirrors New_LeftCutShortTopChordByVerticals for the right side.
        /// </summary>
        public static StepFloorProperties New_RightCutShortTopChordByVerticals(StepFloorProperties source, int cutShortTopChordByVerticals)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                    source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                    source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                    cutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                    source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Replaces only the high end offset; the high end segment is left as it was.
        /// </summary>
        public static StepFloorProperties New_HighEndOffset(StepFloorProperties source, float highEndOffset)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth, source.RightRibbonWidth,
                source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength, source.RightShortChordLength,
                source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals, source.RightCutShortTopChordByVerticals,
                source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming, source.Pitch,
                highEndOffset, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Replaces only the low end value; the high end values are untouched.
        /// </summary>
        public static StepFloorProperties New_LowEndValue(StepFloorProperties source, float lowEndValue)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth, source.RightRibbonWidth,
                source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength, source.RightShortChordLength,
                source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals, source.RightCutShortTopChordByVerticals,
                source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming, source.Pitch,
                source.HighEndOffSet, lowEndValue, source.HighEndLineSeg, source.PolyPoints, source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }


        /// <summary>
        /// Replaces the high end segment; null is accepted and stored.
        /// </summary>
        public static StepFloorProperties New_HighEndLineSegment(StepFloorProperties source, LineSeg highEndLineSeg)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth, source.RightRibbonWidth,
                source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength, source.RightShortChordLength,
                source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals, source.RightCutShortTopChordByVerticals,
                source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming, source.Pitch,
                source.HighEndOffSet, source.LowEndValue, highEndLineSeg, source.PolyPoints, source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// The passed list becomes the shared list for this instance and its later copies, and the
        /// caller keeps a reference through which it can still change the points.
        /// </summary>
        public static StepFloorProperties New_PolyPoints(StepFloorProperties source, List<FPoint> points)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge,
                source.FrameCenter, source.UseSpecialFraming, source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg,
                points, source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// The given decking object is handed to FloorDeckingProperties.New in the constructor, and
        /// the result is what gets stored.
        /// </summary>
        public static StepFloorProperties New_DeckingProps(StepFloorProperties source, FloorDeckingProperties deckingProperties)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, deckingProperties, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// The given loading object is handed to FloorLoadingProperties.New in the constructor, and
        /// the result is what gets stored.
        /// </summary>
        public static StepFloorProperties New_LoadingProps(StepFloorProperties source, FloorLoadingProperties loadingProperties)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, loadingProperties, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Replaces only the inside-edge flag.
        /// </summary>
        public static StepFloorProperties New_FrameInside(StepFloorProperties source, bool frameInside)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, frameInside, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Replaces only the outside-edge flag.
        /// </summary>
        public static StepFloorProperties New_FrameOutside(StepFloorProperties source, bool frameOutside)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, frameOutside, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Replaces only the center flag.
        /// </summary>
        public static StepFloorProperties New_FrameCenter(StepFloorProperties source, bool frameCenter)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, frameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints,
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Replaces only the special framing flag, which the constructor receives as
        /// useSpecialFramingRules.
        /// </summary>
        public static StepFloorProperties New_UseSpecialFraming(StepFloorProperties source, bool useSpecialFraming)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, useSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, 
                source.CreatePackers, source.PackerBuildType, source.PackerMaterial));
        }

        /// <summary>
        /// Turning packers on with no material picks the default blocking material for the current
        /// build type. For example, a source with PackerMaterial null and createPackers true gets
        /// GetDefaultMaterialForPacker(Blocking, source.PackerBuildType). Turning them off keeps
        /// any existing material, so switching back on reuses it.
        /// </summary>
        public static StepFloorProperties New_CreatePackerAccessory(StepFloorProperties source, bool createPackers)
        {
            var material = source.PackerMaterial;
            if (createPackers && material == null)
            {
                material = GetDefaultMaterialForPacker(AllTypeOfAccessory.Blocking, source.PackerBuildType);
            }

            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, createPackers,
                source.PackerBuildType, material));
        }

        /// <summary>
        /// A changed build type replaces the current material, even one the user chose, with the
        /// default blocking material for the new type. Passing the same type keeps the material as
        /// it is.
        /// </summary>
        public static StepFloorProperties New_PackerBuildType(StepFloorProperties source, AccessoryBuildType packerBuildType)
        {
            var material = source.PackerMaterial;
            if (packerBuildType != source.PackerBuildType)
            {
                material = GetDefaultMaterialForPacker(AllTypeOfAccessory.Blocking, packerBuildType);
            }

            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, source.CreatePackers,
                packerBuildType, material));
        }

        /// <summary>
        /// Replaces the material. Null clears it, which makes PackerWidth and PackerDepth return 0.
        /// </summary>
        public static StepFloorProperties New_PackerMaterial(StepFloorProperties source, DesignMaterialSelection packerMaterial)
        {
            return Intern(new StepFloorProperties(source.InputMethod, source.StepOption, source.StepDropDistance, source.LeftRibbonWidth,
                source.RightRibbonWidth, source.LeftOverlapDistance, source.RightOverlapDistance, source.LeftShortChordLength,
                source.RightShortChordLength, source.LeftVerticals, source.RightVerticals, source.LeftCutShortTopChordByVerticals,
                source.RightCutShortTopChordByVerticals, source.DeckingProps, source.LoadingProps, source.FrameInsideEdge, source.FrameOutsideEdge, source.FrameCenter, source.UseSpecialFraming,
                source.Pitch, source.HighEndOffSet, source.LowEndValue, source.HighEndLineSeg, source.PolyPoints, source.CreatePackers,
                source.PackerBuildType, packerMaterial));
        }

        /// <summary>
        /// Returns its argument unchanged, so every factory that calls it yields a distinct new
        /// object; no pooling happens here.
        /// </summary>
        private static StepFloorProperties Intern(StepFloorProperties source)
        {
            return source;
        }
        #endregion

        #region Equivalency methods
        /// <summary>
        /// Returns false for every pair, including the same instance passed twice, so no caller
        /// receives a match from this method.
        /// </summary>
        public static bool AreEquivalent(StepFloorProperties p1, StepFloorProperties p2)
        {
            return false;
        }
        #endregion

        private StepFloorProperties()
        {
            // In the Asia-Pacific configuration the default input method is Lormenix; in any other
            // it is LormeNixDotLine.
            inputMethod = IsAsiaPacific ? FloorContainerProperties.ContainerInputMethod.Lormenix : FloorContainerProperties.ContainerInputMethod.LormeNixDotLine;
            stepOption = StepOptions.TopStep;
            // The default drop is 1 inch, converted to the internal unit.
            // The stored number therefore depends on the unit conversion, not a literal 1.
            stepDropDistance = UnitsFactory.DefaultInstance.DistanceToInternal(1.0f, LengthUnits.Inches);
            leftRibbonWidth = 0;
            rightRibbonWidth = 0;
            leftOverlapDistance = 0;
            rightOverlapDistance = 0;
            leftShortChordLength = 0;
            rightShortChordLength = 0;
            // Defaults to one vertical per side, with no cut-short count.
            leftVerticals = 1;
            rightVerticals = 1;
            leftCutShortTopChordByVerticals = 0;
            rightCutShortTopChordByVerticals = 0;
            // Decking and loading start from their own parameterless factories.
            deckingProperties = FloorDeckingProperties.New();
            loadingProperties = FloorLoadingProperties.New();
            frameInsideEdge = false;
            frameOutsideEdge = false;
            frameCenter = false;
            useSpecialFraming = false;

            // With a zero pitch, HasSlopedTopChord is false; there is no high end segment and
            // packers are off.
            pitch = 0;
            _highEndOffset = 0f;
            _lowEndValue = 0f;
            _highEndLineSeg = null;
            _createPackers = false;
            _packerBuildType = AccessoryBuildType.Material;
            // _polyPoints and FileSerializedVersion are not assigned here, so they stay at null
            // and 0; the deserializing constructor relies on that 0.
            _packerMaterial = null;
        }

        /// <summary>
        /// This is the one constructor that takes every value; all factories and SetProperties
        /// funnel through it.
        /// </summary>
        private StepFloorProperties(FloorContainerProperties.ContainerInputMethod inputMethod, StepOptions stepOption, float stepDropDistance, float leftRibbonWidth, float rightRibbonWidth,
            float leftOverlapDistance, float rightOverlapDistance, float leftShortChordLength, float rightShortChordLength, int leftVerticals, int rightVerticals,
            int leftCutShortTopChordByVerticals, int rightCutShortTopChordByVerticals, FloorDeckingProperties deckingProperties, FloorLoadingProperties loadingProperties,
            bool frameInside, bool frameOutside, bool frameCenter, bool useSpecialFramingRules, float pitch, float highEndOffset, float lowEndValue, LineSeg highEndLineSeg, 
            List<FPoint> polyPoints, bool createPackers, AccessoryBuildType packerBuildType, DesignMaterialSelection packerMaterial)
        {
            this.inputMethod = inputMethod;
            this.stepOption = stepOption;
            this.stepDropDistance = stepDropDistance;
            this.leftRibbonWidth = leftRibbonWidth;
            this.rightRibbonWidth = rightRibbonWidth;
            this.leftOverlapDistance = leftOverlapDistance;
            this.rightOverlapDistance = rightOverlapDistance;
            this.leftShortChordLength = leftShortChordLength;
            this.rightShortChordLength = rightShortChordLength;
            this.leftVerticals = leftVerticals;
            this.rightVerticals = rightVerticals;
            this.leftCutShortTopChordByVerticals = leftCutShortTopChordByVerticals;
            this.rightCutShortTopChordByVerticals = rightCutShortTopChordByVerticals;
            // The decking and loading inputs are passed through their own New factories rather
            // than assigned as given.
            this.deckingProperties = FloorDeckingProperties.New(deckingProperties);
            this.loadingProperties = FloorLoadingProperties.New(loadingProperties);
            this.frameInsideEdge = frameInside;
            this.frameOutsideEdge = frameOutside;
            this.frameCenter = frameCenter;
            this.useSpecialFraming = useSpecialFramingRules;

            this.pitch = pitch;

            _highEndOffset = highEndOffset;
            _lowEndValue = lowEndValue;
            _highEndLineSeg = highEndLineSeg;
            // No copy is made; the list is held jointly by the caller and this instance.
            _polyPoints = polyPoints;
            _createPackers = createPackers;
            _packerBuildType = packerBuildType;
            // A null material leaves the field null. A non-null one is re-created through
            // NewInstance under its own application category.
            if (packerMaterial != null)
            {
                _packerMaterial = DesignMaterialSelection.NewInstance(packerMaterial.ApplicationCategory, packerMaterial);
            }
            // Every instance built here counts as current-format data.
            FileSerializedVersion = (int)SerializedVersion.Current;
        }

        /// <summary>
        /// Both callers in this class pass Blocking, so the category here is FloorMembers_Blocking;
        /// SquashBlocks is the only type that maps to another category.
        /// </summary>
        private static DesignMaterialSelection GetDefaultMaterialForPacker(AllTypeOfAccessory accessoryType, AccessoryBuildType buildType)
        {
            var materialApplicationCategory = accessoryType == AllTypeOfAccessory.SquashBlocks
                ? MaterialApplicationCategory.FloorMembers_SquashBlocks
                : MaterialApplicationCategory.FloorMembers_Blocking;
            // The material is looked up by category for the root organization id.
            var material = DesignMaterialSelection.NewInstance(materialApplicationCategory, Facilities.RootOrganization.Id);
            // If a material is found and the build type is the enum's default (zero) value, a
            // generic instance with the same ActualWidth and ActualDepth is returned instead. For
            // any other build type the looked-up material, which may be null, is returned.
            if (material != null && buildType == default(AccessoryBuildType))
            {
                return DesignMaterialSelection.NewGenericInstance(materialApplicationCategory, material.SelectedInstanceMaterial.ActualWidth, material.SelectedInstanceMaterial.ActualDepth, 0, 1);
            }

            return material;
        }

        /// <summary>
        /// Left empty because defaults are set by the parameterless constructor, which every
        /// restored instance also runs first.
        /// </summary>
        public override void InitializeDefaultValues()
        {
     
        }

        /// <summary>
        /// Runs the parameterless constructor first, so any field DataIn does not assign keeps its
        /// default; then SerializeHelper.DataIn fills the stored fields.
        /// </summary>
        private StepFloorProperties(SerializationInfo info, StreamingContext context)
            : this()
        {
            SerializeHelper.DataIn(this, info, context);

            // This is the legacy path, for example data with stored version 0 or with no version,
            // which leaves the 0. If a "stepOffset" entry exists, its value becomes the step drop
            // distance, and in either case the object then reports the current version.
            if (FileSerializedVersion < (int)SerializedVersion.RemoveDetailTypeProperty)
            {
                // When the entry is missing, stepDropDistance is left untouched and keeps the
                // value from DataIn or the default.
                if (info.TryGetValue<float>("stepOffset", out stepOffset))
                {
                    this.stepDropDistance = this.stepOffset;
                }
                FileSerializedVersion = (int)SerializedVersion.Current;
            }
        }

        /// <summary>
        /// Writing is delegated wholly to SerializeHelper.DataOut, whose output must match what
        /// DataIn reads in the deserializing constructor.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Daldaren.Serialization.SerializeHelper.DataOut(this, info, context);
        }

        /// <summary>
        /// Runs after the whole object graph is deserialized. It swaps the restored selection for
        /// the one that DesignMaterialSelection.Intern returns for its category.
        /// </summary>
        public void OnDeserialization(object sender)
        {
            if (_packerMaterial != null)
            {
                _packerMaterial = DesignMaterialSelection.Intern(_packerMaterial.ApplicationCategory, _packerMaterial);
            }
        }

        #region Undo / Redo methods
        /// <summary>
        /// Returns the empty memento, since undo and redo need no captured state from this object.
        /// </summary>
        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            return UndoRedoMemento.Empty;
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            //not needed since Properties are immutable  
        }
        #endregion

        #region ISetFloorProperties Members

        /// <summary>
        /// Builds a copy whose decking takes its sheathing from propertiesFloor and whose loading
        /// takes the floor live and dead loads from it. All other decking, loading and step values
        /// come from this instance.
        /// </summary>
        public PropertiesBase SetProperties(PropertiesFloor propertiesFloor, Guid facilityId)
        {

            // Sheathing comes from the floor, while attachment, orientation, decking edge, row
            // offset and perimeter holdback come from the current decking; the final argument is
            // passed as false.
            var deckingProperties = FloorDeckingProperties.New(propertiesFloor.Sheathing, this.deckingProperties.Attachment, this.deckingProperties.Orientation,
                this.deckingProperties.DeckingEdge, this.deckingProperties.RowOffset, this.deckingProperties.ExternalPerimeterHoldback, false);

            // Only FloorLiveLoad and FloorDeadLoad come from the floor. The live load category,
            // concentrated load, bottom chord dead load, partition, storage, usage, materials and
            // mass dead load are kept.
            FloorLoadingProperties loadingProperties = FloorLoadingProperties.New(
                this.loadingProperties.LiveLoadCategory, propertiesFloor.FloorLiveLoad, this.loadingProperties.ConcentratedLiveLoad,
                propertiesFloor.FloorDeadLoad, this.loadingProperties.DeadLoadBtmChrdMag, this.loadingProperties.PartitionLoadMag, this.loadingProperties.StorageLoadMag,
                this.loadingProperties.FloorUsageCategory, this.loadingProperties.FloorPlaneMaterial, this.loadingProperties.FloorCeilingMaterialType,
                this.loadingProperties.FloorCeilingPlaneMaterial, this.loadingProperties.MassDeadLoad);

            // Calls the constructor directly instead of a New_ factory, which gives the same
            // result because Intern returns its argument unchanged. The constructor still re-wraps
            // decking, loading and packer material.
            return new StepFloorProperties(InputMethod, StepOption, StepDropDistance, LeftRibbonWidth, RightRibbonWidth, LeftOverlapDistance,
                RightOverlapDistance, LeftShortChordLength, RightShortChordLength, LeftVerticals, RightVerticals,
                LeftCutShortTopChordByVerticals, RightCutShortTopChordByVerticals, deckingProperties, loadingProperties, FrameInsideEdge, FrameOutsideEdge, FrameCenter, UseSpecialFraming,
                Pitch, HighEndOffSet, LowEndValue, HighEndLineSeg, PolyPoints,
                CreatePackers, PackerBuildType, PackerMaterial);
        }

        #endregion

        #region ISettingDependency Members

        /// <summary>
        /// Returns an empty sequence, so this type reports no setting dependencies.
        /// </summary>
        public IEnumerable<SettingDependencyData> GetSettingDependencies()
        {
            return Enumerable.Empty<SettingDependencyData>();
        }

        /// <summary>
        /// Hides the base member with new rather than overriding it, so true is reported only when
        /// the member is reached through a StepFloorProperties reference.
        /// </summary>
        public new bool ContainConsiderLists => true;
        #endregion
    }
}
