using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.Materials;
using LormeNix.DisplayProperties;
using LormeNix.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A member spacing in the property grid; it can offer the usual on-centre spacings (12, 16,
    /// 19.2 and 24 inches) that lie between its limits.
    /// </summary>
    [Serializable]
    public class SpacingDistance : LormeNix.DisplayProperties.UnitDisplayTypes.Distance
    {
        public SpacingDistance(float value, float minValue, float maxValue)
            : base(value, minValue, maxValue)
        {
        }

        public SpacingDistance(float value)
            : base(value)
        {
        }

        /// <summary>
        /// The usual on-centre spacings, in internal units.
        /// </summary>
        internal static IEnumerable<float> UsualSpacings
        {
            get
            {
                Units units = UnitsFactory.DefaultInstance;
                return new[] { 12f, 16f, 19.2f, 24f }.Select(inches => units.DistanceToInternal(inches, Units.LengthUnits.Inches));
            }
        }

        /// <summary>
        /// Offers the usual spacings that lie between the limits as the drop-down's values.
        /// </summary>
        public void InitPredefinedValues()
        {
            StandardValues = UsualSpacings.Where(spacing => spacing >= MinValue && spacing <= MaxValue)
                .Select(spacing => (object)new SpacingDistance(spacing, MinValue, MaxValue)).ToList();
        }
    }

    /// <summary>
    /// The spacing of a material selection, picked from the usual spacings between the limits and
    /// the selection's own.
    /// </summary>
    public class SpacingPicker : StringPicker
    {
        private readonly DesignMaterialSelection _selection;

        public SpacingPicker(DesignMaterialSelection selection, float minSpacing, float maxSpacing)
            : base(Spacings(selection, minSpacing, maxSpacing), (object)selection.SelectedMaterialSpacing)
        {
            _selection = selection;
        }

        public SpacingPicker(SpacingPicker source) : base(source)
        {
            _selection = source._selection;
        }

        private static List<float> Spacings(DesignMaterialSelection selection, float minSpacing, float maxSpacing)
        {
            return SpacingDistance.UsualSpacings.Where(spacing => spacing >= minSpacing && spacing <= maxSpacing)
                .Concat(new[] { selection.SelectedMaterialSpacing }).Distinct().OrderBy(spacing => spacing).ToList();
        }

        /// <summary>
        /// The selection with the spacing picked.
        /// </summary>
        public DesignMaterialSelection DesignMaterialSelection
        {
            get { return _selection.Copy_SetSelectedSpacing((float)CurrentData); }
        }
    }

    /// <summary>
    /// A material that is not designed (an accessory's), in the property grid: the selection, as
    /// the facility offers it.
    /// </summary>
    public class DisplayNonDesignMaterial
    {
        public DisplayNonDesignMaterial(NonDesignMaterialSelection materialSelection, IFacilityAccessor facilityAccessor)
        {
            MaterialSelection = materialSelection;
            FacilityAccessor = facilityAccessor;
        }

        /// <summary>
        /// The selection with the picker's form options (part 330's shear frame grid).
        /// </summary>
        public DisplayNonDesignMaterial(NonDesignMaterialSelection materialSelection, MaterialPickerOptions formOptions, IFacilityAccessor facilityAccessor)
            : this(materialSelection, facilityAccessor)
        {
            FormOptions = formOptions;
        }

        public MaterialPickerOptions FormOptions { get; set; }

        /// <summary>
        /// Whether the picker's "none" choice is the one taken rather than the material.
        /// </summary>
        public bool IsNoneSelected { get; set; }

        public NonDesignMaterialSelection MaterialSelection { get; }

        /// <summary>The selection as a material selection of any kind (part 318's strut row).</summary>
        public MaterialSelectionBase MaterialSelectionBase => MaterialSelection;

        public IFacilityAccessor FacilityAccessor { get; }

        public override string ToString()
        {
            return MaterialSelection?.ToString() ?? string.Empty;
        }
    }

    /// <summary>
    /// A designed material with its analysis settings, in the property grid.
    /// </summary>
    public class DisplayAnalysisMaterialSelection : ICloneable
    {
        public DisplayAnalysisMaterialSelection(Units units, MaterialAnalysisInfo analysisInfo, MaterialSelectionBase materialSelection, IFacilityAccessor facilityAccessor)
        {
            Units = units;
            AnalysisInfo = analysisInfo;
            MaterialSelection = materialSelection;
            FacilityAccessor = facilityAccessor;
        }

        [Browsable(false)]
        public Units Units { get; }

        public MaterialAnalysisInfo AnalysisInfo { get; }

        public MaterialSelectionBase MaterialSelection { get; }

        [Browsable(false)]
        public IFacilityAccessor FacilityAccessor { get; }

        public override string ToString()
        {
            return MaterialSelection?.ToString() ?? string.Empty;
        }

        /// <summary>A row of its own over the same (unchanging) selection and analysis settings.</summary>
        public object Clone()
        {
            return new DisplayAnalysisMaterialSelection(Units, AnalysisInfo, MaterialSelection, FacilityAccessor);
        }
    }

    /// <summary>
    /// One choice of an edge picker: the value of the enum it stands for.
    /// </summary>
    [Serializable]
    public class JustificationEdge
    {
        public JustificationEdge(int enumValue)
        {
            EnumValue = enumValue;
        }

        public int EnumValue { get; }
    }

    /// <summary>
    /// A picker of an edge, side or end cut in the property grid: the current choice, given and
    /// read as its enum value.
    /// </summary>
    [Serializable]
    public abstract class EdgeJustificationBase
    {
        protected EdgeJustificationBase(int enumValue)
        {
            CurrentEdge = new JustificationEdge(enumValue);
        }

        public JustificationEdge CurrentEdge { get; set; }

        public override string ToString()
        {
            return CurrentEdge.EnumValue.ToString();
        }
    }

    /// <summary>
    /// The edge of a member that its placement follows.
    /// </summary>
    [Serializable]
    public class TrussEdgeJustification : EdgeJustificationBase
    {
        public TrussEdgeJustification(int enumValue) : base(enumValue)
        {
        }

        public BasicEdge Value
        {
            get { return (BasicEdge)CurrentEdge.EnumValue; }
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>
    /// The end cut of a member.
    /// </summary>
    [Serializable]
    public class TrussEndCutControl : EdgeJustificationBase, IEquatable<TrussEndCutControl>
    {
        public TrussEndCutControl(int enumValue) : base(enumValue)
        {
        }

        /// <summary>
        /// Two end cuts are the same when they name the same cut (the truss's span type pickers
        /// compare them).
        /// </summary>
        public bool Equals(TrussEndCutControl other)
        {
            return other != null && other.CurrentEdge.EnumValue == CurrentEdge.EnumValue;
        }
    }

    /// <summary>
    /// The side of a reference line an object is placed on.
    /// </summary>
    [Serializable]
    public class GeneralObjectReferenceSide : EdgeJustificationBase
    {
        public GeneralObjectReferenceSide(int enumValue) : base(enumValue)
        {
        }
    }
}
