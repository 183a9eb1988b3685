using System;

namespace LormeNix.Materials.Common
{
    /// <summary>
    /// Enumeration of Connector Application TYpes.
    /// These values are co-mingled and therefore use .NET flags enum accordingly.
    /// A connector can have any combination of these application types, for example!
    /// </summary>
    [Flags]
    public enum ConnectorApplicationTypes
    {
        /// <summary>
        /// Members combine with bitwise OR. For example, a connector used both top-mounted and on a
        /// wall holds 0x0005.
        /// </summary>
        APP_NONE        = 0x0000,
        APP_TOP				= 0x0001,             // Top-mounted application: KSO1, KSO3, KSO5, KSO7, FCO1, FCO2, JR51, JR53, JR55
        APP_BOTTOM			= 0x0002,                   // Turned-over 90 degs. from TOP: CIH1, CIH2, CIH4, ACIH4, ACIB4, HGBH2
        APP_WALL			= 0x0004,                  // Wall connectors: TN1, TNBLZ, TNE-PLUS, TNG-PLUS, JT2P, JTC2P, JT2.75F
        APP_TRUSS				= 0x0008,                // Truss Connector (Tieplate): JTP2, JTP2.75F
        APP_LOOSE				= 0x0010,                // Loose: VT26, VT27, VT28, VT29
        /// <summary>
        /// Bits 0x0020, 0x0040 and 0x0800 are not assigned. A new value needs a single bit that no
        /// other member uses.
        /// </summary>
        APP_TOPMOUNT			= 0x0080,            // Top-mounted will allow manual addition to BOttom Chords after ply-up
        APP_CUSTOM			= 0x0100,                 // Though defined, isn't called- there's a possibility it'll be used as a custom app.
        APP_VIRTUAL			= 0x0200,                 // Virtual application (they don't show in SPL file)
        APP_BIDIRECTIONAL		= 0x0400,       // bidirectional facility can be used for either Joist gussets (KSO1E, KSO3E, KSO5E etc) or for s-dyne connectors(BNH1 and BNH3) etc.
        APP_STRAPTIE			= 0x1000,             // Prebent web ties applied to bottom chords afer ply-up
        APP_STRIP				= 0x2000,             //flush mounted strips - APP_TOP, but not for positioning on frameline.
    }
}
