/*
 * Defines one record per corrosion-protection finish and a fixed in-memory table of them that
 * callers query by enum value. The table is built once by the static field initializer, and only
 * code in this assembly can create records, since the one constructor is internal. Each entry
 * pairs a finish with its protection level, whether it applies to connectors or fasteners, an
 * optional standard reference, and a color that defaults to NotAvailable. Find searches the table
 * in list order and throws when a value has no entry, so it either returns a table record or
 * throws.
 */
using System;
using System.Collections.Generic;
using GalraRen.Enums;

namespace GalraRen.Models.CorrosionProtection
{
    /// <summary>
    /// Find hands out the shared instances held in the table, so setting one of these public
    /// properties changes what every later lookup of that finish sees.
    /// </summary>
    public class CorrosionProtectionModel
    {
        /// <summary>
        /// Find matches on this; if two entries shared an Id, the first one in list order would be
        /// returned.
        /// </summary>
        public DALTATO_CorrosionProtection Id { get; set; }
        /// <summary>
        /// Empty for NotApplicable; three entries share the text Hot-Dip Galvanized and differ only
        /// in Standard, Level and Usage.
        /// </summary>
        public String Description { get; set; }
        /// <summary>
        /// An empty string, not null, when no standard is cited, which is the case for most
        /// entries.
        /// </summary>
        public String Standard { get; set; }
        public DALTATO_CorrosionProtectionLevel Level { get; set; }
        /// <summary>
        /// Connectors or Fasteners for every entry except NotApplicable, which uses None.
        /// </summary>
        public DALTATO_CorrosionProtectionUsage Usage { get; set; }
        /// <summary>
        /// Stays NotAvailable unless an entry passes a color, as PowderCoating and ZincG90 do not.
        /// </summary>
        public DALTATO_CorrosionProtectionColor Color { get; set; }

        /// <summary>
        /// Stores the arguments unchanged with no checks, so nothing ties the id's numeric block to
        /// the usage and level given; for example GalvHotDipC is 24002 and is passed Fasteners and
        /// Severe by hand.
        /// </summary>
        internal CorrosionProtectionModel(DALTATO_CorrosionProtection id, string desc, string standard, DALTATO_CorrosionProtectionLevel level, DALTATO_CorrosionProtectionUsage usage, DALTATO_CorrosionProtectionColor color = DALTATO_CorrosionProtectionColor.NotAvailable)
        {
            Id = id;
            Description = desc;
            Standard = standard;
            Level = level;
            Usage = usage;
            Color = color;
        }
    }
    /// <summary>
    /// Static lookup table for the finishes, keyed by DALTATO_CorrosionProtection.
    /// </summary>
    public static class CorrosionProtectionsModel
    {
        /// <summary>
        /// Entries are grouped by usage and then by level, in the same order as the enum's code
        /// blocks; NotApplicable has its own blank entry so it can be looked up like any other
        /// value.
        /// </summary>
        private static readonly List<CorrosionProtectionModel> Coll = new List<CorrosionProtectionModel>
        {
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.NotApplicable, "", "", DALTATO_CorrosionProtectionLevel.None, DALTATO_CorrosionProtectionUsage.None),

            new CorrosionProtectionModel(DALTATO_CorrosionProtection.PaintGray, "Gray Paint", "", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Connectors, DALTATO_CorrosionProtectionColor.Gray),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.PaintBlack, "Black Paint", "", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Connectors, DALTATO_CorrosionProtectionColor.Black),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.PowderCoating, "Powder Coating", "", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Connectors),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.ZincG90, "G90 Zinc Coating", "", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Connectors),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.ZMax, "ZMAX G185", "", DALTATO_CorrosionProtectionLevel.Medium, DALTATO_CorrosionProtectionUsage.Connectors),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.GalvHotDip, "Hot-Dip Galvanized", "", DALTATO_CorrosionProtectionLevel.Medium, DALTATO_CorrosionProtectionUsage.Connectors),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.Stainless316L, "Type 316L Stainless Steel", "", DALTATO_CorrosionProtectionLevel.Severe, DALTATO_CorrosionProtectionUsage.Connectors),

            new CorrosionProtectionModel(DALTATO_CorrosionProtection.Bright, "Bright", "", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.PhosphateGray, "Gray Phosphate", "", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Fasteners, DALTATO_CorrosionProtectionColor.Gray),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.PhosphateBlack, "Black Phosphate", "", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Fasteners, DALTATO_CorrosionProtectionColor.Black),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.ZincClear, "Clear Zinc", "ASTM F1941", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.GalvHeavyElectro, "Heavy electro-galvanized", "ASTM A641-Class 1", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.ZincYellow, "Yellow Zinc", "ASTM F1941", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Fasteners, DALTATO_CorrosionProtectionColor.Yellow),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.Electrocoat, "Electrocoat (E-coat)", "", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.Stainless410, "Type 410 Stainless Steel", "", DALTATO_CorrosionProtectionLevel.Low, DALTATO_CorrosionProtectionUsage.Fasteners),

            new CorrosionProtectionModel(DALTATO_CorrosionProtection.GalvMechanical, "Mechanically galvanized", "AS 3566.2-C3, N2000, ASTM B695-Class 55", DALTATO_CorrosionProtectionLevel.Medium, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.QuikGuard, "Quik Guard® coating", "", DALTATO_CorrosionProtectionLevel.Medium, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.GalvHotDipD, "Hot-Dip Galvanized", "ASTM A153-Class D", DALTATO_CorrosionProtectionLevel.Medium, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.DoubleBarrier, "Double-barrier coating", "", DALTATO_CorrosionProtectionLevel.Medium, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.Stainless410Top, "Type 410 Stainless Steel with protective top coat", "", DALTATO_CorrosionProtectionLevel.Medium, DALTATO_CorrosionProtectionUsage.Fasteners),

            new CorrosionProtectionModel(DALTATO_CorrosionProtection.Stainless304, "Type 304 Stainless Steel", "", DALTATO_CorrosionProtectionLevel.High, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.Stainless305, "Type 305 Stainless Steel", "", DALTATO_CorrosionProtectionLevel.High, DALTATO_CorrosionProtectionUsage.Fasteners),

            new CorrosionProtectionModel(DALTATO_CorrosionProtection.Stainless316, "Type 316 Stainless Steel", "", DALTATO_CorrosionProtectionLevel.Severe, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.GalvHotDipC, "Hot-Dip Galvanized", "ASTM A153-Class C", DALTATO_CorrosionProtectionLevel.Severe, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.SiliconBronze, "Silicon Bronze", "", DALTATO_CorrosionProtectionLevel.Severe, DALTATO_CorrosionProtectionUsage.Fasteners),
            new CorrosionProtectionModel(DALTATO_CorrosionProtection.Copper, "Copper", "", DALTATO_CorrosionProtectionLevel.Severe, DALTATO_CorrosionProtectionUsage.Fasteners, DALTATO_CorrosionProtectionColor.Copper)
        };

        /// <summary>
        /// Scans the list front to back, so cost grows with the table size; NotApplicable resolves
        /// to the blank entry, while a value cast from an integer with no entry, such as 13000,
        /// throws.
        /// </summary>
        public static CorrosionProtectionModel Find(DALTATO_CorrosionProtection id)
        {
            // List.Find returns null, the default for a reference type, when no element satisfies
            // the predicate.
            var h = Coll.Find(x => x.Id == id);

            // The null-coalescing throw turns a missing entry into NotImplementedException instead
            // of passing null back, so a caller never has to null-check the result.
            return h ?? throw new NotImplementedException("Does not exist in the official DALTATO Library");
        }
    }
}
