/*
 * Implements the member design engine entry points. From the payload's building code it picks a
 * CSA or NDS design standard, or returns an empty solution when the code matches neither. When
 * tracing is active and the payload is not already a MemberPayload, it writes the payload to an
 * XML file. It then hands off to the fully supported, spanning or vertical member design class,
 * and one static SolutionBuilder is shared by every call. It also offers static helpers used
 * elsewhere in the design: lazily built shared notes, trace-element output and selection of the
 * load combination provider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using LormeNix.EngineeringInterfaces;
using LormeNix.EngineeringProperties.NorthAmerica;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Xml;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Infrastructure.Resources.Strings;
using LormeNix.LoadingDefinitions;
using LormeNix.ModeledTruss.Interface;
using LormeNix.SingleMemberDesign.NorthAmerica.Properties;
using LormeNix.SingleMemberDesignEngine.NorthAmerica.Extensions;
using LormeNix.SingleMemberDesignEngine.NorthAmerica.Payload;
using LormeNix.SingleMemberDesignEngine.NorthAmerica.Payload.Objects;
using Lormenix.Design;
using Lormenix.Design.Utilities;
using Lormenix.EngineeringProperties.Interface;
using Design = Lormenix.Design;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    public class DesignEngine : IMemberDesignEngine
    {
        /// <summary>
        /// Static, so every engine instance and every DesignMember call uses this single builder.
        /// </summary>
        private static SolutionBuilder solutionBuilder = new SolutionBuilder();
        /// <summary>
        /// Created once when the type initialises and exposed through SmdeDesignCalcs.
        /// </summary>
        private static DesignCalculations smdeDesignCalcs = DesignCalculations.NewInstance(Guid.Empty, "LormeNix Design Engine", new byte[0], null);
        /// <summary>
        /// These note fields start null and are each filled on first access of the matching
        /// property below.
        /// </summary>
        private static Note inadequateSupports = null;
        private static Note missingLoads = null;
        private static Note allowedSlopeExceededNote = null;
        private static Note missingStrengthValuesNote = null;
        private static Note plyConnectorWarning = null;
        private static Note plyConnectorWarning_IJoist = null;
        private static Note cantileverDeflectionIgnoredWarning = null;
        private static Note garageFloorLoadWarning = null;

        /// <summary>
        /// CSA is tested before NDS, and none of the codes listed in RequiresCsaDesign appear in
        /// RequiresNdsDesign. An unmatched code returns the empty solution before any tracing or
        /// serialisation happens.
        /// </summary>
        MemberDesignSolution IMemberDesignEngine.DesignMember(IHorizontalMemberPayload payload)
        {
            DesignStandard designStandard;
            if (RequiresCsaDesign(payload.BuildingCode))
                designStandard = new CsaDesignStandard(payload);
            else if (RequiresNdsDesign(payload.BuildingCode))
                designStandard = new NdsDesignStandard(payload);
            else
                return solutionBuilder.CreateMemberDesignSolution();

            // Any failure while writing the payload is caught inside XmlSerializePayload, so
            // tracing cannot stop the design from running.
            if (DesignTraceBuilder.IsTracingActive && !IsXmlSerializablePayload(payload))
                XmlSerializePayload(payload);
            // FullySupported alone decides between the two horizontal design paths. Both receive
            // the same standard and the shared builder.
            return payload.FullySupported ? FullySupportedMemberDesign.DesignMember(payload, designStandard, solutionBuilder) :
                                            SpanningMemberDesign.DesignMember(payload, designStandard, solutionBuilder);
        }

        private static bool IsXmlSerializablePayload(IMemberPayload payload)
        {
            return payload is MemberPayload;
        }

        /// <summary>
        /// Same standard selection as the horizontal overload, expressed through a null check.
        /// Every vertical payload with a matched code goes to VerticalMemberDesign.
        /// </summary>
        MemberDesignSolution IMemberDesignEngine.DesignMember(IVerticalMemberPayload payload)
        {
            DesignStandard designStandard = null;
            if (RequiresCsaDesign(payload.BuildingCode))
                designStandard = new CsaDesignStandard(payload);
            else if (RequiresNdsDesign(payload.BuildingCode))
                designStandard = new NdsDesignStandard(payload);

            if (designStandard == null)
                return solutionBuilder.CreateMemberDesignSolution();

            if (DesignTraceBuilder.IsTracingActive && !IsXmlSerializablePayload(payload))
                XmlSerializePayload(payload);
            return VerticalMemberDesign.DesignMember(payload, designStandard, solutionBuilder);
        }

        /// <summary>
        /// Fixed capability flags: rolled members and vertical I-joists report false, and every
        /// other category reports true.
        /// </summary>
        bool IMemberDesignEngine.DesignsHorizontalDimensionalMembers => true;
        bool IMemberDesignEngine.DesignsHorizontalIJoistMembers => true;
        bool IMemberDesignEngine.DesignsHorizontalMembers => true;
        bool IMemberDesignEngine.DesignsHorizontalRectangularEWPMembers => true;
        bool IMemberDesignEngine.DesignsRolledMembers => false;
        bool IMemberDesignEngine.DesignsSlopedMembers => true;
        bool IMemberDesignEngine.DesignsVerticalDimensionalMembers => true;
        bool IMemberDesignEngine.DesignsVerticalIJoistMembers => false;
        bool IMemberDesignEngine.DesignsVerticalMembers => true;
        bool IMemberDesignEngine.DesignsVerticalRectangularEWPMembers => true;
        string IMemberDesignEngine.Name => "LormeNix Design Engine";
        Guid IMemberDesignEngine.ProprietaryManufacturerKey => Guid.Empty;
        internal static DesignCalculations SmdeDesignCalcs => smdeDesignCalcs;
        /// <summary>
        /// Each note is built on first access and cached in its static field through ??=. The
        /// localised text is therefore read only once, and later calls return the same Note object.
        /// </summary>
        internal static Note InadequateSupports => inadequateSupports ?? (inadequateSupports = Note.NewInstance(Strings.Text(Design.Resources.MemberDesignStrings.Designer_InadequateSupports), true, true));
        internal static Note MissingLoads => missingLoads ?? (missingLoads = Note.NewInstance(Strings.Text(Design.Resources.MemberDesignStrings.Designer_MissingLoads), true, true));
        internal static Note AllowedSlopeExceededNote => allowedSlopeExceededNote ?? (allowedSlopeExceededNote = Note.NewInstance(Strings.Text(Design.Resources.MemberDesignStrings.Designer_AllowedSlopeExceeded), true, true, DesignNoteMessageType.Warning));
        internal static Note MissingStrengthValuesNote => missingStrengthValuesNote ?? (missingStrengthValuesNote = Note.NewInstance(Strings.Text(Design.Resources.MemberDesignStrings.Designer_MissingStrengthValues), true, true, DesignNoteMessageType.Warning));
        internal static Note PlyConnectorWarning => plyConnectorWarning ?? (plyConnectorWarning = Note.NewInstance(Strings.Text(Design.Resources.MemberDesignStrings.PlyConnectionDesignNoValues), true, true, DesignNoteMessageType.Warning));
        internal static Note PlyConnectorWarning_IJoist => plyConnectorWarning_IJoist ?? (plyConnectorWarning_IJoist = Note.NewInstance(Strings.Text(Design.Resources.MemberDesignStrings.PlyConnectionDesignIJoist), true, true, DesignNoteMessageType.Warning));
        internal static Note CantileverDeflectionIgnoredWarning => cantileverDeflectionIgnoredWarning ?? (cantileverDeflectionIgnoredWarning = Note.NewInstance(Strings.Text(Design.Resources.MemberDesignStrings.DeflectionConsideredForCantileverLength), true, true, DesignNoteMessageType.Warning));
        internal static Note GarageFloorLoadWarning => garageFloorLoadWarning ?? (garageFloorLoadWarning = Note.NewInstance(Strings.Text(Design.Resources.MemberDesignStrings.GarageFloorLoadWarning), true, true, DesignNoteMessageType.Warning));
        /// <summary>
        /// Returns true only for the five listed codes. Every other value, including any added to
        /// the enum later, gives false.
        /// </summary>
        internal static bool RequiresCsaDesign(BuildingCodeType buildingCode)
        {
            switch (buildingCode)
            {
                case BuildingCodeType.CSAO86_10:
                case BuildingCodeType.CSAO86_14:
                case BuildingCodeType.CSAO86_16:
                case BuildingCodeType.ONRV:
                case BuildingCodeType.NBCC:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true for the fifteen listed codes and false otherwise. This set selects
        /// NdsDesignStandard and the UnitedStates serialisation category.
        /// </summary>
        internal static bool RequiresNdsDesign(BuildingCodeType buildingCode)
        {
            switch (buildingCode)
            {
                case BuildingCodeType.IBC2000:
                case BuildingCodeType.IBC2003:
                case BuildingCodeType.IBC2006:
                case BuildingCodeType.IBC2009:
                case BuildingCodeType.IBC2012:
                case BuildingCodeType.IBC2015:
                case BuildingCodeType.IRC:
                case BuildingCodeType.SBC_2012:
                case BuildingCodeType.SBC_2017:
                case BuildingCodeType.OBCSB2018:
                case BuildingCodeType.OBCSB2021:
                case BuildingCodeType.IBC2018:
                case BuildingCodeType.IBC2021:
                case BuildingCodeType.SBC_FF_1998:
                case BuildingCodeType.SBC_FF_2004:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Chooses by design method first, then by building code. Under ASD, the listed codes map
        /// to one of three combination groups, and any other code, including every CSA code,
        /// returns null. Under LSD, only CSA codes produce a provider. Any other method or code
        /// returns null, so callers must handle null.
        /// </summary>
        internal static ILoadCombinationDefinitionsProvider GetLoadCombinationProvider(IMemberPayload payload)
        {
            switch (payload.DesignMethod)
            {
                case DesignMethodology.ASD:
                    switch (payload.BuildingCode)
                    {
                        case BuildingCodeType.IBC2000:
                        case BuildingCodeType.IBC2003:
                        case BuildingCodeType.IBC2006:
                        case BuildingCodeType.IBC2009:
                        case BuildingCodeType.IBC2015:
                            return new AsdLoadCombinations(ASDLoadCombinationsBuildingCodeGroup.IBC);
                        case BuildingCodeType.IBC2012:
                        case BuildingCodeType.IRC:
                        case BuildingCodeType.SBC_2012:
                        case BuildingCodeType.SBC_2017:
                        case BuildingCodeType.OBCSB2018:
                        case BuildingCodeType.OBCSB2021:
                        case BuildingCodeType.IBC2018:
                        case BuildingCodeType.IBC2021:
                            return new AsdLoadCombinations(ASDLoadCombinationsBuildingCodeGroup.IRC_Alt);
                        case BuildingCodeType.SBC_FF_1998:
                        case BuildingCodeType.SBC_FF_2004:
                            return new AsdLoadCombinations(ASDLoadCombinationsBuildingCodeGroup.FBC_FF);
                    }
                    return null;
                case DesignMethodology.LSD:
                    // For LSD, the two factors passed to LsdLoadCombinations are dcp and lcp, each
                    // divided by a divisor chosen from the building importance.
                    float dcp = 0.90f;
                    float lcp = 0.75f;
                    float phiNDS = 0.80f;
                    float itsfNonStd = 1.15f;
                    float itsf1 = 1.25f;
                    switch (payload.BuildingCode)
                    {
                        case BuildingCodeType.CSAO86_10:
                        case BuildingCodeType.CSAO86_14:
                        case BuildingCodeType.CSAO86_16:
                        case BuildingCodeType.ONRV:
                        case BuildingCodeType.NBCC:
                            switch ((Importance)payload.BuildingImportance)
                            {
                                case Importance.II:
                                case Importance.IV:
                                    return new LsdLoadCombinations(1.0f, 1.0f, payload.BuildingCode, (dcp / phiNDS), (lcp / phiNDS));
                                case Importance.I:
                                    return new LsdLoadCombinations(1.0f, 1.0f, payload.BuildingCode, dcp, lcp);
                                case Importance.III:
                                    return new LsdLoadCombinations(1.0f, 1.0f, payload.BuildingCode, (dcp / itsfNonStd), (lcp / itsfNonStd));
                                case Importance.Temporary_Component_Supplemental_Bracing:
                                    return new LsdLoadCombinations(1.0f, 1.0f, payload.BuildingCode, (dcp / itsf1), (lcp / itsf1));
                                case Importance.Undefined:
                                    return new LsdLoadCombinations(1.0f, 1.0f, payload.BuildingCode, 1.0f, lcp);
                                default:
                                    return new LsdLoadCombinations(1.0f, 1.0f, payload.BuildingCode, 0.90f, 0.75f);
                            }
                        default:
                            return null;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Does nothing unless tracing is active. An enumerable whose type, or any base type, lacks
        /// the XmlRepresentable attribute is written as a list of "Item" children. Everything else
        /// is written as a single element.
        /// </summary>
        internal static void AddToDesignsTrace(string elementName, object elementObject)
        {
            if (DesignTraceBuilder.IsTracingActive)
            {
                XmlRepresentationBuilder builder = new XmlRepresentationBuilder();

                System.Xml.Linq.XElement element;
                // MemberPayload is already an XmlRepresentable enumerable. Its item elements need to be supplied with CreateEnumerableElement but not for a MemberPayload.
                if (elementObject is IEnumerable && elementObject.GetType().GetCustomAttributes(typeof(LormeNix.Foundation.Utilities.Xml.Attributes.XmlRepresentableAttribute), true).Length == 0)
                    element = builder.CreateEnumerableElement(elementName, "Item", (IEnumerable)elementObject);
                else
                    element = builder.CreateElement(elementName, elementObject);

                DesignTraceBuilder.AddTraceElement(element);
            }
        }

        /// <summary>
        /// Returns false only when serialisation throws. A building code that maps to no standard
        /// writes nothing and still returns true.
        /// </summary>
        private static bool XmlSerializePayload(IMemberPayload payload)
        {
            bool retval = true;
            try
            {
                LormeNix.EngineeringInterfaces.DesignStandard? designStandardCategory;
                if (GetDesignStandardType(payload.BuildingCode, out designStandardCategory))
                    XmlPayloadSerializer.Serialize(payload, designStandardCategory.Value, FileName(payload));
            }
            catch (Exception)
            {
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Builds "Payload.[Horizontal.|Vertical.]&lt;EntityID&gt;.xml" inside an "XmlPayload"
        /// subfolder of the trace output folder. For example, a horizontal payload with EntityID 42
        /// becomes "&lt;output&gt;/XmlPayload/Payload.Horizontal.42.xml". When no output folder is
        /// set, the path is relative. A payload implementing both interfaces gets both segments.
        /// </summary>
        private static string FileName(IMemberPayload payload)
        {
            StringBuilder temp = new StringBuilder();
            temp.Append("Payload.");
            if (payload is IHorizontalMemberPayload)
                temp.Append("Horizontal.");
            if (payload is IVerticalMemberPayload)
                temp.Append("Vertical.");
            temp.Append(payload.EntityID);
            temp.Append(".xml");
            string filename = temp.ToString();

            string folderpath = string.Empty;
            if (DesignTraceBuilder.OutputFolderPath != null)
                folderpath += DesignTraceBuilder.OutputFolderPath;
            folderpath = Path.Combine(folderpath, "XmlPayload");
            return Path.Combine(folderpath, filename);
        }

        /// <summary>
        /// Uses the same CSA-before-NDS order as the DesignMember overloads. Returns false and
        /// leaves the out value null when neither matches.
        /// </summary>
        private static bool GetDesignStandardType(BuildingCodeType buildingCodeType, out LormeNix.EngineeringInterfaces.DesignStandard? designStandardCategory)
        {
            designStandardCategory = null;
            if (RequiresCsaDesign(buildingCodeType))
                designStandardCategory = LormeNix.EngineeringInterfaces.DesignStandard.Canada;
            else if (RequiresNdsDesign(buildingCodeType))
                designStandardCategory = LormeNix.EngineeringInterfaces.DesignStandard.UnitedStates;
            return designStandardCategory.HasValue;
        }

        #region IDesignEngine Members

        /// <summary>
        /// Returns null for every image selection.
        /// </summary>
        public Bitmap GetPlyToPlyBitmap(Enum imageSelection)
        {
            return null;
        }

        #endregion IDesignEngine Members
    }
}
