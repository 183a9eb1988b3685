using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>The way straps run across a layer of material.</summary>
    public enum StrappingDirectionOption
    {
        Normal,
        Horizontal,
        Vertical,
        ForwardAngled,
        BackwardAngled,
        Diagonal,
        TopAndBottom
    }

    /// <summary>How many straps run side by side along a line of the field: one centred on it,
    /// two split about it, or three.</summary>
    public enum CenterStrappingOptions
    {
        Center,
        Split,
        Tripled
    }

    /// <summary>How many straps run side by side along an edge of the layer or of an opening.</summary>
    public enum StrappingRowOptions
    {
        None,
        Single,
        Double,
        Triple
    }

    /// <summary>The corner angled straps start from.</summary>
    public enum DiagonalStrappingOptions
    {
        Left,
        Right,
        Both,
        TopLeftBottomRight
    }

    /// <summary>Where the first horizontal strap line lies.</summary>
    public enum HorizontalLineOption
    {
        Left,
        Center,
        UserDefined,
        Top,
        Tripled
    }

    /// <summary>Whether horizontal straps run on through the field or stop at the layer's bottom.</summary>
    public enum HorizontalStrappingOptions
    {
        Continuous,
        Terminated
    }

    /// <summary>Where vertical straps are placed: on the studs, or spaced from one end.</summary>
    public enum VerticalStrappingOptions
    {
        StudLocation,
        Left,
        Right
    }

    /// <summary>Which straps the user places beside the field straps.</summary>
    public enum UserDefinedStrappingOptions
    {
        None,
        TopAndBottom
    }

    /// <summary>Whether a strap beside an opening is held to the opening or runs to the top.</summary>
    public enum OpeningStrappingAttachmentOption
    {
        Opening,
        Top
    }

    /// <summary>The number of straps side by side that a strapping option gives.</summary>
    public static class StrappingOptionsExtensions
    {
        public static int Count(this CenterStrappingOptions option)
        {
            return (int)option + 1;
        }

        public static int Count(this StrappingRowOptions option)
        {
            return (int)option;
        }
    }

    /// <summary>
    /// The strapping of a layer of material: the straps' material and width, the way they run
    /// across the field and how far apart, the straps along the layer's edges and around its
    /// openings, and how far those are held back.
    /// </summary>
    [Serializable]
    public struct StrappingStruct
    {
        public NonDesignMaterialSelection StrappingMaterial;
        public float Width;
        public float StrappingSpacing;
        /// <summary>The distance of a user-defined strap line from its reference.</summary>
        public float SpecificDistance;
        public StrappingDirectionOption StrappingDirection;
        public CenterStrappingOptions CenterStrapping;
        public DiagonalStrappingOptions DiagonalStrappingOption;
        public HorizontalLineOption HorizontalLineOption;
        public HorizontalStrappingOptions HorizontalStrappingOption;
        public VerticalStrappingOptions VerticalStrappingOption;
        public UserDefinedStrappingOptions UserDefinedStrapping;
        public StrappingRowOptions LeftStrapping;
        public StrappingRowOptions RightStrapping;
        public StrappingRowOptions TopStrapping;
        public StrappingRowOptions BottomStrapping;
        public float LeftStrappingHoldBack;
        public float RightStrappingHoldBack;
        public float TopStrappingHoldBack;
        public float BottomStrappingHoldBack;
        public bool IsStrappingAroundOpening;
        public StrappingRowOptions LeftOpeningStrapping;
        public StrappingRowOptions RightOpeningStrapping;
        public StrappingRowOptions TopOpeningStrapping;
        public StrappingRowOptions BottomOpeningStrapping;
        public OpeningStrappingAttachmentOption LeftOpeningStrappingAttachment;
        public OpeningStrappingAttachmentOption RightOpeningStrappingAttachment;
        public OpeningStrappingAttachmentOption TopOpeningStrappingAttachment;
        public OpeningStrappingAttachmentOption BottomOpeningStrappingAttachment;
        /// <summary>How far the straps over an opening reach past its sides.</summary>
        public float TopOpeningExtend;
        /// <summary>True when the straps' ends are left loose.</summary>
        public bool IsLooseEnds;

        /// <summary>Turns the strapping end for end, as for a wall whose faces were swapped:
        /// left and right settings change places and angled straps lean the other way.</summary>
        public void Mirror()
        {
            Swap(ref LeftStrapping, ref RightStrapping);
            Swap(ref LeftStrappingHoldBack, ref RightStrappingHoldBack);
            Swap(ref LeftOpeningStrapping, ref RightOpeningStrapping);
            Swap(ref LeftOpeningStrappingAttachment, ref RightOpeningStrappingAttachment);
            if (StrappingDirection == StrappingDirectionOption.ForwardAngled)
                StrappingDirection = StrappingDirectionOption.BackwardAngled;
            else if (StrappingDirection == StrappingDirectionOption.BackwardAngled)
                StrappingDirection = StrappingDirectionOption.ForwardAngled;
            if (VerticalStrappingOption == VerticalStrappingOptions.Left)
                VerticalStrappingOption = VerticalStrappingOptions.Right;
            else if (VerticalStrappingOption == VerticalStrappingOptions.Right)
                VerticalStrappingOption = VerticalStrappingOptions.Left;
            if (DiagonalStrappingOption == DiagonalStrappingOptions.Left)
                DiagonalStrappingOption = DiagonalStrappingOptions.Right;
            else if (DiagonalStrappingOption == DiagonalStrappingOptions.Right)
                DiagonalStrappingOption = DiagonalStrappingOptions.Left;
        }

        private static void Swap<T>(ref T a, ref T b)
        {
            T c = a;
            a = b;
            b = c;
        }
    }

    /// <summary>
    /// The strapping settings of a layer of material (MaterialLayerProperties.StrappingProperties).
    /// They do not change once made: GetStrappingStruct gives a copy to read or change, and
    /// New_Properties makes settings of a changed copy.
    /// </summary>
    [Serializable]
    public sealed class MaterialStrappingProperties
    {
        private readonly StrappingStruct strapping;

        private MaterialStrappingProperties(StrappingStruct strapping)
        {
            this.strapping = strapping;
        }

        public static MaterialStrappingProperties New_Properties(StrappingStruct strapping)
        {
            return new MaterialStrappingProperties(strapping);
        }

        public StrappingStruct GetStrappingStruct()
        {
            return strapping;
        }
    }
}
