namespace LormeNix.Serialization.Truss
{
    /// <summary>
    /// Flat - 2D - Array of Points///
    /// 2D_ESCARPMENT - Array of Points///
    /// 2D_HILL - Start/End Angle + Crest and Base_Width///
    /// 3D_AXISYMMETRIAL_HILL - Base_Azimuth + End Angle + Crest and Base Length and Width///
    /// 2D_PERSPECTIVE_ESCARPMENT - points, crest, base_width - is this 3D Correct///
    /// 2D_PERSPECTIVE_HILL - startangle, endangle, crest, base_width, base distance - is this 3D correct///
    /// 3D_PERSPECTIVE - start_azimuth, end_azimuth, end_angle, Horizont_Distance, crest_width, base_width, base_length - is this 3D correct///
    /// </summary>
    public enum TopologyShapeType
    {
        /// <summary>
        /// Only four shapes exist here; the summary lists more than are defined. Implicit numbering
        /// from 0.
        /// </summary>
        Plain,
        TwoDimensionalHill,
        TwoDimensionalEscarpment,
        ThreeDimenasionalAxiSymmetricalHill
    }
}
