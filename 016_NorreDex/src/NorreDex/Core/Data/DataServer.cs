/*
 * Turns the connector data objects returned by DataReader into the program's model types and keeps
 * each converted list in a static cache, so each public getter reads and converts its data only on
 * the first call that finds the cache unfilled. Series and sizes are cached separately for the US
 * and Canadian building-code ranges, series also per manufacturer, while notes and joists each sit
 * in one shared list. GetSeries takes the deepest path: InitSerieColl walks every series and
 * hanger, calling the by-id lookups for adjusts, stirrups and notes and the load converters. Each
 * lookup fetches the region's connector data again for the same manufacturer.
 */
using NorreDex.Core.Models;
using GalraRen.Enums;
using GalraRen.Models.Nail;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System;

namespace NorreDex.Core.Data
{
    public static class DataServer
    {
        /// <summary>
        /// Cache per manufacturer, one slot per key. Only DALTATO_GALTENIX and DALTATO_USP are seeded, so any other
        /// manufacturer throws KeyNotFoundException on the indexer lookup in GetSeries.
        /// </summary>
        static Dictionary<DALTATO_MANUFACTURER, List<Serie>> serieCollUS = new Dictionary<DALTATO_MANUFACTURER, List<Serie>> { { DALTATO_MANUFACTURER.DALTATO_GALTENIX, null }, { DALTATO_MANUFACTURER.DALTATO_USP, null } };
        /// <summary>
        /// Canadian counterpart of serieCollUS, seeded with the same two manufacturer keys.
        /// </summary>
        static Dictionary<DALTATO_MANUFACTURER, List<Serie>> serieCollCA = new Dictionary<DALTATO_MANUFACTURER, List<Serie>> { { DALTATO_MANUFACTURER.DALTATO_GALTENIX, null }, { DALTATO_MANUFACTURER.DALTATO_USP, null } };

        static List<Note> noteColl = null;
        /// <summary>
        /// Per-region size caches; GetSizes refills one whenever it is null or empty.
        /// </summary>
        static List<Size> sizeCollUS = null;
        static List<Size> sizeCollCA = null;
        /// <summary>
        /// Joist products filled once by GetJoists from connector data that has no region or
        /// manufacturer.
        /// </summary>
        static List<DALTATOManufacturerProduct> joistColl = null;

        #region public

        /// <summary>
        /// Returns the cached list for the region and manufacturer, building it on first use
        /// through InitSerieColl; a building code in neither range yields null. The US test runs
        /// first, so a code inside both ranges would be treated as US.
        /// </summary>
        public static List<Serie> GetSeries(DALTATO_BUILDING_CODE buildingCode, DALTATO_MANUFACTURER manufacturer = DALTATO_MANUFACTURER.DALTATO_GALTENIX)
        {
            bool isUS = IsUS(buildingCode);
            bool isCA = IsCA(buildingCode);

            if (isUS)
            {
                // Only null means not loaded, so an empty converted list is cached and returned as
                // is.
                if (serieCollUS[manufacturer] != null)
                    return serieCollUS[manufacturer];

                // Only serieColl is taken here; the adjust, stirrup and note lookups below fetch
                // the same manufacturer's data again for their own lists.
                List<QuareNix.Serie> serieColl_DO = DataReader.GetConnectorDataUS(manufacturer).serieColl;

                // Passing true makes every nested lookup resolve ids against the US data for this
                // manufacturer.
                serieCollUS[manufacturer] = InitSerieColl(serieColl_DO, true, manufacturer);
                return serieCollUS[manufacturer];
            }
            else if (isCA)
            {
                if (serieCollCA[manufacturer] != null)
                    return serieCollCA[manufacturer];

                List<QuareNix.Serie> serieColl_DO = DataReader.GetConnectorDataCA(manufacturer).serieColl;

                serieCollCA[manufacturer] = InitSerieColl(serieColl_DO, false, manufacturer);
                return serieCollCA[manufacturer];
            }

            return null;
        }
        /// <summary>
        /// Lumber sizes are always read from the DALTATO_GALTENIX data file for the region, whatever
        /// manufacturer is in use.
        /// </summary>
        public static List<Size> GetSizes(DALTATO_BUILDING_CODE buildingCode)
        {
            bool isUS = IsUS(buildingCode);
            bool isCA = IsCA(buildingCode);

            if (isUS)
            {
                // Unlike the series cache, an empty size list counts as not loaded, so an empty
                // size list in the data is fetched and converted again on every call.
                if (sizeCollUS != null && sizeCollUS.Count > 0)
                {
                    return sizeCollUS;
                }

                sizeCollUS = InitSizeColl(DataReader.GetConnectorDataUS(DALTATO_MANUFACTURER.DALTATO_GALTENIX).sizeColl, true);

                return sizeCollUS;
            }
            else if (isCA)
            {
                if (sizeCollCA != null && sizeCollCA.Count > 0)
                {
                    return sizeCollCA;
                }
                sizeCollCA = InitSizeColl(DataReader.GetConnectorDataCA(DALTATO_MANUFACTURER.DALTATO_GALTENIX).sizeColl, false);

                return sizeCollCA;
            }

            return null;
        }
        /// <summary>
        /// Notes are cached once for all regions and always come from the US DALTATO_GALTENIX data, unlike the
        /// per-region notes attached to hangers and series.
        /// </summary>
        public static List<Note> GetNotes()
        {
            if (noteColl != null)
                return noteColl;

            noteColl = new List<Note>();

            List<QuareNix.Note> notes = DataReader.GetConnectorDataUS(DALTATO_MANUFACTURER.DALTATO_GALTENIX).noteColl;
            foreach (QuareNix.Note n in notes)
            {
                // The cast keeps the numeric value, so Note.Note_Type must use the same values as
                // the data's type field.
                Note.Note_Type type = (Note.Note_Type)n.type;
                Note newNote = new Note(n.id, type, n.note, n.errorName);
                noteColl.Add(newNote);
            }

            return noteColl;
        }
        /// <summary>
        /// An unknown nail falls back to 10D. The recursion stops after one step, because when
        /// 10D itself is missing the method returns null.
        /// </summary>
        internal static NailModel GetNail(DALTATO_NAIL nail)
        {
            var founded_nail = NailsModel.Find(nail);
            if (founded_nail != null)
            {
                return founded_nail;
            }
            else if (DALTATO_NAIL.DALTATO_NAIL_10D != nail)
            {
                return GetNail(DALTATO_NAIL.DALTATO_NAIL_10D);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// An unknown nail name also falls back to 10D, so it can still yield null if 10D is
        /// absent.
        /// </summary>
        internal static NailModel GetNail(string name)
        {
            var founded_nail = NailsModel.Find(name);
            if (founded_nail != null)
            {
                return founded_nail;
            }
            else
            {
                return GetNail(DALTATO_NAIL.DALTATO_NAIL_10D);
            }
        }

        #endregion

        #region init

        /// <summary>
        /// Builds one Serie per data series and its hangers, both in data order; isUS and
        /// manufacturer are passed down so adjust, stirrup and note ids resolve against the same
        /// data the series came from.
        /// </summary>
        static List<Serie> InitSerieColl(List<QuareNix.Serie> serieColl_DO, bool isUS, DALTATO_MANUFACTURER manufacturer)
        {
            List<Serie> serieColl = new List<Serie>();

            //DataBase DO
            foreach (QuareNix.Serie serie in serieColl_DO)
            {
                Serie s = new Serie(serie.id, serie.name);

                List<Hanger> hangers = new List<Hanger>();
                // hangerColl is iterated without a null check, so every series in the data needs a
                // hanger list, even an empty one.
                foreach (QuareNix.Hanger hanger in serie.hangerColl)
                {
                    Hanger h1 = new Hanger(hanger.guid, hanger.customId, hanger.name, hanger.catalog, hanger.msrp);

                    // A hanger may carry a hanger model, a truss model, both or neither; each is
                    // set only when its data object is present.
                    if (hanger.hanger != null)
                    {
                        // Dimensions are narrowed to ushort and the flag to byte; the adjust and
                        // stirrup ids are resolved here, so every hanger with a model needs a
                        // stirrup id that exists in the data.
                        HangerModel m = new HangerModel((ushort)hanger.hanger.width, (ushort)hanger.hanger.height, (ushort)hanger.hanger.b, (ushort)hanger.hanger.topflange, (ushort)hanger.hanger.effectiveHeight, (ushort)hanger.hanger.maximumHeight, (ushort)hanger.hanger.jpen, (byte)hanger.hanger.flag, getAdjustById(hanger.hanger.adjustId, isUS, manufacturer), getStirrupById(hanger.hanger.stirrupId, isUS, manufacturer), getLoads(hanger.hanger.loadColl));
                        h1.Model = m;
                    }
                    if (hanger.truss != null)
                    {
                        TrussModel t = new TrussModel((ushort)hanger.truss.height, (ushort)hanger.truss.b, getTrussLoads(hanger.truss.loadColl));
                        h1.Truss = t;
                    }

                    // Hangers always get a non-null notes list, empty when the data has none.
                    List<Note> notes = new List<Note>();
                    if (hanger.notes != null)
                    {
                        notes = getNotesByIds(hanger.notes, isUS, manufacturer);
                    }
                    h1.Notes = notes;

                    hangers.Add(h1);
                }

                s.Hangers = hangers;

                // Series notes are set only when present; otherwise Notes keeps whatever the Serie
                // constructor set.
                if (serie.notes != null)
                    s.Notes = getNotesByIds(serie.notes, isUS, manufacturer);

                serieColl.Add(s);
            }

            return serieColl;
        }

        /// <summary>
        /// Converts each size record one to one, narrowing dimensions to ushort, the material id to
        /// SSTHGR_MATL and the flag to uint.
        /// </summary>
        static List<Size> InitSizeColl(List<QuareNix.Size> sizeColl_DO, bool isUS)
        {
            List<Size> sizeColl = new List<Size>();

            foreach (QuareNix.Size size in sizeColl_DO)
            {
                Size s = new Size((ushort)size.width, (ushort)size.height, (ushort)size.ndsWidth, (ushort)size.ndsHeight, (ushort)size.minHeight, (ushort)size.maxHeight, (ushort)size.minWidth, (ushort)size.maxWidth, (SSTHGR_MATL)size.materialID, (uint)size.flag);

                sizeColl.Add(s);
            }

            return sizeColl;
        }

        #endregion

        #region data object to object

        /// <summary>
        /// Finds the adjust record by id with a linear Find over the region's list. If none
        /// matches, a new Adjust comes back with none of its nine members assigned here; on a match
        /// each member is converted only when its sub-record exists and is set to null otherwise.
        /// </summary>
        static global::NorreDex.Core.Models.Adjust getAdjustById(int adjustId, bool isUS, DALTATO_MANUFACTURER manufacturer)
        {
            List<QuareNix.Adjust> adjustColl;

            if (isUS)
                adjustColl = DataReader.GetConnectorDataUS(manufacturer).adjustColl;
            else
                adjustColl = DataReader.GetConnectorDataCA(manufacturer).adjustColl;

            QuareNix.Adjust adjust_DO = adjustColl.Find(a => a.id == adjustId);

            global::NorreDex.Core.Models.Adjust adjust = new global::NorreDex.Core.Models.Adjust();

            if (adjust_DO != null)
            {
                // All nine members share this mapping: min, max and the down and up minimums
                // become byte, the down and up maximums become short, and dnAdj and upAdj pass
                // through unchanged.
                adjust.sk = adjust_DO.sk != null ? new AdjustData((byte)adjust_DO.sk.min, (byte)adjust_DO.sk.max, adjust_DO.sk.dnAdj, adjust_DO.sk.upAdj, (short)adjust_DO.sk.dnMax, (short)adjust_DO.sk.upMax, (byte)adjust_DO.sk.dnMin, (byte)adjust_DO.sk.upMin) : null;
                adjust.sld = adjust_DO.sld != null ? new AdjustData((byte)adjust_DO.sld.min, (byte)adjust_DO.sld.max, adjust_DO.sld.dnAdj, adjust_DO.sld.upAdj, (short)adjust_DO.sld.dnMax, (short)adjust_DO.sld.upMax, (byte)adjust_DO.sld.dnMin, (byte)adjust_DO.sld.upMin) : null;
                adjust.slu = adjust_DO.slu != null ? new AdjustData((byte)adjust_DO.slu.min, (byte)adjust_DO.slu.max, adjust_DO.slu.dnAdj, adjust_DO.slu.upAdj, (short)adjust_DO.slu.dnMax, (short)adjust_DO.slu.upMax, (byte)adjust_DO.slu.dnMin, (byte)adjust_DO.slu.upMin) : null;
                adjust.sldSk = adjust_DO.sldSk != null ? new AdjustData((byte)adjust_DO.sldSk.min, (byte)adjust_DO.sldSk.max, adjust_DO.sldSk.dnAdj, adjust_DO.sldSk.upAdj, (short)adjust_DO.sldSk.dnMax, (short)adjust_DO.sldSk.upMax, (byte)adjust_DO.sldSk.dnMin, (byte)adjust_DO.sldSk.upMin) : null;
                adjust.sluSk = adjust_DO.sluSk != null ? new AdjustData((byte)adjust_DO.sluSk.min, (byte)adjust_DO.sluSk.max, adjust_DO.sluSk.dnAdj, adjust_DO.sluSk.upAdj, (short)adjust_DO.sluSk.dnMax, (short)adjust_DO.sluSk.upMax, (byte)adjust_DO.sluSk.dnMin, (byte)adjust_DO.sluSk.upMin) : null;
                adjust.tfc = adjust_DO.tfc != null ? new AdjustData((byte)adjust_DO.tfc.min, (byte)adjust_DO.tfc.max, adjust_DO.tfc.dnAdj, adjust_DO.tfc.upAdj, (short)adjust_DO.tfc.dnMax, (short)adjust_DO.tfc.upMax, (byte)adjust_DO.tfc.dnMin, (byte)adjust_DO.tfc.upMin) : null;
                adjust.tfo = adjust_DO.tfo != null ? new AdjustData((byte)adjust_DO.tfo.min, (byte)adjust_DO.tfo.max, adjust_DO.tfo.dnAdj, adjust_DO.tfo.upAdj, (short)adjust_DO.tfo.dnMax, (short)adjust_DO.tfo.upMax, (byte)adjust_DO.tfo.dnMin, (byte)adjust_DO.tfo.upMin) : null;
                adjust.tfos = adjust_DO.tfos != null ? new AdjustData((byte)adjust_DO.tfos.min, (byte)adjust_DO.tfos.max, adjust_DO.tfos.dnAdj, adjust_DO.tfos.upAdj, (short)adjust_DO.tfos.dnMax, (short)adjust_DO.tfos.upMax, (byte)adjust_DO.tfos.dnMin, (byte)adjust_DO.tfos.upMin) : null;
                adjust.tfsl = adjust_DO.tfsl != null ? new AdjustData((byte)adjust_DO.tfsl.min, (byte)adjust_DO.tfsl.max, adjust_DO.tfsl.dnAdj, adjust_DO.tfsl.upAdj, (short)adjust_DO.tfsl.dnMax, (short)adjust_DO.tfsl.upMax, (byte)adjust_DO.tfsl.dnMin, (byte)adjust_DO.tfsl.upMin) : null;
            }

            return adjust;
        }
        /// <summary>
        /// Unlike getAdjustById there is no fallback: the id must exist, because the Find result is
        /// dereferenced at once. The stirrup's own notes resolve against the same region and
        /// manufacturer.
        /// </summary>
        public static Stirrup getStirrupById(int stirrupId, bool isUS, DALTATO_MANUFACTURER manufacturer)
        {
            List<QuareNix.Stirrup> stirrupColl;

            if (isUS)
                stirrupColl = DataReader.GetConnectorDataUS(manufacturer).stirrupColl;
            else
                stirrupColl = DataReader.GetConnectorDataCA(manufacturer).stirrupColl;

            QuareNix.Stirrup stirrup_DO = stirrupColl.Find(s => s.id == stirrupId);

            return new Stirrup(stirrup_DO.id, stirrup_DO.gage, stirrup_DO.thk, stirrup_DO.fes, getNotesByIds(stirrup_DO.notes, isUS, manufacturer));
        }

        /// <summary>
        /// Resolves ids in order and keeps duplicates, so ids 3, 3 give two notes; a null id list
        /// gives an empty list. Every id must match a note, since the Find result is used without a
        /// null check, and each id costs one linear search.
        /// </summary>
        static List<Note> getNotesByIds(List<int> noteIds, bool isUS, DALTATO_MANUFACTURER manufacturer)
        {
            List<QuareNix.Note> noteColl;

            if (isUS)
                noteColl = DataReader.GetConnectorDataUS(manufacturer).noteColl;
            else
                noteColl = DataReader.GetConnectorDataCA(manufacturer).noteColl;

            List<Note> notes = new List<Note>();

            if (noteIds != null)
            {
                foreach (int noteId in noteIds)
                {
                    QuareNix.Note note_DO = noteColl.Find(n => n.id == noteId);
                    QuareNix.Note.NoteType type = note_DO.type;
                    Note note = new Note(note_DO.id, ((Note.Note_Type)type), note_DO.note, note_DO.errorName);
                    notes.Add(note);
                }
            }

            return notes;
        }

        /// <summary>
        /// A null data list yields an empty list. Each load must carry its top-flange, face and
        /// joist nail records; each quantity becomes a byte and each type is cast to DALTATO_NAIL.
        /// </summary>
        static List<Load> getLoads(List<QuareNix.ModelLoad> loadColl_DO)
        {
            List<Load> loadColl = new List<Load>();

            if (loadColl_DO != null)
            {
                foreach (QuareNix.ModelLoad modelLoad in loadColl_DO)
                {
                    // The four downward values are packed as down100, down115, down125, down160,
                    // so index 0 holds down100 and index 3 holds down160.
                    Load load = new Models.Load(modelLoad.id, (ushort)modelLoad.ici, modelLoad.headerMaterial, (ushort)modelLoad.extf, (ushort)modelLoad.headerWidthMin, (ushort)modelLoad.headerWidthMax, (uint)modelLoad.headerHeightMin, (uint)modelLoad.headerHeightMax, (byte)modelLoad.topFlangeNail.quantity, (DALTATO_NAIL)modelLoad.topFlangeNail.type, (byte)modelLoad.faceNail.quantity, (DALTATO_NAIL)modelLoad.faceNail.type, (byte)modelLoad.joistNail.quantity, (DALTATO_NAIL)modelLoad.joistNail.type, (ushort)modelLoad.joistBrg, modelLoad.joistSteel, (byte)modelLoad.joistWood, (ushort)modelLoad.upliftStd, (ushort)modelLoad.upliftMax, (ushort)modelLoad.upliftTest, (ushort)modelLoad.uplift100, (ushort)modelLoad.flag, (ushort)modelLoad.ijoistHole, (byte)modelLoad.nailer, modelLoad.catalog, new ushort[] { (ushort)modelLoad.down100, (ushort)modelLoad.down115, (ushort)modelLoad.down125, (ushort)modelLoad.down160 });

                    loadColl.Add(load);
                }
            }

            return loadColl;
        }

        /// <summary>
        /// A null data list yields an empty list; hip and jack must be present on every record,
        /// while the preferred and secondary nails are optional.
        /// </summary>
        static List<TrussLoad> getTrussLoads(List<QuareNix.TrussLoad> loadColl_DO)
        {
            List<TrussLoad> loadColl = new List<TrussLoad>();

            if (loadColl_DO != null)
            {
                foreach (QuareNix.TrussLoad modelLoad in loadColl_DO)
                {
                    // A missing preferred or secondary nail becomes quantity 0 and nail value 0 in
                    // its slot; index 0 of both arrays is the preferred nail and index 1 the
                    // secondary. The hip and jack load arrays follow the load100, load115,
                    // load125, load160 order.
                    TrussLoad load = new TrussLoad(modelLoad.id, modelLoad.materialType, (byte)modelLoad.configType, (byte)modelLoad.flag, (ushort)modelLoad.ici, (ushort)modelLoad.effectiveHeight, (ushort)modelLoad.hip.width, (ushort)modelLoad.hip.minHeight, (ushort)modelLoad.hip.maxHeight, (byte)modelLoad.hip.minSlope, (byte)modelLoad.hip.maxSlope, (byte)modelLoad.hip.minSkew, (byte)modelLoad.hip.maxSkew, (ushort)modelLoad.hip.uplift133, (ushort)modelLoad.hip.uplift160, new ushort[] { (ushort)modelLoad.hip.load100, (ushort)modelLoad.hip.load115, (ushort)modelLoad.hip.load125, (ushort)modelLoad.hip.load160 }, (byte)modelLoad.hip.nails.quantity, (DALTATO_NAIL)modelLoad.hip.nails.type, (ushort)modelLoad.jack.width, (ushort)modelLoad.jack.minHeight, (ushort)modelLoad.jack.maxHeight, (byte)modelLoad.jack.minSlope, (byte)modelLoad.jack.maxSlope, (ushort)modelLoad.jack.uplift133, (ushort)modelLoad.jack.uplift160, new ushort[] { (ushort)modelLoad.jack.load100, (ushort)modelLoad.jack.load115, (ushort)modelLoad.jack.load125, (ushort)modelLoad.jack.load160 }, (byte)modelLoad.jack.nails.quantity, (DALTATO_NAIL)modelLoad.jack.nails.type, (ushort)modelLoad.bcMinWidth, (ushort)modelLoad.bcMaxWidth, (ushort)modelLoad.bcMinHeight, (ushort)modelLoad.bcMaxHeight, new byte[] { modelLoad.preferredNail != null ? (byte)modelLoad.preferredNail.quantity : (byte)0, modelLoad.secondaryNail != null ? (byte)modelLoad.secondaryNail.quantity : (byte)0 }, new DALTATO_NAIL[] { modelLoad.preferredNail != null? (DALTATO_NAIL)modelLoad.preferredNail.type : 0 ,modelLoad.secondaryNail != null? (DALTATO_NAIL)modelLoad.secondaryNail.type : 0 }, (ushort)modelLoad.kingMinWidth, (ushort)modelLoad.kingMaxWidth, (ushort)modelLoad.kingMinHeight, (ushort)modelLoad.kingMaxHeight);

                    loadColl.Add(load);
                }
            }

            return loadColl;
        }

        #endregion

        #region private

        static bool IsUS(DALTATO_BUILDING_CODE buildingCode)
        {
            // The US range is inclusive, US_FIRST through US_LAST by enum value. It relies on the US codes
            // being declared next to each other in the enum.
            return ((int)buildingCode >= (int)DALTATO_BUILDING_CODE.DALTATO_US_FIRST && (int)buildingCode <= (int)DALTATO_BUILDING_CODE.DALTATO_US_LAST);
        }

        static bool IsCA(DALTATO_BUILDING_CODE buildingCode)
        {
            // The Canadian range is CA_FIRST through CA_LAST inclusive, on the same contiguous-value
            // assumption.
            return ((int)buildingCode >= (int)DALTATO_BUILDING_CODE.DALTATO_CA_FIRST && (int)buildingCode <= (int)DALTATO_BUILDING_CODE.DALTATO_CA_LAST);
        }

        /// <summary>
        /// Cuts the name at its first digit, or returns it whole when it has none. For HUS26 the
        /// first digit is 2, found at index 3, so Remove(3) gives HUS. FirstOrDefault yields the
        /// zero char when no digit exists, which the comparison with 0 catches.
        /// </summary>
        static string GetSerieName(string name)
        {
            char firstDigit = name.FirstOrDefault(x => Char.IsDigit(x));
            if (firstDigit == 0)
            {
                return name;
            }
            return name.Remove(name.IndexOf(firstDigit));
        }

        /// <summary>
        /// Serializes the manufacturer's US connector data, never the Canadian, as XML into
        /// FileName under c:\temp\; the StreamWriter replaces any existing file, and the folder
        /// must already exist.
        /// </summary>
        public static void WriteXML(String FileName, DALTATO_MANUFACTURER manufacturer)
        {
            XmlSerializer SerializerObj = new XmlSerializer(typeof(QuareNix.HangerData));

            // Create a new file stream to write the serialized object to a file
            using (TextWriter WriteFileStream = new StreamWriter(@"c:\temp\" + FileName))
            {
                var connData = DataReader.GetConnectorDataUS(manufacturer);
                SerializerObj.Serialize(WriteFileStream, connData);
            }
        }

        #endregion

        /// <summary>
        /// One joist list serves every building code and manufacturer. Each record maps field by
        /// field, flangeDepth going to FlangeThickness and specie cast to JoistSelectorSpecies;
        /// only a null cache triggers a reload, so an empty list stays cached.
        /// </summary>
        internal static List<DALTATOManufacturerProduct> GetJoists()
        {
            if (joistColl != null)
                return joistColl;

            var joistManufacturers_DO = DataReader.GetConnectorData().joistColl;
            joistColl = new List<DALTATOManufacturerProduct>();
            foreach (var jm in joistManufacturers_DO)
            {
                DALTATOManufacturerProduct jmanu = new DALTATOManufacturerProduct()
                {
                    Manufacturer = jm.manufacturer,
                    Series = jm.serie,
                    Product = jm.product,
                    Width = jm.width,
                    Depth = jm.depth,
                    FlangeThickness = jm.flangeDepth,
                    Material = (JoistSelectorSpecies)jm.specie
                };
                joistColl.Add(jmanu);
            }
            return joistColl;
        }
    }
}
