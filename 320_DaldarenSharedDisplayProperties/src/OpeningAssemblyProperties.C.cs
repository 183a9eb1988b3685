using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The opening settings part 204's opening assemblies read beside the ones of
    /// OpeningAssemblyProperties.cs: whether an arched opening is framed with pads, how its header
    /// is made and which members a truss header takes in, the header's design material, the
    /// widths of the stud packs at its start and end, and the settings seen from the wall's other
    /// end (MirrorLRProps).
    /// </summary>
    public partial class OpeningAssemblyProperties
    {
        /// <summary>True when an arched opening (Arch1, Arch2) is framed with pads of ArchFramingMaterial cut to its arch.</summary>
        public bool CreateArchFraming { get; set; }

        /// <summary>How the opening's header is made: framed in the wall (Fabricated) or made in the shop.</summary>
        public Daldaren.ServiceInterfaces.FabricatedType FabricationType { get; set; } = Daldaren.ServiceInterfaces.FabricatedType.Fabricated;

        /// <summary>Which members a truss header over the opening takes in: none, or the header and the opening's members.</summary>
        public HeaderComponentFabricationType HeaderComponentType { get; set; }

        /// <summary>The header's design material (a designed header's; HeaderMaterial is the framed one's).</summary>
        public DesignMaterialSelection HeaderMaterialPicker { get; set; }

        /// <summary>The width of the studs at the opening's start: its king studs, trimmers and packing studs, each ply by its material's width.</summary>
        public float StartStudsWidth
        {
            get
            {
                return PackWidth(KingStudMat?.Startmost, KingStudPly?.StartPly ?? 1)
                    + PackWidth(TrimmerMat?.Startmost, TrimmerPly?.StartPly ?? 1)
                    + PackWidth(PackingStudMat?.Startmost, PackingStudPly?.StartPly ?? 0);
            }
        }

        /// <summary>The width of the studs at the opening's end.</summary>
        public float EndStudsWidth
        {
            get
            {
                return PackWidth(KingStudMat?.Endmost, KingStudPly?.EndPly ?? 1)
                    + PackWidth(TrimmerMat?.Endmost, TrimmerPly?.EndPly ?? 1)
                    + PackWidth(PackingStudMat?.Endmost, PackingStudPly?.EndPly ?? 0);
            }
        }

        private static float PackWidth(NonDesignMaterialSelection material, int plies)
        {
            IMaterial instance = material?.SelectedInstanceMaterial;
            if (instance == null || plies <= 0)
                return 0f;
            return plies * Daldaren.Commonwall.Utilities.CommonWallUtilities.GetMaterialWidth(instance);
        }

        private void CopyFramingFrom(OpeningAssemblyProperties source)
        {
            CreateArchFraming = source.CreateArchFraming;
            FabricationType = source.FabricationType;
            HeaderComponentType = source.HeaderComponentType;
            HeaderMaterialPicker = source.HeaderMaterialPicker;
        }

        /// <summary>
        /// Swaps every left (start) setting with its right (end) one, as the opening is seen from
        /// the wall's other end once the wall is mirrored.
        /// </summary>
        public void MirrorLRProps()
        {
            ExtendHeaderEnum extend = ExtendHeaderLeftEndMethod;
            ExtendHeaderLeftEndMethod = ExtendHeaderRightEndMethod;
            ExtendHeaderRightEndMethod = extend;

            float value = HeaderStartExtension;
            HeaderStartExtension = HeaderEndExtension;
            HeaderEndExtension = value;
            value = LeftFlushSillCrippleLength;
            LeftFlushSillCrippleLength = RightFlushSillCrippleLength;
            RightFlushSillCrippleLength = value;

            int ply = LeftFlushFillerCripplePly;
            LeftFlushFillerCripplePly = RightFlushFillerCripplePly;
            RightFlushFillerCripplePly = ply;
            ply = LeftFlushHeaderCripplePly;
            LeftFlushHeaderCripplePly = RightFlushHeaderCripplePly;
            RightFlushHeaderCripplePly = ply;
            ply = LeftFlushSillCripplePly;
            LeftFlushSillCripplePly = RightFlushSillCripplePly;
            RightFlushSillCripplePly = ply;

            bool offset = OffsetLeftFlushHeaderCripple;
            OffsetLeftFlushHeaderCripple = OffsetRightFlushHeaderCripple;
            OffsetRightFlushHeaderCripple = offset;

            FlushSillCrippleType flush = LeftFlushSillCrippleType;
            LeftFlushSillCrippleType = RightFlushSillCrippleType;
            RightFlushSillCrippleType = flush;

            NonDesignMaterialSelection support = LeftSupportMaterial;
            LeftSupportMaterial = RightSupportMaterial;
            RightSupportMaterial = support;

            if (KingStudMat != null)
                KingStudMat = StartEndMaterial.New(KingStudMat.Endmost, KingStudMat.Startmost);
            if (TrimmerMat != null)
                TrimmerMat = StartEndMaterial.New(TrimmerMat.Endmost, TrimmerMat.Startmost);
            if (PackingStudMat != null)
                PackingStudMat = StartEndMaterial.New(PackingStudMat.Endmost, PackingStudMat.Startmost);
            if (KingStudPly != null)
                KingStudPly = StartEndPly.New(KingStudPly.EndPly, KingStudPly.StartPly);
            if (TrimmerPly != null)
                TrimmerPly = StartEndPly.New(TrimmerPly.EndPly, TrimmerPly.StartPly);
            if (PackingStudPly != null)
                PackingStudPly = StartEndPly.New(PackingStudPly.EndPly, PackingStudPly.StartPly);
        }
    }
}
