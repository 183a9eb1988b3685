/*
 * Looks up hangers through a native lookup engine and turns each returned record into a Hanger.
 * GetHangerList first resets the engine. It then sends one semicolon-joined parameter string
 * through GetHangerCount, and for each index reads the record size, fills a buffer of that size
 * and parses it with CreateHangerItem. It then drops duplicate models and, for joist material
 * codes 1 to 4, hangers whose note calls for web stiffeners. The engine keeps state between calls,
 * so the order is reset, lookup, then per-index reads. Two subclasses bind the four engine hooks
 * to the same exports in two differently named libraries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using QuadeVan;
using System.Text;

namespace BCCalcHangerEngine
{
    /// <summary>
    /// Holds the lookup, parsing and filtering; a subclass supplies only the four native calls
    /// below.
    /// </summary>
    public abstract class SimpsonStrategy : HangerStrategy
    {


        /// <summary>
        /// The returned value is used as the number of records, so GetHangerList reads indices 0 to
        /// count-1.
        /// </summary>
        protected abstract int Engine_GetHangers(string lookupParms, string dataFolderPath);

        /// <summary>
        /// Writes the record at index into returnValues; the builder's capacity comes from
        /// Engine_GetHangerInfoSize for the same index.
        /// </summary>
        protected abstract void Engine_GetHangerInfo(int index, StringBuilder returnValues);

        protected abstract int Engine_GetHangerInfoSize(int index);

        protected abstract void Engine_Reset();

        public override List<Hanger> GetHangerList(HangerParameters parameters, bool allowDuplicateModels = false)
        {
            List<Hanger> hangerList = new List<Hanger>();
            // Reset comes before the lookup so that the indices read below refer only to this
            // lookup's results.
            Engine_Reset();
            int count = GetHangerCount(parameters);
            for (int i = 0; i < count; i++)
            {
                // The size is taken per record, so the buffer handed to the engine is sized for
                // that record.
                int returnBufferSize = Engine_GetHangerInfoSize(i);
                StringBuilder returnbuf = new StringBuilder(returnBufferSize);
                Engine_GetHangerInfo(i, returnbuf);
                string hangerInfo = returnbuf.ToString();
                hangerList.Add(CreateHangerItem(hangerInfo));
            }

            // Duplicate removal runs before the solid-sawn filter; both change hangerList in
            // place.
            if (!allowDuplicateModels)
            {
                IciFilter(hangerList);
            }
            if (IsSolidSawnMaterial(parameters.jMaterial))
            {
                SolidSawnFilter(hangerList);
            }
            return hangerList;
        }

        public override Hanger GetHanger(HangerParameters parameters, string sModel)
        {
            // Uses the default allowDuplicateModels of false, so each model appears at most once
            // here.
            List<Hanger> hangerList = GetHangerList(parameters);
            if (hangerList.Count == 0)
            {
                return null;
            }
            // Spaces are removed from the requested model only, so "AB 26" matches a returned
            // "AB26". The comparison is exact and case-sensitive, and null comes back when nothing
            // matches.
            string sTrimmedName = sModel.Replace(" ", "");

            return hangerList.FirstOrDefault(x => x.model == sTrimmedName);
        }

        protected override int GetHangerCount(HangerParameters parameters)
        {
            // The engine reads these fields by position, so their order must not change.
            // Dimensions are rounded to 5 decimals, and load, uplift and durations to whole
            // numbers. Slope and skew are passed unrounded, and the enums as integers. Math.Round
            // rounds halves to even, so a load of 2.5 is sent as 2.
            string lookupParams = parameters.jMaterial + ";" + parameters.hMaterial +
                ";" + parameters.style + ";" +
                DecimalPointToString(Math.Round(parameters.jWidth, 5)) + ";" +
                DecimalPointToString(Math.Round(parameters.jHeight, 5)) + ";" +
                DecimalPointToString(Math.Round(parameters.hWidth, 5)) + ";" +
                DecimalPointToString(Math.Round(parameters.hHeight, 5)) + ";" +
                DecimalPointToString(Math.Round(parameters.load)) + ";" +
                DecimalPointToString(Math.Round(parameters.uplift)) + ";" +
                DecimalPointToString(parameters.slope) + ";" + (int)parameters.slopeType + ";" +
                DecimalPointToString(parameters.skew) + ";" + (int)parameters.skewType + ";" + (int)parameters.service + ";" +
                DecimalPointToString(Math.Round(parameters.loadDuration)) + ";" +
                DecimalPointToString(Math.Round(parameters.upliftDuration)) + ";" +
                parameters.jQty + ";" + parameters.hQty;
            // The data folder argument is a single space.
            return Engine_GetHangers(lookupParams, " ");
        }

        protected override Hanger CreateHangerItem(string infos)
        {
            // Fields by position: 0 model, 1 seat, 2 max load, 3 max uplift, 4 face nails, 5 tf
            // nails, 6 joist nails, 7 width, 8 height, 9 note, 10 ici. A record with fewer than 11
            // fields throws IndexOutOfRangeException.
            string[] values = infos.Split(';');
            Hanger item = new Hanger();
            item.model = values[0];
            item.seat = values[1];
            item.width = values[7];
            item.height = values[8];
            item.maxLoad = values[2];
            item.maxUplift = values[3];
            item.faceNails = values[4];
            item.tfNails = values[5];
            item.joistNails = values[6];
            item.note = values[9];
            // The flag is derived from the note text, and SolidSawnFilter removes entries by it.
            item.webstiffenerRequired = WebStiffnerRequired(item.note);
            item.ici = values[10];
            return item;
        }

        private bool IsSolidSawnMaterial(int nMaterial)
        {
            // Material codes 1 through 4 inclusive count as solid sawn.
            return nMaterial >= 1 && nMaterial <= 4;
        }

        private static void SolidSawnFilter(List<Hanger> hangerList)
        {
            for (int i = 0; i < hangerList.Count; i++)
            {
                if (hangerList[i].webstiffenerRequired)
                {
                    hangerList.RemoveAt(i);
                    // Stepping back after RemoveAt makes the element that shifted into position i
                    // be checked too.
                    i--;
                }
            }
        }

        /// <summary>
        /// Keeps one entry per model, the first of those with the lowest ici, by flagging the
        /// others and removing them afterwards. For example, with one model at ici 3, 1 and 1:
        /// entry 0 is flagged when it meets the lower entry 1 and stops. Entry 1 then flags entry 0
        /// and entry 2, and entry 2 is skipped because it is already flagged. Only entry 1 remains.
        /// An ici that is not numeric makes Convert.ToInt32 throw.
        /// </summary>
        private void IciFilter(List<Hanger> hangerList)
        {
            // The flags share indices with hangerList, one per entry, all starting unflagged.
            List<bool> iciResults = new List<bool>(hangerList.Count());
            for (int j = 0; j < hangerList.Count(); j++)
            {
                iciResults.Add(false);
            }
            int ici1, ici2;
            foreach (Hanger hanger1 in hangerList)
            {
                if (!iciResults[hangerList.IndexOf(hanger1)])
                {
                    foreach (Hanger hanger2 in hangerList)
                    {
                        if (hanger1.model == hanger2.model)
                        {
                            ici1 = Convert.ToInt32(hanger1.ici);
                            ici2 = Convert.ToInt32(hanger2.ici);
                            // The index check keeps an entry from flagging itself; on equal ici
                            // the outer entry flags the later one.
                            if (ici1 <= ici2 && hangerList.IndexOf(hanger1) != hangerList.IndexOf(hanger2))
                            {
                                iciResults[hangerList.IndexOf(hanger2)] = true;
                            }
                            else if (ici1 > ici2)
                            {
                                // Once the outer entry is known to lose, scanning its matches
                                // stops.
                                iciResults[hangerList.IndexOf(hanger1)] = true;
                                break;
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < hangerList.Count(); i++)
            {
                if (iciResults[i])
                {
                    // Both lists lose the same index so the flags stay aligned with the hangers.
                    iciResults.RemoveAt(i);
                    hangerList.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Style 0 keeps every entry. Style 2 removes entries with an empty tf nails field, and
        /// style 1 removes entries with a non-empty one. Any other style removes nothing.
        /// </summary>
        private void StyleFilter(List<Hanger> hangerList, int style)
        {
            if (style == 0)
            {
                return;
            }
            for (int i = 0; i < hangerList.Count; i++)
            {
                if (style == 2 && hangerList[i].tfNails.Length == 0)
                {
                    hangerList.RemoveAt(i);
                    i--;
                }
                else if (style == 1 && hangerList[i].tfNails.Length > 0)
                {
                    hangerList.RemoveAt(i);
                    i--;
                }
            }
        }

    }

    /// <summary>
    /// Binds the engine hooks to the exports of the library named without the 64 suffix.
    /// </summary>
    public class SimpsonCAStrategy : SimpsonStrategy
    {

        /// <summary>
        /// The exports use the cdecl calling convention and ANSI strings; both string arguments are
        /// passed as null-terminated narrow strings.
        /// </summary>
        [DllImport(
            "SimpsonDALTATOCanadaWrapper.dll",
            EntryPoint = "GetHangers",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Ansi)]
        private extern static int GetHangers([MarshalAs(UnmanagedType.LPStr)] string lookupParms, [MarshalAs(UnmanagedType.LPStr)] string dataFolderPath);

        /// <summary>
        /// The StringBuilder is marshaled as a writable buffer that the native side fills, so its
        /// capacity must be large enough for the record.
        /// </summary>
        [DllImport("SimpsonDALTATOCanadaWrapper.dll",
            EntryPoint = "GetHangerInfo",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Ansi)]
        private extern static void GetHangerInfo(int index, StringBuilder returnValues);

        [DllImport("SimpsonDALTATOCanadaWrapper.dll",
            EntryPoint = "GetHangerInfoSize",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Ansi)]
        private extern static int GetHangerInfoSize(int index);

        [DllImport("SimpsonDALTATOCanadaWrapper.dll",
            EntryPoint = "Reset",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Ansi)]
        private extern static void Reset();

        /// <summary>
        /// Each hook forwards its arguments and result to the matching export unchanged.
        /// </summary>
        protected override int Engine_GetHangers(string lookupParms, string dataFolderPath)
        {
            return GetHangers(lookupParms, dataFolderPath);
        }

        protected override void Engine_GetHangerInfo(int index, StringBuilder returnValues)
        {
            GetHangerInfo(index, returnValues);
        }

        protected override int Engine_GetHangerInfoSize(int index)
        {
            return GetHangerInfoSize(index);
        }

        protected override void Engine_Reset()
        {
            Reset();
        }
    }
    /// <summary>
    /// Same bindings and behavior as SimpsonCAStrategy, aimed at the library with the 64 suffix.
    /// </summary>
    public class SimpsonCAStrategy64 : SimpsonStrategy
    {

        [DllImport(
            "SimpsonDALTATOCanadaWrapper64.dll",
            EntryPoint = "GetHangers",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Ansi)]
        private extern static int GetHangers([MarshalAs(UnmanagedType.LPStr)] string lookupParms, [MarshalAs(UnmanagedType.LPStr)] string dataFolderPath);

        [DllImport("SimpsonDALTATOCanadaWrapper64.dll",
            EntryPoint = "GetHangerInfo",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Ansi)]
        private extern static void GetHangerInfo(int index, StringBuilder returnValues);

        [DllImport("SimpsonDALTATOCanadaWrapper64.dll",
            EntryPoint = "GetHangerInfoSize",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Ansi)]
        private extern static int GetHangerInfoSize(int index);

        [DllImport("SimpsonDALTATOCanadaWrapper64.dll",
            EntryPoint = "Reset",
            CallingConvention = CallingConvention.Cdecl,
            CharSet = CharSet.Ansi)]
        private extern static void Reset();

        protected override int Engine_GetHangers(string lookupParms, string dataFolderPath)
        {
            return GetHangers(lookupParms, dataFolderPath);
        }

        protected override void Engine_GetHangerInfo(int index, StringBuilder returnValues)
        {
            GetHangerInfo(index, returnValues);
        }

        protected override int Engine_GetHangerInfoSize(int index)
        {
            return GetHangerInfoSize(index);
        }

        protected override void Engine_Reset()
        {
            Reset();
        }
    }
}
