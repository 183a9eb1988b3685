namespace Daldaren.Shared
{
    public partial class Units
    {
        // The short names that the unit set table (BaseSets) gives the units of each category; each is
        // the index of its unit in the category's unit enum, which its converter uses.

        private enum DistanceNames
        {
            INCHES = (int)LengthUnits.Inches,
            Ins = (int)LengthUnits.Inches,
            FF = (int)LengthUnits.Feet,
            FIS = (int)LengthUnits.FIS,
            MILES = (int)LengthUnits.Mile,
            MM = (int)LengthUnits.MM,
            CM = (int)LengthUnits.CM,
            M = (int)LengthUnits.Meters,
            KM = (int)LengthUnits.KM,
            FIF = (int)LengthUnits.FIF,
            IF = (int)LengthUnits.IF,
        }

        private enum AngleNames
        {
            De = (int)AngleUnits.Degrees,
            Ra = (int)AngleUnits.Radians,
            R12 = (int)AngleUnits.Rise12,
        }

        private enum AreaNames
        {
            MM = (int)AreaUnits.mm2,
            CM = (int)AreaUnits.cm2,
            M = (int)AreaUnits.m2,
            Ins = (int)AreaUnits.in2,
            Fts = (int)AreaUnits.ft2,
        }

        private enum VolumeNames
        {
            MM = (int)VolumeUnits.mm3,
            CM = (int)VolumeUnits.cm3,
            M = (int)VolumeUnits.m3,
            Ins = (int)VolumeUnits.in3,
            Fts = (int)VolumeUnits.ft3,
        }

        private enum MassNames
        {
            KG = (int)MassUnits.kg,
            LBS = (int)MassUnits.lb,
        }

        private enum DensityNames
        {
            NMM = (int)DensityUnits.n_mm3,
            KNM = (int)DensityUnits.kn_m3,
            IN3Lbs = (int)DensityUnits.lb_in3,
            FtLbs = (int)DensityUnits.lb_ft3,
        }

        private enum ForceNames
        {
            KN = (int)ForceUnits.kn,
            KG = (int)ForceUnits.kg,
            LBS = (int)ForceUnits.lb,
        }

        private enum MomentNames
        {
            KNM = (int)MomentUnits.kNm,
            KGM = (int)MomentUnits.kgm,
            LBFt = (int)MomentUnits.lbft,
        }

        private enum PressureNames
        {
            KPa = (int)PressureUnits.kPa,
            KNM = (int)PressureUnits.kN_m2,
            KGCm = (int)PressureUnits.kg_cm2,
            KGM = (int)PressureUnits.kg_m2,
            Lb = (int)PressureUnits.lb_in2,
            LbsFt = (int)PressureUnits.lb_ft2,
            PaMM = (int)PressureUnits.N_mm2,
        }

        private enum LineLoadNames
        {
            KNM = (int)LineLoadUnits.kN_m,
            KGCm = (int)LineLoadUnits.kg_cm,
            LBsFt = (int)LineLoadUnits.lb_ft,
        }

        private enum ForcePerUnitLengthNames
        {
            KNM = (int)ForcePerUnitLengthUnits.kN_m,
            Lbsin = (int)ForcePerUnitLengthUnits.lb_in,
            LBsFt = (int)ForcePerUnitLengthUnits.lb_ft,
            KIPsIn = (int)ForcePerUnitLengthUnits.kip_in,
        }

        private enum MomentOfInertiaNames
        {
            CM4 = (int)MomentOfInertiaUnits.cm4,
            MM4 = (int)MomentOfInertiaUnits.mm4,
            In4 = (int)MomentOfInertiaUnits.in4,
        }

        private enum SpeedNames
        {
            MS = (int)SpeedUnits.m_s,
            Fts = (int)SpeedUnits.ft_s,
            Mph = (int)SpeedUnits.mph,
        }

        private enum TemperatureNames
        {
            C = (int)TemperatureUnits.celsius,
            F = (int)TemperatureUnits.fahrenheit,
        }

        private enum FlexuralRigidityNames
        {
            NMM = (int)FlexuralRigidityUnits.N_mm2,
            Lbsin2 = (int)FlexuralRigidityUnits.lb_in2,
        }

        private enum FrequencyNames
        {
            Hz = (int)FrequencyUnits.Hz,
        }

        private enum TimeNames
        {
            S = (int)TimeUnits.s,
        }
    }
}
