/*
 * Builds the rows of the truss report from the data context, with one row per distinct truss name
 * for roof trusses, lay-in gable trusses and floor trusses. DoQuery collects truss entities, both
 * those found under parent parts and those that are parts themselves, and sorts them all with
 * TrussReportComparer. It records each entity's sorted position in sortOrderLookup and then hands
 * each kind to its Add*Data method. Each of those methods counts trusses of its kind by name
 * across the whole containing job, and writes a row only for the first tuple seen with each name.
 * Sizes and materials come from a same-named production truss when one is found, and from the
 * truss itself otherwise. The finished table is cached under an ID derived from the context parts,
 * and a later query with the same ID copies the cached rows instead of rebuilding them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.EntityTypes;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using LormeNix.Reporting.ReportEngine.DataProvider;
using Daldaren.Entity;
using Daldaren.Utilities;

namespace LormeNix.Structure.Reporting.Truss
{
        public class TrussQuery : BaseQuery
        {

                /// <summary>
                /// DoQuery unboxes the sort parameter's value straight into this enum, so the order
                /// of the members decides which stored value selects which method; a missing
                /// parameter leaves the field at AlphaNumeric, the default.
                /// </summary>
                private enum TrussQuerySortMethod
                {
                        AlphaNumeric,
                        LayoutOneQuote
                }

                /// <summary>
                /// Set only on the rebuild path of DoQuery, just before the comparer is created;
                /// the cached-table path never reads it.
                /// </summary>
                private TrussQuerySortMethod sortMethod;
                /// <summary>
                /// Key used to test for, and then fetch, the sort-method entry in Parameters.
                /// </summary>
                private string Param_SortMethod = ReportConstStrings.GetParameterString("ReportSetting_SortMethod");

                /// <summary>
                /// Maps each truss entity to its index in the combined sorted list; DoQuery fills
                /// it before any Add*Data call, and GetTrussSortOrderValue reads it for each row.
                /// DoQuery adds only keys not already present, so an entity keeps the first index
                /// it receives.
                /// </summary>
                private Dictionary<Daldaren.ServiceInterfaces.IEntity, int> sortOrderLookup = new Dictionary<Daldaren.ServiceInterfaces.IEntity, int>();

                /// <summary>
                /// Passed to ConvertDistanceToReportInternal for every distance column written to a
                /// row.
                /// </summary>
                private Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;

                /// <summary>
                /// Orders entities for EntityCollection.Sort by EntityName alone; any object that
                /// is not an IEntity is treated as having a null name.
                /// </summary>
                private class TrussReportComparer : System.Collections.IComparer
                {
                        TrussQuerySortMethod compareType;
                        
                        /// <summary>
                        /// Ranking for LayoutOneQuote: a label's leading letters must equal one of
                        /// these exactly, and an earlier index sorts first. For example, "G5" gives
                        /// "G" (index 5) and "GJ12" gives "GJ" (index 6), so G5 comes before GJ12.
                        /// Letters not in the list rank at 10, after every listed token.
                        /// </summary>
                        private static readonly string[] LayoutOneLabelSortTokens = 
                        {
                                "F",
                                "FG",
                                "L",
                                "T",
                                "GA",
                                "G",
                                "GJ",
                                "J",
                                "M",
                                "V",
                        };

                        public TrussReportComparer(TrussQuerySortMethod compareType)
                        {
                                this.compareType = compareType;
                        }

                        /// <summary>
                        /// Returns the run of letters before the first non-letter, upper-cased with
                        /// the current culture: "fg12a" gives "FG", and "12A" gives no letters at
                        /// all. The caller filters out null names before this is reached, because
                        /// label.Length would throw on null.
                        /// </summary>
                        private string GetLabelAlphaToken(string label)
                        {
                                // First, copy any alpha characters at the start of label
                                var i = 0;
                                // The loop ends with i at the first non-letter, or at label.Length
                                // when every character is a letter.
                                for (; i < label.Length; i++)
                                {
                                        if (!char.IsLetter(label, i))
                                        {
                                                break;
                                        }
                                }

                                return label.Substring(0, i).ToUpper();
                        }

                        /// <summary>
                        /// Linear search that returns the token's index, or tokenList.Length when
                        /// the label's letters match no token. For example, "Q7" gives "Q", which
                        /// is not listed, so the result is 10 and the label sorts after all known
                        /// tokens.
                        /// </summary>
                        private int GetLabelTokenOrder(string label, string[] tokenList)
                        {
                                var labelToken = this.GetLabelAlphaToken(label);

                                var i = 0;
                                for (; i < tokenList.Length; i++)
                                {
                                        if (tokenList[i] == labelToken)
                                        {
                                                break;
                                        }
                                }

                                return i;
                        }

                        /// <summary>
                        /// Null names sort before non-null ones, and identical names (including two
                        /// nulls) tie. Otherwise the chosen method decides. Under LayoutOneQuote,
                        /// "T3" against "F10" compares index 3 with index 0, so F10 comes first.
                        /// "F2" against "F10" ties on token index 0 and falls through to
                        /// IntelligentStringComparer.
                        /// </summary>
                        public int Compare(object x, object y)
                        {
                                string xn = x is Daldaren.ServiceInterfaces.IEntity?((Daldaren.ServiceInterfaces.IEntity)x).EntityName:null;
                                string yn = y is Daldaren.ServiceInterfaces.IEntity ? ((Daldaren.ServiceInterfaces.IEntity)y).EntityName : null;

                                // An ordinal equality check before any culture-aware comparison,
                                // so exactly identical labels always return 0.
                                if (xn == yn)
                                {
                                        return 0;
                                }

                                if (xn == null)
                                {
                                        return -1;
                                }

                                if (yn == null)
                                {
                                        return 1;
                                }

                                // Any enum value without a case returns 0, which leaves such pairs
                                // unordered relative to each other.
                                switch (this.compareType)
                                {
                                        case TrussQuerySortMethod.AlphaNumeric:
                                                return IntelligentStringComparer.Compare(xn, yn, StringComparison.CurrentCultureIgnoreCase);
                                        case TrussQuerySortMethod.LayoutOneQuote:
                                                var labelOrderX = this.GetLabelTokenOrder(xn, LayoutOneLabelSortTokens);
                                                var labelOrderY = this.GetLabelTokenOrder(yn, LayoutOneLabelSortTokens);

                                                // The token rank takes priority; the full-name
                                                // comparison only breaks ties between labels that
                                                // share a rank.
                                                var compare = labelOrderX.CompareTo(labelOrderY);
                                                if (compare == 0)
                                                {
                                                        compare = IntelligentStringComparer.Compare(xn, yn, StringComparison.CurrentCultureIgnoreCase);
                                                }

                                                return compare;
                                        default:
                                                return 0;
                                }
                        }
                }

                /// <summary>
                /// Key that identifies this query to the reporting engine.
                /// </summary>
                public override string ReportingEngineKey => "Truss";

                protected override IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextType> PreferredReportingType
                {
                        get
                        {
                                // This query prefers only the Truss data context type.
                                return new[] { LormeNix.Reporting.ReportEngine.DataContext.DataContextType.Truss };
                        }
                }

                public override bool IsLicensed
                {
                        get
                        {
                                // The query counts as licensed only when the Reporting_Truss
                                // option is selected.
                                return Daldaren.Security.SecurityChecker.IsOptionSelected(Daldaren.Security.LicenseCategory.Reporting_Truss);
                        }
                }

                public override IReportingTable CreateTable()
                {
                        // DoQuery casts the table it is given to TrussDataTable, and that cast
                        // holds for tables created here.
                        return new TrussDataTable();
                }

                /// <summary>
                /// Fills the given table from the context parts, either by building rows and
                /// caching the table or by copying rows from a table cached earlier under the same
                /// context ID.
                /// </summary>
                protected override void DoQuery(IReportingTable dataTable, IEnumerable<DataContextPart> allParts)
                {
                        TrussDataTable table = (TrussDataTable)dataTable;

                        // The cache key is derived from the context parts, so a repeat query over
                        // the same parts reuses the earlier result.
                        var cachedTableID = GetContextPartID(allParts);
                        TrussDataTable filterTable = OfsQuery.GetCachedTable<TrussDataTable>(cachedTableID);

                        // Cache miss: read the sort option, gather and sort the trusses, build the
                        // rows, then cache the table.
                        if (filterTable == null)
                        {
                                // The sort method is read only when the parameter is present;
                                // otherwise sortMethod keeps its current value.
                                if (Parameters.Contains(Param_SortMethod))
                                {
                                        var sortMethodParam = (LormeNixOutputParameter)this.Parameters[Param_SortMethod];
                                        this.sortMethod = (TrussQuerySortMethod)sortMethodParam.Value;
                                }

                                Daldaren.ServiceInterfaces.IJobPortalEx jobPortal;
                                Daldaren.ServiceInterfaces.IJob job;
                                string jobName;
                                // jobPortal is paired with every truss that is taken directly from
                                // a context part below.
                                JobUtils.GetJobInfo(out jobPortal, out job, out jobName);

                                // Trusses of the three kinds found beneath the parent parts, each
                                // already paired with a job portal by JobUtils.
                                List<Tuple<Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IJobPortalEx>> trussTuples = JobUtils.GetEntitiesFromParent(allParts, new[] { typeof(ITruss), typeof(ILayinGableTruss), typeof(IFloorTruss) });

                                // Trusses from context
                                foreach (DataContextPart octp in allParts)
                                {
                                        // Parts that are trusses themselves are added as well,
                                        // paired with the current job portal.
                                        if (octp.ApplicationData is ITruss || octp.ApplicationData is ILayinGableTruss || octp.ApplicationData is IFloorTruss)
                                        {
                                                trussTuples.Add(new Tuple<Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IJobPortalEx>(octp.ApplicationData as Daldaren.ServiceInterfaces.IEntity, jobPortal));
                                        }
                                }

                                // Separate roof, LIG, and floor trusses and associate each entity with its job portal
                                var roofTrussTuples = trussTuples.FindAll(r => r.Item1 is ITruss);
                                // FindAll keeps list order, so each kind keeps its gathering
                                // order. An entity that implements more than one truss interface
                                // would appear in each matching list.
                                var layinGableTrussTuples = trussTuples.FindAll(r => r.Item1 is ILayinGableTruss);
                                var floorTrussTuples = trussTuples.FindAll(r => r.Item1 is IFloorTruss);

                                // Consolidate all trusses into one list
                                var allTrussesTuples = new List<Tuple<Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IJobPortalEx>>();
                                // The roof, gable, floor order here only sets the input to Sort;
                                // the index stored per entity comes from the sorted result.
                                if (roofTrussTuples.Count > 0)
                                {
                                        allTrussesTuples.AddRange(roofTrussTuples);
                                }
                                if (layinGableTrussTuples.Count > 0)
                                {
                                        allTrussesTuples.AddRange(layinGableTrussTuples);
                                }
                                if (floorTrussTuples.Count > 0)
                                {
                                        allTrussesTuples.AddRange(floorTrussTuples);
                                }

                                // Entities are sorted on their own, without their tuples, because
                                // the comparer reads EntityName from IEntity objects.
                                Daldaren.ServiceInterfaces.EntityCollection allSortedTrusses = new Daldaren.ServiceInterfaces.EntityCollection(allTrussesTuples.Select(t => t.Item1));
                                allSortedTrusses.Sort(new TrussReportComparer(this.sortMethod));

                                // Rebuild our combined list with sorted order
                                var sortedAllTrussesTuples = new List<Tuple<Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IJobPortalEx>>();
                                // Maps each sorted entity back to its tuple. Find returns the
                                // first tuple whose entity Equals it, so a duplicated entity gets
                                // that first tuple every time.
                                foreach (Daldaren.ServiceInterfaces.IEntity truss in allSortedTrusses)
                                {
                                        var tuple = allTrussesTuples.Find(t => t.Item1.Equals(truss));
                                        sortedAllTrussesTuples.Add(tuple);
                                }

                                // Create a sort order lookup table
                                for (int index = 0; index < sortedAllTrussesTuples.Count; index++)
                                {
                                        // Dictionary.Add throws on a duplicate key. This guard
                                        // lets a repeated entity keep its lower index; for
                                        // example, a sorted list [A, A, B] maps A to 0 and B to 2.
                                        if (!sortOrderLookup.ContainsKey(sortedAllTrussesTuples[index].Item1))
                                        {
                                                sortOrderLookup.Add(sortedAllTrussesTuples[index].Item1, index);
                                        }
                                }

                                // Rows are added kind by kind (roof, then lay-in gable, then
                                // floor); SortOrder carries each truss's position in the combined
                                // sort.
                                if (roofTrussTuples != null && roofTrussTuples.Count > 0)
                                {
                                        this.AddRoofTrussData(roofTrussTuples, table);
                                }

                                if (layinGableTrussTuples != null && layinGableTrussTuples.Count > 0)
                                {
                                        this.AddLayInGableTrussData(layinGableTrussTuples, table);
                                }

                                if (floorTrussTuples != null && floorTrussTuples.Count > 0)
                                {
                                        this.AddFloorTrussData(floorTrussTuples, table);
                                }

                                // cache this table for future use
                                OfsQuery.CachedTables.Add(cachedTableID, table);
                        }
                        else
                        {
                                // Cache hit: each cached row is copied into the new table. The
                                // sort order values are the ones computed when the cached table
                                // was built.
                                foreach (TrussDataRow sourceRow in filterTable.DataRows)
                                {
                                        table.GetNewCopiedRow(sourceRow);
                                }
                        }
                }

                /// <summary>
                /// Reads the position that DoQuery stored for this entity in sortOrderLookup.
                /// </summary>
                private int GetTrussSortOrderValue(Daldaren.ServiceInterfaces.IEntity trussEntity)
                {
                        int value = 9999;
                        this.sortOrderLookup.TryGetValue(trussEntity, out value);

                        return value;
                }

                /// <summary>
                /// Divides roof truss tuple entities into their respective types and converts them to reportable rows
                /// </summary>
                private void AddRoofTrussData(List<Tuple<Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IJobPortalEx>> roofTrussTuples, TrussDataTable trussTable)
                {
                        // Job-wide count of roof trusses per EntityName, which later also marks
                        // which names still need a row.
                        var quantityDataSet = new Dictionary<string, int>();

                        // Determining quantities requires that all job trusses be taken into account, 
                        // first, not just those that come from the query context.
                        Daldaren.ServiceInterfaces.EntityCollection allTrusses = new Daldaren.ServiceInterfaces.EntityCollection(roofTrussTuples.Select(t => t.Item1));
                        Daldaren.ServiceInterfaces.IJob job = null;
                        if (roofTrussTuples.Any())
                        {
                                // The first tuple's job stands for all rows: every row's JobName
                                // comes from it.
                                job = roofTrussTuples[0].Item1.ContainingJob;
                        }

                        // When there is no job, the count stays empty, the ContainsKey test below
                        // fails for every tuple, and no roof rows are added; job.Name is therefore
                        // only read when job is set.
                        if (job != null)
                        {
                                var jobTrusses = Daldaren.ServiceInterfaces.EntityEnumerableUtilities.GetAllEntitiesOfType(job, typeof(ITruss), true);
                                foreach (ITruss truss in jobTrusses)
                                {
                                        // Counting is keyed by name, so trusses that share a label
                                        // are counted together; three job trusses named "T1" give
                                        // {"T1": 3}.
                                        var quantityDataSetKey = truss.EntityName;
                                        if (quantityDataSet.ContainsKey(quantityDataSetKey))
                                        {
                                                quantityDataSet[quantityDataSetKey] = quantityDataSet[quantityDataSetKey] + 1;
                                        }
                                        else
                                        {
                                                quantityDataSet.Add(quantityDataSetKey, 1);
                                        }
                                }
                        }

                        // add each individual truss
                        foreach (Tuple<Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IJobPortalEx> tuple in roofTrussTuples)
                        {
                                ITruss truss = (ITruss)tuple.Item1;

                                // only need to add the first instance we find of this truss
                                if (quantityDataSet.ContainsKey(truss.EntityName))
                                {
                                        // Span, heights, spacing, ply and materials come from this
                                        // truss, which is the truss itself when no same-named
                                        // production truss is found.
                                        ITruss productionTruss = this.FindProductionTruss(truss, allTrusses);
                                        TrussDataRow trussRow = new TrussDataRow();

                                        trussRow.ID = truss.ID;
                                        // Position of this truss in the combined sort across all
                                        // three kinds.
                                        trussRow.SortOrder = this.GetTrussSortOrderValue(truss);

                                        trussRow.JobName = job.Name;
                                        // ContainingLevel is dereferenced directly, so every
                                        // reported truss is expected to belong to a level.
                                        trussRow.LevelName = truss.ContainingLevel.EntityName;

                                        trussRow.Holes = truss.HasHoles;
                                        // Hole size, count, mesh location and mesh material are
                                        // filled only when HasHoles is true; otherwise they keep
                                        // their row defaults.
                                        if (trussRow.Holes)
                                        {
                                                trussRow.HoleSize = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, truss.HoleSize);
                                                trussRow.NumberOfHoles = truss.NumberOfHoles;
                                                trussRow.HoleMeshLocation = truss.MeshLocation.ToString();
                                                // A missing hole mesh material is reported as an
                                                // empty string.
                                                trussRow.HoleMeshMaterial = truss.HoleMeshMaterial?.SelectedMaterialName ?? string.Empty;
                                        }

                                        // Roof rows take GroupID from the grouped display label,
                                        // while lay-in gable and floor rows use EntityName.
                                        trussRow.GroupID = truss.GroupedDisplayProperties.DisplayLabel;
                                        trussRow.Label = truss.EntityName;
                                        trussRow.Span = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, productionTruss.Span(false));
                                        trussRow.Height = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, productionTruss.Height());
                                        trussRow.Spacing = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, productionTruss.Properties.BottomChordTributaryWidth);
                                        trussRow.Ply = productionTruss.Properties.Ply;
                                        trussRow.TrussType = Daldaren.Shared.EntityTypingUtility.GetEntityTypeName(truss.EntityTypeID);

                                        trussRow.LeftHeelHeight = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, productionTruss.LeftHeelHeight());
                                        trussRow.RightHeelHeight = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, productionTruss.RightHeelHeight());

                                        // Overhangs are read only when the truss implements
                                        // IExposesMemberProblemTruss; otherwise both are 0 before
                                        // conversion.
                                        var hasMemberProblemInterface = truss is Daldaren.ServiceInterfaces.IExposesMemberProblemTruss;

                                        var leftOverHang = (truss is Daldaren.ServiceInterfaces.IExposesMemberProblemTruss) ? ((Daldaren.ServiceInterfaces.IExposesMemberProblemTruss)truss).LeftOverHang : 0f;
                                        var rightOverHang = hasMemberProblemInterface ? ((Daldaren.ServiceInterfaces.IExposesMemberProblemTruss)truss).RightOverHang : 0f;

                                        trussRow.LeftOverhangLength = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, leftOverHang);
                                        trussRow.RightOverhangLength = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, rightOverHang);

                                        // OverallHeight comes from the row's own truss, not the
                                        // production truss: EntityHeight when it allows piggyback
                                        // plane input, and Height() otherwise.
                                        trussRow.OverallHeight = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, truss is Daldaren.ServiceInterfaces.IAllowPiggybackPlaneInput ? ((Daldaren.ServiceInterfaces.IAllowPiggybackPlaneInput)truss).EntityHeight : truss.Height());

                                        // Quantity is the job-wide count for the name, not the
                                        // in-context count; for example, 4 trusses named "T1" in
                                        // the job and 2 in context gives 4.
                                        trussRow.Quantity = quantityDataSet[truss.EntityName];

                                        // Remove the entity key from the dictionary so it is not counted again.
                                        quantityDataSet.Remove(truss.EntityName);

                                        // Each member material comes from the production truss's
                                        // per-member lookup, and a member with no selection is
                                        // reported as an empty string.
                                        var materials = productionTruss.Properties.TrussMemberMaterialProperties;
                                        trussRow.MaterialTC = materials.GetSelectedMaterialForMemberType(EntityTypeMember.TopChord)?.SelectedMaterialName ?? string.Empty;
                                        trussRow.MaterialBC = materials.GetSelectedMaterialForMemberType(EntityTypeMember.BottomChord)?.SelectedMaterialName ?? string.Empty;
                                        trussRow.MaterialWeb = materials.GetSelectedMaterialForMemberType(EntityTypeMember.Web)?.SelectedMaterialName ?? string.Empty;

                                        // Drawing data uses the row's own truss and the portal it
                                        // was gathered with.
                                        trussRow.ImageData = new TrussDrawingData(truss, tuple.Item2);

                                        // Ripped tail flags and points are filled only under the
                                        // HandyTruss configuration.
                                        if (ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.HandyTruss))
                                        {
                                                trussRow.IsLeftRippedTail = productionTruss.Properties.IsLeftRippedTail;
                                                trussRow.IsRightRippedTail = productionTruss.Properties.IsRightRippedTail;

                                                if (trussRow.IsLeftRippedTail)
                                                {
                                                        var leftPoints = truss.LeftRippedTailPolygon();
                                                        // Point fields are set only when the polygon has
                                                        // exactly five points; any other count leaves them
                                                        // at their defaults even though IsLeftRippedTail is
                                                        // true.
                                                        if (leftPoints.Count == 5)
                                                        {
                                                                trussRow.LeftRippedTailPoint1X = leftPoints[0].X;
                                                                trussRow.LeftRippedTailPoint1Y = leftPoints[0].Y;

                                                                trussRow.LeftRippedTailPoint2X = leftPoints[1].X;
                                                                trussRow.LeftRippedTailPoint2Y = leftPoints[1].Y;

                                                                trussRow.LeftRippedTailPoint3X = leftPoints[2].X;
                                                                trussRow.LeftRippedTailPoint3Y = leftPoints[2].Y;

                                                                trussRow.LeftRippedTailPoint4X = leftPoints[3].X;
                                                                trussRow.LeftRippedTailPoint4Y = leftPoints[3].Y;

                                                                trussRow.LeftRippedTailPoint5X = leftPoints[4].X;
                                                                trussRow.LeftRippedTailPoint5Y = leftPoints[4].Y;
                                                        }
                                                }

                                                if (trussRow.IsRightRippedTail)
                                                {
                                                        var rightPoints = truss.RightRippedTailPolygon();
                                                        // Same five-point rule as the left side: any other
                                                        // count leaves the right point fields at their
                                                        // defaults.
                                                        if (rightPoints.Count == 5)
                                                        {
                                                                trussRow.RightRippedTailPoint1X = rightPoints[0].X;
                                                                trussRow.RightRippedTailPoint1Y = rightPoints[0].Y;

                                                                trussRow.RightRippedTailPoint2X = rightPoints[1].X;
                                                                trussRow.RightRippedTailPoint2Y = rightPoints[1].Y;

                                                                trussRow.RightRippedTailPoint3X = rightPoints[2].X;
                                                                trussRow.RightRippedTailPoint3Y = rightPoints[2].Y;

                                                                trussRow.RightRippedTailPoint4X = rightPoints[3].X;
                                                                trussRow.RightRippedTailPoint4Y = rightPoints[3].Y;

                                                                trussRow.RightRippedTailPoint5X = rightPoints[4].X;
                                                                trussRow.RightRippedTailPoint5Y = rightPoints[4].Y;
                                                        }
                                                }
                                        }

                                        trussTable.Add(trussRow);
                                }
                        }
                }

                /// <summary>
                /// Divides layin-gable truss tuple entities into their respective types and converts them to reportable rows
                /// </summary>
                private void AddLayInGableTrussData(List<Tuple<Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IJobPortalEx>> layinGableTrussTuples, TrussDataTable trussTable)
                {
                        // Job-wide count of lay-in gable trusses per EntityName; it also gates row
                        // creation as in the roof method.
                        var quantityDataSet = new Dictionary<string, int>();

                        // Determining quantities requires that all job trusses be taken into account, 
                        // first, not just those that come from the query context.
                        Daldaren.ServiceInterfaces.EntityCollection allTrusses = new Daldaren.ServiceInterfaces.EntityCollection(layinGableTrussTuples.Select(t => t.Item1));
                        Daldaren.ServiceInterfaces.IJob job = null;
                        if (layinGableTrussTuples.Any())
                        {
                                // The first tuple's job supplies JobName for every lay-in gable
                                // row.
                                job = layinGableTrussTuples[0].Item1.ContainingJob;
                        }

                        // With no job, no names are counted and no lay-in gable rows are added.
                        if (job != null)
                        {
                                var jobTrusses = Daldaren.ServiceInterfaces.EntityEnumerableUtilities.GetAllEntitiesOfType(job, typeof(ILayinGableTruss), true);
                                // Trusses sharing a name are counted together under that name.
                                foreach (ILayinGableTruss truss in jobTrusses)
                                {
                                        var quantityDataSetKey = truss.EntityName;
                                        if (quantityDataSet.ContainsKey(quantityDataSetKey))
                                        {
                                                quantityDataSet[quantityDataSetKey] = quantityDataSet[quantityDataSetKey] + 1;
                                        }
                                        else
                                        {
                                                quantityDataSet.Add(quantityDataSetKey, 1);
                                        }
                                }
                        }

                        // add each individual truss
                        foreach (Tuple<Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IJobPortalEx> tuple in layinGableTrussTuples)
                        {
                                ILayinGableTruss truss = (ILayinGableTruss)tuple.Item1;

                                //only need to add the first instance we find of this truss
                                if (quantityDataSet.ContainsKey(truss.EntityName))
                                {
                                        // Lay-in gable rows set no hole, overhang, heel or ripped
                                        // tail fields, so those keep their row defaults.
                                        var trussRow = new TrussDataRow();
                                        var productionTruss = this.FindProductionTruss(truss, allTrusses);

                                        trussRow.ID = truss.ID;
                                        trussRow.SortOrder = this.GetTrussSortOrderValue(truss);

                                        trussRow.JobName = job.Name;
                                        trussRow.LevelName = truss.ContainingLevel.EntityName;

                                        // GroupID is the truss name here, unlike roof rows, which
                                        // use the display label.
                                        trussRow.GroupID = truss.EntityName;
                                        trussRow.Label = truss.EntityName;

                                        // Span is read as a property on this type, without the
                                        // argument used for roof trusses.
                                        trussRow.Span = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, productionTruss.Span);
                                        trussRow.Height = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, productionTruss.Height());
                                        trussRow.Spacing = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, productionTruss.Properties.BottomChordTributaryWidth);
                                        // Ply is read from the production truss directly rather
                                        // than from its Properties.
                                        trussRow.Ply = productionTruss.Ply;
                                        trussRow.TrussType = Daldaren.Shared.EntityTypingUtility.GetEntityTypeName(truss.EntityTypeID);

                                        // Job-wide count for this name; the name is then removed
                                        // so later duplicates write no row.
                                        trussRow.Quantity = quantityDataSet[truss.EntityName];

                                        // Remove the entity key from the dictionary so it is not counted again.
                                        quantityDataSet.Remove(truss.EntityName);

                                        // A member with no selected material is reported as an
                                        // empty string.
                                        var materials = productionTruss.Properties.TrussMemberMaterialProperties;
                                        trussRow.MaterialTC = materials.GetSelectedMaterialForMemberType(EntityTypeMember.TopChord)?.SelectedMaterialName ?? string.Empty;
                                        trussRow.MaterialBC = materials.GetSelectedMaterialForMemberType(EntityTypeMember.BottomChord)?.SelectedMaterialName ?? string.Empty;
                                        trussRow.MaterialWeb = materials.GetSelectedMaterialForMemberType(EntityTypeMember.Web)?.SelectedMaterialName ?? string.Empty;

                                        trussRow.ImageData = new TrussDrawingData(truss, tuple.Item2);

                                        trussTable.Add(trussRow);
                                }
                        }
                }

                /// <summary>
                /// Divides floor truss tuple entities into their respective types and converts them to reportable rows
                /// </summary>
                private void AddFloorTrussData(List<Tuple<Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IJobPortalEx>> floorTrussTuples, TrussDataTable trussTable)
                {
                        // quantityDataSet holds job-wide counts per name and also gates row
                        // creation; inContextQuantityDataSet counts only the trusses passed in.
                        var quantityDataSet = new Dictionary<string, int>();
                        var inContextQuantityDataSet = new Dictionary<string, int>();

                        // Determining quantities requires that all job trusses be taken into account, 
                        // first, not just those that come from the query context.
                        Daldaren.ServiceInterfaces.EntityCollection allTrusses = new Daldaren.ServiceInterfaces.EntityCollection(floorTrussTuples.Select(t => t.Item1));
                        // The first tuple's job supplies JobName for every floor row.
                        Daldaren.ServiceInterfaces.IJob job = null;
                        if (floorTrussTuples.Any())
                        {
                                job = floorTrussTuples[0].Item1.ContainingJob;
                        }

                        // Both counts are filled only inside this block, so with no job both stay
                        // empty and no floor rows are added.
                        if (job != null)
                        {
                                var jobTrusses = Daldaren.ServiceInterfaces.EntityEnumerableUtilities.GetAllEntitiesOfType(job, typeof(IFloorTruss), true);
                                // Every floor truss in the job is counted by name.
                                foreach (IFloorTruss truss in jobTrusses)
                                {
                                        var quantityDataSetKey = truss.EntityName;
                                        if (quantityDataSet.ContainsKey(quantityDataSetKey))
                                        {
                                                quantityDataSet[quantityDataSetKey] = quantityDataSet[quantityDataSetKey] + 1;
                                        }
                                        else
                                        {
                                                quantityDataSet.Add(quantityDataSetKey, 1);
                                        }
                                }

                                // Counts only the in-context floor trusses; for example, 2 context
                                // trusses named "F1" against 5 in the job give InContextQuantity 2
                                // and Quantity 5.
                                foreach (IFloorTruss truss in allTrusses)
                                {
                                        var inContextQuantityDataSetKey = truss.EntityName;
                                        if (inContextQuantityDataSet.ContainsKey(inContextQuantityDataSetKey))
                                        {
                                                inContextQuantityDataSet[inContextQuantityDataSetKey] = inContextQuantityDataSet[inContextQuantityDataSetKey] + 1;
                                        }
                                        else
                                        {
                                                inContextQuantityDataSet.Add(inContextQuantityDataSetKey, 1);
                                        }
                                }
                        }

                        // add each individual truss
                        foreach (Tuple<Daldaren.ServiceInterfaces.IEntity, Daldaren.ServiceInterfaces.IJobPortalEx> tuple in floorTrussTuples)
                        {
                                IFloorTruss truss = (IFloorTruss)tuple.Item1;

                                //only need to add the first instance we find of this truss
                                if (quantityDataSet.ContainsKey(truss.EntityName))
                                {
                                        var trussRow = new TrussDataRow();
                                        // The production truss supplies span, top height, spacing,
                                        // ply, type name and materials for this row.
                                        var productionTruss = this.FindProductionTruss(truss, allTrusses);

                                        trussRow.ID = truss.ID;
                                        trussRow.SortOrder = this.GetTrussSortOrderValue(truss);

                                        trussRow.JobName = job.Name;
                                        trussRow.LevelName = truss.ContainingLevel.EntityName;

                                        // Floor rows use the name as GroupID, as lay-in gable rows
                                        // do.
                                        trussRow.GroupID = truss.EntityName;
                                        trussRow.Label = truss.EntityName;

                                        trussRow.Span = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, productionTruss.Span);
                                        // Height mixes sources: the production truss's top height
                                        // minus this truss's bottom height, so a top of 30 and a
                                        // bottom of 18 give 12 before unit conversion.
                                        trussRow.Height = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, productionTruss.TopHeight - truss.BottomHeight);
                                        trussRow.Spacing = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, productionTruss.Properties.BottomChordTributaryWidth);
                                        trussRow.Ply = productionTruss.Properties.Ply;
                                        // The type name comes from the production truss here,
                                        // while roof and lay-in gable rows use the row's own
                                        // truss.
                                        trussRow.TrussType = Daldaren.Shared.EntityTypingUtility.GetEntityTypeName(productionTruss.EntityTypeID);

                                        // Every tuple's name is present in this dictionary because
                                        // allTrusses is built from the same tuples. The entry is
                                        // not removed, but the Remove below ensures this lookup
                                        // runs once per name.
                                        trussRow.InContextQuantity = inContextQuantityDataSet[truss.EntityName];
                                        trussRow.Quantity = quantityDataSet[truss.EntityName];

                                        // Remove the entity key from the dictionary so it is not counted again.
                                        quantityDataSet.Remove(truss.EntityName);

                                        // Materials are read directly from the chord and web
                                        // selections, not through the per-member material lookup
                                        // used for the other kinds.
                                        trussRow.MaterialTC = productionTruss.Properties.TopChordSelection.SelectedMaterialName;
                                        trussRow.MaterialBC = productionTruss.Properties.BottomChordSelection.SelectedMaterialName;
                                        trussRow.MaterialWeb = productionTruss.Properties.WebSelection.SelectedMaterialName;

                                        // Drawing data uses the row's own truss and the portal it
                                        // was gathered with.
                                        trussRow.ImageData = new TrussDrawingData(truss, tuple.Item2);

                                        trussTable.Add(trussRow);
                                }
                        }
                }

                /// <summary>
                /// Returns the first entity in trusses that has the same name as sourceTruss and
                /// whose member problem is an IMemberProblemTruss flagged IsProductionTruss. When
                /// none matches, it returns sourceTruss. Every element is cast to T, and each
                /// caller builds the collection from a single kind of truss.
                /// </summary>
                private T FindProductionTruss<T>(T sourceTruss, Daldaren.ServiceInterfaces.EntityCollection trusses) where T : Daldaren.ServiceInterfaces.IEntity
                {
                        T productionTruss = sourceTruss;
                        foreach (T entity in trusses)
                        {
                                // Entities that expose no member problem can never be chosen.
                                if (entity is Daldaren.ServiceInterfaces.IExposesMemberProblem)
                                {
                                        Daldaren.ServiceInterfaces.IMemberProblemTruss mpTruss = ((Daldaren.ServiceInterfaces.IExposesMemberProblem)entity).MemberProblem as Daldaren.ServiceInterfaces.IMemberProblemTruss;

                                        // The match may be sourceTruss itself; the break makes the
                                        // earliest matching entity in collection order win.
                                        if (entity.EntityName == sourceTruss.EntityName && mpTruss != null && mpTruss.IsProductionTruss)
                                        {
                                                productionTruss = entity;
                                                break;
                                        }
                                }
                        }

                        return productionTruss;
                }
        }
}
