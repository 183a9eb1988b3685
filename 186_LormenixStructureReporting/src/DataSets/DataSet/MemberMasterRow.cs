/*
 * Stores one member record for reporting as named field entries rather than backing fields. The
 * parameterless constructor registers each field in the inherited containedFields collection under
 * its property name, with a label and description from the statically imported ReportStrings, a
 * declared type and a default of that type. Each property getter then looks up its entry by the
 * same nameof key and casts the stored Value back to the property's type, and each setter writes
 * Value in place. Because lookups only find entries the constructor added, that registration must
 * happen before any property is used, which is why the copy constructor chains to it first.
 */
using System;

using LormeNix.Structure.Reporting.OfsDataProvider;

using static LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
    /// <summary>
    /// Each property is a thin typed view over one entry of containedFields, so the row's data
    /// lives in the collection inherited from BaseReportingRow, not in per-property storage.
    /// </summary>
    public class MemberMasterRow : BaseReportingRow
    {
        /// <summary>
        /// Pattern used by every property below: the key is nameof the property itself, so renaming
        /// a property changes the key in the getter, setter and constructor registration together
        /// and keeps them matched. The getter expects Value to hold a float, and the constructor's
        /// 0.0f default plus this typed setter keep it that way; on a fresh row ActualBoardFootage
        /// reads back as 0 without any assignment.
        /// </summary>
        public float ActualBoardFootage
        {
            get { return (float)containedFields[nameof(MemberMasterRow.ActualBoardFootage)].Value; }
            // The setter replaces Value on the existing entry rather than adding one, so the
            // label, description and declared type set at construction stay unchanged.
            set { containedFields[nameof(MemberMasterRow.ActualBoardFootage)].Value = value; }
        }

        public float ActualLinearFootage
        {
            get { return (float)containedFields[nameof(MemberMasterRow.ActualLinearFootage)].Value; }
            set { containedFields[nameof(MemberMasterRow.ActualLinearFootage)].Value = value; }
        }

        /// <summary>
        /// BoardFootage and BoardFootageActualLength are separate stored values; this class
        /// computes neither, so a report that shows both relies on whoever fills the row to set
        /// each one.
        /// </summary>
        public float BoardFootage
        {
            get { return (float)containedFields[nameof(MemberMasterRow.BoardFootage)].Value; }
            set { containedFields[nameof(MemberMasterRow.BoardFootage)].Value = value; }
        }

        public float BoardFootageActualLength
        {
            get { return (float)containedFields[nameof(MemberMasterRow.BoardFootageActualLength)].Value; }
            set { containedFields[nameof(MemberMasterRow.BoardFootageActualLength)].Value = value; }
        }

        /// <summary>
        /// Guid fields start as Guid.Empty, so an identifier that was never set reads back as
        /// Guid.Empty instead of failing the Guid cast.
        /// </summary>
        public Guid ComponentID
        {
            get { return (Guid)containedFields[nameof(MemberMasterRow.ComponentID)].Value; }
            set { containedFields[nameof(MemberMasterRow.ComponentID)].Value = value; }
        }

        public float Depth
        {
            get { return (float)containedFields[nameof(MemberMasterRow.Depth)].Value; }
            set { containedFields[nameof(MemberMasterRow.Depth)].Value = value; }
        }

        /// <summary>
        /// Stored as text, unlike the float RippedStudAngle, so any numeric use of this angle needs
        /// parsing by the reader; an unset value reads as String.Empty.
        /// </summary>
        public string EndBevelAngle
        {
            get { return (string)containedFields[nameof(MemberMasterRow.EndBevelAngle)].Value; }
            set { containedFields[nameof(MemberMasterRow.EndBevelAngle)].Value = value; }
        }

        public string EndMiterAngle
        {
            get { return (string)containedFields[nameof(MemberMasterRow.EndMiterAngle)].Value; }
            set { containedFields[nameof(MemberMasterRow.EndMiterAngle)].Value = value; }
        }

        /// <summary>
        /// The corner coordinates, left-hand ones here and right-hand ones further down, are eight
        /// independent float fields; nothing in this class checks or derives one from another, so
        /// the producer of the row must set them consistently.
        /// </summary>
        public float BottomLeftX
        {
            get { return (float)containedFields[nameof(MemberMasterRow.BottomLeftX)].Value; }
            set { containedFields[nameof(MemberMasterRow.BottomLeftX)].Value = value; }
        }

        public float BottomLeftY
        {
            get { return (float)containedFields[nameof(MemberMasterRow.BottomLeftY)].Value; }
            set { containedFields[nameof(MemberMasterRow.BottomLeftY)].Value = value; }
        }

        public float TopLeftX
        {
            get { return (float)containedFields[nameof(MemberMasterRow.TopLeftX)].Value; }
            set { containedFields[nameof(MemberMasterRow.TopLeftX)].Value = value; }
        }

        public float TopLeftY
        {
            get { return (float)containedFields[nameof(MemberMasterRow.TopLeftY)].Value; }
            set { containedFields[nameof(MemberMasterRow.TopLeftY)].Value = value; }
        }

        public float Height
        {
            get { return (float)containedFields[nameof(MemberMasterRow.Height)].Value; }
            set { containedFields[nameof(MemberMasterRow.Height)].Value = value; }
        }

        /// <summary>
        /// ID, ParentID, LevelID, WallID, ComponentID, MaterialID and MFRefUnitID are seven
        /// separate Guid fields; no link between them is checked or enforced here, and the row only
        /// carries what the caller supplies.
        /// </summary>
        public Guid ID
        {
            get { return (Guid)containedFields[nameof(MemberMasterRow.ID)].Value; }
            set { containedFields[nameof(MemberMasterRow.ID)].Value = value; }
        }

        /// <summary>
        /// Boolean flags default to false, so a row built without setting them reports every flag
        /// as off; the getter's cast expects a bool in Value.
        /// </summary>
        public bool IsPrecut
        {
            get { return (bool)containedFields[nameof(MemberMasterRow.IsPrecut)].Value; }
            set { containedFields[nameof(MemberMasterRow.IsPrecut)].Value = value; }
        }

        public bool IsFlat
        {
            get { return (bool)containedFields[nameof(MemberMasterRow.IsFlat)].Value; }
            set { containedFields[nameof(MemberMasterRow.IsFlat)].Value = value; }
        }

        public bool IsLoose
        {
            get { return (bool)containedFields[nameof(MemberMasterRow.IsLoose)].Value; }
            set { containedFields[nameof(MemberMasterRow.IsLoose)].Value = value; }
        }

        public bool IsThinned
        {
            get { return (bool)containedFields[nameof(MemberMasterRow.IsThinned)].Value; }
            set { containedFields[nameof(MemberMasterRow.IsThinned)].Value = value; }
        }

        public string Label
        {
            get { return (string)containedFields[nameof(MemberMasterRow.Label)].Value; }
            set { containedFields[nameof(MemberMasterRow.Label)].Value = value; }
        }

        /// <summary>
        /// LeftBevel, LeftMiter, RightBevel and RightMiter are text fields kept apart from the
        /// Start and End bevel and miter angles; this class stores and copies each one separately
        /// and never derives one from another.
        /// </summary>
        public string LeftBevel
        {
            get { return (string)containedFields[nameof(MemberMasterRow.LeftBevel)].Value; }
            set { containedFields[nameof(MemberMasterRow.LeftBevel)].Value = value; }
        }

        public string LeftMiter
        {
            get { return (string)containedFields[nameof(MemberMasterRow.LeftMiter)].Value; }
            set { containedFields[nameof(MemberMasterRow.LeftMiter)].Value = value; }
        }

        /// <summary>
        /// Length and StockLength are independent floats; no comparison or limit between them is
        /// applied here.
        /// </summary>
        public float Length
        {
            get { return (float)containedFields[nameof(MemberMasterRow.Length)].Value; }
            set { containedFields[nameof(MemberMasterRow.Length)].Value = value; }
        }

        public Guid LevelID
        {
            get { return (Guid)containedFields[nameof(MemberMasterRow.LevelID)].Value; }
            set { containedFields[nameof(MemberMasterRow.LevelID)].Value = value; }
        }

        /// <summary>
        /// Footage comes in plain, Actual and Nominal forms, each its own float field defaulting to
        /// 0; none is computed from Length, Width or Depth in this class, so every form a report
        /// reads must be filled by the producer.
        /// </summary>
        public float LinearFootage
        {
            get { return (float)containedFields[nameof(MemberMasterRow.LinearFootage)].Value; }
            set { containedFields[nameof(MemberMasterRow.LinearFootage)].Value = value; }
        }

        public Guid MaterialID
        {
            get { return (Guid)containedFields[nameof(MemberMasterRow.MaterialID)].Value; }
            set { containedFields[nameof(MemberMasterRow.MaterialID)].Value = value; }
        }

        public string MaterialName
        {
            get { return (string)containedFields[nameof(MemberMasterRow.MaterialName)].Value; }
            set { containedFields[nameof(MemberMasterRow.MaterialName)].Value = value; }
        }

        public string MaterialType
        {
            get { return (string)containedFields[nameof(MemberMasterRow.MaterialType)].Value; }
            set { containedFields[nameof(MemberMasterRow.MaterialType)].Value = value; }
        }

        public bool MemberIsVertical
        {
            get { return (bool)containedFields[nameof(MemberMasterRow.MemberIsVertical)].Value; }
            set { containedFields[nameof(MemberMasterRow.MemberIsVertical)].Value = value; }
        }

        public string MemberTypeName
        {
            get { return (string)containedFields[nameof(MemberMasterRow.MemberTypeName)].Value; }
            set { containedFields[nameof(MemberMasterRow.MemberTypeName)].Value = value; }
        }

        public Guid MFRefUnitID
        {
            get { return (Guid)containedFields[nameof(MemberMasterRow.MFRefUnitID)].Value; }
            set { containedFields[nameof(MemberMasterRow.MFRefUnitID)].Value = value; }
        }

        public float NominalBoardFootage
        {
            get { return (float)containedFields[nameof(MemberMasterRow.NominalBoardFootage)].Value; }
            set { containedFields[nameof(MemberMasterRow.NominalBoardFootage)].Value = value; }
        }

        public float NominalBoardFootageActualLength
        {
            get { return (float)containedFields[nameof(MemberMasterRow.NominalBoardFootageActualLength)].Value; }
            set { containedFields[nameof(MemberMasterRow.NominalBoardFootageActualLength)].Value = value; }
        }

        public float NominalLinearFootage
        {
            get { return (float)containedFields[nameof(MemberMasterRow.NominalLinearFootage)].Value; }
            set { containedFields[nameof(MemberMasterRow.NominalLinearFootage)].Value = value; }
        }

        public Guid ParentID
        {
            get { return (Guid)containedFields[nameof(MemberMasterRow.ParentID)].Value; }
            set { containedFields[nameof(MemberMasterRow.ParentID)].Value = value; }
        }

        public string PartCode
        {
            get { return (string)containedFields[nameof(MemberMasterRow.PartCode)].Value; }
            set { containedFields[nameof(MemberMasterRow.PartCode)].Value = value; }
        }

        public string PitchAng
        {
            get { return (string)containedFields[nameof(MemberMasterRow.PitchAng)].Value; }
            set { containedFields[nameof(MemberMasterRow.PitchAng)].Value = value; }
        }

        /// <summary>
        /// Plies and TypeID are the two int fields; the getter's int cast relies on the constructor
        /// registering them with the int literal 0 rather than a float default.
        /// </summary>
        public int Plies
        {
            get { return (int)containedFields[nameof(MemberMasterRow.Plies)].Value; }
            set { containedFields[nameof(MemberMasterRow.Plies)].Value = value; }
        }

        /// <summary>
        /// PriceEach, PricePerCostMethod and the text PricingMethod are stored side by side with no
        /// calculation; this class neither multiplies nor rounds prices.
        /// </summary>
        public float PriceEach
        {
            get { return (float)containedFields[nameof(MemberMasterRow.PriceEach)].Value; }
            set { containedFields[nameof(MemberMasterRow.PriceEach)].Value = value; }
        }

        public float PricePerCostMethod
        {
            get { return (float)containedFields[nameof(MemberMasterRow.PricePerCostMethod)].Value; }
            set { containedFields[nameof(MemberMasterRow.PricePerCostMethod)].Value = value; }
        }

        public string PricingMethod
        {
            get { return (string)containedFields[nameof(MemberMasterRow.PricingMethod)].Value; }
            set { containedFields[nameof(MemberMasterRow.PricingMethod)].Value = value; }
        }

        /// <summary>
        /// Plain float measure defaulting to 0, so a 0 read back cannot tell an unset field from a
        /// true zero; the same holds for TrenchDepth and the other float fields.
        /// </summary>
        public float RebateDistance
        {
            get { return (float)containedFields[nameof(MemberMasterRow.RebateDistance)].Value; }
            set { containedFields[nameof(MemberMasterRow.RebateDistance)].Value = value; }
        }

        public string RightBevel
        {
            get { return (string)containedFields[nameof(MemberMasterRow.RightBevel)].Value; }
            set { containedFields[nameof(MemberMasterRow.RightBevel)].Value = value; }
        }

        public string RightMiter
        {
            get { return (string)containedFields[nameof(MemberMasterRow.RightMiter)].Value; }
            set { containedFields[nameof(MemberMasterRow.RightMiter)].Value = value; }
        }

        /// <summary>
        /// Unlike the bevel and miter angles, this angle is a float and can be used numerically
        /// without parsing; RippedStudLongWidth and RippedStudShortWidth sit beside it as plain
        /// floats with no relation enforced.
        /// </summary>
        public float RippedStudAngle
        {
            get { return (float)containedFields[nameof(MemberMasterRow.RippedStudAngle)].Value; }
            set { containedFields[nameof(MemberMasterRow.RippedStudAngle)].Value = value; }
        }

        public float RippedStudLongWidth
        {
            get { return (float)containedFields[nameof(MemberMasterRow.RippedStudLongWidth)].Value; }
            set { containedFields[nameof(MemberMasterRow.RippedStudLongWidth)].Value = value; }
        }

        public float RippedStudShortWidth
        {
            get { return (float)containedFields[nameof(MemberMasterRow.RippedStudShortWidth)].Value; }
            set { containedFields[nameof(MemberMasterRow.RippedStudShortWidth)].Value = value; }
        }

        public string StartBevelAngle
        {
            get { return (string)containedFields[nameof(MemberMasterRow.StartBevelAngle)].Value; }
            set { containedFields[nameof(MemberMasterRow.StartBevelAngle)].Value = value; }
        }

        public string StartMiterAngle
        {
            get { return (string)containedFields[nameof(MemberMasterRow.StartMiterAngle)].Value; }
            set { containedFields[nameof(MemberMasterRow.StartMiterAngle)].Value = value; }
        }

        /// <summary>
        /// Right-hand corner coordinates, stored independently of the left-hand ones above.
        /// </summary>
        public float BottomRightX
        {
            get { return (float)containedFields[nameof(MemberMasterRow.BottomRightX)].Value; }
            set { containedFields[nameof(MemberMasterRow.BottomRightX)].Value = value; }
        }

        public float BottomRightY
        {
            get { return (float)containedFields[nameof(MemberMasterRow.BottomRightY)].Value; }
            set { containedFields[nameof(MemberMasterRow.BottomRightY)].Value = value; }
        }

        public float TopRightX
        {
            get { return (float)containedFields[nameof(MemberMasterRow.TopRightX)].Value; }
            set { containedFields[nameof(MemberMasterRow.TopRightX)].Value = value; }
        }

        public float TopRightY
        {
            get { return (float)containedFields[nameof(MemberMasterRow.TopRightY)].Value; }
            set { containedFields[nameof(MemberMasterRow.TopRightY)].Value = value; }
        }

        public float StockLength
        {
            get { return (float)containedFields[nameof(MemberMasterRow.StockLength)].Value; }
            set { containedFields[nameof(MemberMasterRow.StockLength)].Value = value; }
        }

        public float Thickness
        {
            get { return (float)containedFields[nameof(MemberMasterRow.Thickness)].Value; }
            set { containedFields[nameof(MemberMasterRow.Thickness)].Value = value; }
        }

        public float TrenchDepth
        {
            get { return (float)containedFields[nameof(MemberMasterRow.TrenchDepth)].Value; }
            set { containedFields[nameof(MemberMasterRow.TrenchDepth)].Value = value; }
        }

        /// <summary>
        /// TypeDisplayName, TypeName, MemberTypeName and TypeID are separate fields; the row keeps
        /// no mapping between the numeric TypeID and any of the names.
        /// </summary>
        public string TypeDisplayName
        {
            get { return (string)containedFields[nameof(MemberMasterRow.TypeDisplayName)].Value; }
            set { containedFields[nameof(MemberMasterRow.TypeDisplayName)].Value = value; }
        }

        /// <summary>
        /// The only untyped field: the getter returns Value with no cast and the setter accepts any
        /// object, so no type check happens here and readers must cast it themselves. Its default
        /// is null, so on a row where TypeEnum was never set, a reader that casts it to a value
        /// type will throw.
        /// </summary>
        public object TypeEnum
        {
            get { return containedFields[nameof(MemberMasterRow.TypeEnum)].Value; }
            set { containedFields[nameof(MemberMasterRow.TypeEnum)].Value = value; }
        }

        public int TypeID
        {
            get { return (int)containedFields[nameof(MemberMasterRow.TypeID)].Value; }
            set { containedFields[nameof(MemberMasterRow.TypeID)].Value = value; }
        }

        public string TypeName
        {
            get { return (string)containedFields[nameof(MemberMasterRow.TypeName)].Value; }
            set { containedFields[nameof(MemberMasterRow.TypeName)].Value = value; }
        }

        public Guid WallID
        {
            get { return (Guid)containedFields[nameof(MemberMasterRow.WallID)].Value; }
            set { containedFields[nameof(MemberMasterRow.WallID)].Value = value; }
        }

        public float Width
        {
            get { return (float)containedFields[nameof(MemberMasterRow.Width)].Value; }
            set { containedFields[nameof(MemberMasterRow.Width)].Value = value; }
        }

        /// <summary>
        /// CubicVolume and NominalCubicVolume are plain floats set by the caller; nothing here
        /// derives them from Width, Depth, Height or Length.
        /// </summary>
        public float CubicVolume
        {
            get { return (float)containedFields[nameof(MemberMasterRow.CubicVolume)].Value; }
            set { containedFields[nameof(MemberMasterRow.CubicVolume)].Value = value; }
        }

        public float NominalCubicVolume
        {
            get { return (float)containedFields[nameof(MemberMasterRow.NominalCubicVolume)].Value; }
            set { containedFields[nameof(MemberMasterRow.NominalCubicVolume)].Value = value; }
        }

        /// <summary>
        /// Kept as its own text field beside MaterialName, so both names can be reported; neither
        /// overwrites the other in this class.
        /// </summary>
        public string OriginalMaterialName
        {
            get { return (string)containedFields[nameof(MemberMasterRow.OriginalMaterialName)].Value; }
            set { containedFields[nameof(MemberMasterRow.OriginalMaterialName)].Value = value; }
        }

        /// <summary>
        /// Registers every field before any property can be used. Each entry gets the property name
        /// both as key and as its own name, a label and description from ReportStrings, the
        /// declared type and a default of that same type. A new property needs a matching Add here,
        /// because its getter and setter only index entries that already exist.
        /// </summary>
        public MemberMasterRow() : base()
        {
            // Float fields use the literal 0.0f rather than 0 or 0.0, so the stored default
            // matches the float cast in the getter and an unfilled row reads cleanly.
            containedFields.Add(nameof(ActualBoardFootage), new DataSetInternalField(nameof(ActualBoardFootage), ActualBoardFootageLabel, ActualBoardFootageDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(ActualLinearFootage), new DataSetInternalField(nameof(ActualLinearFootage), ActualLinearFootageLabel, ActualLinearFootageDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(BoardFootage), new DataSetInternalField(nameof(BoardFootage), BoardFootageLabel, BoardFootageDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(BoardFootageActualLength), new DataSetInternalField(nameof(BoardFootageActualLength), BoardFootageActualLengthLabel, BoardFootageActualLengthDescription, typeof(float), 0.0f));

            // Guid fields start as Guid.Empty, which gives the Guid cast a value instead of null.
            containedFields.Add(nameof(ComponentID), new DataSetInternalField(nameof(ComponentID), ComponentIDLabel, ComponentIDDescription, typeof(Guid), Guid.Empty));

            containedFields.Add(nameof(Depth), new DataSetInternalField(nameof(Depth), DepthLabel, DepthDescription, typeof(float), 0.0f));

            // Text fields start as String.Empty, so a fresh row reports empty text rather than
            // null.
            containedFields.Add(nameof(EndBevelAngle), new DataSetInternalField(nameof(EndBevelAngle), EndBevelAngleLabel, EndBevelAngleDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(EndMiterAngle), new DataSetInternalField(nameof(EndMiterAngle), EndMiterAngleLabel, EndMiterAngleDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(BottomLeftX), new DataSetInternalField(nameof(BottomLeftX), BottomLeftXLabel, BottomLeftXDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(BottomLeftY), new DataSetInternalField(nameof(BottomLeftY), BottomLeftYLabel, BottomLeftYDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(TopLeftX), new DataSetInternalField(nameof(TopLeftX), TopLeftXLabel, TopLeftXDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(TopLeftY), new DataSetInternalField(nameof(TopLeftY), TopLeftYLabel, TopLeftYDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(Height), new DataSetInternalField(nameof(Height), HeightLabel, HeightDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(ID), new DataSetInternalField(nameof(ID), IDLabel, IDDescription, typeof(Guid), Guid.Empty));

            // Flags are registered with false, the value a getter returns until a setter runs.
            containedFields.Add(nameof(IsPrecut), new DataSetInternalField(nameof(IsPrecut), IsPrecutLabel, IsPrecutDescription, typeof(bool), false));

            containedFields.Add(nameof(IsFlat), new DataSetInternalField(nameof(IsFlat), IsFlatLabel, IsFlatDescription, typeof(bool), false));

            containedFields.Add(nameof(IsLoose), new DataSetInternalField(nameof(IsLoose), IsLooseLabel, IsLooseDescription, typeof(bool), false));

            containedFields.Add(nameof(IsThinned), new DataSetInternalField(nameof(IsThinned), IsThinnedLabel, IsThinnedDescription, typeof(bool), false));

            containedFields.Add(nameof(Label), new DataSetInternalField(nameof(Label), LabelLabel, LabelDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(LeftBevel), new DataSetInternalField(nameof(LeftBevel), LeftBevelLabel, LeftBevelDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(LeftMiter), new DataSetInternalField(nameof(LeftMiter), LeftMiterLabel, LeftMiterDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(Length), new DataSetInternalField(nameof(Length), LengthLabel, LengthDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(LevelID), new DataSetInternalField(nameof(LevelID), LevelIDLabel, LevelIDDescription, typeof(Guid), Guid.Empty));

            containedFields.Add(nameof(LinearFootage), new DataSetInternalField(nameof(LinearFootage), LinearFootageLabel, LinearFootageDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(MaterialID), new DataSetInternalField(nameof(MaterialID), MaterialIDLabel, MaterialIDDescription, typeof(Guid), Guid.Empty));

            containedFields.Add(nameof(MaterialName), new DataSetInternalField(nameof(MaterialName), MaterialNameLabel, MaterialNameDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(MaterialType), new DataSetInternalField(nameof(MaterialType), MaterialTypeLabel, MaterialTypeDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(MemberIsVertical), new DataSetInternalField(nameof(MemberIsVertical), MemberIsVerticalLabel, MemberIsVerticalDescription, typeof(bool), false));

            containedFields.Add(nameof(MemberTypeName), new DataSetInternalField(nameof(MemberTypeName), MemberTypeNameLabel, MemberTypeNameDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(MFRefUnitID), new DataSetInternalField(nameof(MFRefUnitID), MFRefUnitIDLabel, MFRefUnitIDDescription, typeof(Guid), Guid.Empty));

            containedFields.Add(nameof(NominalBoardFootage), new DataSetInternalField(nameof(NominalBoardFootage), NominalBoardFootageLabel, NominalBoardFootageDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(NominalBoardFootageActualLength), new DataSetInternalField(nameof(NominalBoardFootageActualLength), NominalBoardFootageActualLengthLabel, NominalBoardFootageActualLengthDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(NominalLinearFootage), new DataSetInternalField(nameof(NominalLinearFootage), NominalLinearFootageLabel, NominalLinearFootageDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(ParentID), new DataSetInternalField(nameof(ParentID), ParentIDLabel, ParentIDDescription, typeof(Guid), Guid.Empty));

            containedFields.Add(nameof(PartCode), new DataSetInternalField(nameof(PartCode), PartCodeLabel, PartCodeDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(PitchAng), new DataSetInternalField(nameof(PitchAng), PitchAngLabel, PitchAngDescription, typeof(string), String.Empty));

            // The int default is the literal 0, matching typeof(int) and the int cast in Plies.
            containedFields.Add(nameof(Plies), new DataSetInternalField(nameof(Plies), PliesLabel, PliesDescription, typeof(int), 0));

            containedFields.Add(nameof(PriceEach), new DataSetInternalField(nameof(PriceEach), PriceEachLabel, PriceEachDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(PricePerCostMethod), new DataSetInternalField(nameof(PricePerCostMethod), PricePerCostMethodLabel, PricePerCostMethodDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(PricingMethod), new DataSetInternalField(nameof(PricingMethod), PricingMethodLabel, PricingMethodDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(RebateDistance), new DataSetInternalField(nameof(RebateDistance), RebateDistanceLabel, RebateDistanceDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(RightBevel), new DataSetInternalField(nameof(RightBevel), RightBevelLabel, RightBevelDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(RightMiter), new DataSetInternalField(nameof(RightMiter), RightMiterLabel, RightMiterDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(RippedStudAngle), new DataSetInternalField(nameof(RippedStudAngle), RippedStudAngleLabel, RippedStudAngleDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(RippedStudLongWidth), new DataSetInternalField(nameof(RippedStudLongWidth), RippedStudLongWidthLabel, RippedStudLongWidthDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(RippedStudShortWidth), new DataSetInternalField(nameof(RippedStudShortWidth), RippedStudShortWidthLabel, RippedStudShortWidthDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(StartBevelAngle), new DataSetInternalField(nameof(StartBevelAngle), StartBevelAngleLabel, StartBevelAngleDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(StartMiterAngle), new DataSetInternalField(nameof(StartMiterAngle), StartMiterAngleLabel, StartMiterAngleDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(BottomRightX), new DataSetInternalField(nameof(BottomRightX), BottomRightXLabel, BottomRightXDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(BottomRightY), new DataSetInternalField(nameof(BottomRightY), BottomRightYLabel, BottomRightYDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(TopRightX), new DataSetInternalField(nameof(TopRightX), TopRightXLabel, TopRightXDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(TopRightY), new DataSetInternalField(nameof(TopRightY), TopRightYLabel, TopRightYDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(StockLength), new DataSetInternalField(nameof(StockLength), StockLengthLabel, StockLengthDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(Thickness), new DataSetInternalField(nameof(Thickness), ThicknessLabel, ThicknessDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(TrenchDepth), new DataSetInternalField(nameof(TrenchDepth), TrenchDepthLabel, TrenchDepthDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(TypeDisplayName), new DataSetInternalField(nameof(TypeDisplayName), TypeDisplayNameLabel, TypeDisplayNameDescription, typeof(string), String.Empty));

            // TypeEnum is registered with typeof(object) and a null default; it is the only field
            // here whose default is null.
            containedFields.Add(nameof(TypeEnum), new DataSetInternalField(nameof(TypeEnum), TypeEnumLabel, TypeEnumDescription, typeof(object), null));

            containedFields.Add(nameof(TypeID), new DataSetInternalField(nameof(TypeID), TypeIDLabel, TypeIDDescription, typeof(int), 0));

            containedFields.Add(nameof(TypeName), new DataSetInternalField(nameof(TypeName), TypeNameLabel, TypeNameDescription, typeof(string), String.Empty));

            containedFields.Add(nameof(WallID), new DataSetInternalField(nameof(WallID), WallIDLabel, WallIDDescription, typeof(Guid), Guid.Empty));

            containedFields.Add(nameof(Width), new DataSetInternalField(nameof(Width), WidthLabel, WidthDescription, typeof(float), 0.0f));

            containedFields.Add(nameof(CubicVolume), new DataSetInternalField(nameof(CubicVolume), CubicVolumeLabel, CubicVolumeLabel, typeof(float), 0.0f));

            containedFields.Add(nameof(NominalCubicVolume), new DataSetInternalField(nameof(NominalCubicVolume), NominalCubicVolumeLabel, NominalCubicVolumeLabel, typeof(float), 0.0f));

            // OriginalMaterialName is the last of the 64 entries this constructor adds; the copy
            // constructor below also ends with it.
            containedFields.Add(nameof(OriginalMaterialName), new DataSetInternalField(nameof(OriginalMaterialName), OriginalMaterialNameLabel, OriginalMaterialNameDescription, typeof(string), String.Empty));
        }

        /// <summary>
        /// Builds a second row holding the values of rowToCopy. Chaining to this() first is
        /// required: it registers the entries the setters below index into, so without it every
        /// assignment would look up a key that is not there. A null rowToCopy throws
        /// NullReferenceException on the first property read. Only Value is carried over; each
        /// entry's name, label, description, type and default come from the fresh registration.
        /// </summary>
        public MemberMasterRow(MemberMasterRow rowToCopy) : this()
        {
            // Values pass through the typed properties on both sides, so each is read with
            // rowToCopy's cast and written into this row's own entry; a field left out of this
            // list would keep its constructor default.
            this.ActualBoardFootage = rowToCopy.ActualBoardFootage;
            this.ActualLinearFootage = rowToCopy.ActualLinearFootage;
            this.BoardFootage = rowToCopy.BoardFootage;
            this.BoardFootageActualLength = rowToCopy.BoardFootageActualLength;
            this.ComponentID = rowToCopy.ComponentID;
            this.Depth = rowToCopy.Depth;
            this.EndBevelAngle = rowToCopy.EndBevelAngle;
            this.EndMiterAngle = rowToCopy.EndMiterAngle;
            this.BottomLeftX = rowToCopy.BottomLeftX;
            this.BottomLeftY = rowToCopy.BottomLeftY;
            this.TopLeftX = rowToCopy.TopLeftX;
            this.TopLeftY = rowToCopy.TopLeftY;
            this.Height = rowToCopy.Height;
            this.ID = rowToCopy.ID;
            this.IsPrecut = rowToCopy.IsPrecut;
            this.IsFlat = rowToCopy.IsFlat;
            this.IsLoose = rowToCopy.IsLoose;
            this.IsThinned = rowToCopy.IsThinned;
            this.Label = rowToCopy.Label;
            this.LeftBevel = rowToCopy.LeftBevel;
            this.LeftMiter = rowToCopy.LeftMiter;
            this.Length = rowToCopy.Length;
            this.LevelID = rowToCopy.LevelID;
            this.LinearFootage = rowToCopy.LinearFootage;
            this.MaterialID = rowToCopy.MaterialID;
            this.MaterialName = rowToCopy.MaterialName;
            this.MaterialType = rowToCopy.MaterialType;
            this.MemberIsVertical = rowToCopy.MemberIsVertical;
            this.MemberTypeName = rowToCopy.MemberTypeName;
            this.MFRefUnitID = rowToCopy.MFRefUnitID;
            this.NominalBoardFootage = rowToCopy.NominalBoardFootage;
            this.NominalBoardFootageActualLength = rowToCopy.NominalBoardFootageActualLength;
            this.NominalLinearFootage = rowToCopy.NominalLinearFootage;
            this.ParentID = rowToCopy.ParentID;
            this.PartCode = rowToCopy.PartCode;
            this.PitchAng = rowToCopy.PitchAng;
            this.Plies = rowToCopy.Plies;
            this.PriceEach = rowToCopy.PriceEach;
            this.PricePerCostMethod = rowToCopy.PricePerCostMethod;
            this.PricingMethod = rowToCopy.PricingMethod;
            this.RebateDistance = rowToCopy.RebateDistance;
            this.RightBevel = rowToCopy.RightBevel;
            this.RightMiter = rowToCopy.RightMiter;
            this.RippedStudAngle = rowToCopy.RippedStudAngle;
            this.RippedStudLongWidth = rowToCopy.RippedStudLongWidth;
            this.RippedStudShortWidth = rowToCopy.RippedStudShortWidth;
            this.StartBevelAngle = rowToCopy.StartBevelAngle;
            this.StartMiterAngle = rowToCopy.StartMiterAngle;
            this.BottomRightX = rowToCopy.BottomRightX;
            this.BottomRightY = rowToCopy.BottomRightY;
            this.TopRightX = rowToCopy.TopRightX;
            this.TopRightY = rowToCopy.TopRightY;
            this.StockLength = rowToCopy.StockLength;
            this.Thickness = rowToCopy.Thickness;
            this.TrenchDepth = rowToCopy.TrenchDepth;
            this.TypeDisplayName = rowToCopy.TypeDisplayName;
            // TypeEnum is assigned as an object, so the new row's Value is set to whatever
            // rowToCopy's getter returns, with no cast or conversion.
            this.TypeEnum = rowToCopy.TypeEnum;
            this.TypeID = rowToCopy.TypeID;
            this.TypeName = rowToCopy.TypeName;
            this.WallID = rowToCopy.WallID;
            this.Width = rowToCopy.Width;
            this.CubicVolume = rowToCopy.CubicVolume;
            this.NominalCubicVolume = rowToCopy.NominalCubicVolume;
            // The list ends with OriginalMaterialName, matching the last registration above; a new
            // field needs both an Add in the constructor and a line here.
            this.OriginalMaterialName = rowToCopy.OriginalMaterialName;
        }
    }
}
