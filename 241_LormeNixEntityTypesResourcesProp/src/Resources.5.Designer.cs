namespace LormeNix.EntityTypes.Resources.Properties {
    public partial class Resources {
        
        public static string ETPD_TailBearingOnLeftBC {
            get {
                return ResourceManager.GetString("ETPD_TailBearingOnLeftBC", resourceCulture);
            }
        }
        
        public static string ETPD_TailBearingOnLeftEnd {
            get {
                return ResourceManager.GetString("ETPD_TailBearingOnLeftEnd", resourceCulture);
            }
        }
        
        public static string ETPD_TailBearingOnLeftTC {
            get {
                return ResourceManager.GetString("ETPD_TailBearingOnLeftTC", resourceCulture);
            }
        }
        
        public static string ETPD_TailBearingOnRightBC {
            get {
                return ResourceManager.GetString("ETPD_TailBearingOnRightBC", resourceCulture);
            }
        }
        
        public static string ETPD_TailBearingOnRightEnd {
            get {
                return ResourceManager.GetString("ETPD_TailBearingOnRightEnd", resourceCulture);
            }
        }
        
        public static string ETPD_TailBearingOnRightTC {
            get {
                return ResourceManager.GetString("ETPD_TailBearingOnRightTC", resourceCulture);
            }
        }
        
        public static string ETPD_TailBearingOnTC {
            get {
                return ResourceManager.GetString("ETPD_TailBearingOnTC", resourceCulture);
            }
        }
        
        public static string ETPD_TCDefinedByPiggyPlane {
            get {
                return ResourceManager.GetString("ETPD_TCDefinedByPiggyPlane", resourceCulture);
            }
        }
        
        public static string ETPD_TCParallelToBC {
            get {
                return ResourceManager.GetString("ETPD_TCParallelToBC", resourceCulture);
            }
        }
        
        public static string ETPD_TCSlopeNotEqualToRoofSlope {
            get {
                return ResourceManager.GetString("ETPD_TCSlopeNotEqualToRoofSlope", resourceCulture);
            }
        }
        
        public static string ETPD_TopChordExtensionAtPitchBreak {
            get {
                return ResourceManager.GetString("ETPD_TopChordExtensionAtPitchBreak", resourceCulture);
            }
        }
        
        public static string ETPD_TruncatedTCProfile {
            get {
                return ResourceManager.GetString("ETPD_TruncatedTCProfile", resourceCulture);
            }
        }
        
        public static string ETPD_VaultedBCProfile {
            get {
                return ResourceManager.GetString("ETPD_VaultedBCProfile", resourceCulture);
            }
        }
        
        public static string ETPD_VerticalBottomChord {
            get {
                return ResourceManager.GetString("ETPD_VerticalBottomChord", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap FlatStud {
            get {
                object obj = ResourceManager.GetObject("FlatStud", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FloorJoist_16x16 {
            get {
                object obj = ResourceManager.GetObject("FloorJoist_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FloorJoist_24x24 {
            get {
                object obj = ResourceManager.GetObject("FloorJoist_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FloorTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("FloorTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FloorTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("FloorTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FloorUsage {
            get {
                object obj = ResourceManager.GetObject("FloorUsage", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap FloorUsageSubGroup {
            get {
                object obj = ResourceManager.GetObject("FloorUsageSubGroup", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GableLadder_16x16 {
            get {
                object obj = ResourceManager.GetObject("GableLadder_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GableLadder_24x24 {
            get {
                object obj = ResourceManager.GetObject("GableLadder_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GambrelAtticTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GambrelAtticTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GambrelAtticTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GambrelAtticTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GambrelTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GambrelTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GambrelTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GambrelTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderBarrelTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderBarrelTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderBarrelTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderBarrelTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderBowstringBarrelTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderBowstringBarrelTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderBowstringBarrelTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderBowstringBarrelTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderBowstringTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderBowstringTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderBowstringTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderBowstringTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderCathedralTrayTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderCathedralTrayTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderCathedralTrayTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderCathedralTrayTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderCathedralTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderCathedralTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderCathedralTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderCathedralTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderCeilingJoist_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderCeilingJoist_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderCeilingJoist_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderCeilingJoist_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderChord {
            get {
                object obj = ResourceManager.GetObject("GirderChord", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderClosedJack_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderClosedJack_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderClosedJack_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderClosedJack_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderFloorJoist_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderFloorJoist_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderFloorJoist_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderFloorJoist_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderFloorTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderFloorTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderFloorTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderFloorTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderGambrelAtticTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderGambrelAtticTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderGambrelAtticTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderGambrelAtticTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderGambrelTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderGambrelTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderGambrelTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderGambrelTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfAttic_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfAttic_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfAttic_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfAttic_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfCathedralTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfCathedralTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfCathedralTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfCathedralTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfScissorTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfScissorTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfScissorTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfScissorTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfTruncatedAttic_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfTruncatedAttic_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfTruncatedAttic_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfTruncatedAttic_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfTruncatedScissorTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfTruncatedScissorTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfTruncatedScissorTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfTruncatedScissorTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfTruncatedTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfTruncatedTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfTruncatedTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfTruncatedTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHalfTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderHalfTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderHorizChord {
            get {
                object obj = ResourceManager.GetObject("GirderHorizChord", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderInvertedTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderInvertedTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderInvertedTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderInvertedTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderOpenJack_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderOpenJack_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderOpenJack_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderOpenJack_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderOutlooker_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderOutlooker_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderOutlooker_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderOutlooker_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderParallelChordScissorTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderParallelChordScissorTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderParallelChordScissorTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderParallelChordScissorTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderParallelChordTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderParallelChordTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderParallelChordTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderParallelChordTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderParapetTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderParapetTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderParapetTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderParapetTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPartialJack_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderPartialJack_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPartialJack_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderPartialJack_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPitchedParallelChordTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderPitchedParallelChordTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPitchedParallelChordTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderPitchedParallelChordTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPolynesianTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderPolynesianTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPolynesianTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderPolynesianTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPorchTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderPorchTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPorchTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderPorchTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPosiStrutFloor_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderPosiStrutFloor_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPosiStrutFloor_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderPosiStrutFloor_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPosiStrutRafter_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderPosiStrutRafter_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderPosiStrutRafter_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderPosiStrutRafter_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderRoofRafter_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderRoofRafter_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderRoofRafter_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderRoofRafter_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderScissorTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderScissorTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderScissorTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderScissorTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderSlopingFlatTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderSlopingFlatTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderSlopingFlatTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderSlopingFlatTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderSlopingParapetTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderSlopingParapetTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderSlopingParapetTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderSlopingParapetTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderStandardAttic_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderStandardAttic_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderStandardAttic_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderStandardAttic_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderStandardCapTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderStandardCapTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderStandardCapTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderStandardCapTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderStandardTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderStandardTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderStandardTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderStandardTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTailBearingCathedralTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderTailBearingCathedralTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTailBearingCathedralTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderTailBearingCathedralTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTailBearingTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderTailBearingTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTailBearingTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderTailBearingTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTrayTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderTrayTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTrayTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderTrayTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTruncatedAttic_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderTruncatedAttic_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTruncatedAttic_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderTruncatedAttic_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTruncatedCathedralTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderTruncatedCathedralTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTruncatedCathedralTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderTruncatedCathedralTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTruncatedScissorTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderTruncatedScissorTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTruncatedScissorTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderTruncatedScissorTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTruncatedTrayTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderTruncatedTrayTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTruncatedTrayTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderTruncatedTrayTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTruncatedTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderTruncatedTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderTruncatedTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderTruncatedTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderVergeSprocket_16x16 {
            get {
                object obj = ResourceManager.GetObject("GirderVergeSprocket_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderVergeSprocket_24x24 {
            get {
                object obj = ResourceManager.GetObject("GirderVergeSprocket_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderVertWeb {
            get {
                object obj = ResourceManager.GetObject("GirderVertWeb", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap GirderWeb {
            get {
                object obj = ResourceManager.GetObject("GirderWeb", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string GT_Louvered {
            get {
                return ResourceManager.GetString("GT_Louvered", resourceCulture);
            }
        }
        
        public static string GT_None {
            get {
                return ResourceManager.GetString("GT_None", resourceCulture);
            }
        }
        
        public static string GT_Raking {
            get {
                return ResourceManager.GetString("GT_Raking", resourceCulture);
            }
        }
        
        public static string GT_Regular {
            get {
                return ResourceManager.GetString("GT_Regular", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap HalfAttic_16x16 {
            get {
                object obj = ResourceManager.GetObject("HalfAttic_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfAttic_24x24 {
            get {
                object obj = ResourceManager.GetObject("HalfAttic_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfCathedralTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("HalfCathedralTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfCathedralTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("HalfCathedralTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfLayinGable_16x16 {
            get {
                object obj = ResourceManager.GetObject("HalfLayinGable_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfLayinGable_24x24 {
            get {
                object obj = ResourceManager.GetObject("HalfLayinGable_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfScissorTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("HalfScissorTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfScissorTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("HalfScissorTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfTruncatedAttic_16x16 {
            get {
                object obj = ResourceManager.GetObject("HalfTruncatedAttic_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfTruncatedAttic_24x24 {
            get {
                object obj = ResourceManager.GetObject("HalfTruncatedAttic_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfTruncatedScissorTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("HalfTruncatedScissorTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfTruncatedScissorTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("HalfTruncatedScissorTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfTruncatedTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("HalfTruncatedTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfTruncatedTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("HalfTruncatedTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfTruncatedValley_16x16 {
            get {
                object obj = ResourceManager.GetObject("HalfTruncatedValley_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfTruncatedValley_24x24 {
            get {
                object obj = ResourceManager.GetObject("HalfTruncatedValley_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfTruss_16x16 {
            get {
                object obj = ResourceManager.GetObject("HalfTruss_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfTruss_24x24 {
            get {
                object obj = ResourceManager.GetObject("HalfTruss_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap HalfValley_16x16 {
            get {
                object obj = ResourceManager.GetObject("HalfValley_16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
