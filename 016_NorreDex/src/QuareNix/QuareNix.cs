using ProtoBuf;
using System;
using System.Collections.Generic;

namespace QuareNix
{
    //---------- Models ---------------------------------------------------

    [ProtoContract]
    public class HangerModel : IExtensible
    {
        /// <summary>
        /// Values are single bits and are combined in the int flag member below, so a model can
        /// carry several at once; test with a bitwise AND, not equality.
        /// </summary>
        [ProtoContract]
        public enum HangerFlag : int
        {
            MODEL_FLAG_MINH = 0x0001,   // - use MinimumHeader (cost check as well if defined)
            MODEL_FLAG_SKX = 0x0002,    // - joist is skewed for skyTop
            MODEL_FLAG_SLX = 0x0004,    // - joist is skewed for slyTop
            MODEL_FLAG_DBLSHR = 0x0008, // - dblshr brg type
            MODEL_FLAG_TAB = 0x0010,    // - has tabType member
            MODEL_FLAG_ENUM = 0x0020,   // - max jack width is defined based on the enum code found
            MODEL_FLAG_MINW = 0x0040,   // - minimum hanger width is defined, double check it
        }

        /// <summary>
        /// Holds any fields read from the stream that this class has no member for, so they are
        /// written back unchanged on save and newer data survives a round trip through this build.
        /// </summary>
        private IExtension __pbn__extensionData;
        /// <summary>
        /// Every scalar is kept as a nullable backing field so "never set" and "set to zero" stay
        /// different; the public getter hides this and returns 0 for both.
        /// </summary>
        private int? __pbn__width;
        private int? __pbn__height;
        private int? __pbn__b;
        private int? __pbn__topflange;
        private int? __pbn__effectiveHeight;
        private int? __pbn__maximumHeight;
        private int? __pbn__jpen;
        private int? __pbn__flag;
        private int? __pbn__adjustId;
        private int? __pbn__stirrupId;

        /// <summary>
        /// protobuf-net reaches the extension store through this explicit interface member; it
        /// creates the store only when createIfMissing is true.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        /// <summary>
        /// Field numbers are the wire identity. Renaming a property is harmless, but changing or
        /// reusing a number makes old data load into the wrong member.
        /// </summary>
        [ProtoMember(1)] public int width { get { return __pbn__width.GetValueOrDefault(); } set { __pbn__width = value; } }
        /// <summary>
        /// protobuf-net calls ShouldSerialize&lt;Name&gt; by naming convention; returning false
        /// leaves the field out of the stream entirely, so a zero that was set explicitly is still
        /// written.
        /// </summary>
        public bool ShouldSerializewidth() => __pbn__width.HasValue;
        /// <summary>
        /// Reset&lt;Name&gt; is also found by naming convention; it returns the field to the unset
        /// state so it is omitted on the next save and reads back as 0.
        /// </summary>
        public void Resetwidth() => __pbn__width = null;

        [ProtoMember(2)] public int height { get { return __pbn__height.GetValueOrDefault(); } set { __pbn__height = value; } }
        public bool ShouldSerializeheight() => __pbn__height.HasValue;
        public void Resetheight() => __pbn__height = null;

        [ProtoMember(3)] public int b { get { return __pbn__b.GetValueOrDefault(); } set { __pbn__b = value; } }
        public bool ShouldSerializeb() => __pbn__b.HasValue;
        public void Resetb() => __pbn__b = null;

        [ProtoMember(4)] public int topflange { get { return __pbn__topflange.GetValueOrDefault(); } set { __pbn__topflange = value; } }
        public bool ShouldSerializetopflange() => __pbn__topflange.HasValue;
        public void Resettopflange() => __pbn__topflange = null;

        [ProtoMember(5)] public int effectiveHeight { get { return __pbn__effectiveHeight.GetValueOrDefault(); } set { __pbn__effectiveHeight = value; } }    // Used to do cost and effective height check
        public bool ShouldSerializeeffectiveHeight() => __pbn__effectiveHeight.HasValue;
        public void ReseteffectiveHeight() => __pbn__effectiveHeight = null;

        [ProtoMember(6)] public int maximumHeight { get { return __pbn__maximumHeight.GetValueOrDefault(); } set { __pbn__maximumHeight = value; } } // Used to do cost and check for maximum height
        public bool ShouldSerializemaximumHeight() => __pbn__maximumHeight.HasValue;
        public void ResetmaximumHeight() => __pbn__maximumHeight = null;

        [ProtoMember(7)] public int jpen { get { return __pbn__jpen.GetValueOrDefault(); } set { __pbn__jpen = value; } }  // Joist penetration inside the flange (special case for MS models)
        public bool ShouldSerializejpen() => __pbn__jpen.HasValue;
        public void Resetjpen() => __pbn__jpen = null;

        /// <summary>
        /// Bit set of HangerFlag values. Stored as int rather than the enum so unknown bits from
        /// newer data load without error; 0 means no flags.
        /// </summary>
        [ProtoMember(8)] public int flag { get { return __pbn__flag.GetValueOrDefault(); } set { __pbn__flag = value; } } // HangerFlag
        public bool ShouldSerializeflag() => __pbn__flag.HasValue;
        public void Resetflag() => __pbn__flag = null;

        /// <summary>
        /// Zero is also what an unset field reads as, so ShouldSerializeadjustId is the only way to
        /// tell "no adjust model" from an id of 0.
        /// </summary>
        [ProtoMember(9)] public int adjustId { get { return __pbn__adjustId.GetValueOrDefault(); } set { __pbn__adjustId = value; } } // Each model has only 1 adjust model id
        public bool ShouldSerializeadjustId() => __pbn__adjustId.HasValue;
        public void ResetadjustId() => __pbn__adjustId = null;

        [ProtoMember(10)] public int stirrupId { get { return __pbn__stirrupId.GetValueOrDefault(); } set { __pbn__stirrupId = value; } } // Each model has only 1 stirrup model id
        public bool ShouldSerializestirrupId() => __pbn__stirrupId.HasValue;
        public void ResetstirrupId() => __pbn__stirrupId = null;

        /// <summary>
        /// Get-only list created up front, so it is never null and protobuf-net adds deserialized
        /// items into it. Tag 20 leaves 11 to 19 free for scalar members.
        /// </summary>
        [ProtoMember(20)] public List<ModelLoad> loadColl { get; } = new List<ModelLoad>();
    }

    [ProtoContract]
    public class ModelLoad : IExtensible
    {
        /// <summary>
        /// Single-bit values combined in flag (tag 31). Bit 0x0080 has no name here, so a set
        /// 0x0080 bit in stored data has no meaning in this enum.
        /// </summary>
        [ProtoContract]
        public enum LoadFlag : int
        {
            LOAD_FLAG_TYPEC = 0x0001,   // - seismic design hanger
            LOAD_FLAG_TYPECWP = 0x0002,   // - seismic design hanger weather protected
            LOAD_FLAG_TYPEPT = 0x0004,   // - pressure treated hanger
            LOAD_FLAG_NOPENREDUP = 0x0008,   // - ignore up reduction for penetration
            LOAD_FLAG_IJOISTWSR = 0x0010,   // - load applies to I-Joist only. This load case is for wood member
            LOAD_FLAG_IJOISTNA = 0x0020,   // - load case will not apply to I-Joist
            LOAD_FLAG_IJOISTNOI = 0x0040,   // - ni-Joist optimization does not apply. 
                                            // -not allow 0.376 webs in a UW hanger because of the reduced depth so it would require a lrg model
                                            // - if this flag is not set, then we can use smaller hanger models
            LOAD_FLAG_JDF = 0x0100,   // - Joist down factor, the factor value allowed to be less than 1. Step back during auto-sizing.
                                      // - otherwise, down load is always divided with min(1, down factor)
            LOAD_FLAG_NOPENREDDN = 0x0200,   // - No penetration reduction to down load, such as ATS. Ignore step back if any.
            /// <summary>
            /// Two flag bits can be set together, e.g. LOAD_FLAG_JDF | LOAD_FLAG_JSPF = 0x0100 |
            /// 0x0400 = 0x0500.
            /// </summary>
            LOAD_FLAG_JSPF = 0x0400,    // - A heavy duty hanger help so the bearing length can be smaller.
                                        // - The down reduction factor is applied to all descendant down loads
        }
        /// <summary>
        /// Values other than LOAD_EXTF are distinct powers of two, so extf (tag 4) can hold several
        /// at once; 128 is skipped. LOAD_EXTF = 0 is the same value an unset extf reads as.
        /// </summary>
        [ProtoContract]
        public enum ExtfFlag : int              // External Flag : This flag defines what code or standard that will be applied to the load case for unblocked test data.
        {
            /// <summary>
            /// Zero cannot be tested with a bitwise AND; compare extf to 0 directly.
            /// </summary>
            LOAD_EXTF = 0,    // No code will apply to this load case. 
            LOAD_EXTF_00 = 1,    // "ESR2050", // This load case will use code ESR-2050.pdf, rev 2003.
            LOAD_EXTF_71 = 2,    // "ESR2909", // This load case will use code ESR-2909.pdf, rev 1971 (or before).
            LOAD_EXTF_88 = 4,    // "ESR1279", // This load case will use code ESR-1279.pdf, rev 1988.
            LOAD_EXTF_90 = 8,    // "ESR3327", // This load case will use code ESR-3327.pdf, rev 1990.
            LOAD_EXTF_LSL15_00 = 16,   // "ESR4118", // This load case will use code ESR-4118.pdf, rev 2015, LSL
            LOAD_EXTF_LSL15_88 = 32,   // "ESR3327", // This load case will use code ESR-3327.pdf, rev 2015, LSL
            LOAD_EXTF_LSL15_90 = 64,   // "ESR4112", // This load case will use code ESR-4112.pdf, rev 2015, LSL
            LOAD_EXTF_LVL15_00 = 256,  // "ESR4117", // This load case will use code ESR-4117.pdf, rev 2015, blocked and unblocked
            LOAD_EXTF_LVL15_88 = 512,  // "ESR3916", // This load case will use code ESR-3916.pdf, rev 2015, LVL
            LOAD_EXTF_LVL15_90 = 1024,  // "ESR4315", // This load case will use code ESR-4315.pdf, rev 2015, LVL
        };
        /// <summary>
        /// Single-bit values combined in nailer (tag 33); 0 means no nailer option applies.
        /// </summary>
        [ProtoContract]
        public enum NailerFlag : int                 // Nailer flag
        {
            LOAD_NAILER_NDF = 0x0001,   //"NDF", // nailer, don't flip, sloped or skewed brg type don't allow nailer
            LOAD_NAILER_NHF = 0x0002,   //"NHF", // nailer, honor flip
            LOAD_NAILER_NLS = 0x0004,   //"NLS", // nailer, only if the joist top flange is not exceeding header height 
                                        //- either forced or optimizer selected
            LOAD_NAILER_NSF = 0x0008,   //"NSF", // nailer, with shim fill -the joist top flange exceeds header height by 1/8in or less
                                        //nailers thickness should be adjusted with 1/8in thicker
            LOAD_NAILER_NSP = 0x0010,   //"NSP", // nailer, with shim plate - the height difference is more than 1/8 in but less than 1 in.
                                        // nailer is 1 in thicker, top flange is cut to LS
        };

        private IExtension __pbn__extensionData;
        private int? __pbn__id;
        private int? __pbn__ici;
        /// <summary>
        /// A null set and an empty set are different states: null is omitted from the stream, while
        /// an empty set is written and may read back as null or empty depending on how protobuf-net
        /// handles empty collections.
        /// </summary>
        private HashSet<NorreDex.Core.SSTHGR_MATL> __pbn__headerMaterial;
        private int? __pbn__extf;
        private int? __pbn__headerWidthMax;
        private int? __pbn__headerWidthMin;
        private int? __pbn__headerHeightMax;
        private int? __pbn__headerHeightMin;
        private int? __pbn__joistBrg;
        private float? __pbn__joistSteel;
        private float? __pbn__joistWood;
        private int? __pbn__upliftStd;
        private int? __pbn__upliftMax;
        private int? __pbn__upliftTest;
        private int? __pbn__uplift100;
        private int? __pbn__down100;
        private int? __pbn__down115;
        private int? __pbn__down125;
        private int? __pbn__down160;
        private int? __pbn__flag;
        private int? __pbn__ijoistHole;
        private int? __pbn__nailer;
        private string __pbn__catalog;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        //--------- Load case members -----------

        [ProtoMember(1)] public int id { get { return __pbn__id.GetValueOrDefault(); } set { __pbn__id = value; } }
        public bool ShouldSerializeid() => __pbn__id.HasValue;
        public void Resetid() => __pbn__id = null;

        /// <summary>
        /// Same unset-equals-zero rule as id: an index of 0 can only be told from "not set" through
        /// ShouldSerializeici.
        /// </summary>
        [ProtoMember(2)] public int ici { get { return __pbn__ici.GetValueOrDefault(); } set { __pbn__ici = value; } }    // input catalog index, was valid if horPly = 0      
        public bool ShouldSerializeici() => __pbn__ici.HasValue;
        public void Resetici() => __pbn__ici = null;

        /// <summary>
        /// Callers must handle null, because the setter takes null and nothing here creates the
        /// set.
        /// </summary>
        [ProtoMember(3)] public HashSet<NorreDex.Core.SSTHGR_MATL> headerMaterial { get { return __pbn__headerMaterial; } set { __pbn__headerMaterial = value; } }   // The header material
        /// <summary>
        /// Written only when the set exists, so null leaves tag 3 out of the stream.
        /// </summary>
        public bool ShouldSerializeheaderMaterial() => __pbn__headerMaterial != null;
        public void ResetheaderMaterial() => __pbn__headerMaterial = null;

        [ProtoMember(4)] public Int32 extf { get { return __pbn__extf.GetValueOrDefault(); } set { __pbn__extf = value; } }
        public bool ShouldSerializeextf() => __pbn__extf.HasValue;
        public void Resetextf() => __pbn__extf = null;

        [ProtoMember(5)] public Int32 headerWidthMax { get { return __pbn__headerWidthMax.GetValueOrDefault(); } set { __pbn__headerWidthMax = value; } }
        public bool ShouldSerializeheaderWidthMax() => __pbn__headerWidthMax.HasValue;
        public void ResetheaderWidthMax() => __pbn__headerWidthMax = null;

        [ProtoMember(6)] public Int32 headerWidthMin { get { return __pbn__headerWidthMin.GetValueOrDefault(); } set { __pbn__headerWidthMin = value; } }
        public bool ShouldSerializeheaderWidthMin() => __pbn__headerWidthMin.HasValue;
        public void ResetheaderWidthMin() => __pbn__headerWidthMin = null;

        /// <summary>
        /// A maximum of 0 means no limit, so range checks must treat it as a special case and not
        /// as a limit of zero. 0xffffffff is -1 when read as a signed Int32.
        /// </summary>
        [ProtoMember(7)] public Int32 headerHeightMax { get { return __pbn__headerHeightMax.GetValueOrDefault(); } set { __pbn__headerHeightMax = value; } }    // 0 or 0xffffffff means infinit
        public bool ShouldSerializeheaderHeightMax() => __pbn__headerHeightMax.HasValue;
        public void ResetheaderHeightMax() => __pbn__headerHeightMax = null;

        /// <summary>
        /// Unset also reads as 0, the same as "no minimum".
        /// </summary>
        [ProtoMember(8)] public Int32 headerHeightMin { get { return __pbn__headerHeightMin.GetValueOrDefault(); } set { __pbn__headerHeightMin = value; } }
        public bool ShouldSerializeheaderHeightMin() => __pbn__headerHeightMin.HasValue;
        public void ResetheaderHeightMin() => __pbn__headerHeightMin = null;

        /// <summary>
        /// Tags 9 and 10 are not used in this class; keep them free, or take them on purpose, so
        /// older data is not misread.
        /// </summary>
        [ProtoMember(11)] public Nailing topFlangeNail { get; set; }      // header nailing for top flange
        [ProtoMember(12)] public Nailing faceNail { get; set; }      // header nailing for face nailing
        [ProtoMember(13)] public Nailing joistNail { get; set; }    // joist nailing

        /// <summary>
        /// Message members are null when absent from the stream and need no ShouldSerialize pair;
        /// protobuf-net leaves out null members.
        /// </summary>
        [ProtoMember(14)] public Int32 joistBrg { get { return __pbn__joistBrg.GetValueOrDefault(); } set { __pbn__joistBrg = value; } }
        public bool ShouldSerializejoistBrg() => __pbn__joistBrg.HasValue;
        public void ResetjoistBrg() => __pbn__joistBrg = null;

        /// <summary>
        /// float, not int, unlike the other capacities, so fractional values stay exact to float
        /// precision on the wire.
        /// </summary>
        [ProtoMember(15)] public float joistSteel { get { return __pbn__joistSteel.GetValueOrDefault(); } set { __pbn__joistSteel = value; } }
        public bool ShouldSerializejoistSteel() => __pbn__joistSteel.HasValue;
        public void ResetjoistSteel() => __pbn__joistSteel = null;

        [ProtoMember(16)] public float joistWood { get { return __pbn__joistWood.GetValueOrDefault(); } set { __pbn__joistWood = value; } }
        public bool ShouldSerializejoistWood() => __pbn__joistWood.HasValue;
        public void ResetjoistWood() => __pbn__joistWood = null;

        /// <summary>
        /// Tags 17 to 20 are skipped between joist values and uplift values; tag 25 is skipped
        /// before the down values and tag 30 after them.
        /// </summary>
        [ProtoMember(21)] public Int32 upliftStd { get { return __pbn__upliftStd.GetValueOrDefault(); } set { __pbn__upliftStd = value; } }    // Model standard uplift
        public bool ShouldSerializeupliftStd() => __pbn__upliftStd.HasValue;
        public void ResetupliftStd() => __pbn__upliftStd = null;

        [ProtoMember(22)] public Int32 upliftMax { get { return __pbn__upliftMax.GetValueOrDefault(); } set { __pbn__upliftMax = value; } }
        public bool ShouldSerializeupliftMax() => __pbn__upliftMax.HasValue;
        public void ResetupliftMax() => __pbn__upliftMax = null;

        [ProtoMember(23)] public Int32 upliftTest { get { return __pbn__upliftTest.GetValueOrDefault(); } set { __pbn__upliftTest = value; } }
        public bool ShouldSerializeupliftTest() => __pbn__upliftTest.HasValue;
        public void ResetupliftTest() => __pbn__upliftTest = null;

        [ProtoMember(24)] public Int32 uplift100 { get { return __pbn__uplift100.GetValueOrDefault(); } set { __pbn__uplift100 = value; } }
        public bool ShouldSerializeuplift100() => __pbn__uplift100.HasValue;
        public void Resetuplift100() => __pbn__uplift100 = null;

        /// <summary>
        /// down100 through down160 are separate capacities, one per member; each one unset reads as
        /// 0, the same as a zero capacity.
        /// </summary>
        [ProtoMember(26)] public Int32 down100 { get { return __pbn__down100.GetValueOrDefault(); } set { __pbn__down100 = value; } }
        public bool ShouldSerializedown100() => __pbn__down100.HasValue;
        public void Resetdown100() => __pbn__down100 = null;

        [ProtoMember(27)] public Int32 down115 { get { return __pbn__down115.GetValueOrDefault(); } set { __pbn__down115 = value; } }
        public bool ShouldSerializedown115() => __pbn__down115.HasValue;
        public void Resetdown115() => __pbn__down115 = null;

        [ProtoMember(28)] public Int32 down125 { get { return __pbn__down125.GetValueOrDefault(); } set { __pbn__down125 = value; } }
        public bool ShouldSerializedown125() => __pbn__down125.HasValue;
        public void Resetdown125() => __pbn__down125 = null;

        [ProtoMember(29)] public Int32 down160 { get { return __pbn__down160.GetValueOrDefault(); } set { __pbn__down160 = value; } }
        public bool ShouldSerializedown160() => __pbn__down160.HasValue;
        public void Resetdown160() => __pbn__down160 = null;

        /// <summary>
        /// Bit set of LoadFlag values, stored as int so bits unknown to this build survive a read
        /// and write.
        /// </summary>
        [ProtoMember(31)] public Int32 flag { get { return __pbn__flag.GetValueOrDefault(); } set { __pbn__flag = value; } }
        public bool ShouldSerializeflag() => __pbn__flag.HasValue;
        public void Resetflag() => __pbn__flag = null;

        [ProtoMember(32)] public Int32 ijoistHole { get { return __pbn__ijoistHole.GetValueOrDefault(); } set { __pbn__ijoistHole = value; } }
        public bool ShouldSerializeijoistHole() => __pbn__ijoistHole.HasValue;
        public void ResetijoistHole() => __pbn__ijoistHole = null;

        /// <summary>
        /// Bit set of NailerFlag values.
        /// </summary>
        [ProtoMember(33)] public Int32 nailer { get { return __pbn__nailer.GetValueOrDefault(); } set { __pbn__nailer = value; } }
        public bool ShouldSerializenailer() => __pbn__nailer.HasValue;
        public void Resetnailer() => __pbn__nailer = null;

        /// <summary>
        /// DefaultValue("") together with the getter's ?? "" means callers never see null; null and
        /// "" both read as empty.
        /// </summary>
        [ProtoMember(34)]
        [System.ComponentModel.DefaultValue("")]
        public string catalog { get { return __pbn__catalog ?? ""; } set { __pbn__catalog = value; } }
        /// <summary>
        /// Decided by the backing field, not the getter, so an explicit "" is still written while
        /// null is left out.
        /// </summary>
        public bool ShouldSerializecatalog() => __pbn__catalog != null;
        public void Resetcatalog() => __pbn__catalog = null;
    }

    //------------ Truss Data ----------------

    [ProtoContract]
    public class TrussModel : IExtensible
    {
        /// <summary>
        /// Holds unknown fields so a round trip keeps data this class does not model.
        /// </summary>
        private IExtension __pbn__extensionData;
        private int? __pbn__height;
        private int? __pbn__b;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        [ProtoMember(1)] public int height { get { return __pbn__height.GetValueOrDefault(); } set { __pbn__height = value; } }
        public bool ShouldSerializeheight() => __pbn__height.HasValue;
        public void Resetheight() => __pbn__height = null;

        [ProtoMember(2)] public int b { get { return __pbn__b.GetValueOrDefault(); } set { __pbn__b = value; } }
        public bool ShouldSerializeb() => __pbn__b.HasValue;
        public void Resetb() => __pbn__b = null;

        /// <summary>
        /// Get-only and never null; deserialized TrussLoad items are appended in stream order.
        /// </summary>
        [ProtoMember(10)] public List<TrussLoad> loadColl { get; } = new List<TrussLoad>();
    }

    [ProtoContract]
    public class TrussLoad : IExtensible
    {
        /// <summary>
        /// Single-bit values combined in TrussLoad.flag (tag 5).
        /// </summary>
        [ProtoContract]
        public enum TrussFlag : int
        {
            TRUSS_FLAG_MINH = 0x0001,   // - use MinimumHeader (cost check as well if defined)
            TRUSS_FLAG_HIPSKX = 0x0002,   // - hip is skewed for skyTop
            TRUSS_FLAG_JACKSLX = 0x0004,   // - jack is skewed for skyTop
            TRUSS_FLAG_ENUM = 0x0008,   // - max jack width is defined based on the enum code found
            TRUSS_FLAG_MAXJACKW = 0x0010,   // - max jack width is defined
        }

        private IExtension __pbn__extensionData;
        private int? __pbn__id;
        private int? __pbn__ici;
        private int? __pbn__configType;
        /// <summary>
        /// Null and empty behave as for ModelLoad.headerMaterial; callers must handle null.
        /// </summary>
        private HashSet<NorreDex.Core.SSTHGR_MATL> __pbn__materialType;
        private int? __pbn__flag;
        private int? __pbn__bcMinWidth;
        private int? __pbn__bcMaxWidth;
        private int? __pbn__bcMinHeight;
        private int? __pbn__bcMaxHeight;
        private int? __pbn__kingMinWidth;
        private int? __pbn__kingMaxWidth;
        private int? __pbn__kingMinHeight;
        private int? __pbn__kingMaxHeight;
        private int? __pbn__effectiveHeight;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) => Extensible.GetExtensionObject(ref __pbn__extensionData, createIfMissing);

        //--------- Load case members -----------

        [ProtoMember(1)] public int id { get { return __pbn__id.GetValueOrDefault(); } set { __pbn__id = value; } }
        public bool ShouldSerializeid() => __pbn__id.HasValue;
        public void Resetid() => __pbn__id = null;

        [ProtoMember(2)] public int ici { get { return __pbn__ici.GetValueOrDefault(); } set { __pbn__ici = value; } }    // input catalog index, was valid if horPly = 0      
        public bool ShouldSerializeici() => __pbn__ici.HasValue;
        public void Resetici() => __pbn__ici = null;

        /// <summary>
        /// Unset reads as 0, the same as the simple configuration, so a missing configType gives
        /// the simple layout.
        /// </summary>
        [ProtoMember(3)] public int configType { get { return __pbn__configType.GetValueOrDefault(); } set { __pbn__configType = value; } }   // 0: simple  - web hanger (has hip and jack),
                                                  // 1: complex - hanger with king (hip king jack)
                                                  // In this case the brgehgths are separately defined for hip, king and jack
        // 2 & 3 not supported
        public bool ShouldSerializeconfigType() => __pbn__configType.HasValue;
        /// <summary>
        /// After reset, configType reads as 0, the simple configuration.
        /// </summary>
        public void ResetconfigType() => __pbn__configType = null;

        [ProtoMember(4)] public HashSet<NorreDex.Core.SSTHGR_MATL> materialType { get { return __pbn__materialType; } set { __pbn__materialType = value; } }   // The header material
        public bool ShouldSerializematerialType() => __pbn__materialType != null;
        public void ResetmaterialType() => __pbn__materialType = null;

        [ProtoMember(5)] public Int32 flag { get { return __pbn__flag.GetValueOrDefault(); } set { __pbn__flag = value; } }
        public bool ShouldSerializeflag() => __pbn__flag.HasValue;
        public void Resetflag() => __pbn__flag = null;

        /// <summary>
        /// Tag 6 is skipped; hip and jack are null when absent from the stream.
        /// </summary>
        [ProtoMember(7)] public Member hip { get; set; }
        [ProtoMember(8)] public Member jack { get; set; }

        /// <summary>
        /// bc and king ranges each use a min/max pair. Unset reads as 0, which is the same as an
        /// explicit 0.
        /// </summary>
        [ProtoMember(11)] public Int32 bcMinWidth { get { return __pbn__bcMinWidth.GetValueOrDefault(); } set { __pbn__bcMinWidth = value; } }
        public bool ShouldSerializebcMinWidth() => __pbn__bcMinWidth.HasValue;
        public void ResetbcMinWidth() => __pbn__bcMinWidth = null;

        [ProtoMember(12)] public Int32 bcMaxWidth { get { return __pbn__bcMaxWidth.GetValueOrDefault(); } set { __pbn__bcMaxWidth = value; } }
        public bool ShouldSerializebcMaxWidth() => __pbn__bcMaxWidth.HasValue;
        public void ResetbcMaxWidth() => __pbn__bcMaxWidth = null;

        [ProtoMember(13)] public Int32 bcMinHeight { get { return __pbn__bcMinHeight.GetValueOrDefault(); } set { __pbn__bcMinHeight = value; } }
        public bool ShouldSerializebcMinHeight() => __pbn__bcMinHeight.HasValue;
        public void ResetbcMinHeight() => __pbn__bcMinHeight = null;

        [ProtoMember(14)] public Int32 bcMaxHeight { get { return __pbn__bcMaxHeight.GetValueOrDefault(); } set { __pbn__bcMaxHeight = value; } }
        public bool ShouldSerializebcMaxHeight() => __pbn__bcMaxHeight.HasValue;
        public void ResetbcMaxHeight() => __pbn__bcMaxHeight = null;

        /// <summary>
        /// Tag 15 is skipped, as are 9, 10 and 18 to 20; a new member must not reuse a tag that
        /// stored data already holds.
        /// </summary>
        [ProtoMember(16)] public Nailing preferredNail { get; set; }      // header nailing for face nailing
        [ProtoMember(17)] public Nailing secondaryNail { get; set; }    // member nailing

        [ProtoMember(21)] public Int32 kingMinWidth { get { return __pbn__kingMinWidth.GetValueOrDefault(); } set { __pbn__kingMinWidth = value; } }
        public bool ShouldSerializekingMinWidth() => __pbn__kingMinWidth.HasValue;
        public void ResetkingMinWidth() => __pbn__kingMinWidth = null;

        [ProtoMember(22)] public Int32 kingMaxWidth { get { return __pbn__kingMaxWidth.GetValueOrDefault(); } set { __pbn__kingMaxWidth = value; } }
        public bool ShouldSerializekingMaxWidth() => __pbn__kingMaxWidth.HasValue;
        public void ResetkingMaxWidth() => __pbn__kingMaxWidth = null;

        [ProtoMember(23)] public Int32 kingMinHeight { get { return __pbn__kingMinHeight.GetValueOrDefault(); } set { __pbn__kingMinHeight = value; } }
        public bool ShouldSerializekingMinHeight() => __pbn__kingMinHeight.HasValue;
        public void ResetkingMinHeight() => __pbn__kingMinHeight = null;

        [ProtoMember(24)] public Int32 kingMaxHeight { get { return __pbn__kingMaxHeight.GetValueOrDefault(); } set { __pbn__kingMaxHeight = value; } }
        public bool ShouldSerializekingMaxHeight() => __pbn__kingMaxHeight.HasValue;
        public void ResetkingMaxHeight() => __pbn__kingMaxHeight = null;

        /// <summary>
        /// Tag 25 here belongs to TrussLoad only; tag numbers are per message, so it does not clash
        /// with tag 25 on ModelLoad.
        /// </summary>
        [ProtoMember(25)] public Int32 effectiveHeight { get { return __pbn__effectiveHeight.GetValueOrDefault(); } set { __pbn__effectiveHeight = value; } }
        public bool ShouldSerializeeffectiveHeight() => __pbn__effectiveHeight.HasValue;
        public void ReseteffectiveHeight() => __pbn__effectiveHeight = null;
    }

}
