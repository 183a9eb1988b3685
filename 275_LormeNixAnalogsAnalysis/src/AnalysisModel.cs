/*
 * Holds the built analysis model of chords (with their panels and members) and joints, and
 * converts its per-load-case results to and from a compact keyed store. Dessicate first renumbers
 * panels and members. Then, for each load case, it fills a joint, a member and a panel map whose
 * entries pack deflections, forces, loads and CSI values into small int and float arrays.
 * ReHydrate walks the same chord, panel, member and joint structure and has that store append one
 * entry per load case back onto each object. Load case 0 clears every target's result lists, and
 * entries are keyed by iID, iPanelNo and iId, so the structure and numbering at rehydration must
 * match those at dessication. A non-serialized refresh flag is raised after Initialize and after
 * deserialization.
 */
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;
using LormeNix.Geometry;
using LormeNix.Defaults;
using LormeNix.Defaults.Objects;
using LormeNix.Persistence.Utilities;
using System.Collections;
using LormeNix.Geometry.Objects.TypeConverter;
using LormeNix.Persistence.Utilities.Converters;

namespace LormeNix.Analogs.Analysis
{
    [Serializable()]
    public class AnalysisModel : AlmedexAnalysisModel<EngrChord, EngrJoint>, ICrossStreamSerialization
    {
        /// <summary>
        /// Marked NonSerialized, so it is not stored with the model and comes back as its default
        /// false until InitializeRefresh sets it.
        /// </summary>
        [NonSerialized]
        private bool m_requiresRefresh = false;

        /// <summary>
        /// Within this class the flag is only set to true, in Initialize and InitializeRefresh; the
        /// public setter lets other code change it.
        /// </summary>
        public bool RequiresRefresh
        {
            get { return m_requiresRefresh; }
            set { m_requiresRefresh = value; }
        }

        public override void Initialize()
        {
            // The base initialization runs first, and the flag is raised afterwards.
            base.Initialize();
            m_requiresRefresh = true;
        }

        /// <summary>
        /// Runs after the formatter has restored the object; without it the NonSerialized flag
        /// would stay false after loading.
        /// </summary>
        [OnDeserialized]
        private void InitializeRefresh(StreamingContext context)
        {
            m_requiresRefresh = true;
        }

        #region Public
        /// <summary>
        /// True when at least one chord or at least one joint exists, so a model with only one of
        /// the two lists filled still counts as built.
        /// </summary>
        public bool IsBuilt()
        {
            return (chords.Count > 0 || joints.Count > 0);
        }

        /// <summary>
        /// Linear search over joints by iID; returns the first match, or null when no joint has
        /// that ID.
        /// </summary>
        public EngrJoint GetEngrJointByID(int id)
        {
            foreach (var joint in joints)
            {
                if (id == joint.iID)
                    return joint;
            }
            return null;
        }

        /// <summary>
        /// The member ID is the panel number times 100 plus the one-based member index. Example:
        /// panel 203 with iEmbNo 0 gives 20301. SequenceIDs uses this, and the IDs stay distinct
        /// while each panel has at most 100 members.
        /// </summary>
        public static int GetEngrMemberID(EngrPanel panel, int iEmbNo)
        {
            return panel.iPanelNo * 100 + (iEmbNo + 1);
        }
        #endregion

        #region ICrossStreamSerialization Members

        /// <summary>
        /// Passes the shared collection to each non-null chord and joint so they can register their
        /// cross-stream data; null lists and null entries are skipped.
        /// </summary>
        public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
        {
            if (chords != null)
            {
                foreach (var chord in chords)
                {
                    if (chord != null)
                        chord.SetupCrossStreamSerializationCollection(data);
                }
            }
            if (joints != null)
            {
                foreach (var joint in joints)
                {
                    if (joint != null)
                        joint.SetupCrossStreamSerializationCollection(data);
                }
            }
        }

        /// <summary>
        /// Counterpart of the setup pass: after loading, each non-null chord and joint restores its
        /// references from the same collection, in the same chord-then-joint order.
        /// </summary>
        public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
        {
            if (chords != null)
            {
                foreach (var chord in chords)
                {
                    if (chord != null)
                        chord.RepopulateCrossStreamReferences(data);
                }
            }
            if (joints != null)
            {
                foreach (var joint in joints)
                {
                    if (joint != null)
                        joint.RepopulateCrossStreamReferences(data);
                }
            }
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Pack3 multiplies each value by this before rounding, so two decimal places survive the
        /// round trip.
        /// </summary>
        private const float norm = 100.0f;

        /// <summary>
        /// Pack3 weight for the middle value; a slot 1000 wide holds 0 to 999.
        /// </summary>
        private const int offset1 = 1000;

        /// <summary>
        /// Pack3 weight for the first value, 1000 × 1000.
        /// </summary>
        private const int offset2 = 1000000;

        /// <summary>
        /// Pack adds rmax × rinc = 8000 to each scaled value, so inputs down to -8 become
        /// nonnegative before the uint conversion.
        /// </summary>
        private const float rmax = 8.0f;      // maximum recation

        /// <summary>
        /// Pack scales by this, keeping three decimal places: 0.1234 becomes 123 before the shift
        /// and comes back as 0.123.
        /// </summary>
        private const float rinc = 1000f;     // 3 significant digits

        /// <summary>
        /// The second value's shifted integer must stay below this weight, so its input must be
        /// below 92; the first value's product must fit in a uint, which holds for inputs below
        /// about 34.9.
        /// </summary>
        private const uint offset = 100000;   // column * offset + row

        //Use this to verify packing is ok - NOTE items packed have to be positive!
        private sealed class AMTester
        {
            /// <summary>
            /// Round trip of three sample values: 0.0117 becomes 1.17 and rounds to 1, 0.0073
            /// becomes 0.73 and rounds to 1, and 0.0190 becomes 1.90 and rounds to 2. They pack to
            /// 1001002 and unpack to 0.01, 0.01 and 0.02; the method returns true whatever is
            /// unpacked.
            /// </summary>
            public static bool RunTests()
            {
                float f, g, h;
                UnPack3(Pack3(0.011730237f, 0.0073193777f, 0.019049615f),
                    out f, out g, out h);
                return true;
            }
        }

        /// <summary>
        /// Packs three values into one int with two decimal places each: each is scaled by 100,
        /// capped at 999, rounded, then weighted by 1000000, 1000 and 1. Example: 0.46, 0.12 and
        /// 0.58 become 46, 12 and 58 and pack to 46012058. The largest result, 999999999, fits in
        /// an int, and any value above 9.99 comes back as 9.99.
        /// </summary>
        private static int Pack3(float f, float g, float h)
        {
            f *= norm;

            g *= norm;

            h *= norm;

            if (f > 999.0f) f = 999.0f;
            if (g > 999.0f) g = 999.0f;
            if (h > 999.0f) h = 999.0f;

            return (int)Math.Round(f) * offset2 + (int)Math.Round(g) * offset1 + (int)Math.Round(h);
        }

        /// <summary>
        /// Reverses Pack3 by integer division: 46012058 / 1000000 = 46 with remainder 12058, 12058
        /// / 1000 = 12 with remainder 58, and dividing each by 100 gives 0.46, 0.12 and 0.58.
        /// </summary>
        private static void UnPack3(int pk, out float f, out float g, out float h)
        {
            int r = pk;

            int i = r / offset2;

            int t1 = r - i * offset2;

            int j = t1 / offset1;

            int t2 = t1 - j * offset1;

            f = i;
            g = j;
            h = t2;

            f = f / norm;

            g = g / norm;

            h = h / norm;
        }

        /// <summary>
        /// Packs two signed values with three decimal places into one int. Each is scaled by 1000,
        /// shifted by 8000 and rounded, then combined as first × 100000 + second, and the uint sum
        /// is offset by int.MaxValue. Example: 0.5 and -0.25 become 8500 and 7750, the sum is
        /// 850007750, and the result is 850007750 - 2147483647 = -1297475897. Inputs must be at
        /// least -8 so the shifted values are nonnegative.
        /// </summary>
        private static int Pack(float f, float g)
        {
            f *= rinc;

            g *= rinc;

            f += rmax * rinc;

            g += rmax * rinc;

            f = (float)Math.Round(f);

            g = (float)Math.Round(g);

            uint ui = (uint)f * offset;

            uint uj = (uint)g;

            // Sums above int.MaxValue wrap on the int cast and wrap back in UnPack's addition, so
            // in unchecked arithmetic the round trip holds modulo 2^32.
            return (int)(ui + uj) - int.MaxValue;
        }

        /// <summary>
        /// Reverses Pack: adding int.MaxValue restores the uint sum, division by 100000 splits the
        /// high and low parts, and then the 8000 shift and the 1000 scale are undone. Example:
        /// -1297475897 gives 850007750, which splits into 8500 and 7750 and yields 0.5 and -0.25.
        /// </summary>
        private static void UnPack(int v, out float f, out float g)
        {
            int w = v + int.MaxValue;

            uint i = ((uint)w) / offset;

            uint j = ((uint)w) - i * offset;

            f = i;

            g = j;

            f = f - rmax * rinc;

            g = g - rmax * rinc;

            f = f / rinc;

            g = g / rinc;
        }

        /// <summary>
        /// Appends the stored results back onto the model: for each load case index from 0 up to
        /// the map's count, every panel, each panel's members and every joint receive that case's
        /// entry. ilcMap must be a LoadCaseDataMap, as built by Dessicate. Objects are looked up by
        /// iPanelNo, iId and iID, so the lists must match those present when Dessicate ran, and a
        /// missing key throws from the dictionary lookup.
        /// </summary>
        public void ReHydrate(ILoadCaseDataSerialization ilcMap)
        {
            LoadCaseDataMap lcMap = ilcMap as LoadCaseDataMap;
            // The outer loop runs in ascending order from 0 because the lc 0 pass clears each
            // object's result lists before the later cases append to them.
            for (int i = 0; i < lcMap.Count; i++)
            {
                foreach (var chord in chords)
                {
                    foreach (var panel in chord.panels)
                    {
                        // lcMap.Count is passed as the case total so the lc 0 pass can reserve
                        // list capacity.
                        lcMap.ReHydrate(lcMap.Count, i, panel);
                        foreach (var member in panel.engrMbrs)
                        {
                            lcMap.ReHydrate(lcMap.Count, i, member);
                        }
                    }
                }
                foreach (var joint in joints)
                {
                    lcMap.ReHydrate(lcMap.Count, i, joint);
                }
            }
        }
        /// <summary>
        /// Captures the results of every load case in a LoadCaseDataMap: IDs are renumbered first,
        /// then for each case a joint, member and panel map are filled and stored under the case
        /// index as a string. In Reporting mode the member maps leave out start and end actions,
        /// and the cases listed in rh are removed afterwards by their index.
        /// </summary>
        public ILoadCaseDataSerialization Dessicate(List<int> rh, SaveAnalysisModelMode mode)
        {
            LoadCaseDataMap lcMap = new LoadCaseDataMap();

            // Must come before the maps are filled, since they are keyed by iPanelNo and iId and
            // entries with equal numbers would overwrite one another.
            SequenceIDs();

            // The case count comes from the first joint's deflection list; with no joints it is -1
            // and the loop never runs. Lists on other objects that are shorter than this are
            // stored as null or zero entries by the maps.
            int nlcs = joints.Count == 0 ? -1 : joints[0].jntDeflnsOP.Count;

            for (int iAll = 0; iAll < nlcs; iAll++)
            {
                EngrJointMap jtmap = new EngrJointMap();
                EngrMemberMap emmap = new EngrMemberMap();
                EngrPanelMap pnmap = new EngrPanelMap();
                foreach (var joint in joints)
                {
                    jtmap.Add(joint, iAll);
                }
                foreach (var chord in chords)
                {
                    foreach (var panel in chord.panels)
                    {
                        pnmap.Add(panel, iAll);
                        foreach (var member in panel.engrMbrs)
                        {
                            emmap.Add(member, iAll, mode);
                        }
                    }
                }
                // The key is the case index as text; ReHydrate and Remove build the same key to
                // find it.
                lcMap.Add(jtmap, emmap, pnmap, iAll.ToString());

            }
            // rh holds case indices; Remove turns each into the same string key, and indices
            // without a stored case are ignored.
            if (mode == SaveAnalysisModelMode.Reporting)
            {
                foreach (var rib in rh)
                {
                    lcMap.Remove(rib);
                }
            }
            return lcMap;
        }

        /// <summary>
        /// Numbers chords and panels from 1: a panel's number is chord number × 100 + panel
        /// position, and its members take GetEngrMemberID of that panel. Example: the third panel
        /// of the second chord becomes 203 and its members 20301, 20302 and so on. Numbers stay
        /// unique while each chord has at most 100 panels and each panel at most 100 members.
        /// </summary>
        private void SequenceIDs()
        {
            int chordNo = 0;
            foreach (var chord in chords)
            {
                chordNo++;
                int panelNo = 0;
                foreach (var panel in chord.panels)
                {
                    panelNo++;
                    panel.iPanelNo = chordNo * 100 + panelNo;
                    int memberNo = 0;
                    foreach (var member in panel.engrMbrs)
                    {
                        // memberNo is still zero-based here; GetEngrMemberID adds one.
                        member.iId = GetEngrMemberID(panel, memberNo);
                        memberNo++;
                    }
                }
            }
        }

        /// <summary>
        /// Trims each forces list to its first entry, removing from the end so the remaining
        /// indices stay valid; empty lists are left as they are.
        /// </summary>
        private static void ZeroSubLCs(List<IJntForces> forcesLists)
        {
            foreach (IJntForces forces in forcesLists)
            {
                for (int i = forces.Forces.Count - 1; i > 0; i--)
                {
                    forces.Forces.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// True for a null list, an empty list, or one where every entry has all six components
        /// exactly zero; one nonzero component in any entry returns false.
        /// </summary>
        private static bool AllZero(IJntForces forcesList)
        {
            if (forcesList == null) return true;

            foreach (IJntForce force in forcesList.Forces)
            {
                if (force.DeflectionX != 0f ||
                    force.DeflectionY != 0f ||
                    force.ReactionX != 0f ||
                    force.ReactionY != 0f ||
                    force.ReactionZ != 0f ||
                    force.RotationZ != 0f)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True for null, or when all fifteen factored and unfactored load and moment components
        /// are exactly zero.
        /// </summary>
        private static bool AllZero(JntLoad ld)
        {
            if (ld == null) return true;

            return ld.FactoredLoadX == 0.0 &&
                ld.FactoredLoadXBackSide == 0f &&
                ld.FactoredLoadXFrontSide == 0f &&
                ld.FactoredLoadXTopOnly == 0f &&
                ld.FactoredLoadY == 0.0 &&
                ld.FactoredLoadYBackSide == 0f &&
                ld.FactoredLoadYFrontSide == 0f &&
                ld.FactoredLoadYTopOnly == 0f &&
                ld.FactoredMoment == 0f &&
                ld.FactoredMomentBackSide == 0f &&
                ld.FactoredMomentFrontSide == 0f &&
                ld.FactoredMomentTopOnly == 0f &&
                ld.LoadX == 0f &&
                ld.LoadY == 0f &&
                ld.Moment == 0f;
        }

        /// <summary>
        /// True for null, or when all sixteen factored start and end normal and tractor components,
        /// in their plain, back-side, front-side and top-only forms, are zero.
        /// </summary>
        private static bool AllZero(MbrLoads load)
        {
            if (load == null) return true;

            if (load.FactoredEndNormal != 0f ||
                load.FactoredEndNormalBackSide != 0f ||
                load.FactoredEndNormalFrontSide != 0f ||
                load.FactoredEndNormalTopOnly != 0f ||
                load.FactoredEndTractor != 0f ||
                load.FactoredEndTractorBackSide != 0f ||
                load.FactoredEndTractorFrontSide != 0f ||
                load.FactoredEndTractorTopOnly != 0f ||
                load.FactoredStartNormal != 0f ||
                load.FactoredStartNormalBackSide != 0f ||
                load.FactoredStartNormalFrontSide != 0f ||
                load.FactoredStartNormalTopOnly != 0f ||
                load.FactoredStartTractor != 0f ||
                load.FactoredStartTractorBackSide != 0f ||
                load.FactoredStartTractorFrontSide != 0f ||
                load.FactoredStartTractorTopOnly != 0f)
                return false;

            return true;
        }

        /// <summary>
        /// One joint's results for one load case, held as packed arrays. Each array stays null when
        /// its source was missing or all zero, and ReHydrate turns null back into zero entries.
        /// </summary>
        [Serializable()]
        private sealed class EngrJointData : IMMDLFormatterPersist
        {
            /// <summary>
            /// Three Pack values: the first deflection's X and Y, the second deflection's X and Y,
            /// then both rotations.
            /// </summary>
            private int[] _deflns;
            /// <summary>
            /// Reaction X, Y and Z triples, one per force entry.
            /// </summary>
            private float[] _forces;
            /// <summary>
            /// Either 3 or 15 floats from PackJntLoads.
            /// </summary>
            private float[] _totalloads;
            private float[] _loads;
            /// <summary>
            /// Deflections are packed only when there are exactly two entries; otherwise _deflns
            /// stays null. Forces are stored when any component is nonzero, but only the three
            /// reactions of each entry are kept.
            /// </summary>
            public EngrJointData(IJntDeflections jntDeflns, IJntForces jntForces, JntLoad totalLoad, JntLoad load)
            {
                if (jntDeflns != null && jntDeflns.Deflections.Count == 2)
                {
                    _deflns = new int[3];

                    _deflns[0] = (int)Pack(jntDeflns.Deflections[0].DeflectionX,
                        jntDeflns.Deflections[0].DeflectionY);

                    _deflns[1] = (int)Pack(jntDeflns.Deflections[1].DeflectionX,
                        jntDeflns.Deflections[1].DeflectionY);

                    // The rotations of both entries share one packed int, so ReHydrate gives each
                    // deflection its rotation back from this slot.
                    _deflns[2] = (int)Pack(jntDeflns.Deflections[0].RotationZ,
                        jntDeflns.Deflections[1].RotationZ);
                }

                if (!AllZero(jntForces))
                {
                    _forces = new float[3 * jntForces.Forces.Count];

                    for (int frc = 0; frc < jntForces.Forces.Count; frc++)
                    {
                        _forces[3 * frc] = jntForces.Forces[frc].ReactionX;
                        _forces[3 * frc + 1] = jntForces.Forces[frc].ReactionY;
                        _forces[3 * frc + 2] = jntForces.Forces[frc].ReactionZ;
                    }
                }

                if (!AllZero(totalLoad))
                {
                    _totalloads = PackJntLoads(totalLoad);
                }

                if (!AllZero(load))
                {
                    _loads = PackJntLoads(load);
                }
            }

            /// <summary>
            /// Uses the 3-float form (factored X, Y and moment) when both the back- and front-side
            /// factored X loads are zero. Otherwise it uses 15 floats: the factored totals, then
            /// back, front and top-only values for X (slots 3–5), Y (6–8) and moment (9–11), then
            /// unfactored X, Y and moment (12–14).
            /// </summary>
            static float[] PackJntLoads(JntLoad load)
            {
                float[] loads = null;

                if (load.FactoredLoadXBackSide == 0.0f &&
                    load.FactoredLoadXFrontSide == 0.0f)
                {
                    loads = new float[3];

                    loads[0] = load.FactoredLoadX;
                    loads[1] = load.FactoredLoadY;
                    loads[2] = load.FactoredMoment;
                }
                else
                {
                    loads = new float[15];

                    loads[0] = load.FactoredLoadX;
                    loads[1] = load.FactoredLoadY;
                    loads[2] = load.FactoredMoment;

                    loads[3] = load.FactoredLoadXBackSide;
                    loads[4] = load.FactoredLoadXFrontSide;
                    loads[5] = load.FactoredLoadXTopOnly;

                    loads[6] = load.FactoredLoadYBackSide;
                    loads[7] = load.FactoredLoadYFrontSide;
                    loads[8] = load.FactoredLoadYTopOnly;

                    loads[9] = load.FactoredMomentBackSide;
                    loads[10] = load.FactoredMomentFrontSide;
                    loads[11] = load.FactoredMomentTopOnly;

                    loads[12] = load.LoadX;
                    loads[13] = load.LoadY;
                    loads[14] = load.Moment;
                }

                return loads;
            }

            /// <summary>
            /// Appends one JntLoad. Null or empty input gives a zero load, and the 3-float form
            /// reuses its totals as top-only loads. Longer arrays rebuild the back, front and
            /// top-only loads from slots 3–11, taking X, Y and moment at strides of three.
            /// </summary>
            static void UnPackJntLoads(float[] loads, List<JntLoad> loadsOP)
            {
                if (loads != null && loads.Length != 0)
                {
                    if (loads.Length == 3)
                    {
                        JntLoad load = new JntLoad(loads[0], loads[1], loads[2]);

                        load.AddTopOnlyLoads(loads[0], loads[1], loads[2]);

                        loadsOP.Add(load);
                    }
                    else
                    {
                        if (loads.Length > 3)
                        {
                            JntLoad load = new JntLoad(loads[0], loads[1], loads[2]);

                            // Slots 3, 6 and 9 are the first entry of the X, Y and moment groups,
                            // which PackJntLoads filled with the back-side values.
                            load.AddBackSideLoads(loads[3], loads[6], loads[9]);

                            load.AddFrontSideLoads(loads[4], loads[7], loads[10]);

                            load.AddTopOnlyLoads(loads[5], loads[8], loads[11]);

                            loadsOP.Add(load);
                        }
                    }
                }
                else
                    loadsOP.Add(new JntLoad(0.0f, 0.0f, 0.0f));
            }

            /// <summary>
            /// Restores this joint's entry for load case lc. When lc is 0 the result lists are
            /// cleared and sized for nlcs, so calls must start at lc 0 and go up in order. Each
            /// call appends one deflection set, one forces set and one entry to each load list.
            /// </summary>
            public void ReHydrate(int nlcs, int lc, EngrJoint jt)
            {
                if (lc == 0)
                {
                    jt.JntDeflectionsOP.Clear();
                    jt.jntForcesOP.Clear();
                    jt.TotalLoadsOP.Clear();
                    jt.loadsOP.Clear();
                    jt.jntForcesOP.Capacity = nlcs;
                    jt.TotalLoadsOP.Capacity = nlcs;
                    jt.loadsOP.Capacity = nlcs;
                }
                float a, b, c, d, e, f;

                if (_deflns != null && _deflns.Length == 3)
                {
                    UnPack((int)_deflns[0], out a, out b);
                    UnPack((int)_deflns[1], out c, out d);
                    UnPack((int)_deflns[2], out e, out f);
                }
                else
                {
                    // Without the three packed values (the joint did not have exactly two
                    // deflections at save time), two zero deflections are restored.
                    a = b = c = d = e = f = 0.0f;
                }
                JntDeflections jntDeflns = new JntDeflections();

                // The first deflection takes X and Y from slot 0 and rotation e, the first half of
                // slot 2; the second takes slot 1 and rotation f.
                jntDeflns.Deflections.Add(new JntDeflection(a, b, e));

                jntDeflns.Deflections.Add(new JntDeflection(c, d, f));

                jt.JntDeflectionsOP.Add(jntDeflns);

                JntForces jntForces = new JntForces();

                // A length not divisible by three is treated like having no forces and restores a
                // single zero force.
                if (_forces != null && _forces.Length % 3 == 0)
                {
                    for (int iff = 0; iff < _forces.Length; iff += 3)
                    {
                        jntForces.forces.Add(new JntForce(
                            _forces[iff],
                            _forces[iff + 1],
                            _forces[iff + 2]));
                    }
                }
                else
                {
                    jntForces.forces.Add(new JntForce(0.0f, 0.0f, 0.0f));
                }

                jt.jntForcesOP.Add(jntForces);

                // _loads goes back to loadsOP and _totalloads to TotalLoadsOP, the same pairing
                // the constructor used.
                UnPackJntLoads(_loads, jt.loadsOP);

                UnPackJntLoads(_totalloads, jt.TotalLoadsOP);
            }
            #region IMMDLFormatterPersist Members

            /// <summary>
            /// Version 0; PrimitivesIn does not look at fileVersion.
            /// </summary>
            public byte CurrentClassVersion
            {
                get { return 0; }
            }

            /// <summary>
            /// Left empty because all state moves through the primitive methods; FieldsOut returns
            /// null to match.
            /// </summary>
            public void FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
            {

            }

            public IList FieldsOut()
            {
                return null;
            }

            /// <summary>
            /// Reads the four arrays in exactly the order PrimitivesOut writes them; reordering
            /// either side would put saved loads into the wrong fields.
            /// </summary>
            public void PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
            {
                _deflns = primitiveTypeReader.ReadIntArray();
                _forces = primitiveTypeReader.ReadFloatArray();
                _totalloads = primitiveTypeReader.ReadFloatArray();
                _loads = primitiveTypeReader.ReadFloatArray();
            }

            public void PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
            {
                primitiveTypeWriter.Write(_deflns);
                primitiveTypeWriter.Write(_forces);
                primitiveTypeWriter.Write(_totalloads);
                primitiveTypeWriter.Write(_loads);
            }
            #endregion IMMDLFormatterPersist Members
        }

        /// <summary>
        /// Per-load-case store of joint data keyed by joint iID; a second joint with the same iID
        /// replaces the first.
        /// </summary>
        [Serializable()]
        internal sealed class EngrJointMap
        {
            private Dictionary<int, EngrJointData> _jtStore;
            public void Add(EngrJoint jt, int lc)
            {
                // The dictionary is created on the first Add, so a map that never received a joint
                // has none.
                if (_jtStore == null)
                {
                    _jtStore = new Dictionary<int, EngrJointData>();
                }
                EngrJointData jd;
                // If any of the four result lists is missing, the joint is saved with all-null
                // data and rehydrates as zeros.
                if (jt.jntDeflnsOP == null ||
                        jt.jntForcesOP == null ||
                        jt.TotalLoadsOP == null ||
                        jt.loadsOP == null)
                {
                    jd = new EngrJointData(
                            null, null, null, null);
                }
                else
                {
                    // A list with no entry at index lc supplies null for that case.
                    jd = new EngrJointData(
                        lc < jt.jntDeflnsOP.Count ? jt.jntDeflnsOP[lc] : null,
                        lc < jt.jntForcesOP.Count ? jt.jntForcesOP[lc] : null,
                        lc < jt.TotalLoadsOP.Count ? jt.TotalLoadsOP[lc] : null,
                        lc < jt.loadsOP.Count ? jt.loadsOP[lc] : null);
                }
                _jtStore[jt.iID] = jd;
            }
            /// <summary>
            /// Looks up by iID; an ID that was not stored at save time throws KeyNotFoundException.
            /// </summary>
            public void ReHydrate(int nlcs, int lc, EngrJoint jnt)
            {
                _jtStore[jnt.iID].ReHydrate(nlcs, lc, jnt);
            }
        }

        /// <summary>
        /// One panel's results for one load case: five packed deflection ints, plus two floats for
        /// buckling length and CSI.
        /// </summary>
        [Serializable()]
        private sealed class EngrPanelData : IMMDLFormatterPersist
        {
            /// <summary>
            /// Pack values: allowed global, allowed local and maximum local (each a value pair),
            /// then the two points of the maximum global deflection.
            /// </summary>
            private int[] _deflns;
            private float[] _misc;

            /// <summary>
            /// On lc 0 clears the panel's result lists and reserves nlcs capacity for several of
            /// them. It then appends this case's buckling length, CSI and four deflection entries,
            /// using zeros when no packed deflections were saved.
            /// </summary>
            public void ReHydrate(int nlcs, int lc, EngrPanel pnl)
            {
                if (lc == 0)
                {
                    pnl.BucklingLengthByLoadCase.Clear();
                    pnl.JointCSI.Clear();
                    pnl.BucklingLengthByLoadCase.Capacity = nlcs;
                    pnl.JointCSI.Capacity = nlcs;
                    pnl.AllowedGlobalDeflection.Clear();
                    pnl.AllowedLocalDeflection.Clear();
                    pnl.MaxDeflnGlobal.Clear();
                    pnl.MaxDeflnLocal.Clear();
                    pnl.AllowedGlobalDeflection.Capacity = nlcs;
                    pnl.AllowedLocalDeflection.Capacity = nlcs;
                }
                // _misc was filled with buckling length in slot 0 and CSI in slot 1, and each is
                // read back from that same slot.
                pnl.JointCSI.Add(_misc[1]);

                pnl.BucklingLengthByLoadCase.Add(_misc[0]);

                float a, b;

                DeflnValues defln;

                DeflnPoints deflp;

                // Only the full five-int form is decoded; any other state restores zero
                // deflections.
                if (_deflns != null && _deflns.Length == 5)
                {
                    UnPack((int)_deflns[0], out a, out b);
                    defln = new DeflnValues();
                    defln.values.Add(a);
                    defln.values.Add(b);
                    pnl.AllowedGlobalDeflection.Add(defln);

                    UnPack((int)_deflns[1], out a, out b);
                    defln = new DeflnValues();
                    defln.values.Add(a);
                    defln.values.Add(b);
                    pnl.AllowedLocalDeflection.Add(defln);

                    UnPack((int)_deflns[2], out a, out b);
                    defln = new DeflnValues();
                    defln.values.Add(a);
                    defln.values.Add(b);
                    pnl.MaximumLocalDeflection.Add(defln);

                    // The maximum global deflection is two points, each restored from one packed
                    // X/Y pair.
                    deflp = new DeflnPoints();
                    UnPack((int)_deflns[3], out a, out b);
                    deflp.points.Add(new Point2D(a, b));
                    UnPack((int)_deflns[4], out a, out b);
                    deflp.points.Add(new Point2D(a, b));
                    pnl.MaximumGlobalDeflection.Add(deflp);
                }
                else
                {
                    defln = new DeflnValues();
                    defln.values.Add(0.0f);
                    defln.values.Add(0.0f);
                    pnl.AllowedGlobalDeflection.Add(defln);

                    defln = new DeflnValues();
                    defln.values.Add(0.0f);
                    defln.values.Add(0.0f);
                    pnl.AllowedLocalDeflection.Add(defln);

                    defln = new DeflnValues();
                    defln.values.Add(0.0f);
                    defln.values.Add(0.0f);
                    pnl.MaximumLocalDeflection.Add(defln);

                    deflp = new DeflnPoints();
                    deflp.points.Add(new Point2D(0.0f, 0.0f));
                    deflp.points.Add(new Point2D(0.0f, 0.0f));
                    pnl.MaximumGlobalDeflection.Add(deflp);
                }
            }


            /// <summary>
            /// Deflections are packed only when allowed global has exactly two values; the other
            /// three inputs must then be non-null. Each slot whose source lacks exactly two entries
            /// stays 0.
            /// </summary>
            public EngrPanelData(
                        DeflnValues allowedGlobalDeflection,
                        DeflnValues allowedLocalDeflection,
                        DeflnPoints maximumGlobalDeflection,
                        DeflnValues maximumLocalDeflection,
                        float bucklingLengthByLoadCase,
                        float jointCSI)
            {

                if (allowedGlobalDeflection != null && allowedGlobalDeflection.values.Count == 2)
                {
                    _deflns = new int[5];

                    if (allowedGlobalDeflection.values.Count == 2)
                    {
                        _deflns[0] = (int)Pack(allowedGlobalDeflection.values[0],
                            allowedGlobalDeflection.values[1]);
                    }

                    if (allowedLocalDeflection.values.Count == 2)
                    {
                        _deflns[1] = (int)Pack(allowedLocalDeflection.values[0],
                            allowedLocalDeflection.values[1]);
                    }

                    if (maximumLocalDeflection.values.Count == 2)
                    {
                        _deflns[2] = (int)Pack(maximumLocalDeflection.values[0],
                            maximumLocalDeflection.values[1]);
                    }

                    if (maximumGlobalDeflection.points.Count == 2)
                    {
                        _deflns[3] = (int)Pack(maximumGlobalDeflection.points[0].X,
                            maximumGlobalDeflection.points[0].Y);

                        _deflns[4] = (int)Pack(maximumGlobalDeflection.points[1].X,
                            maximumGlobalDeflection.points[1].Y);
                    }
                }

                // Always allocated, even without deflections, so ReHydrate's reads of _misc[0] and
                // _misc[1] always find data.
                _misc = new float[2];

                _misc[0] = bucklingLengthByLoadCase;

                _misc[1] = jointCSI;
            }
            #region IMMDLFormatterPersist Members

            public byte CurrentClassVersion
            {
                get { return 0; }
            }

            public void FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
            {

            }

            public IList FieldsOut()
            {
                return null;
            }

            public void PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
            {
                // Same order as PrimitivesOut: deflections, then misc.
                _deflns = primitiveTypeReader.ReadIntArray();
                _misc = primitiveTypeReader.ReadFloatArray();
            }

            public void PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
            {
                primitiveTypeWriter.Write(_deflns);
                primitiveTypeWriter.Write(_misc);
            }
            #endregion IMMDLFormatterPersist Members
        }
        /// <summary>
        /// Panel data for one load case, keyed by the iPanelNo that SequenceIDs assigns before
        /// Dessicate fills the map.
        /// </summary>
        [Serializable()]
        internal sealed class EngrPanelMap
        {
            private Dictionary<int, EngrPanelData> _pnStore;
            public void Add(EngrPanel pn, int lc)
            {
                if (_pnStore == null)
                {
                    _pnStore = new Dictionary<int, EngrPanelData>();
                }
                // All six arguments use AllowedGlobalDeflection.Count as the bound, so the other
                // five lists must have at least as many entries; past that bound, nulls and zeros
                // are stored.
                EngrPanelData pd = new EngrPanelData(
                        lc < pn.AllowedGlobalDeflection.Count ? pn.AllowedGlobalDeflection[lc] : null,
                        lc < pn.AllowedGlobalDeflection.Count ? pn.AllowedLocalDeflection[lc] : null,
                        lc < pn.AllowedGlobalDeflection.Count ? pn.MaximumGlobalDeflection[lc] : null,
                        lc < pn.AllowedGlobalDeflection.Count ? pn.MaximumLocalDeflection[lc] : null,
                        lc < pn.AllowedGlobalDeflection.Count ? pn.BucklingLengthByLoadCase[lc] : 0.0f,
                        lc < pn.AllowedGlobalDeflection.Count ? pn.JointCSI[lc] : 0.0f
                        );
                _pnStore[pn.iPanelNo] = pd;
            }
            public void ReHydrate(int nlcs, int lc, EngrPanel pn)
            {
                _pnStore[pn.iPanelNo].ReHydrate(nlcs, lc, pn);
            }
        }
        /// <summary>
        /// One member's results for one load case. Each array stays null when its source is missing
        /// or all zero, and ReHydrate restores null as zero or empty entries.
        /// </summary>
        [Serializable()]
        private sealed class EngrMemberData : IMMDLFormatterPersist
        {
            /// <summary>
            /// Two Pack3 ints (in-plane and out-of-plane axial, bending and total), plus a third
            /// holding tau × 100000 when tau is nonzero.
            /// </summary>
            private int[] _csis;
            private float[] _totalloads;
            private float[] _loads;
            /// <summary>
            /// Seven floats: start, mid and end moment, shear, then start, mid and end force;
            /// present only when csi is present.
            /// </summary>
            private float[] _actions;
            /// <summary>
            /// Pairs of (top-ten flag stored as 1 or 0, max moment).
            /// </summary>
            private float[] _mmcs;
            private float[] _locs;
            /// <summary>
            /// Start axial, moment and shear, then end axial, moment and shear.
            /// </summary>
            private float[] _analysisActions;
            public EngrMemberData(
                        EngrAction actStart,
                        EngrAction actEnd,
                        CSI csi,
                        MbrLoads totalLoad,
                        MbrLoads load,
                        MaxMomentCollection mmc,
                        Locations locations,
                        float fStartMoment,
                        float fMidMoment,
                        float fEndMoment,
                        float fShearForce,
                        float fStartForce,
                        float fMidForce,
                        float fEndForce)
            {
                // actEnd is read whenever actStart is set, so both must be present together.
                if (actStart != null)
                {
                    _analysisActions = new float[6];
                    _analysisActions[0] = actStart.fAxial;
                    _analysisActions[1] = actStart.fMoment;
                    _analysisActions[2] = actStart.fShear;
                    _analysisActions[3] = actEnd.fAxial;
                    _analysisActions[4] = actEnd.fMoment;
                    _analysisActions[5] = actEnd.fShear;
                }
                if (locations != null && locations.loc.Count > 0)
                {
                    _locs = new float[locations.loc.Count];
                    for (int i = 0; i < locations.loc.Count; i++)
                    {
                        _locs[i] = locations.loc[i];
                    }
                }
                if (mmc != null && mmc.Count > 0)
                {
                    _mmcs = new float[mmc.Count * 2];
                    for (int i = 0; i < mmc.Count; i++)
                    {
                        _mmcs[i * 2] = mmc[i].bTopTen ? 1.0f : 0.0f;
                        _mmcs[i * 2 + 1] = mmc[i].fMaxMoment;
                    }
                }
                if (csi != null)
                {
                    _actions = new float[7];
                    _actions[0] = fStartMoment;
                    _actions[1] = fMidMoment;
                    _actions[2] = fEndMoment;
                    _actions[3] = fShearForce;
                    _actions[4] = fStartForce;
                    _actions[5] = fMidForce;
                    _actions[6] = fEndForce;
                    // Tau takes a third slot only when it is nonzero; ReHydrate uses the array
                    // length to tell the two cases apart.
                    if (csi.fTau == 0.0f)
                    {
                        _csis = new int[2];
                    }
                    else
                    {
                        _csis = new int[3];
                    }
                    // Pack3 keeps two decimals in the range 0 to 9.99: an axial CSI of 0.4567 is
                    // stored as 46 and restores as 0.46.
                    _csis[0] = (int)Pack3(csi.fIPAxial, csi.fIPBending, csi.fIPTotal);

                    _csis[1] = (int)Pack3(csi.fOPAxial, csi.fOPBending, csi.fOPTotal);

                    if (csi.fTau != 0.0f)
                    {
                        // The int cast truncates: tau 0.012345 becomes 1234 and restores as
                        // 0.01234.
                        _csis[2] = (int)(100000 * csi.fTau);
                    }
                }

                if (!AllZero(totalLoad))
                {
                    _totalloads = PackEmbrLoads(totalLoad);
                }

                if (!AllZero(load))
                {
                    _loads = PackEmbrLoads(load);
                }

            }

            /// <summary>
            /// Uses a 4-float form (end normal, end tractor, start normal, start tractor) when both
            /// the back- and front-side factored end normal loads are zero. Otherwise it uses 16
            /// floats in groups of four, each group holding the plain, back-side, front-side and
            /// top-only values for end normal, end tractor, start normal and start tractor in turn.
            /// </summary>
            static float[] PackEmbrLoads(MbrLoads load)
            {
                float[] loads = null;

                if (load.FactoredEndNormalBackSide == 0.0f &&
                    load.FactoredEndNormalFrontSide == 0.0f)
                {
                    loads = new float[4];

                    loads[0] = load.FactoredEndNormal;
                    loads[1] = load.FactoredEndTractor;
                    loads[2] = load.FactoredStartNormal;
                    loads[3] = load.FactoredStartTractor;
                }
                else
                {
                    loads = new float[16];

                    loads[0] = load.FactoredEndNormal;
                    loads[1] = load.FactoredEndNormalBackSide;
                    loads[2] = load.FactoredEndNormalFrontSide;
                    loads[3] = load.FactoredEndNormalTopOnly;

                    loads[4] = load.FactoredEndTractor;
                    loads[5] = load.FactoredEndTractorBackSide;
                    loads[6] = load.FactoredEndTractorFrontSide;
                    loads[7] = load.FactoredEndTractorTopOnly;

                    loads[8] = load.FactoredStartNormal;
                    loads[9] = load.FactoredStartNormalBackSide;
                    loads[10] = load.FactoredStartNormalFrontSide;
                    loads[11] = load.FactoredStartNormalTopOnly;

                    loads[12] = load.FactoredStartTractor;
                    loads[13] = load.FactoredStartTractorBackSide;
                    loads[14] = load.FactoredStartTractorFrontSide;
                    loads[15] = load.FactoredStartTractorTopOnly;
                }

                return loads;
            }

            /// <summary>
            /// Null or empty input gives a default MbrLoads, length 4 reuses the totals as top-only
            /// loads, and any other length is read as the 16-float form. The constructor calls pass
            /// end normal, end tractor, start normal, start tractor, while the side calls pass
            /// start normal, end normal, start tractor, end tractor, hence the reordered indices.
            /// </summary>
            static void UnPackEmbrLoads(float[] loads, List<MbrLoads> loadsOP)
            {
                if (loads == null || loads.Length == 0)
                {
                    loadsOP.Add(new MbrLoads());
                }
                else
                {
                    if (loads.Length == 4)
                    {
                        MbrLoads load = new MbrLoads(loads[0], loads[1], loads[2], loads[3]);

                        load.AddTopOnlyLoads(loads[2], loads[0], loads[3], loads[1]);

                        loadsOP.Add(load);
                    }
                    else
                    {
                        MbrLoads load = new MbrLoads(loads[0], loads[4], loads[8], loads[12]);

                        load.AddBackSideLoads(loads[9], loads[1], loads[13], loads[5]);

                        load.AddFrontSideLoads(loads[10], loads[2], loads[14], loads[6]);

                        load.AddTopOnlyLoads(loads[11], loads[3], loads[15], loads[7]);

                        loadsOP.Add(load);
                    }
                }
            }

            /// <summary>
            /// On lc 0 clears every result list and reserves nlcs capacity for most of them. It
            /// then appends one entry per list for this case, using zeros or empty collections
            /// where nothing was stored.
            /// </summary>
            public void ReHydrate(int nlcs, int lc, EngrMember emb)
            {
                if (lc == 0)
                {
                    emb.TotalLoadsOP.Clear();
                    emb.loadsOP.Clear();
                    emb.csi.Clear();
                    emb.pActionStartOP.Clear();
                    emb.pActionEndOP.Clear();
                    emb.fStartMoment.Clear();
                    emb.fMidMoment.Clear();
                    emb.fEndMoment.Clear();
                    emb.fShearForce.Clear();
                    emb.fStartForce.Clear();
                    emb.fMidForce.Clear();
                    emb.fEndForce.Clear();
                    emb.NumberOfMaxMoment.Clear();
                    emb.nSections.Clear();
                    emb.maxMoments.Clear();
                    emb.fZeroMomLoc.Clear();
                    emb.TotalLoadsOP.Capacity = nlcs;
                    emb.loadsOP.Capacity = nlcs;
                    emb.csi.Capacity = nlcs;
                    emb.pActionStartOP.Capacity = nlcs;
                    emb.pActionEndOP.Capacity = nlcs;
                    emb.fStartMoment.Capacity = nlcs;
                    emb.fMidMoment.Capacity = nlcs;
                    emb.fEndMoment.Capacity = nlcs;
                    emb.fShearForce.Capacity = nlcs;
                    emb.fStartForce.Capacity = nlcs;
                    emb.fMidForce.Capacity = nlcs;
                    emb.fEndForce.Capacity = nlcs;
                    emb.NumberOfMaxMoment.Capacity = nlcs;
                    emb.nSections.Capacity = nlcs;
                }

                if (_mmcs != null && _mmcs.Length != 0)
                {
                    MaxMomentCollection mmc = new MaxMomentCollection();
                    for (int i = 0; i < _mmcs.Length; i += 2)
                    {
                        // A flag of exactly 1.0 restores true; the constructor only ever writes
                        // 1.0 or 0.0.
                        mmc.Add(new MaxMoment(_mmcs[i] == 1.0f, _mmcs[i + 1]));
                    }
                    emb.maxMoments.Add(mmc);
                }
                else
                {
                    emb.maxMoments.Add(new MaxMomentCollection());
                }
                if (_locs != null && _locs.Length != 0)
                {
                    Locations locs = new Locations();
                    locs.loc.AddRange(_locs);
                    emb.fZeroMomLoc.Add(locs);
                }
                else
                {
                    Locations locs = new Locations();
                    emb.fZeroMomLoc.Add(locs);
                }
                if (_actions != null && _actions.Length == 7)
                {
                    emb.fStartMoment.Add(_actions[0]);
                    emb.fMidMoment.Add(_actions[1]);
                    emb.fEndMoment.Add(_actions[2]);
                    emb.fShearForce.Add(_actions[3]);
                    emb.fStartForce.Add(_actions[4]);
                    emb.fMidForce.Add(_actions[5]);
                    emb.fEndForce.Add(_actions[6]);
                }
                else
                {
                    emb.fStartMoment.Add(0f);
                    emb.fMidMoment.Add(0f);
                    emb.fEndMoment.Add(0f);
                    emb.fShearForce.Add(0f);
                    emb.fStartForce.Add(0f);
                    emb.fMidForce.Add(0f);
                    emb.fEndForce.Add(0f);
                }
                UnPackEmbrLoads(_totalloads, emb.TotalLoadsOP);
                UnPackEmbrLoads(_loads, emb.loadsOP);

                // The array length decides tau: three ints carry it, and two mean tau is 0.
                if (_csis != null && _csis.Length != 0)
                {
                    float tau;
                    if (_csis.Length == 3)
                    {
                        tau = (float)(_csis[2]) / 100000.0f;
                    }
                    else
                    {
                        tau = 0.0f;
                    }
                    float a, b, c, d, e, f;
                    UnPack3(_csis[0], out a, out b, out c);

                    UnPack3(_csis[1], out d, out e, out f);

                    emb.csi.Add(new CSI(a, b, c, d, e, f, tau));
                }
                else
                {
                    emb.csi.Add(new CSI(0f, 0f, 0f, 0f, 0f, 0f, 0f));
                }

                // Null after a Reporting-mode save, so such members rehydrate with zero start and
                // end actions.
                if (_analysisActions != null)
                {
                    emb.pActionStartOP.Add(new EngrAction(
                        _analysisActions[0],
                        _analysisActions[1],
                        _analysisActions[2]
                        ));
                    emb.pActionEndOP.Add(new EngrAction(
                        _analysisActions[3],
                        _analysisActions[4],
                        _analysisActions[5]
                        ));
                }
                else
                {
                    emb.pActionStartOP.Add(new EngrAction(0f, 0f, 0f));
                    emb.pActionEndOP.Add(new EngrAction(0f, 0f, 0f));
                }

            }

            #region IMMDLFormatterPersist Members

            public byte CurrentClassVersion
            {
                get { return 0; }
            }

            public void FieldsIn(IList savedObjectData, byte fileVersion, string[] savedFieldNames)
            {

            }

            public IList FieldsOut()
            {
                return null;
            }

            public void PrimitivesIn(MMDLPrimitiveReader primitiveTypeReader, byte fileVersion)
            {
                // Same seven-array order as PrimitivesOut.
                _csis = primitiveTypeReader.ReadIntArray();
                _totalloads = primitiveTypeReader.ReadFloatArray();
                _loads = primitiveTypeReader.ReadFloatArray();
                _actions = primitiveTypeReader.ReadFloatArray();
                _mmcs = primitiveTypeReader.ReadFloatArray();
                _locs = primitiveTypeReader.ReadFloatArray();
                _analysisActions = primitiveTypeReader.ReadFloatArray();
            }

            public void PrimitivesOut(MMDLPrimitiveWriter primitiveTypeWriter)
            {
                primitiveTypeWriter.Write(_csis);
                primitiveTypeWriter.Write(_totalloads);
                primitiveTypeWriter.Write(_loads);
                primitiveTypeWriter.Write(_actions);
                primitiveTypeWriter.Write(_mmcs);
                primitiveTypeWriter.Write(_locs);
                primitiveTypeWriter.Write(_analysisActions);
            }
            #endregion IMMDLFormatterPersist Members
        }
        /// <summary>
        /// Member data for one load case, keyed by the iId from SequenceIDs; a repeated iId
        /// replaces the earlier entry.
        /// </summary>
        [Serializable()]
        internal sealed class EngrMemberMap
        {
            private Dictionary<int, EngrMemberData> _emStore;
            public void Add(EngrMember emb, int lc, SaveAnalysisModelMode mode)
            {
                if (_emStore == null)
                {
                    _emStore = new Dictionary<int, EngrMemberData>();
                }
                // The csi count bounds csi, the start and end actions and the seven moment and
                // force lists, so those lists must be at least as long as csi.
                int csiCount = emb.csi.Count;
                // Reporting mode passes null actions, so only CSI, loads, max moments, zero-moment
                // locations, moments and forces are kept.
                EngrMemberData em = new EngrMemberData(
                        (mode == SaveAnalysisModelMode.Reporting) ?
                            null : (lc < csiCount ? emb.pActionStartOP[lc] : null),
                        (mode == SaveAnalysisModelMode.Reporting) ?
                            null : (lc < csiCount ? emb.pActionEndOP[lc] : null),
                        lc < csiCount ? emb.csi[lc] : null,
                        lc < emb.TotalLoadsOP.Count ? emb.TotalLoadsOP[lc] : null,
                        lc < emb.loadsOP.Count ? emb.loadsOP[lc] : null,
                        lc < emb.maxMoments.Count ? emb.maxMoments[lc] : null,
                        lc < emb.fZeroMomLoc.Count ? emb.fZeroMomLoc[lc] : null,
                        lc < csiCount ? emb.fStartMoment[lc] : 0f,
                        lc < csiCount ? emb.fMidMoment[lc] : 0f,
                        lc < csiCount ? emb.fEndMoment[lc] : 0f,
                        lc < csiCount ? emb.fShearForce[lc] : 0f,
                        lc < csiCount ? emb.fStartForce[lc] : 0f,
                        lc < csiCount ? emb.fMidForce[lc] : 0f,
                        lc < csiCount ? emb.fEndForce[lc] : 0f);
                _emStore[emb.iId] = em;
            }
            public void ReHydrate(int nlcs, int lc, EngrMember emb)
            {
                _emStore[emb.iId].ReHydrate(nlcs, lc, emb);
            }
        }
        /// <summary>
        /// Top-level store mapping each load case name to its joint, member and panel maps.
        /// </summary>
        [Serializable()]
        internal class LoadCaseDataMap : ILoadCaseDataSerialization
        {
            private Dictionary<string, Tuple<EngrJointMap, EngrMemberMap, EngrPanelMap>> _lcStore;
            /// <summary>
            /// Converts the case index to its string key; removing a key that is not present does
            /// nothing.
            /// </summary>
            internal void Remove(int lcName)
            {
                if (_lcStore != null)
                    _lcStore.Remove(lcName.ToString());
            }

            internal int Count
            {
                get
                {
                    // Zero when nothing has been added yet.
                    return _lcStore == null ? 0 : _lcStore.Count;
                }
            }
            /// <summary>
            /// Adding the same name again replaces the earlier case.
            /// </summary>
            internal void Add(EngrJointMap jtmap, EngrMemberMap emmap, EngrPanelMap pnmap, string lcName)
            {
                if (_lcStore == null)
                {
                    _lcStore = new Dictionary<string, Tuple<EngrJointMap, EngrMemberMap, EngrPanelMap>>();
                }
                _lcStore[lcName] = new Tuple<EngrJointMap, EngrMemberMap, EngrPanelMap>(jtmap, emmap, pnmap);
            }
            internal void ReHydrate(int nlcs, int lc, EngrPanel panel)
            {
                // Item3 is the panel map, Item2 the member map and Item1 the joint map; a case
                // name that is not stored throws KeyNotFoundException.
                _lcStore[lc.ToString()].Item3.ReHydrate(nlcs, lc, panel);
            }
            internal void ReHydrate(int nlcs, int lc, EngrMember emb)
            {
                _lcStore[lc.ToString()].Item2.ReHydrate(nlcs, lc, emb);
            }
            internal void ReHydrate(int nlcs, int lc, EngrJoint jnt)
            {
                _lcStore[lc.ToString()].Item1.ReHydrate(nlcs, lc, jnt);
            }
        }

        #endregion

    }
}
