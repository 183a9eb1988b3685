using LormeNix.Foundation.Units;

namespace Lormenix.Design
{
    /// <summary>
    /// The connector (hanger) that holds a member at a support, as the framer describes it to a
    /// design engine. Part of the design contracts (Lormenix.Design), it is built with the supports
    /// because a support returns it and the design interface assembly refers to the supports.
    /// Measured values are kept in internal units.
    /// </summary>
    public class ConnectorInformation
    {
        private float _requiredBearingLength;
        private float _seatLength;
        private float _height;
        private float _supportingMemberDepth;
        private float _supportingMemberWidth;
        private float _supportLocation;
        private float _controlReactionPos;
        private float _controlReactionNeg;

        public string Type { get; set; }

        public string ProductManufacturer { get; set; }

        public string ProductModel { get; set; }

        public int BackerBlocks { get; set; }

        public int WebStiffeners { get; set; }

        public string FaceNailDescription { get; set; }

        public int FaceNailQuantity { get; set; }

        public string MemberNailDescription { get; set; }

        public int MemberNailQuantity { get; set; }

        public string TopNailDescription { get; set; }

        public int TopNailQuantity { get; set; }

        public string SupportedType { get; set; }

        public string SupportingType { get; set; }

        public string SupportingMemberLabel { get; set; }

        public string SupportingMemberDesignTag { get; set; }

        public string SupportingMemberMaterialType { get; set; }

        public int SupportingMemberPlies { get; set; }

        /// <summary>A hanger that holds the member against a fire wall (noted by part 184).</summary>
        public bool FireWallHangerSituation { get; set; }

        public float RequiredBearingLength(LengthMeasurementUnit lengthUnit) { return _requiredBearingLength.ConvertToExternal(lengthUnit); }

        public void SetRequiredBearingLength(float value, LengthMeasurementUnit lengthUnit) { _requiredBearingLength = value.ConvertToInternal(lengthUnit); }

        public float SeatLength(LengthMeasurementUnit lengthUnit) { return _seatLength.ConvertToExternal(lengthUnit); }

        public void SetSeatLength(float value, LengthMeasurementUnit lengthUnit) { _seatLength = value.ConvertToInternal(lengthUnit); }

        public float Height(LengthMeasurementUnit lengthUnit) { return _height.ConvertToExternal(lengthUnit); }

        public void SetHeight(float value, LengthMeasurementUnit lengthUnit) { _height = value.ConvertToInternal(lengthUnit); }

        public float SupportingMemberDepth(LengthMeasurementUnit lengthUnit) { return _supportingMemberDepth.ConvertToExternal(lengthUnit); }

        public void SetSupportingMemberDepth(float value, LengthMeasurementUnit lengthUnit) { _supportingMemberDepth = value.ConvertToInternal(lengthUnit); }

        public float SupportingMemberWidth(LengthMeasurementUnit lengthUnit) { return _supportingMemberWidth.ConvertToExternal(lengthUnit); }

        public void SetSupportingMemberWidth(float value, LengthMeasurementUnit lengthUnit) { _supportingMemberWidth = value.ConvertToInternal(lengthUnit); }

        public float SupportLocation(LengthMeasurementUnit lengthUnit) { return _supportLocation.ConvertToExternal(lengthUnit); }

        public void SetSupportLocation(float value, LengthMeasurementUnit lengthUnit) { _supportLocation = value.ConvertToInternal(lengthUnit); }

        public float ControlReactionPos(ForceMeasurementUnit forceUnit) { return _controlReactionPos.ConvertToExternal(forceUnit); }

        public void SetControlReactionPos(float value, ForceMeasurementUnit forceUnit) { _controlReactionPos = value.ConvertToInternal(forceUnit); }

        public float ControlReactionNeg(ForceMeasurementUnit forceUnit) { return _controlReactionNeg.ConvertToExternal(forceUnit); }

        public void SetControlReactionNeg(float value, ForceMeasurementUnit forceUnit) { _controlReactionNeg = value.ConvertToInternal(forceUnit); }
    }
}
