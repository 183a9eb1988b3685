using Daldaren.ServiceInterfaces;

// The rows of the wall report and panel export tables a wood wall gives (WoodWall.GetReportData,
// its openings and its sheet cuts), on the pattern of WallMemberTable: each public property is
// one column, named as the report reads it (the job and wall label columns as WallMemberTable
// names them). The table names are the class names in lower case, without "Table" (not given in
// the files).
namespace Daldaren.Shared
{
    /// <summary>
    /// One row: a wall's elevation drawing for the report: its length and height, and the name and
    /// full path of its elevation metafile.
    /// </summary>
    [ReportTableName("walltest")]
    public class WallTestTable : IReportTable
    {
        [ReportFieldName("Length")]
        public float Length { get; set; }

        [ReportFieldName("Height")]
        public float Height { get; set; }

        [ReportFieldName("Name")]
        public string Name { get; set; } = "";

        [ReportFieldName("Elevmeta")]
        public string ElevMeta { get; set; } = "";
    }

    /// <summary>
    /// One row: a panelised wall's row of the panel export: its job, level and label, its elevation
    /// metafile, whether it is external, its bundle, its length, width and height, the holdbacks
    /// and material of its exterior sheathing, its studs, its top, bottom and very top plates
    /// (lengths, springs, pitches), its nogging rows (999999 where none) and its nominal timber
    /// volume (all lengths in sixteenths of an inch or as the display writes them).
    /// </summary>
    [ReportTableName("panel")]
    public class PanelTable : IReportTable
    {
        [ReportFieldName("Jobref")]
        public string Jobref { get; set; } = "";

        [ReportFieldName("Levelname")]
        public string LevelName { get; set; } = "";

        [ReportFieldName("Panel")]
        public string Panel { get; set; } = "";

        [ReportFieldName("Panelproductionnote")]
        public string PanelProductionNote { get; set; } = "";

        [ReportFieldName("Elevmeta")]
        public string Elevmeta { get; set; } = "";

        [ReportFieldName("External")]
        public int External { get; set; }

        [ReportFieldName("Bundlename")]
        public string Bundlename { get; set; } = "";

        [ReportFieldName("Bundlerow")]
        public int Bundlerow { get; set; }

        [ReportFieldName("Length")]
        public int Length { get; set; }

        [ReportFieldName("Width")]
        public int Width { get; set; }

        [ReportFieldName("Maxheight")]
        public int Maxheight { get; set; }

        [ReportFieldName("Extsht1bot")]
        public int Extsht1bot { get; set; }

        [ReportFieldName("Extsht1top")]
        public int Extsht1top { get; set; }

        [ReportFieldName("Extsht1l")]
        public int Extsht1l { get; set; }

        [ReportFieldName("Extsht1r")]
        public int Extsht1r { get; set; }

        [ReportFieldName("Extsht1des")]
        public string Extsht1des { get; set; } = "";

        [ReportFieldName("Stud1loc")]
        public int Stud1loc { get; set; }

        [ReportFieldName("Studspac")]
        public int Studspac { get; set; }

        [ReportFieldName("Studdesc")]
        public string Studdesc { get; set; } = "";

        [ReportFieldName("Studlen")]
        public int Studlen { get; set; }

        [ReportFieldName("Tp1length")]
        public int Tp1length { get; set; }

        [ReportFieldName("Tp1springl")]
        public int Tp1springl { get; set; }

        [ReportFieldName("Tp1springr")]
        public int Tp1springr { get; set; }

        [ReportFieldName("Tpitch1")]
        public string Tpitch1 { get; set; } = "";

        [ReportFieldName("Tp2length")]
        public int Tp2length { get; set; }

        [ReportFieldName("Tp2springl")]
        public int Tp2springl { get; set; }

        [ReportFieldName("Tp2springr")]
        public int Tp2springr { get; set; }

        [ReportFieldName("Tpitch2")]
        public string Tpitch2 { get; set; } = "";

        [ReportFieldName("Tp3length")]
        public int Tp3length { get; set; }

        [ReportFieldName("Tp3springl")]
        public int Tp3springl { get; set; }

        [ReportFieldName("Tp3springr")]
        public int Tp3springr { get; set; }

        [ReportFieldName("Tpitch3")]
        public string Tpitch3 { get; set; } = "";

        [ReportFieldName("Bp1length")]
        public int Bp1length { get; set; }

        [ReportFieldName("Bp1springl")]
        public int Bp1springl { get; set; }

        [ReportFieldName("Bp1springr")]
        public int Bp1springr { get; set; }

        [ReportFieldName("Bpitch1")]
        public string Bpitch1 { get; set; } = "";

        [ReportFieldName("Bp2length")]
        public int Bp2length { get; set; }

        [ReportFieldName("Bp2springl")]
        public int Bp2springl { get; set; }

        [ReportFieldName("Bp2springr")]
        public int Bp2springr { get; set; }

        [ReportFieldName("Bpitch2")]
        public string Bpitch2 { get; set; } = "";

        [ReportFieldName("Bp3length")]
        public int Bp3length { get; set; }

        [ReportFieldName("Bp3springl")]
        public int Bp3springl { get; set; }

        [ReportFieldName("Bp3springr")]
        public int Bp3springr { get; set; }

        [ReportFieldName("Bpitch3")]
        public string Bpitch3 { get; set; } = "";

        [ReportFieldName("Vtp")]
        public int Vtp { get; set; }

        [ReportFieldName("Vtpleft")]
        public int Vtpleft { get; set; }

        [ReportFieldName("Vtpright")]
        public int Vtpright { get; set; }

        [ReportFieldName("Vtplength")]
        public int Vtplength { get; set; }

        [ReportFieldName("Nogg1")]
        public int Nogg1 { get; set; }

        [ReportFieldName("Nogg2")]
        public int Nogg2 { get; set; }

        [ReportFieldName("Nogg3")]
        public int Nogg3 { get; set; }

        [ReportFieldName("Nogg4")]
        public int Nogg4 { get; set; }

        [ReportFieldName("Nogg5")]
        public int Nogg5 { get; set; }

        [ReportFieldName("Nogg6")]
        public int Nogg6 { get; set; }

        [ReportFieldName("Nogg7")]
        public int Nogg7 { get; set; }

        [ReportFieldName("Nogg8")]
        public int Nogg8 { get; set; }

        [ReportFieldName("Nomvol")]
        public float Nomvol { get; set; }
    }

    /// <summary>
    /// One row: an opening of a panelised wall in the panel export: its kind (0 none, 1 and 2 as
    /// the wall sets them), the hole's width, height, top and left edge along the elevation.
    /// </summary>
    [ReportTableName("pansopen")]
    public class PansOpen : IReportTable
    {
        [ReportFieldName("Jobref")]
        public string JobName { get; set; } = "";

        [ReportFieldName("Panel")]
        public string WallLabel { get; set; } = "";

        [ReportFieldName("Opentype")]
        public int OpenType { get; set; }

        [ReportFieldName("Holewidth")]
        public int HoleWidth { get; set; }

        [ReportFieldName("Holeheight")]
        public int HoleHeight { get; set; }

        [ReportFieldName("Holetop")]
        public int HoleTop { get; set; }

        [ReportFieldName("Holeloc")]
        public int HoleLoc { get; set; }
    }

    /// <summary>
    /// One row: a cut sheet of a panelised wall's sheathing in the panel export: its material, how
    /// many, and its length, width and thickness as the display writes them.
    /// </summary>
    [ReportTableName("pancuts")]
    public class PanCuts : IReportTable
    {
        [ReportFieldName("Jobref")]
        public string JobName { get; set; } = "";

        [ReportFieldName("Panel")]
        public string WallLabel { get; set; } = "";

        [ReportFieldName("Name")]
        public string Name { get; set; } = "";

        [ReportFieldName("Quantity")]
        public int Quantity { get; set; }

        [ReportFieldName("Length")]
        public string Length { get; set; } = "";

        [ReportFieldName("Width")]
        public string Width { get; set; } = "";

        [ReportFieldName("Thickness")]
        public string Thickness { get; set; } = "";
    }
}
