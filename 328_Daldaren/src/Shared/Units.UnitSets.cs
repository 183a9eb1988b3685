/*
 * Builds the BaseSets table of this Units instance: for fifteen sets (indices 0 to 14) and
 * measurement types 0 to 30, each cell gets a unit index cast to int from a quantity-specific
 * enum, a localized label ID and a precision value. A fresh SetCount-by-TypeCount array replaces
 * any earlier table. The sets are filled in the order 0 to 5, 13, 14, then 6 to 12. Each set
 * writes only its own row, so that order does not change the result. Within a set, the three
 * fields of one cell sit in three separate blocks (unit indices, labels, precisions), which have
 * to be kept in step by hand.
 */
using System.Runtime.Serialization;
using System.Management;
using System.Windows.Forms;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers;
using LormeNix.EntityType.BusinessManagers;
using LormeNix.Common.DatabaseCodes;
using LormeNix.Persistence.Utilities;
using Daldaren.MasterModel;
using LormeNix.Framework;
using LormeNix.Utilities.Interfaces;
using LormeNix.Foundation.Utilities;


namespace Daldaren.Shared
{
    public partial class Units : Interfaces.IPersist, ISerializable
    {
        /// <summary>
        /// Initialize the unit sets.
        /// </summary>
        private void InitSets()
        {
            // The writes below reach set 14 and type 30, so SetCount must be at least 15 and
            // TypeCount at least 31. With smaller dimensions, the first out-of-range index throws
            // IndexOutOfRangeException after BaseSets has already been replaced, which leaves a
            // partly filled table. Any field that no assignment reaches keeps the default value of
            // its type. Calling InitSets again discards every change made to the previous array.
            BaseSets = new BaseUnits[SetCount, TypeCount];

            // ------------ Default ------------  SET 0
            //          SET   TYPE     
            BaseSets[0, 0].UnitIndex  = (int) DistanceNames.FF;
            // In set 0, types 0, 1 and 21 get the same DistanceNames member, so reading
            // BaseSets[0, 21] gives (int)DistanceNames.FF, the Feet label and precision 3, the
            // same triple as BaseSets[0, 0]. Other sets split these types; set 1, for example,
            // gives type 0 FIS, type 1 FF and type 21 MILES.
            BaseSets[0, 1].UnitIndex  = (int) DistanceNames.FF;
            // Cells are listed by quantity, not by type number: type 21 follows type 1 because
            // both take a DistanceNames value. A search for a given type therefore has to cover
            // the whole block, since its position in the block says nothing.
            BaseSets[0, 21].UnitIndex = (int)DistanceNames.FF;
            // Type 2 is a separate distance slot. Here it is Ins while types 0, 1 and 21 are FF.
            // Set 2 keeps those three but moves type 2 to FF as well.
            BaseSets[0, 2].UnitIndex  = (int) DistanceNames.Ins;
            // Types 3 and 4 take AngleNames values in every set. Set 0 gives both Ra, while sets
            // 1, 3, 4, 5, 13 and 14 split them into De for type 3 and R12 for type 4.
            BaseSets[0, 3].UnitIndex  = (int) AngleNames.Ra;
            // Every value is cast to int, so a UnitIndex alone does not record which enum it came
            // from; (int)AngleNames.Ra and (int)DistanceNames.FF may be equal numbers. Only the
            // type column tells a reader which enum to cast the index back to.
            BaseSets[0, 4].UnitIndex  = (int) AngleNames.Ra;
            // Types 5 and 28 both take AreaNames values. In set 0 they differ (Fts for type 5, Ins
            // for type 28), whereas sets 2 and 3 give both types Ins.
            BaseSets[0, 5].UnitIndex  = (int)AreaNames.Fts;
            BaseSets[0, 28].UnitIndex = (int)AreaNames.Ins;
            // Types 6 and 7 take VolumeNames values. Set 0 gives type 6 Fts and type 7 Ins, while
            // sets 1, 4, 5, 13 and 14 give both types Ins.
            BaseSets[0, 6].UnitIndex  = (int)VolumeNames.Fts;
            BaseSets[0, 7].UnitIndex  = (int)VolumeNames.Ins;
            // Mass has a single slot, type 8: LBS in sets 0 to 5, 13 and 14, and KG in sets 6 to
            // 12.
            BaseSets[0, 8].UnitIndex  = (int) MassNames.LBS;
            // Types 9 and 22 take DensityNames values and match in set 0. Set 1 gives type 9
            // IN3Lbs, and sets 7, 9, 11 and 12 give type 9 NMM against type 22 KNM.
            BaseSets[0, 9].UnitIndex  = (int) DensityNames.FtLbs;
            BaseSets[0, 22].UnitIndex = (int)DensityNames.FtLbs;
            // Types 10 and 11 take ForceNames values and hold the same unit and label in every
            // set. Any difference between them lies in Precision, for example 2 against 0 in set
            // 1.
            BaseSets[0, 10].UnitIndex = (int) ForceNames.LBS;
            BaseSets[0, 11].UnitIndex = (int) ForceNames.LBS;
            // Moment has one slot, type 12. Its precision is 1 in set 0, 3 in set 2, 0 in sets 1,
            // 3, 4, 5, 13 and 14, and 2 in sets 6 to 12.
            BaseSets[0, 12].UnitIndex = (int) MomentNames.LBFt;
            // Types 13 to 16 take PressureNames values. Set 0 gives all four LbsFt, while sets 1,
            // 3, 4, 5, 13 and 14 move types 14 and 16 to Lb and keep types 13 and 15 at LbsFt.
            BaseSets[0, 13].UnitIndex = (int) PressureNames.LbsFt;
            BaseSets[0, 14].UnitIndex = (int) PressureNames.LbsFt;
            BaseSets[0, 15].UnitIndex = (int) PressureNames.LbsFt;
            BaseSets[0, 16].UnitIndex = (int) PressureNames.LbsFt;
            // Type 26 takes FlexuralRigidityNames values: Lbsin2 in sets 0 to 5, 13 and 14, and
            // NMM in sets 6 to 12. Set 0 writes no Precision for it, so that field keeps its
            // default. Only sets 7, 9, 11 and 12 assign a precision to type 26.
            BaseSets[0, 26].UnitIndex = (int)FlexuralRigidityNames.Lbsin2;
            // Types 29 and 30 are identical in all fifteen sets: FrequencyNames.Hz and
            // TimeNames.S, labels Hz and Time_s, precision 2. A change meant to apply to every set
            // has to be repeated fifteen times, once per set.
            BaseSets[0, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[0, 30].UnitIndex = (int)TimeNames.S;
            // Line load, type 17, uses LineLoadNames, a different enum from the
            // ForcePerUnitLengthNames used by types 23, 24 and 27. Members with the same name,
            // such as LBsFt, are cast from distinct enums and need not give the same int.
            BaseSets[0, 17].UnitIndex = (int) LineLoadNames.LBsFt;
            // Types 23, 24 and 27 share ForcePerUnitLengthNames. In set 0, types 23 and 24 are
            // LBsFt and type 27 is KIPsIn. Type 27 stays KIPsIn in sets 0 to 5, 13 and 14,
            // whatever types 23 and 24 hold.
            BaseSets[0, 23].UnitIndex = (int) ForcePerUnitLengthNames.LBsFt;
            BaseSets[0, 24].UnitIndex = (int) ForcePerUnitLengthNames.LBsFt;
            BaseSets[0, 27].UnitIndex = (int) ForcePerUnitLengthNames.KIPsIn;
            // Type 18 takes MomentOfInertiaNames values: In4 in sets 0 to 5, 13 and 14, CM4 in set
            // 8, and MM4 in the remaining sets from 6 to 12. Its precision is 3 in every set.
            BaseSets[0, 18].UnitIndex = (int) MomentOfInertiaNames.In4;
            // Speed, type 19, is Fts in sets 0 and 2, Mph in sets 1, 3, 4, 5, 13 and 14, and MS in
            // sets 6 to 12.
            BaseSets[0, 19].UnitIndex = (int) SpeedNames.Fts;
            // Temperature, type 20, is F in sets 0 to 5, 13 and 14 and C in sets 6 to 12, with
            // precision 1 in every set.
            BaseSets[0, 20].UnitIndex = (int) TemperatureNames.F;
            
            //          SET   TYPE                                            LABEL ID    
            BaseSets[0, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            // LabelID is assigned on its own and is not derived from UnitIndex. If a unit index
            // above changes, the matching label line has to change too, or the cell shows one unit
            // while holding another.
            BaseSets[0, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            // One string ID can back many cells: the Feet label is used for types 0, 1 and 21
            // here, and again for type 25 further down, because all four hold FF in this set.
            BaseSets[0, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            BaseSets[0, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            // Both angle types get the Radians label to match the Ra index given above. Sets that
            // split types 3 and 4 use the Degrees and Rise12 labels instead.
            BaseSets[0, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            BaseSets[0, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            // The area labels follow the unit split above: Ft2 for type 5 and In2 for type 28.
            BaseSets[0, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_Ft2;
            BaseSets[0, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            // The volume labels likewise pair Ft3 with type 6 and In3 with type 7, matching Fts
            // and Ins above.
            BaseSets[0, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_Ft3;
            BaseSets[0, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[0, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            // Types 9 and 22 share the LB_FT3 label because both hold FtLbs in this set.
            BaseSets[0, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[0, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            // Both force types carry the same LB label, so on screen they differ only through the
            // precision assigned below.
            BaseSets[0, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[0, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[0, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            // All four pressure types use the lb_ft2 label here. Sets that move types 14 and 16 to
            // Lb switch those two labels to lb_in2.
            BaseSets[0, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[0, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[0, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[0, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            // Every set writes a label for flexural rigidity type 26, even though most of them
            // assign it no precision.
            BaseSets[0, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            BaseSets[0, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[0, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            // Line load and force-per-length types use separately named label IDs (LineLoad_ and
            // ForcePerUnitLength_) even where the unit text matches, so changing one family's
            // label does not touch the other.
            BaseSets[0, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            BaseSets[0, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            BaseSets[0, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            // Type 27 gets the kip_in label to match its KIPsIn unit index, unlike types 23 and 24
            // beside it, which show lb_ft.
            BaseSets[0, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            BaseSets[0, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            BaseSets[0, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_ft_s;
            BaseSets[0, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            //          SET   TYPE     
            BaseSets[0, 0].Precision  = 3;
            // The precision block follows the type order of the unit-index block, except that type
            // 26 is skipped. Types 0, 1 and 21 share precision 3 just as they share a unit.
            BaseSets[0, 1].Precision  = 3;
            BaseSets[0, 21].Precision = 3;
            BaseSets[0, 2].Precision  = 3;
            // The two radian angle types get precision 6, the highest precision assigned anywhere
            // in the table. Type 3 gets 2 in the sets that give it De.
            BaseSets[0, 3].Precision  = 6;
            BaseSets[0, 4].Precision  = 6;
            BaseSets[0, 5].Precision  = 3;
            BaseSets[0, 28].Precision = 3;
            BaseSets[0, 6].Precision  = 3;
            BaseSets[0, 7].Precision  = 3;
            BaseSets[0, 8].Precision  = 3;
            BaseSets[0, 9 ].Precision = 3;
            BaseSets[0, 22].Precision = 3;
            BaseSets[0, 10].Precision = 3;
            BaseSets[0, 11].Precision = 3;
            // The moment precision of 1 here is the one precision in which set 0 and set 2 differ;
            // set 2 writes 3 for the same LBFt unit.
            BaseSets[0, 12].Precision = 1;
            BaseSets[0, 13].Precision = 3;
            BaseSets[0, 14].Precision = 3;
            BaseSets[0, 15].Precision = 3;
            BaseSets[0, 16].Precision = 3;
            // The frequency and time precisions sit between the pressure and line-load rows,
            // mirroring where their unit indices appear above.
            BaseSets[0, 29].Precision = 2;
            BaseSets[0, 30].Precision = 2;
            BaseSets[0, 17].Precision = 3;
            BaseSets[0, 23].Precision = 3;
            BaseSets[0, 24].Precision = 3;
            BaseSets[0, 27].Precision = 3;
            BaseSets[0, 18].Precision = 3;
            // Speed and temperature both get precision 1. Every set except set 1 gives speed this
            // value.
            BaseSets[0, 19].Precision = 1;
            BaseSets[0, 20].Precision = 1;


            // Type 25 is written as one three-field group after the main blocks. In set 0 it
            // copies type 0 exactly (FF, Feet label, precision 3). Other sets do not keep that
            // link; set 1 gives type 25 Ins while its type 0 is FIS.
            BaseSets[0, 25].UnitIndex = (int)DistanceNames.FF;
            BaseSets[0, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            BaseSets[0, 25].Precision = 3;

            // ------------ USUnits ------------ SET 1
            //          SET   TYPE     
            BaseSets[1, 0].UnitIndex  = (int)DistanceNames.FIS;
            // Set 1 separates the distance types: type 0 holds FIS, type 1 FF, type 21 MILES and
            // type 2 Ins, each with its own label and precision further down.
            BaseSets[1, 1].UnitIndex  = (int)DistanceNames.FF;
            // MILES for type 21 recurs in sets 3, 4, 5, 13 and 14, always with the Mile label and
            // precision 2.
            BaseSets[1, 21].UnitIndex = (int)DistanceNames.MILES;
            BaseSets[1, 2].UnitIndex  = (int)DistanceNames.Ins;
            // The angle types split here: type 3 is De and type 4 is R12, labelled Degrees and
            // Rise12 below, with precisions 2 and 4.
            BaseSets[1, 3].UnitIndex  = (int)AngleNames.De;
            BaseSets[1, 4].UnitIndex  = (int)AngleNames.R12;
            BaseSets[1, 5].UnitIndex  = (int)AreaNames.Fts;
            BaseSets[1, 28].UnitIndex = (int)AreaNames.Ins;
            // Both volume types are Ins in this set, so type 6 no longer carries the Fts it has in
            // set 0.
            BaseSets[1, 6].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[1, 7].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[1, 8].UnitIndex  = (int)MassNames.LBS;
            // Set 1 is the one set that gives density type 9 IN3Lbs, labelled LB_IN3. Type 22
            // stays FtLbs, so the two density slots disagree in this set.
            BaseSets[1, 9].UnitIndex  = (int)DensityNames.IN3Lbs;
            BaseSets[1, 22].UnitIndex = (int)DensityNames.FtLbs;
            BaseSets[1, 10].UnitIndex = (int)ForceNames.LBS;
            BaseSets[1, 11].UnitIndex = (int)ForceNames.LBS;
            BaseSets[1, 12].UnitIndex = (int)MomentNames.LBFt;
            BaseSets[1, 13].UnitIndex = (int)PressureNames.LbsFt;
            // Pressure types 14 and 16 become Lb with the lb_in2 label, while types 13 and 15 stay
            // LbsFt. Sets 3, 4, 5, 13 and 14 repeat this split.
            BaseSets[1, 14].UnitIndex = (int)PressureNames.Lb;
            BaseSets[1, 15].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[1, 16].UnitIndex = (int)PressureNames.Lb;
            BaseSets[1, 26].UnitIndex = (int)FlexuralRigidityNames.Lbsin2;
            BaseSets[1, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[1, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[1, 17].UnitIndex = (int)LineLoadNames.LBsFt;
            BaseSets[1, 23].UnitIndex = (int)ForcePerUnitLengthNames.LBsFt;
            // Type 24 becomes Lbsin (label lb_in) while type 23 stays LBsFt and type 27 KIPsIn, so
            // the three force-per-length types hold three different units here.
            BaseSets[1, 24].UnitIndex = (int)ForcePerUnitLengthNames.Lbsin;
            BaseSets[1, 27].UnitIndex = (int)ForcePerUnitLengthNames.KIPsIn;
            BaseSets[1, 18].UnitIndex = (int)MomentOfInertiaNames.In4;
            // Speed switches to Mph, labelled mph, where sets 0 and 2 use Fts.
            BaseSets[1, 19].UnitIndex = (int)SpeedNames.Mph;
            BaseSets[1, 20].UnitIndex = (int)TemperatureNames.F;

            //          SET   TYPE                                                 LABEL ID    
            BaseSets[1, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_FIS;
            // The FIS label written for type 0 just above appears in no other set. Sets 4 and 13
            // have their own FIF and IF labels for type 0.
            BaseSets[1, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            // Type 21 takes the Mile label to match MILES, so types 0, 1 and 21 carry three
            // different labels in this set.
            BaseSets[1, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Mile;
            BaseSets[1, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            BaseSets[1, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[1, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Rise12;
            BaseSets[1, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_Ft2;
            BaseSets[1, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            BaseSets[1, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[1, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[1, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            // Density type 9 is labelled LB_IN3 to match IN3Lbs, while type 22 keeps LB_FT3.
            BaseSets[1, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_IN3;
            BaseSets[1, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[1, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[1, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[1, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            BaseSets[1, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            // The labels for pressure types 14 and 16 become lb_in2 to match their Lb unit index;
            // types 13 and 15 keep lb_ft2.
            BaseSets[1, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[1, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[1, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[1, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            BaseSets[1, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[1, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[1, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            BaseSets[1, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            BaseSets[1, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_in;
            BaseSets[1, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            BaseSets[1, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            BaseSets[1, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_mph;
            BaseSets[1, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            //          SET   TYPE     
            BaseSets[1, 0].Precision  = 0;
            // Type 0 gets precision 0 on the row above, together with its FIS unit. Sets 3, 4, 5
            // and 13 give type 0 precision 3, and set 14 gives it 2.
            BaseSets[1, 1].Precision  = 3;
            BaseSets[1, 21].Precision = 2;
            BaseSets[1, 2].Precision  = 2;
            BaseSets[1, 3].Precision  = 2;
            BaseSets[1, 4].Precision  = 4;
            BaseSets[1, 5].Precision  = 3;
            BaseSets[1, 28].Precision = 2;
            BaseSets[1, 6].Precision  = 3;
            BaseSets[1, 7].Precision  = 3;
            // Mass precision drops to 1 here, against 3 in sets 0 and 2, although all three sets
            // use LBS.
            BaseSets[1, 8].Precision  = 1;
            BaseSets[1, 9].Precision  = 3;
            BaseSets[1, 22].Precision = 3;
            BaseSets[1, 10].Precision = 2;
            // Types 10 and 11 share the LBS unit and label but get precisions 2 and 0, so this
            // field is the only thing that tells the two force slots apart.
            BaseSets[1, 11].Precision = 0;
            BaseSets[1, 12].Precision = 0;
            BaseSets[1, 13].Precision = 3;
            BaseSets[1, 14].Precision = 3;
            // Pressure type 15 gets precision 1 in set 1. Sets 3, 4, 5, 13 and 14, which use the
            // same LbsFt unit for it, give it 3.
            BaseSets[1, 15].Precision = 1;
            BaseSets[1, 16].Precision = 2;
            BaseSets[1, 29].Precision = 2;
            BaseSets[1, 30].Precision = 2;
            // Line load precision is 0 here, against 3 in set 0 for the same LBsFt unit.
            BaseSets[1, 17].Precision = 0;
            BaseSets[1, 23].Precision = 2;
            BaseSets[1, 24].Precision = 0;
            BaseSets[1, 27].Precision = 2;
            BaseSets[1, 18].Precision = 3;
            // Set 1 is the one set that gives speed precision 0; the other Mph sets use 1.
            BaseSets[1, 19].Precision = 0;
            BaseSets[1, 20].Precision = 1;

            // Type 25 takes Ins with the Inches label here, not type 0's FIS, so in this set type
            // 25 does not mirror type 0.
            BaseSets[1, 25].UnitIndex = (int)DistanceNames.Ins;
            BaseSets[1, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            BaseSets[1, 25].Precision = 3;

            // ------------ Metric ------------  SET 2
          
            //          SET   TYPE     
            BaseSets[2, 0].UnitIndex  = (int)DistanceNames.FF;
            // Set 2 uses the same enum members as set 0 for every type except two: type 2 is FF
            // instead of Ins, and type 5 is AreaNames.Ins instead of Fts.
            BaseSets[2, 1].UnitIndex  = (int)DistanceNames.FF;
            BaseSets[2, 21].UnitIndex = (int)DistanceNames.FF;
            // With type 2 at FF, all four distance types 0, 1, 2 and 21 share one unit in this
            // set, as does type 25 further down.
            BaseSets[2, 2].UnitIndex  = (int)DistanceNames.FF;
            BaseSets[2, 3].UnitIndex  = (int)AngleNames.Ra;
            BaseSets[2, 4].UnitIndex  = (int)AngleNames.Ra;
            // Area type 5 takes AreaNames.Ins, so both area types hold the same unit and, below,
            // the same In2 label.
            BaseSets[2, 5].UnitIndex  = (int)AreaNames.Ins;
            BaseSets[2, 28].UnitIndex = (int)AreaNames.Ins;
            BaseSets[2, 6].UnitIndex  = (int)VolumeNames.Fts;
            BaseSets[2, 7].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[2, 8].UnitIndex  = (int)MassNames.LBS;
            BaseSets[2, 9].UnitIndex  = (int)DensityNames.FtLbs;
            BaseSets[2, 22].UnitIndex = (int)DensityNames.FtLbs;
            BaseSets[2, 10].UnitIndex = (int)ForceNames.LBS;
            BaseSets[2, 11].UnitIndex = (int)ForceNames.LBS;
            BaseSets[2, 12].UnitIndex = (int)MomentNames.LBFt;
            BaseSets[2, 13].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[2, 14].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[2, 15].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[2, 16].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[2, 26].UnitIndex = (int)FlexuralRigidityNames.Lbsin2;
            BaseSets[2, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[2, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[2, 17].UnitIndex = (int)LineLoadNames.LBsFt;
            BaseSets[2, 23].UnitIndex = (int)ForcePerUnitLengthNames.LBsFt;
            BaseSets[2, 24].UnitIndex = (int)ForcePerUnitLengthNames.LBsFt;
            BaseSets[2, 27].UnitIndex = (int)ForcePerUnitLengthNames.KIPsIn;
            BaseSets[2, 18].UnitIndex = (int)MomentOfInertiaNames.In4;
            BaseSets[2, 19].UnitIndex = (int)SpeedNames.Fts;
            BaseSets[2, 20].UnitIndex = (int)TemperatureNames.F;

            //          SET   TYPE                                            LABEL ID    
            BaseSets[2, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            // The labels mirror the two unit-index differences from set 0: type 2 gets Feet and
            // type 5 gets In2. Every other label equals set 0's.
            BaseSets[2, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            BaseSets[2, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            BaseSets[2, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            BaseSets[2, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            BaseSets[2, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            BaseSets[2, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            BaseSets[2, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            BaseSets[2, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_Ft3;
            BaseSets[2, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[2, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            BaseSets[2, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[2, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[2, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[2, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[2, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            BaseSets[2, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[2, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[2, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[2, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[2, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            BaseSets[2, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[2, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[2, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            BaseSets[2, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            BaseSets[2, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            BaseSets[2, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            BaseSets[2, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            BaseSets[2, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_ft_s;
            BaseSets[2, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            //          SET   TYPE     
            BaseSets[2, 0].Precision  = 3;
            BaseSets[2, 1].Precision  = 3;
            BaseSets[2, 21].Precision = 3;
            BaseSets[2, 2].Precision  = 3;
            BaseSets[2, 3].Precision  = 6;
            BaseSets[2, 4].Precision  = 6;
            BaseSets[2, 5].Precision  = 3;
            BaseSets[2, 28].Precision = 3;
            BaseSets[2, 6].Precision  = 3;
            BaseSets[2, 7].Precision  = 3;
            BaseSets[2, 8].Precision  = 3;
            BaseSets[2, 9 ].Precision = 3;
            BaseSets[2, 22].Precision = 3;
            BaseSets[2, 10].Precision = 3;
            BaseSets[2, 11].Precision = 3;
            // Set 2's precisions equal set 0's except moment type 12, which is 3 here instead of
            // 1.
            BaseSets[2, 12].Precision = 3;
            BaseSets[2, 13].Precision = 3;
            BaseSets[2, 14].Precision = 3;
            BaseSets[2, 15].Precision = 3;
            BaseSets[2, 16].Precision = 3;
            BaseSets[2, 29].Precision = 2;
            BaseSets[2, 30].Precision = 2;
            BaseSets[2, 17].Precision = 3;
            BaseSets[2, 23].Precision = 3;
            BaseSets[2, 24].Precision = 3;
            BaseSets[2, 27].Precision = 3;
            BaseSets[2, 18].Precision = 3;
            BaseSets[2, 19].Precision = 1;
            BaseSets[2, 20].Precision = 1;


            // Type 25 again copies type 0 (FF, Feet, 3). Sets 0 and 2 are the two sets where type
            // 25 takes FF.
            BaseSets[2, 25].UnitIndex = (int)DistanceNames.FF;
            BaseSets[2, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            BaseSets[2, 25].Precision = 3;

            // ------------ USUnits RA VERSION------------ SET 3
         
            //          SET   TYPE     
            BaseSets[3, 0].UnitIndex  = (int)DistanceNames.FF;
            // Set 3 follows set 1 for most unit indices. It differs at type 0 (FF instead of FIS),
            // area type 5 (Ins instead of Fts), volume type 6 (Fts instead of Ins) and density
            // type 9 (FtLbs instead of IN3Lbs).
            BaseSets[3, 1].UnitIndex  = (int)DistanceNames.FF;
            BaseSets[3, 21].UnitIndex = (int)DistanceNames.MILES;
            BaseSets[3, 2].UnitIndex  = (int)DistanceNames.Ins;
            BaseSets[3, 3].UnitIndex  = (int)AngleNames.De;
            BaseSets[3, 4].UnitIndex  = (int)AngleNames.R12;
            // Area type 5 is AreaNames.Ins (label In2) here, where set 1 uses Fts, so both area
            // types match in this set.
            BaseSets[3, 5].UnitIndex  = (int)AreaNames.Ins;
            BaseSets[3, 28].UnitIndex = (int)AreaNames.Ins;
            // Volume type 6 returns to Fts (label Ft3), while type 7 stays Ins.
            BaseSets[3, 6].UnitIndex  = (int)VolumeNames.Fts;
            BaseSets[3, 7].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[3, 8].UnitIndex  = (int)MassNames.LBS;
            // Density type 9 is FtLbs, equal to type 22, so the LB_FT3 label serves both slots
            // again.
            BaseSets[3, 9].UnitIndex  = (int)DensityNames.FtLbs;
            BaseSets[3, 22].UnitIndex = (int)DensityNames.FtLbs;
            BaseSets[3, 10].UnitIndex = (int)ForceNames.LBS;
            BaseSets[3, 11].UnitIndex = (int)ForceNames.LBS;
            BaseSets[3, 12].UnitIndex = (int)MomentNames.LBFt;
            BaseSets[3, 13].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[3, 14].UnitIndex = (int)PressureNames.Lb;
            BaseSets[3, 15].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[3, 16].UnitIndex = (int)PressureNames.Lb;
            BaseSets[3, 26].UnitIndex = (int)FlexuralRigidityNames.Lbsin2;
            BaseSets[3, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[3, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[3, 17].UnitIndex = (int)LineLoadNames.LBsFt;
            BaseSets[3, 23].UnitIndex = (int)ForcePerUnitLengthNames.LBsFt;
            BaseSets[3, 24].UnitIndex = (int)ForcePerUnitLengthNames.Lbsin;
            BaseSets[3, 27].UnitIndex = (int)ForcePerUnitLengthNames.KIPsIn;
            BaseSets[3, 18].UnitIndex = (int)MomentOfInertiaNames.In4;   
            BaseSets[3, 19].UnitIndex = (int)SpeedNames.Mph;
            BaseSets[3, 20].UnitIndex = (int)TemperatureNames.F;

            //          SET   TYPE                                                 LABEL ID    
            BaseSets[3, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            // Type 0's label is Feet to match FF. The rest of this block follows set 1 except for
            // area type 5 (In2), volume type 6 (Ft3) and density type 9 (LB_FT3).
            BaseSets[3, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            BaseSets[3, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Mile;
            BaseSets[3, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            BaseSets[3, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[3, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Rise12;
            BaseSets[3, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            BaseSets[3, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            BaseSets[3, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_Ft3;
            BaseSets[3, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[3, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            BaseSets[3, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[3, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[3, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[3, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[3, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            BaseSets[3, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[3, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[3, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[3, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[3, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            BaseSets[3, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[3, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[3, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            BaseSets[3, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            BaseSets[3, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_in;
            BaseSets[3, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            BaseSets[3, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            BaseSets[3, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_mph;
            BaseSets[3, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            //          SET   TYPE     
            BaseSets[3, 0].Precision  = 3;
            // Type 0 gets precision 3 here against set 1's 0. The block otherwise differs from set
            // 1 only at type 15 (3 against 1) and speed type 19 (1 against 0).
            BaseSets[3, 1].Precision  = 3;
            BaseSets[3, 21].Precision = 2;
            BaseSets[3, 2].Precision  = 2;
            BaseSets[3, 3].Precision  = 2;
            BaseSets[3, 4].Precision  = 4;
            BaseSets[3, 5].Precision  = 3;
            BaseSets[3, 28].Precision = 2;
            BaseSets[3, 6].Precision  = 3;
            BaseSets[3, 7].Precision  = 3;
            BaseSets[3, 8].Precision  = 1;
            BaseSets[3, 9].Precision  = 3;
            BaseSets[3, 22].Precision = 3;
            BaseSets[3, 10].Precision = 2;
            BaseSets[3, 11].Precision = 0;
            BaseSets[3, 12].Precision = 0;
            BaseSets[3, 13].Precision = 3;
            BaseSets[3, 14].Precision = 3;
            BaseSets[3, 15].Precision = 3;
            BaseSets[3, 16].Precision = 2;
            BaseSets[3, 29].Precision = 2;
            BaseSets[3, 30].Precision = 2;
            BaseSets[3, 17].Precision = 0;
            BaseSets[3, 23].Precision = 2;
            BaseSets[3, 24].Precision = 0;
            BaseSets[3, 27].Precision = 2;
            BaseSets[3, 18].Precision = 3;
            BaseSets[3, 19].Precision = 1;
            BaseSets[3, 20].Precision = 1;

            // Type 25 is Ins with the Inches label, matching neither type 0 nor type 1, which both
            // hold FF in this set.
            BaseSets[3, 25].UnitIndex = (int)DistanceNames.Ins;
            BaseSets[3, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            BaseSets[3, 25].Precision = 3;

            // ------------ USUnits ROOF PITCH VERSION------------  SET 4
        
            //          SET   TYPE     
            BaseSets[4, 0].UnitIndex  = (int)DistanceNames.FIF;
            // Set 4 matches set 1's unit indices except at two types: type 0 is FIF, and density
            // type 9 is FtLbs instead of IN3Lbs.
            BaseSets[4, 1].UnitIndex  = (int)DistanceNames.FF;
            BaseSets[4, 21].UnitIndex = (int)DistanceNames.MILES;
            BaseSets[4, 2].UnitIndex  = (int)DistanceNames.Ins;
            BaseSets[4, 3].UnitIndex  = (int)AngleNames.De;
            BaseSets[4, 4].UnitIndex  = (int)AngleNames.R12;
            BaseSets[4, 5].UnitIndex  = (int)AreaNames.Fts;
            BaseSets[4, 28].UnitIndex = (int)AreaNames.Ins;
            BaseSets[4, 6].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[4, 7].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[4, 8].UnitIndex  = (int)MassNames.LBS;
            BaseSets[4, 9].UnitIndex  = (int)DensityNames.FtLbs;
            BaseSets[4, 22].UnitIndex = (int)DensityNames.FtLbs;
            BaseSets[4, 10].UnitIndex = (int)ForceNames.LBS;
            BaseSets[4, 11].UnitIndex = (int)ForceNames.LBS;
            BaseSets[4, 12].UnitIndex = (int)MomentNames.LBFt;
            BaseSets[4, 13].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[4, 14].UnitIndex = (int)PressureNames.Lb;
            BaseSets[4, 15].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[4, 16].UnitIndex = (int)PressureNames.Lb;
            BaseSets[4, 26].UnitIndex = (int)FlexuralRigidityNames.Lbsin2;
            BaseSets[4, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[4, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[4, 17].UnitIndex = (int)LineLoadNames.LBsFt;
            BaseSets[4, 23].UnitIndex = (int)ForcePerUnitLengthNames.LBsFt;
            BaseSets[4, 24].UnitIndex = (int)ForcePerUnitLengthNames.Lbsin;
            BaseSets[4, 27].UnitIndex = (int)ForcePerUnitLengthNames.KIPsIn;
            BaseSets[4, 18].UnitIndex = (int)MomentOfInertiaNames.In4;
            BaseSets[4, 19].UnitIndex = (int)SpeedNames.Mph;
            BaseSets[4, 20].UnitIndex = (int)TemperatureNames.F;
            
            //          SET   TYPE                                                 LABEL ID    
            BaseSets[4, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_FIF;
            // The FIF label for type 0 appears in this set and no other. All remaining labels
            // match set 1's except type 9, which carries LB_FT3.
            BaseSets[4, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            BaseSets[4, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Mile;
            BaseSets[4, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            BaseSets[4, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[4, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Rise12;
            BaseSets[4, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_Ft2;
            BaseSets[4, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            BaseSets[4, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[4, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[4, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            BaseSets[4, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[4, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[4, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[4, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[4, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            BaseSets[4, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[4, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[4, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[4, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[4, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            BaseSets[4, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[4, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[4, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            BaseSets[4, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            BaseSets[4, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_in;
            BaseSets[4, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            BaseSets[4, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            BaseSets[4, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_mph;
            BaseSets[4, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            //          SET   TYPE     
            BaseSets[4, 0].Precision  = 3;
            // The precisions match set 1 except type 0 (3 instead of 0), type 15 (3 instead of 1)
            // and speed type 19 (1 instead of 0).
            BaseSets[4, 1].Precision  = 3;
            BaseSets[4, 21].Precision = 2;
            BaseSets[4, 2].Precision  = 2;
            BaseSets[4, 3].Precision  = 2;
            BaseSets[4, 4].Precision  = 4;
            BaseSets[4, 5].Precision  = 3;
            BaseSets[4, 28].Precision = 2;
            BaseSets[4, 6].Precision  = 3;
            BaseSets[4, 7].Precision  = 3;
            BaseSets[4, 8].Precision  = 1;
            BaseSets[4, 9].Precision  = 3;
            BaseSets[4, 22].Precision = 3;	
            BaseSets[4, 10].Precision = 2;
            BaseSets[4, 11].Precision = 0;
            BaseSets[4, 12].Precision = 0;
            BaseSets[4, 13].Precision = 3;
            BaseSets[4, 14].Precision = 3;
            BaseSets[4, 15].Precision = 3;
            BaseSets[4, 16].Precision = 2;
            BaseSets[4, 29].Precision = 2;
            BaseSets[4, 30].Precision = 2;
            BaseSets[4, 17].Precision = 0;
            BaseSets[4, 23].Precision = 2;
            BaseSets[4, 24].Precision = 0;
            BaseSets[4, 27].Precision = 2;
            BaseSets[4, 18].Precision = 3;
            BaseSets[4, 19].Precision = 1;
            BaseSets[4, 20].Precision = 1;

            // Type 25 is Ins with precision 3, the same group as in sets 1, 3 and 5.
            BaseSets[4, 25].UnitIndex = (int)DistanceNames.Ins;
            BaseSets[4, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            BaseSets[4, 25].Precision = 3;

            // ------------ INCH-POUND US RA VERSION------------  SET 5
           
            //          SET   TYPE     
            BaseSets[5, 0].UnitIndex  = (int)DistanceNames.INCHES;
            // Set 5 equals set 4 in every unit index, label and precision except type 0, which
            // here is DistanceNames.INCHES, labelled Inches.
            BaseSets[5, 1].UnitIndex  = (int)DistanceNames.FF;
            BaseSets[5, 21].UnitIndex = (int)DistanceNames.MILES;
            // Type 2 holds DistanceNames.Ins under the same Inches label as type 0's INCHES, so
            // two distinct enum members are shown with one label. The label alone does not tell
            // which unit index a cell holds.
            BaseSets[5, 2].UnitIndex  = (int)DistanceNames.Ins;
            BaseSets[5, 3].UnitIndex  = (int)AngleNames.De;
            BaseSets[5, 4].UnitIndex  = (int)AngleNames.R12;
            BaseSets[5, 5].UnitIndex  = (int)AreaNames.Fts;
            BaseSets[5, 28].UnitIndex = (int)AreaNames.Ins;
            BaseSets[5, 6].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[5, 7].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[5, 8].UnitIndex  = (int)MassNames.LBS;
            BaseSets[5, 9].UnitIndex  = (int)DensityNames.FtLbs;
            BaseSets[5, 22].UnitIndex = (int)DensityNames.FtLbs;
            BaseSets[5, 10].UnitIndex = (int)ForceNames.LBS;
            BaseSets[5, 11].UnitIndex = (int)ForceNames.LBS;
            BaseSets[5, 12].UnitIndex = (int)MomentNames.LBFt;
            BaseSets[5, 13].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[5, 14].UnitIndex = (int)PressureNames.Lb;
            BaseSets[5, 15].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[5, 16].UnitIndex = (int)PressureNames.Lb;
            BaseSets[5, 26].UnitIndex = (int)FlexuralRigidityNames.Lbsin2;
            BaseSets[5, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[5, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[5, 17].UnitIndex = (int)LineLoadNames.LBsFt;
            BaseSets[5, 23].UnitIndex = (int)ForcePerUnitLengthNames.LBsFt;
            BaseSets[5, 24].UnitIndex = (int)ForcePerUnitLengthNames.Lbsin;
            BaseSets[5, 27].UnitIndex = (int)ForcePerUnitLengthNames.KIPsIn;
            BaseSets[5, 18].UnitIndex = (int)MomentOfInertiaNames.In4;
            BaseSets[5, 19].UnitIndex = (int)SpeedNames.Mph;
            BaseSets[5, 20].UnitIndex = (int)TemperatureNames.F;
            
            //          SET   TYPE                                                 LABEL ID    
            BaseSets[5, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            // Type 1 keeps the Feet label, so types 0 and 1 here show Inches and Feet
            // respectively.
            BaseSets[5, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            BaseSets[5, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Mile;
            BaseSets[5, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            BaseSets[5, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[5, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Rise12;
            BaseSets[5, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_Ft2;
            BaseSets[5, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            BaseSets[5, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[5, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[5, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            BaseSets[5, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[5, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[5, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[5, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[5, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            BaseSets[5, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[5, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[5, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[5, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[5, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            BaseSets[5, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[5, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[5, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            BaseSets[5, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            BaseSets[5, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_in;
            BaseSets[5, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            BaseSets[5, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            BaseSets[5, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_mph;
            BaseSets[5, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            //          SET   TYPE     
            BaseSets[5, 0].Precision  = 3;
            // Type 0 keeps precision 3 with the INCHES unit. Set 14, whose type 0 is Ins under the
            // same label, uses 2.
            BaseSets[5, 1].Precision  = 3;
            BaseSets[5, 21].Precision = 2;
            BaseSets[5, 2].Precision  = 2;
            BaseSets[5, 3].Precision  = 2;
            BaseSets[5, 4].Precision  = 4;
            BaseSets[5, 5].Precision  = 3;
            BaseSets[5, 28].Precision = 2;
            BaseSets[5, 6].Precision  = 3;
            BaseSets[5, 7].Precision  = 3;
            BaseSets[5, 8].Precision  = 1;
            BaseSets[5, 9].Precision  = 3;
            BaseSets[5, 22].Precision = 3;
            BaseSets[5, 10].Precision = 2;
            BaseSets[5, 11].Precision = 0;
            BaseSets[5, 12].Precision = 0;
            BaseSets[5, 13].Precision = 3;
            BaseSets[5, 14].Precision = 3;
            BaseSets[5, 15].Precision = 3;
            BaseSets[5, 16].Precision = 2;
            BaseSets[5, 29].Precision = 2;
            BaseSets[5, 30].Precision = 2;
            BaseSets[5, 17].Precision = 0;
            BaseSets[5, 23].Precision = 2;
            BaseSets[5, 24].Precision = 0;
            BaseSets[5, 27].Precision = 2;
            BaseSets[5, 18].Precision = 3;
            BaseSets[5, 19].Precision = 1;
            BaseSets[5, 20].Precision = 1;


            // Type 25 is Ins here, the same member as type 2, not type 0's INCHES.
            BaseSets[5, 25].UnitIndex = (int)DistanceNames.Ins;
            BaseSets[5, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            BaseSets[5, 25].Precision = 3;

            // ------------ IFDatUS Units ------------ SET 13
          
            //          SET  TYPE     
            BaseSets[13, 0].UnitIndex  = (int)DistanceNames.IF;
            // Set 13 is written before sets 6 to 12 but touches only row 13. Its unit indices
            // equal set 4's except type 0, which is IF.
            BaseSets[13, 1].UnitIndex  = (int)DistanceNames.FF;
            BaseSets[13, 21].UnitIndex = (int)DistanceNames.MILES;
            BaseSets[13, 2].UnitIndex  = (int)DistanceNames.Ins;
            BaseSets[13, 3].UnitIndex  = (int)AngleNames.De;
            BaseSets[13, 4].UnitIndex  = (int)AngleNames.R12;
            BaseSets[13, 5].UnitIndex  = (int)AreaNames.Fts;
            BaseSets[13, 28].UnitIndex = (int)AreaNames.Ins;
            BaseSets[13, 6].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[13, 7].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[13, 8].UnitIndex  = (int)MassNames.LBS;
            BaseSets[13, 9].UnitIndex  = (int)DensityNames.FtLbs;
            BaseSets[13, 22].UnitIndex = (int)DensityNames.FtLbs;
            BaseSets[13, 10].UnitIndex = (int)ForceNames.LBS;
            BaseSets[13, 11].UnitIndex = (int)ForceNames.LBS;
            BaseSets[13, 12].UnitIndex = (int)MomentNames.LBFt;
            BaseSets[13, 13].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[13, 14].UnitIndex = (int)PressureNames.Lb;
            BaseSets[13, 15].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[13, 16].UnitIndex = (int)PressureNames.Lb;
            BaseSets[13, 17].UnitIndex = (int)LineLoadNames.LBsFt;
            BaseSets[13, 26].UnitIndex = (int)FlexuralRigidityNames.Lbsin2;
            // This set has no UnitIndex write for type 25, so that cell keeps the default unit
            // index 0.
            BaseSets[13, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[13, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[13, 23].UnitIndex = (int)ForcePerUnitLengthNames.LBsFt;
            BaseSets[13, 24].UnitIndex = (int)ForcePerUnitLengthNames.Lbsin;
            BaseSets[13, 27].UnitIndex = (int)ForcePerUnitLengthNames.KIPsIn;
            BaseSets[13, 18].UnitIndex = (int)MomentOfInertiaNames.In4;
            BaseSets[13, 19].UnitIndex = (int)SpeedNames.Mph;
            BaseSets[13, 20].UnitIndex = (int)TemperatureNames.F;

            //          SET  TYPE                                                 LABEL ID    
            BaseSets[13, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_IF;
            // Type 0 takes the IF label, and every other label in this set matches set 4's. There
            // is no label write for type 25.
            BaseSets[13, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            BaseSets[13, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Mile;
            BaseSets[13, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            BaseSets[13, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[13, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Rise12;
            BaseSets[13, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_Ft2;
            BaseSets[13, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            BaseSets[13, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[13, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[13, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            BaseSets[13, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[13, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[13, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[13, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[13, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            BaseSets[13, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[13, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[13, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[13, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[13, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            BaseSets[13, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[13, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[13, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            BaseSets[13, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            BaseSets[13, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_in;
            BaseSets[13, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            BaseSets[13, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            BaseSets[13, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_mph;
            BaseSets[13, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            //          SET   TYPE     
            BaseSets[13, 0].Precision  = 3;
            // The precisions match set 4's type for type. Type 25 is absent from this block too,
            // so its precision keeps the default along with its label.
            BaseSets[13, 1].Precision  = 3;
            BaseSets[13, 21].Precision = 2;
            BaseSets[13, 2].Precision  = 2;
            BaseSets[13, 3].Precision  = 2;
            BaseSets[13, 4].Precision  = 4;
            BaseSets[13, 5].Precision  = 3;
            BaseSets[13, 28].Precision = 2;
            BaseSets[13, 6].Precision  = 3;
            BaseSets[13, 7].Precision  = 3;
            BaseSets[13, 8].Precision  = 1;
            BaseSets[13, 9].Precision  = 3;
            BaseSets[13, 22].Precision = 3;
            BaseSets[13, 10].Precision = 2;
            BaseSets[13, 11].Precision = 0;
            BaseSets[13, 12].Precision = 0;
            BaseSets[13, 13].Precision = 3;
            BaseSets[13, 14].Precision = 3;
            BaseSets[13, 15].Precision = 3;
            BaseSets[13, 16].Precision = 2;
            BaseSets[13, 23].Precision = 2;
            BaseSets[13, 24].Precision = 0;
            BaseSets[13, 27].Precision = 2;
            BaseSets[13, 18].Precision = 3;
            BaseSets[13, 19].Precision = 1;
            BaseSets[13, 20].Precision = 1;
            // Frequency and time precisions come last here, after temperature. Their place in the
            // block has no effect, since each line addresses its own cell.
            BaseSets[13, 29].Precision = 2;
            BaseSets[13, 30].Precision = 2;

            // ------------ UKUnits ------------ SET 14
       
            //          SET   TYPE     
            BaseSets[14, 0].UnitIndex  = (int)DistanceNames.Ins;
            // Set 14 matches set 13 in every field except type 0, which is DistanceNames.Ins,
            // labelled Inches, with precision 2.
            BaseSets[14, 1].UnitIndex  = (int)DistanceNames.FF;
            BaseSets[14, 21].UnitIndex = (int)DistanceNames.MILES;
            // Types 0 and 2 end up identical in all three fields in this set: Ins, the Inches
            // label and precision 2.
            BaseSets[14, 2].UnitIndex  = (int)DistanceNames.Ins;
            BaseSets[14, 3].UnitIndex  = (int)AngleNames.De;
            BaseSets[14, 4].UnitIndex  = (int)AngleNames.R12;
            BaseSets[14, 5].UnitIndex  = (int)AreaNames.Fts;
            BaseSets[14, 28].UnitIndex = (int)AreaNames.Ins;
            BaseSets[14, 6].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[14, 7].UnitIndex  = (int)VolumeNames.Ins;
            BaseSets[14, 8].UnitIndex  = (int)MassNames.LBS;
            BaseSets[14, 9].UnitIndex  = (int)DensityNames.FtLbs;
            BaseSets[14, 22].UnitIndex = (int)DensityNames.FtLbs;
            BaseSets[14, 10].UnitIndex = (int)ForceNames.LBS;
            BaseSets[14, 11].UnitIndex = (int)ForceNames.LBS;
            BaseSets[14, 12].UnitIndex = (int)MomentNames.LBFt;

            // Line load and flexural rigidity are written before the pressure types in this block.
            // Any order works within a set because each assignment targets its own cell.
            BaseSets[14, 17].UnitIndex = (int)LineLoadNames.LBsFt;
            BaseSets[14, 26].UnitIndex = (int)FlexuralRigidityNames.Lbsin2;
            // This set has no UnitIndex write for type 25, so that cell keeps the default unit
            // index 0.
            BaseSets[14, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[14, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[14, 13].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[14, 14].UnitIndex = (int)PressureNames.Lb;
            BaseSets[14, 15].UnitIndex = (int)PressureNames.LbsFt;
            BaseSets[14, 16].UnitIndex = (int)PressureNames.Lb;
            BaseSets[14, 23].UnitIndex = (int)ForcePerUnitLengthNames.LBsFt;
            BaseSets[14, 24].UnitIndex = (int)ForcePerUnitLengthNames.Lbsin;
            BaseSets[14, 27].UnitIndex = (int)ForcePerUnitLengthNames.KIPsIn;
            BaseSets[14, 18].UnitIndex = (int)MomentOfInertiaNames.In4;
            BaseSets[14, 19].UnitIndex = (int)SpeedNames.Mph;
            BaseSets[14, 20].UnitIndex = (int)TemperatureNames.F;

            //          SET   TYPE                                            LABEL ID    
            BaseSets[14, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            // Type 0's Inches label matches set 5's, but the enum member behind it differs: set 5
            // uses INCHES, set 14 uses Ins.
            BaseSets[14, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Feet;
            BaseSets[14, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Mile;
            BaseSets[14, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_Inches;
            BaseSets[14, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[14, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Rise12;
            BaseSets[14, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_Ft2;
            BaseSets[14, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_In2;
            BaseSets[14, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[14, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_In3;
            BaseSets[14, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_LB;
            BaseSets[14, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[14, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_LB_FT3;
            BaseSets[14, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[14, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_LB;
            BaseSets[14, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_LBFT;
            BaseSets[14, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[14, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[14, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_ft2;
            BaseSets[14, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_lb_in2;
            BaseSets[14, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_lb_in2;
            BaseSets[14, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[14, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[14, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_lb_ft;
            BaseSets[14, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_ft;
            BaseSets[14, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_lb_in;
            BaseSets[14, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kip_in;
            BaseSets[14, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_in4;
            BaseSets[14, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_mph;
            BaseSets[14, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_fahrenheit;

            //          SET   TYPE     
            BaseSets[14, 0].Precision  = 2;
            // Type 0's precision of 2 is the only precision that differs from set 13. As in set
            // 13, type 25 receives no precision.
            BaseSets[14, 1].Precision  = 3;
            BaseSets[14, 21].Precision = 2;
            BaseSets[14, 2].Precision  = 2;
            BaseSets[14, 3].Precision  = 2;
            BaseSets[14, 4].Precision  = 4;
            BaseSets[14, 5].Precision  = 3;
            BaseSets[14, 28].Precision = 2;
            BaseSets[14, 6].Precision  = 3;
            BaseSets[14, 7].Precision  = 3;
            BaseSets[14, 8].Precision  = 1;
            BaseSets[14, 9].Precision  = 3;
            BaseSets[14, 22].Precision = 3;
            BaseSets[14, 10].Precision = 2;
            BaseSets[14, 11].Precision = 0;
            BaseSets[14, 12].Precision = 0;
            BaseSets[14, 13].Precision = 3;
            BaseSets[14, 14].Precision = 3;
            BaseSets[14, 15].Precision = 3;
            BaseSets[14, 16].Precision = 2;
            BaseSets[14, 23].Precision = 2;
            BaseSets[14, 24].Precision = 0;
            BaseSets[14, 27].Precision = 2;
            BaseSets[14, 18].Precision = 3;
            BaseSets[14, 19].Precision = 1;
            BaseSets[14, 20].Precision = 1;
            // Frequency and time precisions are again written after temperature, with the value 2
            // shared by every set.
            BaseSets[14, 29].Precision = 2;
            BaseSets[14, 30].Precision = 2;

            // ------------ Metric Steel ------------ SET 6
        
            //          SET   TYPE     
            BaseSets[6, 0].UnitIndex  = (int)DistanceNames.MM;
            // Set 6 gives every distance type (0, 1, 2 and 21) the MM unit, and below, the MM
            // label.
            BaseSets[6, 1].UnitIndex  = (int)DistanceNames.MM;
            BaseSets[6, 21].UnitIndex = (int)DistanceNames.MM;
            BaseSets[6, 2].UnitIndex  = (int)DistanceNames.MM;
            // The angle types go back to Ra with precision 6, as in set 0.
            BaseSets[6, 3].UnitIndex  = (int)AngleNames.Ra;
            BaseSets[6, 4].UnitIndex  = (int)AngleNames.Ra;
            // Area, volume and moment of inertia all use MM-based members here: AreaNames.MM,
            // VolumeNames.MM and MomentOfInertiaNames.MM4.
            BaseSets[6, 5].UnitIndex  = (int)AreaNames.MM;
            BaseSets[6, 28].UnitIndex = (int)AreaNames.MM;
            BaseSets[6, 6].UnitIndex  = (int)VolumeNames.MM;
            BaseSets[6, 7].UnitIndex  = (int)VolumeNames.MM;
            // Mass becomes KG, and density types 9 and 22 both take NMM, labelled N_MM3.
            BaseSets[6, 8].UnitIndex  = (int)MassNames.KG;
            BaseSets[6, 9].UnitIndex  = (int)DensityNames.NMM;
            BaseSets[6, 22].UnitIndex = (int)DensityNames.NMM;
            // Force types 10 and 11 and moment type 12 switch to KN and KNM, and pressure types 13
            // to 16 all take KPa.
            BaseSets[6, 10].UnitIndex = (int)ForceNames.KN;
            BaseSets[6, 11].UnitIndex = (int)ForceNames.KN;
            BaseSets[6, 12].UnitIndex = (int)MomentNames.KNM;
            BaseSets[6, 13].UnitIndex = (int)PressureNames.KPa;
            BaseSets[6, 14].UnitIndex = (int)PressureNames.KPa;
            BaseSets[6, 15].UnitIndex = (int)PressureNames.KPa;
            BaseSets[6, 16].UnitIndex = (int)PressureNames.KPa;
            // From set 6 onward, type 26 uses FlexuralRigidityNames.NMM with the N_mm2 label.
            BaseSets[6, 26].UnitIndex = (int)FlexuralRigidityNames.NMM;
            BaseSets[6, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[6, 30].UnitIndex = (int)TimeNames.S;
            // Line load and all three force-per-length types take the KNM member of their
            // respective enums, so type 27 no longer differs from types 23 and 24 in unit.
            BaseSets[6, 17].UnitIndex = (int)LineLoadNames.KNM;
            BaseSets[6, 23].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[6, 24].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[6, 27].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[6, 18].UnitIndex = (int)MomentOfInertiaNames.MM4;
            // Speed becomes MS, labelled m_s, and temperature below becomes C.
            BaseSets[6, 19].UnitIndex = (int)SpeedNames.MS;
            BaseSets[6, 20].UnitIndex = (int)TemperatureNames.C;

            //          SET   TYPE                                            LABEL ID    
            BaseSets[6, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            // Each label here is the MM, kN, kPa or related placeholder matching the enum member
            // above it. The Feet, LB and lb_ label IDs of the earlier sets do not appear in this
            // set.
            BaseSets[6, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[6, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[6, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[6, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            BaseSets[6, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            BaseSets[6, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            BaseSets[6, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            BaseSets[6, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            BaseSets[6, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            BaseSets[6, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            BaseSets[6, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            BaseSets[6, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            BaseSets[6, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            BaseSets[6, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            BaseSets[6, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KNM;
            BaseSets[6, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[6, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[6, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[6, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[6, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_N_mm2;
            BaseSets[6, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[6, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[6, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kN_m;
            BaseSets[6, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[6, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[6, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[6, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            BaseSets[6, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            BaseSets[6, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            //          SET   TYPE     
            BaseSets[6, 0].Precision  = 0;
            // The distance precisions are 0 for types 0, 1, 2 and 21. Type 25, written later with
            // the same MM unit, gets 3.
            BaseSets[6, 1].Precision  = 0;
            BaseSets[6, 21].Precision = 0;
            BaseSets[6, 2].Precision  = 0;
            BaseSets[6, 3].Precision  = 6;
            BaseSets[6, 4].Precision  = 6;
            BaseSets[6, 5].Precision  = 3;
            BaseSets[6, 28].Precision = 3;
            BaseSets[6, 6].Precision  = 3;
            BaseSets[6, 7].Precision  = 3;
            BaseSets[6, 8].Precision  = 3;
            BaseSets[6, 9].Precision  = 3;
            BaseSets[6, 22].Precision = 3;
            // Force and moment precisions are 2 here, against 3 in set 0 for the force types.
            BaseSets[6, 10].Precision = 2;
            BaseSets[6, 11].Precision = 2;
            BaseSets[6, 12].Precision = 2;
            BaseSets[6, 13].Precision = 3;
            BaseSets[6, 14].Precision = 3;
            BaseSets[6, 15].Precision = 3;
            BaseSets[6, 16].Precision = 3;
            // Line load and the three force-per-length types all get precision 2 in this set.
            BaseSets[6, 17].Precision = 2;
            BaseSets[6, 23].Precision = 2;
            BaseSets[6, 24].Precision = 2;
            BaseSets[6, 27].Precision = 2;
            BaseSets[6, 18].Precision = 3;
            BaseSets[6, 19].Precision = 1;
            BaseSets[6, 20].Precision = 1;

            // Type 25 uses MM like the other distance types. Its label and precision follow on the
            // next two rows.
            BaseSets[6, 25].UnitIndex = (int)DistanceNames.MM;
            BaseSets[6, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[6, 25].Precision = 3;
            // In this set the frequency and time precisions are written after type 25, outside the
            // main precision block. Without these two rows they would keep the default value.
            BaseSets[6, 29].Precision = 2;
            BaseSets[6, 30].Precision = 2;

            // ------------ Metric Foundry ------------ SET 7 
            
            //          SET   TYPE     
            BaseSets[7, 0].UnitIndex  = (int)DistanceNames.MM;
            // Set 7 splits distance by scale: types 0 and 2 are MM, type 1 is M and type 21 is KM,
            // with matching MM, M and KM labels.
            BaseSets[7, 1].UnitIndex  = (int)DistanceNames.M;
            BaseSets[7, 21].UnitIndex = (int)DistanceNames.KM;
            BaseSets[7, 2].UnitIndex  = (int)DistanceNames.MM;
            // Both angle types are De here with precision 2. This set does not use R12 for type 4,
            // so types 3 and 4 are identical.
            BaseSets[7, 3].UnitIndex  = (int)AngleNames.De;
            BaseSets[7, 4].UnitIndex  = (int)AngleNames.De;
            BaseSets[7, 5].UnitIndex  = (int)AreaNames.MM;
            BaseSets[7, 28].UnitIndex = (int)AreaNames.MM;
            BaseSets[7, 6].UnitIndex  = (int)VolumeNames.MM;
            BaseSets[7, 7].UnitIndex  = (int)VolumeNames.MM;
            BaseSets[7, 8].UnitIndex  = (int)MassNames.KG;
            // Density type 9 is NMM while type 22 is KNM, labelled N_MM3 and KN_M3.
            BaseSets[7, 9].UnitIndex  = (int)DensityNames.NMM;
            BaseSets[7, 22].UnitIndex = (int)DensityNames.KNM;
            BaseSets[7, 10].UnitIndex = (int)ForceNames.KN;
            BaseSets[7, 11].UnitIndex = (int)ForceNames.KN;
            BaseSets[7, 12].UnitIndex = (int)MomentNames.KNM;
            BaseSets[7, 13].UnitIndex = (int)PressureNames.KPa;
            BaseSets[7, 14].UnitIndex = (int)PressureNames.KPa;
            BaseSets[7, 15].UnitIndex = (int)PressureNames.KPa;
            BaseSets[7, 16].UnitIndex = (int)PressureNames.KPa;
            BaseSets[7, 26].UnitIndex = (int)FlexuralRigidityNames.NMM;
            BaseSets[7, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[7, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[7, 17].UnitIndex = (int)LineLoadNames.KNM;
            BaseSets[7, 23].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[7, 24].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[7, 27].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[7, 18].UnitIndex = (int)MomentOfInertiaNames.MM4;
            BaseSets[7, 19].UnitIndex = (int)SpeedNames.MS;
            BaseSets[7, 20].UnitIndex = (int)TemperatureNames.C;

            //          SET   TYPE                                            LABEL ID    
            BaseSets[7, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[7, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            BaseSets[7, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_KM;
            BaseSets[7, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[7, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[7, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[7, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            BaseSets[7, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            BaseSets[7, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            BaseSets[7, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            BaseSets[7, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            BaseSets[7, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            BaseSets[7, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_KN_M3;
            BaseSets[7, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            BaseSets[7, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            BaseSets[7, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KNM;
            BaseSets[7, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[7, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[7, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[7, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[7, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_N_mm2;
            BaseSets[7, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[7, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[7, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kN_m;
            BaseSets[7, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[7, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            BaseSets[7, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            BaseSets[7, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            BaseSets[7, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            BaseSets[7, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            //          SET   TYPE     
            BaseSets[7, 0].Precision  = 0;
            // The precisions of the distance types vary with their units: 0 for MM types 0 and 2,
            // 3 for M type 1 and 2 for KM type 21.
            BaseSets[7, 1].Precision  = 3;
            BaseSets[7, 21].Precision = 2;
            BaseSets[7, 2].Precision  = 0;
            BaseSets[7, 3].Precision  = 2;
            BaseSets[7, 4].Precision  = 2;
            BaseSets[7, 5].Precision  = 3;
            BaseSets[7, 28].Precision = 2;
            // Volume type 6 gets precision 0, a value no other set gives a volume type. Type 7
            // keeps 3.
            BaseSets[7, 6].Precision  = 0;
            BaseSets[7, 7].Precision  = 3;
            BaseSets[7, 8].Precision  = 1;
            BaseSets[7, 9].Precision  = 3;
            BaseSets[7, 22].Precision = 3;
            // Force type 10 gets precision 3 and type 11 gets 2, although both hold KN with the
            // same label.
            BaseSets[7, 10].Precision = 3;
            BaseSets[7, 11].Precision = 2;
            BaseSets[7, 12].Precision = 2;
            BaseSets[7, 13].Precision = 3;
            BaseSets[7, 14].Precision = 3;
            BaseSets[7, 15].Precision = 3;
            BaseSets[7, 16].Precision = 3;
            // Set 7 assigns a precision (3) to flexural rigidity type 26, which sets 0 to 6, 8,
            // 10, 13 and 14 leave unset.
            BaseSets[7, 26].Precision = 3;
            BaseSets[7, 29].Precision = 2;
            BaseSets[7, 30].Precision = 2;
            BaseSets[7, 17].Precision = 2;
            // The force-per-length types 23, 24 and 27 get precision 3, while line load type 17
            // gets 2.
            BaseSets[7, 23].Precision = 3;
            BaseSets[7, 24].Precision = 3;
            BaseSets[7, 27].Precision = 3;
            BaseSets[7, 18].Precision = 3;
            BaseSets[7, 19].Precision = 1;
            BaseSets[7, 20].Precision = 1;

            // Type 25 is MM with precision 3. It shares type 0's unit but not type 0's precision
            // of 0.
            BaseSets[7, 25].UnitIndex = (int)DistanceNames.MM;
            BaseSets[7, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[7, 25].Precision = 3;

            // ------------ Metric Timber ------------ SET 8  
            
            //          SET   TYPE     
            BaseSets[8, 0].UnitIndex  = (int)DistanceNames.CM;
            // Set 8 gives the four distance types CM with the CM label.
            BaseSets[8, 1].UnitIndex  = (int)DistanceNames.CM;
            BaseSets[8, 21].UnitIndex = (int)DistanceNames.CM;
            BaseSets[8, 2].UnitIndex  = (int)DistanceNames.CM;
            BaseSets[8, 3].UnitIndex  = (int)AngleNames.Ra;
            BaseSets[8, 4].UnitIndex  = (int)AngleNames.Ra;
            // Area type 5 is CM while type 28 is MM, labelled CM2 and MM2. Both volume types take
            // CM.
            BaseSets[8, 5].UnitIndex  = (int)AreaNames.CM;
            BaseSets[8, 28].UnitIndex = (int)AreaNames.MM;
            BaseSets[8, 6].UnitIndex  = (int)VolumeNames.CM;
            BaseSets[8, 7].UnitIndex  = (int)VolumeNames.CM;
            BaseSets[8, 8].UnitIndex  = (int)MassNames.KG;
            BaseSets[8, 9].UnitIndex  = (int)DensityNames.NMM;
            BaseSets[8, 22].UnitIndex = (int)DensityNames.NMM;
           
            // The force types use ForceNames.KG and moment uses MomentNames.KGM, labelled Force_KG
            // and Moment_KGM. ForceNames.KG and MassNames.KG come from different enums, so their
            // int values need not match.
            BaseSets[8, 10].UnitIndex = (int)ForceNames.KG;
            BaseSets[8, 11].UnitIndex = (int)ForceNames.KG;
            BaseSets[8, 12].UnitIndex = (int)MomentNames.KGM;
            // All four pressure types take KGCm with the kg_cm2 label.
            BaseSets[8, 13].UnitIndex = (int)PressureNames.KGCm;
            BaseSets[8, 14].UnitIndex = (int)PressureNames.KGCm;
            BaseSets[8, 15].UnitIndex = (int)PressureNames.KGCm;
            BaseSets[8, 16].UnitIndex = (int)PressureNames.KGCm;
            BaseSets[8, 26].UnitIndex = (int)FlexuralRigidityNames.NMM;
            BaseSets[8, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[8, 30].UnitIndex = (int)TimeNames.S;
            // Line load uses LineLoadNames.KGCm while the force-per-length types stay at KNM, so
            // type 17 and types 23, 24 and 27 hold different units here.
            BaseSets[8, 17].UnitIndex = (int)LineLoadNames.KGCm;
            BaseSets[8, 23].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[8, 24].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[8, 27].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            // Moment of inertia is CM4, labelled cm4; set 8 is the one set that uses that member.
            BaseSets[8, 18].UnitIndex = (int)MomentOfInertiaNames.CM4;
            BaseSets[8, 19].UnitIndex = (int)SpeedNames.MS;
            BaseSets[8, 20].UnitIndex = (int)TemperatureNames.C;

            //          SET   TYPE                                            LABEL ID    
            BaseSets[8, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            BaseSets[8, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            BaseSets[8, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            BaseSets[8, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            BaseSets[8, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            BaseSets[8, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            BaseSets[8, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_CM2;
            BaseSets[8, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            BaseSets[8, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_CM3;
            BaseSets[8, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_CM3;
            BaseSets[8, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            BaseSets[8, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            BaseSets[8, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            BaseSets[8, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KG;
            BaseSets[8, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KG;
            BaseSets[8, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KGM;
            BaseSets[8, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            BaseSets[8, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            BaseSets[8, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            BaseSets[8, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            BaseSets[8, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_N_mm2;
            BaseSets[8, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[8, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[8, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kg_cm;
            BaseSets[8, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[8, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[8, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[8, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_cm4;
            BaseSets[8, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            BaseSets[8, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;
            
            //          SET   TYPE     
            BaseSets[8, 0].Precision  = 1;
            // The distance precision is 1 for types 0, 1 and 21 but 0 for type 2, although all
            // four hold CM.
            BaseSets[8, 1].Precision  = 1;
            BaseSets[8, 21].Precision = 1;
            BaseSets[8, 2].Precision  = 0;
            BaseSets[8, 3].Precision  = 6;
            BaseSets[8, 4].Precision  = 6;
            BaseSets[8, 5].Precision  = 3;
            BaseSets[8, 28].Precision = 3;
            BaseSets[8, 6].Precision  = 3;
            BaseSets[8, 7].Precision  = 3;
            BaseSets[8, 8].Precision  = 3;
            BaseSets[8, 9].Precision  = 3;
            BaseSets[8, 22].Precision = 3;
            BaseSets[8, 10].Precision = 2;
            BaseSets[8, 11].Precision = 2;
            BaseSets[8, 12].Precision = 2;
            // All pressure precisions are 0 here, as in set 9. Every other set gives pressure
            // types values from 1 to 3.
            BaseSets[8, 13].Precision = 0;
            BaseSets[8, 14].Precision = 0;
            BaseSets[8, 15].Precision = 0;
            BaseSets[8, 16].Precision = 0;
            BaseSets[8, 29].Precision = 2;
            BaseSets[8, 30].Precision = 2;
            BaseSets[8, 17].Precision = 2;
            BaseSets[8, 23].Precision = 2;
            BaseSets[8, 24].Precision = 2;
            BaseSets[8, 27].Precision = 2;
            BaseSets[8, 18].Precision = 3;
            BaseSets[8, 19].Precision = 1;
            BaseSets[8, 20].Precision = 1;

            // Type 25 is MM with the MM label, although the other distance types of this set are
            // CM.
            BaseSets[8, 25].UnitIndex = (int)DistanceNames.MM;
            BaseSets[8, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[8, 25].Precision = 3;

         
            // METRIC_TI ------------ SET 9

            //          SET   TYPE     
            BaseSets[9, 0].UnitIndex  = (int)DistanceNames.CM;
            // Set 9 mixes scales: types 0 and 2 are CM, type 1 is M and type 21 is KM.
            BaseSets[9, 1].UnitIndex  = (int)DistanceNames.M;
            BaseSets[9, 21].UnitIndex = (int)DistanceNames.KM;
            BaseSets[9, 2].UnitIndex  = (int)DistanceNames.CM;
            // Both angle types are De with precision 2, as in set 7.
            BaseSets[9, 3].UnitIndex  = (int)AngleNames.De;
            BaseSets[9, 4].UnitIndex  = (int)AngleNames.De;
            BaseSets[9, 5].UnitIndex  = (int)AreaNames.CM;
            BaseSets[9, 28].UnitIndex = (int)AreaNames.MM;
            BaseSets[9, 6].UnitIndex  = (int)VolumeNames.CM;
            BaseSets[9, 7].UnitIndex  = (int)VolumeNames.CM;
            BaseSets[9, 8].UnitIndex  = (int)MassNames.KG;
            BaseSets[9, 9].UnitIndex  = (int)DensityNames.NMM;
            BaseSets[9, 22].UnitIndex = (int)DensityNames.KNM;
            BaseSets[9, 10].UnitIndex = (int)ForceNames.KG;
            BaseSets[9, 11].UnitIndex = (int)ForceNames.KG;
            BaseSets[9, 12].UnitIndex = (int)MomentNames.KGM;
            // Pressure is split across two members: types 13 and 16 take PressureNames.KGM (label
            // kg_m2), and types 14 and 15 take KGCm (label kg_cm2).
            BaseSets[9, 13].UnitIndex = (int)PressureNames.KGM;
            BaseSets[9, 14].UnitIndex = (int)PressureNames.KGCm;
            BaseSets[9, 15].UnitIndex = (int)PressureNames.KGCm;
            BaseSets[9, 16].UnitIndex = (int)PressureNames.KGM;
            BaseSets[9, 26].UnitIndex = (int)FlexuralRigidityNames.NMM;
            BaseSets[9, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[9, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[9, 17].UnitIndex = (int)LineLoadNames.KGCm;
            BaseSets[9, 23].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[9, 24].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[9, 27].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            // Moment of inertia here is MM4, not the CM4 of set 8, although area type 5 and both
            // volume types are CM.
            BaseSets[9, 18].UnitIndex = (int)MomentOfInertiaNames.MM4;
            BaseSets[9, 19].UnitIndex = (int)SpeedNames.MS;
            BaseSets[9, 20].UnitIndex = (int)TemperatureNames.C;

            //          SET   TYPE                                            LABEL ID    
            BaseSets[9, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            BaseSets[9, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            BaseSets[9, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_KM;
            BaseSets[9, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_CM;
            BaseSets[9, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[9, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[9, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_CM2;
            BaseSets[9, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            BaseSets[9, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_CM3;
            BaseSets[9, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_CM3;
            BaseSets[9, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            BaseSets[9, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            BaseSets[9, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_KN_M3;
            BaseSets[9, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KG;
            BaseSets[9, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KG;
            BaseSets[9, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KGM;
            BaseSets[9, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_m2;
            BaseSets[9, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            BaseSets[9, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_cm2;
            BaseSets[9, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kg_m2;
            BaseSets[9, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_N_mm2;
            BaseSets[9, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[9, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[9, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kg_cm;
            BaseSets[9, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[9, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            BaseSets[9, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            BaseSets[9, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            BaseSets[9, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            BaseSets[9, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            //          SET   TYPE     
            BaseSets[9, 0].Precision  = 1;
            // The distance precisions follow the units: 1 for CM type 0 on the row above, 3 for M
            // type 1, 2 for KM type 21 and 0 for CM type 2.
            BaseSets[9, 1].Precision  = 3;
            BaseSets[9, 21].Precision = 2;
            BaseSets[9, 2].Precision  = 0;
            BaseSets[9, 3].Precision  = 2;
            BaseSets[9, 4].Precision  = 2;
            BaseSets[9, 5].Precision  = 3;
            BaseSets[9, 28].Precision = 2;
            BaseSets[9, 6].Precision  = 3;
            BaseSets[9, 7].Precision  = 3;
            BaseSets[9, 8].Precision  = 1;
            BaseSets[9, 9].Precision  = 3;
            BaseSets[9, 22].Precision = 3;
            BaseSets[9, 10].Precision = 2;
            BaseSets[9, 11].Precision = 2;
            BaseSets[9, 12].Precision = 2;
            BaseSets[9, 13].Precision = 0;
            BaseSets[9, 14].Precision = 0;
            BaseSets[9, 15].Precision = 0;
            BaseSets[9, 16].Precision = 0;
            BaseSets[9, 26].Precision = 3;
            BaseSets[9, 29].Precision = 2;
            BaseSets[9, 30].Precision = 2;
            BaseSets[9, 17].Precision = 2;
            BaseSets[9, 23].Precision = 2;
            // Types 24 and 27 get precision 3 and type 23 gets 2, the same grouping as their
            // labels (kN_mm against kN_m).
            BaseSets[9, 24].Precision = 3;
            BaseSets[9, 27].Precision = 3;
            BaseSets[9, 18].Precision = 3;
            BaseSets[9, 19].Precision = 1;
            BaseSets[9, 20].Precision = 1;

            // Type 25 is MM with precision 3, unlike type 0's CM with precision 1.
            BaseSets[9, 25].UnitIndex = (int)DistanceNames.MM;
            BaseSets[9, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[9, 25].Precision = 3;

            // ------------ Metric Steel / kg cm / m kg------------ SET 10 

            //          SET   TYPE     
            BaseSets[10, 0].UnitIndex  = (int)DistanceNames.M;
            // Set 10 puts types 0, 1 and 21 at M and type 2 at MM.
            BaseSets[10, 1].UnitIndex  = (int)DistanceNames.M;
            BaseSets[10, 21].UnitIndex = (int)DistanceNames.M;
            BaseSets[10, 2].UnitIndex  = (int)DistanceNames.MM;
            // The angle types stay Ra with precision 6 here, where sets 11 and 12 use De.
            BaseSets[10, 3].UnitIndex  = (int)AngleNames.Ra;
            BaseSets[10, 4].UnitIndex  = (int)AngleNames.Ra;
            // Area and volume pair an M member for types 5 and 6 with an MM member for types 28
            // and 7, labelled M2/MM2 and M3/MM3.
            BaseSets[10, 5].UnitIndex  = (int)AreaNames.M;
            BaseSets[10, 28].UnitIndex = (int)AreaNames.MM;
            BaseSets[10, 6].UnitIndex  = (int)VolumeNames.M;
            BaseSets[10, 7].UnitIndex  = (int)VolumeNames.MM;
            BaseSets[10, 8].UnitIndex  = (int)MassNames.KG;
            // Density types 9 and 22 both take KNM here; sets 11 and 12 put type 9 at NMM.
            BaseSets[10, 9].UnitIndex  = (int)DensityNames.KNM;
            BaseSets[10, 22].UnitIndex = (int)DensityNames.KNM;
           
            BaseSets[10, 10].UnitIndex = (int)ForceNames.KN;
            BaseSets[10, 11].UnitIndex = (int)ForceNames.KN;
            BaseSets[10, 12].UnitIndex = (int)MomentNames.KNM;
            BaseSets[10, 13].UnitIndex = (int)PressureNames.KPa;
            BaseSets[10, 14].UnitIndex = (int)PressureNames.KPa;
            BaseSets[10, 15].UnitIndex = (int)PressureNames.KPa;
            BaseSets[10, 16].UnitIndex = (int)PressureNames.KPa;
            BaseSets[10, 26].UnitIndex = (int)FlexuralRigidityNames.NMM;
            BaseSets[10, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[10, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[10, 17].UnitIndex = (int)LineLoadNames.KNM;
            BaseSets[10, 23].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[10, 24].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[10, 27].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[10, 18].UnitIndex = (int)MomentOfInertiaNames.MM4;
            BaseSets[10, 19].UnitIndex = (int)SpeedNames.MS;
            BaseSets[10, 20].UnitIndex = (int)TemperatureNames.C;

            //          SET   TYPE                                            LABEL ID    
            BaseSets[10, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            BaseSets[10, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            BaseSets[10, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            BaseSets[10, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[10, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            BaseSets[10, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Radians;
            BaseSets[10, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_M2;
            BaseSets[10, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            BaseSets[10, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_M3;
            BaseSets[10, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            BaseSets[10, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            BaseSets[10, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_KN_M3;
            BaseSets[10, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_KN_M3;
            BaseSets[10, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            BaseSets[10, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            BaseSets[10, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KNM;
            BaseSets[10, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[10, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[10, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[10, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[10, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_N_mm2;
            BaseSets[10, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[10, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[10, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kN_m;
            BaseSets[10, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[10, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[10, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[10, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            BaseSets[10, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            BaseSets[10, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            //          SET   TYPE     
            BaseSets[10, 0].Precision  = 3;
            // Precision is 3 for all three M distance types and 0 for MM type 2.
            BaseSets[10, 1].Precision  = 3;
            BaseSets[10, 21].Precision = 3;
            BaseSets[10, 2].Precision  = 0;
            BaseSets[10, 3].Precision  = 6;
            BaseSets[10, 4].Precision  = 6;
            BaseSets[10, 5].Precision  = 3;
            BaseSets[10, 28].Precision = 3;
            BaseSets[10, 6].Precision  = 3;
            BaseSets[10, 7].Precision  = 3;
            BaseSets[10, 8].Precision  = 3;
            BaseSets[10, 9].Precision  = 3;
            BaseSets[10, 22].Precision = 3;
            BaseSets[10, 10].Precision = 2;
            BaseSets[10, 11].Precision = 2;
            BaseSets[10, 12].Precision = 2;
            BaseSets[10, 13].Precision = 3;
            BaseSets[10, 14].Precision = 3;
            BaseSets[10, 15].Precision = 3;
            BaseSets[10, 16].Precision = 3;
            BaseSets[10, 29].Precision = 2;
            BaseSets[10, 30].Precision = 2;
            BaseSets[10, 17].Precision = 2;
            BaseSets[10, 23].Precision = 2;
            BaseSets[10, 24].Precision = 2;
            BaseSets[10, 27].Precision = 2;
            BaseSets[10, 18].Precision = 3;
            BaseSets[10, 19].Precision = 1;
            BaseSets[10, 20].Precision = 1;

            // Type 25 takes MM like type 2, but with precision 3 where type 2 has 0.
            BaseSets[10, 25].UnitIndex = (int)DistanceNames.MM;
            BaseSets[10, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[10, 25].Precision = 3;

            // ------------ Metric Foundry / kg cm / m kg ------------ SET 11
      
            //          SET   TYPE     
            BaseSets[11, 0].UnitIndex  = (int)DistanceNames.M;
            // Set 11 differs from set 10 in unit index only at type 21 (KM), both angle types (De)
            // and density type 9 (NMM).
            BaseSets[11, 1].UnitIndex  = (int)DistanceNames.M;
            BaseSets[11, 21].UnitIndex = (int)DistanceNames.KM;
            BaseSets[11, 2].UnitIndex  = (int)DistanceNames.MM;
            // Both angle types use De with precision 6, whereas sets 7 and 9 give De precision 2.
            BaseSets[11, 3].UnitIndex  = (int)AngleNames.De;
            BaseSets[11, 4].UnitIndex  = (int)AngleNames.De;
            BaseSets[11, 5].UnitIndex  = (int)AreaNames.M;
            BaseSets[11, 28].UnitIndex = (int)AreaNames.MM;
            BaseSets[11, 6].UnitIndex  = (int)VolumeNames.M;
            BaseSets[11, 7].UnitIndex  = (int)VolumeNames.MM;
            BaseSets[11, 8].UnitIndex  = (int)MassNames.KG;
            BaseSets[11, 9].UnitIndex  = (int)DensityNames.NMM;
            BaseSets[11, 22].UnitIndex = (int)DensityNames.KNM;
            BaseSets[11, 10].UnitIndex = (int)ForceNames.KN;
            BaseSets[11, 11].UnitIndex = (int)ForceNames.KN;
            BaseSets[11, 12].UnitIndex = (int)MomentNames.KNM;
            BaseSets[11, 13].UnitIndex = (int)PressureNames.KPa;
            BaseSets[11, 14].UnitIndex = (int)PressureNames.KPa;
            BaseSets[11, 15].UnitIndex = (int)PressureNames.KPa;
            BaseSets[11, 16].UnitIndex = (int)PressureNames.KPa;
            BaseSets[11, 26].UnitIndex = (int)FlexuralRigidityNames.NMM;
            BaseSets[11, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[11, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[11, 17].UnitIndex = (int)LineLoadNames.KNM;
            BaseSets[11, 23].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[11, 24].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[11, 27].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[11, 18].UnitIndex = (int)MomentOfInertiaNames.MM4;
            BaseSets[11, 19].UnitIndex = (int)SpeedNames.MS;
            BaseSets[11, 20].UnitIndex = (int)TemperatureNames.C;

            //          SET   TYPE                                            LABEL ID    
            BaseSets[11, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            // The labels for types 24 and 27 use the kN_mm placeholder and type 23 uses kN_m, as
            // in sets 7, 9 and 12.
            BaseSets[11, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            BaseSets[11, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_KM;
            BaseSets[11, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[11, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[11, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[11, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_M2;
            BaseSets[11, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            BaseSets[11, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_M3;
            BaseSets[11, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            BaseSets[11, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            BaseSets[11, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            BaseSets[11, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_KN_M3;
            BaseSets[11, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            BaseSets[11, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            BaseSets[11, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KNM;
            BaseSets[11, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[11, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[11, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[11, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kPa;
            BaseSets[11, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_N_mm2;
            BaseSets[11, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[11, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[11, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kN_m;
            BaseSets[11, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[11, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            BaseSets[11, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            BaseSets[11, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            BaseSets[11, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            BaseSets[11, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            //          SET   TYPE     
            BaseSets[11, 0].Precision  = 3;
            // Compared with set 10, the precision of type 21 is 2, area type 28 is 2, mass is 1,
            // types 24 and 27 are 3, and type 26 gets 3 where set 10 leaves it unset.
            BaseSets[11, 1].Precision  = 3;
            BaseSets[11, 21].Precision = 2;
            BaseSets[11, 2].Precision  = 0;
            BaseSets[11, 3].Precision  = 6;
            BaseSets[11, 4].Precision  = 6;
            BaseSets[11, 5].Precision  = 3;
            BaseSets[11, 28].Precision = 2;
            BaseSets[11, 6].Precision  = 3;
            BaseSets[11, 7].Precision  = 3;
            BaseSets[11, 8].Precision  = 1;
            BaseSets[11, 9].Precision  = 3;
            BaseSets[11, 22].Precision = 3;
            BaseSets[11, 10].Precision = 2;
            BaseSets[11, 11].Precision = 2;
            BaseSets[11, 12].Precision = 2;
            BaseSets[11, 13].Precision = 3;
            BaseSets[11, 14].Precision = 3;
            BaseSets[11, 15].Precision = 3;
            BaseSets[11, 16].Precision = 3;
            BaseSets[11, 26].Precision = 3;
            BaseSets[11, 29].Precision = 2;
            BaseSets[11, 30].Precision = 2;
            BaseSets[11, 17].Precision = 2;
            BaseSets[11, 23].Precision = 2;
            BaseSets[11, 24].Precision = 3;
            BaseSets[11, 27].Precision = 3;
            BaseSets[11, 18].Precision = 3;
            BaseSets[11, 19].Precision = 1;
            BaseSets[11, 20].Precision = 1;

            // Type 25 is MM with precision 3, the group every set from 6 to 12 ends with.
            BaseSets[11, 25].UnitIndex = (int)DistanceNames.MM;
            BaseSets[11, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[11, 25].Precision = 3;

            // ------------ Metric Timber / kg cm / m kg------------ SET 12
            
            //          SET   TYPE     
            BaseSets[12, 0].UnitIndex  = (int)DistanceNames.M;
            // Set 12 repeats set 11's unit indices except for the pressure types.
            BaseSets[12, 1].UnitIndex  = (int)DistanceNames.M;
            BaseSets[12, 21].UnitIndex = (int)DistanceNames.KM;
            BaseSets[12, 2].UnitIndex  = (int)DistanceNames.MM;
            BaseSets[12, 3].UnitIndex  = (int)AngleNames.De;
            BaseSets[12, 4].UnitIndex  = (int)AngleNames.De;
            BaseSets[12, 5].UnitIndex  = (int)AreaNames.M;
            BaseSets[12, 28].UnitIndex = (int)AreaNames.MM;
            BaseSets[12, 6].UnitIndex  = (int)VolumeNames.M;
            BaseSets[12, 7].UnitIndex  = (int)VolumeNames.MM;
            BaseSets[12, 8].UnitIndex  = (int)MassNames.KG;
            BaseSets[12, 9].UnitIndex  = (int)DensityNames.NMM;
            BaseSets[12, 22].UnitIndex = (int)DensityNames.KNM;
            BaseSets[12, 10].UnitIndex = (int)ForceNames.KN;
            BaseSets[12, 11].UnitIndex = (int)ForceNames.KN;
            BaseSets[12, 12].UnitIndex = (int)MomentNames.KNM;
            // Pressure types 13, 15 and 16 use PressureNames.KNM (label kN_m2) and type 14 uses
            // PaMM (label kN_mm2). No other set uses either member.
            BaseSets[12, 13].UnitIndex = (int)PressureNames.KNM;
            BaseSets[12, 14].UnitIndex = (int)PressureNames.PaMM;
            BaseSets[12, 15].UnitIndex = (int)PressureNames.KNM;
            BaseSets[12, 16].UnitIndex = (int)PressureNames.KNM;
            BaseSets[12, 26].UnitIndex = (int)FlexuralRigidityNames.NMM;
            BaseSets[12, 29].UnitIndex = (int)FrequencyNames.Hz;
            BaseSets[12, 30].UnitIndex = (int)TimeNames.S;
            BaseSets[12, 17].UnitIndex = (int)LineLoadNames.KNM;
            BaseSets[12, 23].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[12, 24].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[12, 27].UnitIndex = (int)ForcePerUnitLengthNames.KNM;
            BaseSets[12, 18].UnitIndex = (int)MomentOfInertiaNames.MM4;
            BaseSets[12, 19].UnitIndex = (int)SpeedNames.MS;
            BaseSets[12, 20].UnitIndex = (int)TemperatureNames.C;

            //          SET   TYPE                                            LABEL ID    
            BaseSets[12, 0].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            BaseSets[12, 1].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_M;
            BaseSets[12, 21].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_KM;
            BaseSets[12, 2].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[12, 3].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[12, 4].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Angle_Degrees;
            BaseSets[12, 5].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_M2;
            BaseSets[12, 28].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Area_MM2;
            BaseSets[12, 6].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_M3;
            BaseSets[12, 7].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Volume_MM3;
            BaseSets[12, 8].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Mass_KG;
            BaseSets[12, 9].LabelID  = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_N_MM3;
            BaseSets[12, 22].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Density_KN_M3;
            BaseSets[12, 10].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            BaseSets[12, 11].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Force_KN;
            BaseSets[12, 12].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Moment_KNM;
            // Every label outside the pressure types matches set 11's.
            BaseSets[12, 13].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kN_m2;
            BaseSets[12, 14].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kN_mm2;
            BaseSets[12, 15].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kN_m2;
            BaseSets[12, 16].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Pressure_kN_m2;
            BaseSets[12, 26].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_FlexuralRigidity_N_mm2;
            BaseSets[12, 29].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Frequency_Hz;
            BaseSets[12, 30].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Time_s;
            BaseSets[12, 17].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_LineLoad_kN_m;
            BaseSets[12, 23].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_m;
            BaseSets[12, 24].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            BaseSets[12, 27].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_ForcePerUnitLength_kN_mm;
            BaseSets[12, 18].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_MomentOfInertia_mm4;
            BaseSets[12, 19].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Speed_m_s;
            BaseSets[12, 20].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Temperature_celsius;

            //          SET   TYPE     
            BaseSets[12, 0].Precision  = 3;
            // The precisions equal set 11's except pressure type 14, which is 1 here instead of 3.
            BaseSets[12, 1].Precision  = 3;
            BaseSets[12, 21].Precision = 2;
            BaseSets[12, 2].Precision  = 0;
            BaseSets[12, 3].Precision  = 6;
            BaseSets[12, 4].Precision  = 6;
            BaseSets[12, 5].Precision  = 3;
            BaseSets[12, 28].Precision = 2;
            BaseSets[12, 6].Precision  = 3;
            BaseSets[12, 7].Precision  = 3;
            BaseSets[12, 8].Precision  = 1;
            BaseSets[12, 9].Precision  = 3;
            BaseSets[12, 22].Precision = 3;
            BaseSets[12, 10].Precision = 2;								   
            BaseSets[12, 11].Precision = 2;
            BaseSets[12, 12].Precision = 2;
            BaseSets[12, 13].Precision = 3;
            BaseSets[12, 14].Precision = 1;
            BaseSets[12, 15].Precision = 3;
            BaseSets[12, 16].Precision = 3;
            BaseSets[12, 26].Precision = 3;
            BaseSets[12, 29].Precision = 2;
            BaseSets[12, 30].Precision = 2;
            BaseSets[12, 17].Precision = 2;
            BaseSets[12, 23].Precision = 2;
            BaseSets[12, 24].Precision = 3;
            BaseSets[12, 27].Precision = 3;
            BaseSets[12, 18].Precision = 3;
            BaseSets[12, 19].Precision = 1;
            BaseSets[12, 20].Precision = 1;

            // Type 25 closes the table. Sets 0 to 12 each end with this three-field group for type
            // 25, while sets 13 and 14 have none.
            BaseSets[12, 25].UnitIndex = (int)DistanceNames.MM;
            BaseSets[12, 25].LabelID = LocalizedStrings.Strings.ID.UnitLabelPlaceHolder_Distance_MM;
            BaseSets[12, 25].Precision = 3;
        }
    }
}
