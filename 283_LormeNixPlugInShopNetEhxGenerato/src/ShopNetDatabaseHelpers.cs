/*
 * Writes one framed wall job into a set of SQL Server shop tables, and can also check for or
 * remove a job there by its order id. SaveJobToDatabase opens one transaction on the caller's
 * connection and walks the job tree. It writes an order row, then a floor row per level and a
 * bundle row per bundle. Each panel gets a panel row followed by part rows for its junctions,
 * sub-assemblies, bracing, boards, sheets, loose members and support marks, and each part can add
 * feature rows. Beams are turned into one extra bundle of generated panels and saved the same way,
 * and a loading queue entry is written last. The helpers take the shared SqlTransaction and must
 * run on its connection, and support-mark numbering relies on the panel step first tracking the
 * highest part index.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using LormeNix.Utilities;
using Daldaren.Shared;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
    /// <summary>
    /// Every member is static and uses the connection the caller passes in; none of them opens it,
    /// so the caller must open cnn before any call that has to run a command.
    /// </summary>
    public static class ShopNetDatabaseHelpers
    {
        #region JobSaveHelpers

        /// <summary>
        /// Writes the whole job in one transaction: order, levels, bundles with their panels, an
        /// optional beam bundle, then the loading queue entry. f(done, total, message) reports
        /// progress. Any exception in the save steps rolls the transaction back and is rethrown.
        /// The connection is always closed at the end.
        /// </summary>
        public static void SaveJobToDatabase(JobObj job, SqlConnection cnn, Func<int, int, string, int> f, Units units)
        {
            string jobId = job.JobId;

            // Running panel, sub-assembly and board counters handed by ref to SavePanelToDatabase;
            // they accumulate over every wall panel and are reset to zero before the beams are
            // saved.
            int tCount = 0;
            int pCount = 0;
            int aCount = 0;
            // Read before the transaction begins, so this query runs without one. Each bundle
            // takes the current seq2 and then bumps it, so the bundles of this job get consecutive
            // run orders starting at the returned value.
            long seq2 = GetMaxBundleRunOrder(cnn);

            // Every insert below joins trn, and BeginTransaction requires the connection to be
            // open already.
            using (SqlTransaction trn = cnn.BeginTransaction())
            {
                try
                {
                    // The return value of f is ignored everywhere in this method; this call and
                    // the final one pass 0..100, while the panel loop passes counts.
                    f(0, 100, job.JobId + " Direct Walls Save To Database Started");

                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        // The command must carry trn explicitly, because SqlClient refuses to run
                        // a command without it while the connection has a pending local
                        // transaction.
                        cmd.Transaction = trn;
                        cmd.CommandText = @"INSERT INTO ShopOrder(
                          OrderID
                          ,OrderRunOrder
                          ,ReceivedDT
                          ,PercentCompleted
                          ,ArchiveCatalog
                          ,OrderStatus
                          ,Company
                          ,Model
                          ,JobType
                          ,CompletedJob
                          ,DesignFileDate
                          ,DesignSoftware
                          ,PostingSoftware
                          ,StartedStatusMask
                          ,CompletedStatusMask
                          ,NoTaskStatusMask) 
                          VALUES 
                          (
                           @OrderID
                          ,@OrderRunOrder
                          ,@ReceivedDT
                          ,@PercentCompleted
                          ,@ArchiveCatalog
                          ,@OrderStatus
                          ,@Company
                          ,@Model
                          ,@JobType
                          ,@CompletedJob
                          ,@DesignFileDate
                          ,@DesignSoftware
                          ,@PostingSoftware
                          ,@StartedStatusMask
                          ,@CompletedStatusMask
                          ,@NoTaskStatusMask
                        )";
                        // The job id keys every row written below; each child table repeats it in
                        // its OrderID column.
                        cmd.Parameters.Add("@OrderID ", System.Data.SqlDbType.NVarChar, 50).Value = jobId;
                        cmd.Parameters.Add("@OrderRunOrder", System.Data.SqlDbType.BigInt).Value = 0;
                        // Both timestamps on the order row come from the local clock at save time,
                        // not from the job itself.
                        cmd.Parameters.Add("@ReceivedDT", System.Data.SqlDbType.DateTime).Value = DateTime.Now;
                        cmd.Parameters.Add("@PercentCompleted", System.Data.SqlDbType.SmallInt).Value = 0;
                        cmd.Parameters.Add("@ArchiveCatalog ", System.Data.SqlDbType.NVarChar, 255).Value = job.JobPath.EmptyIfNull();
                        // The order row starts in status I, as do the level, panel and most part
                        // rows; bundle rows are written with P instead.
                        cmd.Parameters.Add("@OrderStatus", System.Data.SqlDbType.Char).Value = 'I';
                        cmd.Parameters.Add("@Company ", System.Data.SqlDbType.NVarChar, 50).Value = "Company";
                        cmd.Parameters.Add("@Model ", System.Data.SqlDbType.NVarChar, 50).Value = "";
                        cmd.Parameters.Add("@JobType ", System.Data.SqlDbType.NVarChar, 50).Value = "";
                        cmd.Parameters.Add("@CompletedJob", System.Data.SqlDbType.SmallInt).Value = 0;
                        cmd.Parameters.Add("@DesignFileDate", System.Data.SqlDbType.DateTime).Value = DateTime.Now;
                        cmd.Parameters.Add("@DesignSoftware ", System.Data.SqlDbType.NVarChar, 255).Value = job.DesignSoftware.EmptyIfNull();
                        // PostingSoftware is filled from the same DesignSoftware value as the
                        // column above it.
                        cmd.Parameters.Add("@PostingSoftware ", System.Data.SqlDbType.NVarChar, 255).Value = job.DesignSoftware.EmptyIfNull();
                        cmd.Parameters.Add("@StartedStatusMask", System.Data.SqlDbType.BigInt).Value = 0;
                        cmd.Parameters.Add("@CompletedStatusMask", System.Data.SqlDbType.BigInt).Value = 0;
                        cmd.Parameters.Add("@NoTaskStatusMask", System.Data.SqlDbType.BigInt).Value = 0;

                        cmd.ExecuteNonQuery();
                    }

                    // This first pass only totals the panels in every bundle of every level, to
                    // give the denominator for per-panel progress. With two bundles of 6 and 4
                    // panels, f receives 1,10 through 10,10.
                    int tCount2 = 0;
                    int aCount2 = 0;
                    foreach (LevelObj l in job.Levels)
                    {
                        foreach (BundleObj b in l.Bundles)
                        {
                            tCount2 += b.Panels.Count;
                        }
                    }

                    foreach (LevelObj l in job.Levels)
                    {
                        // A level whose insert returns false has its bundles and panels skipped,
                        // and the loop goes on to the next level.
                        if (SaveLevelToDatabase(l, cnn, trn))
                        {
                            foreach (BundleObj b in l.Bundles)
                            {
                                // The bundle's own description is overwritten with its level's
                                // description before the insert, so the bundle row stores the
                                // level text.
                                b.Description = l.Description.EmptyIfNull();
                                // The post-increment hands the current value to this bundle and
                                // advances seq2 even when the bundle insert fails.
                                if (SaveBundleToDatabase(b, cnn, trn, seq2++))
                                {
                                    foreach (PanelObj p in b.Panels)
                                    {
                                        // Progress is reported before the panel is written, so the
                                        // message names the panel about to be saved, not the one
                                        // just finished.
                                        f(++aCount2, tCount2, @"Panel - " + p.WallName);
                                        SavePanelToDatabase(p, cnn, trn, ref pCount, ref tCount, ref aCount);
                                    }
                                }
                            }
                        }
                    }

                    // The beam pass runs only when the job has beams. The shared counters restart
                    // at zero, so beam progress does not include wall parts.
                    if (job.Beams.Count > 0)
                    {
                        int aCount3 = 0;
                        pCount = 0;
                        tCount = 0;
                        aCount = 0;
                        f(0, 100, job.JobId + " Direct Beams Save To Database Started");
                        // All beams are packed into a single bundle whose panels are generated
                        // from them, using the job's units.
                        BundleObj beamBundle = ShopNetProductionItemObjectHelpers.GenerateBundleOfDummyPanelsFromBeams(job.JobId, job.Beams, units);
                        // The beam bundle also draws its run order from seq2, so it sorts after
                        // every wall bundle of this job.
                        if (SaveBundleToDatabase(beamBundle, cnn, trn, seq2++))
                        {
                            foreach (PanelObj p in beamBundle.Panels)
                            {
                                // Called once before and once after each beam is saved, with
                                // job.Beams.Count as the total in both calls.
                                f(aCount3, job.Beams.Count, @"Beam - " + p.WallName);
                                SavePanelToDatabase(p, cnn, trn, ref pCount, ref tCount, ref aCount);
                                // aCount is cumulative, so it already holds the running total
                                // for the beams written so far.
                                aCount3 = aCount;
                                f(aCount3, job.Beams.Count, @"Beam - " + p.WallName);
                            }
                        }
                    }

                    // The loading entry is written last, after all order data and inside the same
                    // transaction; if it throws, the catch below rolls back everything written
                    // above.
                    SaveJobLoadingToDatabase(job, cnn, trn);

                    f(100, 100, job.JobId + " Direct Job Save To Database Completed");
                }
                catch (Exception ex)
                {
                    // The nested finally closes the connection even when Rollback itself throws.
                    // When Rollback succeeds, the bare throw rethrows the original exception with
                    // its stack; when Rollback throws, its own exception propagates instead.
                    try
                    {
                        trn.Rollback();
                    }
                    finally
                    {
                        cnn.Close();
                    }
                    throw;
                }
                // Commit runs only when the save steps succeed. Rollback here happens only if
                // Commit itself throws.
                try
                {
                    trn.Commit();
                }
                catch (Exception ex)
                {
                    trn.Rollback();
                }
                finally
                {
                    // Because the connection is closed on every path, a caller has to reopen it
                    // before running its next command.
                    cnn.Close();
                }
            }
        }

        /// <summary>
        /// Removes every row for the order from each job table in one transaction. An error rolls
        /// every step back and is rethrown. The connection stays open.
        /// </summary>
        public static void DeleteJobFromDatabase(string JobID, SqlConnection cnn)
        {
            // All ten deletes share one transaction, so either every table is cleared for the
            // order or, on an error, none of them is.
            using (SqlTransaction trn = cnn.BeginTransaction())
            {
                try
                {
                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Transaction = trn;
                        // Each delete matches on OrderID alone. An id with no rows is not an
                        // error; the statements simply affect zero rows.
                        cmd.CommandText = @"DELETE FROM ShopOrder WHERE OrderID = @OrderID";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = JobID;
                        cmd.ExecuteNonQuery();
                    }

                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Transaction = trn;
                        cmd.CommandText = @"DELETE FROM PlanFloor WHERE OrderID = @OrderID";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = JobID;
                        cmd.ExecuteNonQuery();
                    }

                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Transaction = trn;
                        cmd.CommandText = @"DELETE FROM OrderBundle WHERE OrderID = @OrderID";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = JobID;
                        cmd.ExecuteNonQuery();
                    }

                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Transaction = trn;
                        cmd.CommandText = @"DELETE FROM Panel WHERE OrderID = @OrderID";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = JobID;
                        cmd.ExecuteNonQuery();
                    }

                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Transaction = trn;
                        cmd.CommandText = @"DELETE FROM SubAssembly WHERE OrderID = @OrderID";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = JobID;
                        cmd.ExecuteNonQuery();
                    }

                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Transaction = trn;
                        cmd.CommandText = @"DELETE FROM SubAssemblyGrp WHERE OrderID = @OrderID";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = JobID;
                        cmd.ExecuteNonQuery();
                    }

                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Transaction = trn;
                        cmd.CommandText = @"DELETE FROM PanelPart WHERE OrderID = @OrderID";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = JobID;
                        cmd.ExecuteNonQuery();
                    }

                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Transaction = trn;
                        cmd.CommandText = @"DELETE FROM PanelSubPart WHERE OrderID = @OrderID";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = JobID;
                        cmd.ExecuteNonQuery();
                    }

                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Transaction = trn;
                        cmd.CommandText = @"DELETE FROM PanelPartFeature WHERE OrderID = @OrderID";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = JobID;
                        cmd.ExecuteNonQuery();
                    }

                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Transaction = trn;
                        cmd.CommandText = @"DELETE FROM JobLoading WHERE OrderID = @OrderID";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = JobID;
                        cmd.ExecuteNonQuery();
                    }
                }
                catch (Exception ex)
                {
                    trn.Rollback();
                    throw;
                }
                try
                {
                    // Commit is reached only when every delete above completed without throwing.
                    trn.Commit();
                }
                catch (Exception ex)
                {
                    trn.Rollback();
                }
            }
        }

        /// <summary>
        /// Queries the database for a job
        /// </summary>
        /// <param name="jobID">The job to query</param>
        /// <param name="cnn">Database connection</param>
        /// <returns>-1 means unknown, 0 means no panels, 1 means has panels</returns>
        public static int CheckJobDatabaseStatus(string jobID, SqlConnection cnn)
        {
            // -1 also stands for a query that threw, because the empty catch leaves the value as
            // it was.
            int jobFound = -1;
            try
            {
                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    // Any matching order row moves the result to 0. The reader is closed by its
                    // using block before the next command runs on the same connection.
                    cmd.CommandText = @"SELECT * FROM ShopOrder WHERE OrderID = @OrderID";
                    cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = jobID;
                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        jobFound = rdr.Read() ? 0 : -1;
                    }
                }
                if (jobFound >= 0)
                {
                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        // Only bundles with LineNumber above zero count. SaveBundleToDatabase
                        // writes LineNumber 0, so a job saved by this class alone reads back as 0
                        // unless those rows later get a positive line number.
                        cmd.CommandText = @"SELECT * FROM OrderBundle WHERE OrderID = @OrderID AND LineNumber > 0";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = jobID;
                        using (SqlDataReader rdr = cmd.ExecuteReader())
                        {
                            // A hit upgrades 0 to 1, and no hit keeps 0.
                            jobFound = rdr.Read() ? 1 : jobFound;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return jobFound;
        }

        /// <summary>
        /// Returns true only when the floor row was inserted. Any exception is swallowed and
        /// reported as false, which makes SaveJobToDatabase skip this level's bundles.
        /// </summary>
        public static bool SaveLevelToDatabase(LevelObj level, SqlConnection cnn, SqlTransaction trn)
        {
            bool success = false;
            try
            {
                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    cmd.Transaction = trn;
                    cmd.CommandText = @"INSERT INTO PlanFloor(OrderID,LevelNo,LevelDescription,LevelStatus, LevelRunOrder) 
                                        VALUES (@OrderID,@LevelNo,@Description,@LevelStatus, @LevelRunOrder)";
                    cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = level.JobId;
                    cmd.Parameters.Add("@LevelNo", System.Data.SqlDbType.SmallInt).Value = level.LevelNo;
                    cmd.Parameters.Add("@Description", System.Data.SqlDbType.NVarChar, 50).Value = level.Description.EmptyIfNull();
                    cmd.Parameters.Add("@LevelStatus", System.Data.SqlDbType.NChar).Value = 'I';
                    cmd.Parameters.Add("@LevelRunOrder", System.Data.SqlDbType.BigInt).Value = 0;
                    cmd.ExecuteNonQuery();

                    success = true;
                }
            }
            catch (Exception ex)
            {
            }
            return success;
        }

        /// <summary>
        /// Inserts one bundle row with LineNumber 0 and status P fixed in the SQL text and the run
        /// order taken from the caller. Any exception is swallowed and returns false, and the
        /// caller then skips this bundle's panels.
        /// </summary>
        public static bool SaveBundleToDatabase(BundleObj bundle, SqlConnection cnn, SqlTransaction trn, long sequence)
        {
            bool success = false;
            try
            {
                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    cmd.Transaction = trn;
                    cmd.CommandText = @"INSERT INTO OrderBundle(OrderID,LevelNo,BundleName,LineNumber,BundleRunOrder,BundleStatus,Description) 
                                        VALUES (@OrderID,@LevelNo,@BundleName,0,@Sequence,'P', @Description)";
                    cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = bundle.JobId;
                    cmd.Parameters.Add("@LevelNo", System.Data.SqlDbType.SmallInt).Value = bundle.LevelNo;
                    cmd.Parameters.Add("@BundleName", System.Data.SqlDbType.NVarChar, 50).Value = bundle.BundleName;
                    cmd.Parameters.Add("@Sequence", System.Data.SqlDbType.BigInt).Value = sequence;
                    // Description is passed as given; SaveJobToDatabase has already set it from
                    // the level description.
                    cmd.Parameters.Add("@Description", System.Data.SqlDbType.NVarChar, 50).Value = bundle.Description;
                    cmd.ExecuteNonQuery();

                    success = true;
                }
            }
            catch (Exception ex)
            {
            }
            return success;
        }

        /// <summary>
        /// Runs three steps in order: read the loading options, add the JobLoading row, then queue
        /// it. The queue insert must follow the JobLoading insert in the same transaction, so that
        /// the new row is visible to its SELECT.
        /// </summary>
        public static void SaveJobLoadingToDatabase(JobObj job, SqlConnection cnn, SqlTransaction trn)
        {
            // Any failure here is passed on to the caller.
            try
            {
                string Options = String.Empty;
                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    cmd.Transaction = trn;
                    cmd.CommandText = "SELECT FutList FROM DesignImportProfiles WHERE DesignerID = @DesignerID";
                    // The profile is always looked up with designer id 4, and only the first
                    // returned row is read.
                    cmd.Parameters.Add("@DesignerID", System.Data.SqlDbType.SmallInt).Value = 4;

                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        if (rdr.Read())
                        {
                            // A missing row, a null or a DBNull FutList all leave Options empty,
                            // because as string turns DBNull into null and ?? replaces null.
                            Options = rdr["FutList"] as string ?? String.Empty;
                        }
                    }
                }

                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    cmd.Transaction = trn;
                    cmd.CommandText = @"INSERT INTO JobLoading(
                                              OrderId
                                              ,JobName
                                              ,LoadingOptions
                                              ,LoadingStatus
                                              ,CreatedOn)
                                        VALUES(@OrderID, @JobName, @LoadingOptions, 'I', @CreatedOn)";
                    cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = job.JobId;
                    cmd.Parameters.Add("@JobName", System.Data.SqlDbType.NVarChar, 50).Value = job.JobId;
                    cmd.Parameters.Add("@LoadingOptions", System.Data.SqlDbType.NVarChar, 512).Value = Options;
                    cmd.Parameters.Add("@CreatedOn", System.Data.SqlDbType.DateTime).Value = DateTime.Now;
                    cmd.ExecuteNonQuery();
                }

                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    cmd.Transaction = trn;
                    // The SELECT matches by OrderID, not by the new row alone, so every JobLoading
                    // row present for the order is queued by this statement.
                    cmd.CommandText = @"INSERT INTO LoadingQueue(LoadingId) 
                                        SELECT  LoadingId FROM JobLoading WHERE OrderID = @OrderID";
                    cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = job.JobId;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Adds one ActivityStamping row per bundle of the order, with type 0, the bundle key, the
        /// server time from GetDate() and 0. Any error is swallowed, so the caller gets no sign
        /// that the insert failed.
        /// </summary>
        public static void SaveBundleActivityStampingToDatabase(string jobID, SqlConnection cnn, SqlTransaction trn)
        {
            try
            {
                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    cmd.Transaction = trn;
                    cmd.CommandText = @"INSERT INTO ActivityStamping (ActivityType, ActivityKey, ActivityStamp, ActivityPlus) 
                        SELECT  0, BundleKey, GetDate(), 0 FROM OrderBundle WHERE OrderID = @OrderID";
                    cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = jobID;
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The ref counters are running totals that the caller owns. An insert that fails is
        /// passed on to the caller.
        /// </summary>
        public static void SavePanelToDatabase(PanelObj panel, SqlConnection cnn, SqlTransaction trn, ref int panelProgress, ref int assmProgress, ref int boardProgress)
        {
            try
            {
                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    cmd.Transaction = trn;
                    cmd.CommandText = @"INSERT INTO Panel(OrderID,LevelNo,PanelID, PanelSequence,BundleName,BundleLayer, LayerPosition,Category,Thickness,Height,Length,StartPosition,EndPosition,StudSpacing,FirstStudCenterline,LoadBearing,PanelStatus,SpecialNotes,LeftSheetExtent,RightSheetExtent,TopSheetExtent,BottomSheetExtent,StudHeight,PanelStart,BoardFoot,IsRaked) VALUES (@OrderID,@LevelNo,@PanelID, @PanelSequence,@BundleName,@BundleLayer, @LayerPosition,@Category,@Thickness,@Height,@Length,@StartPosition,@EndPosition,@StudSpacing,@FirstStudCenterline,@LoadBearing,@PanelStatus,@SpecialNotes,@LeftSheetExtent,@RightSheetExtent,@TopSheetExtent,@BottomSheetExtent,@StudHeight,@PanelStart,@BoardFoot,@IsRaked) ";
                    cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = panel.JobId;
                    cmd.Parameters.Add("@LevelNo", System.Data.SqlDbType.SmallInt).Value = panel.LevelNo;
                    cmd.Parameters.Add("@PanelID", System.Data.SqlDbType.NVarChar, 10).Value = panel.WallName;
                    cmd.Parameters.Add("@PanelSequence", System.Data.SqlDbType.SmallInt).Value = panel.WallSequence;
                    cmd.Parameters.Add("@BundleName", System.Data.SqlDbType.NVarChar, 50).Value = panel.BundleName;
                    cmd.Parameters.Add("@BundleLayer", System.Data.SqlDbType.SmallInt).Value = panel.BundleLayer;
                    cmd.Parameters.Add("@LayerPosition", System.Data.SqlDbType.SmallInt).Value = panel.LayerPosition;
                    cmd.Parameters.Add("@Category", System.Data.SqlDbType.NVarChar, 50).Value = panel.Category;
                    cmd.Parameters.Add("@Thickness", System.Data.SqlDbType.Real).Value = panel.Thickness;
                    cmd.Parameters.Add("@Height", System.Data.SqlDbType.Real).Value = panel.Height;
                    cmd.Parameters.Add("@Length", System.Data.SqlDbType.Real).Value = panel.WallLength;
                    cmd.Parameters.Add("@StartPosition", System.Data.SqlDbType.Real).Value = panel.Start;
                    cmd.Parameters.Add("@EndPosition", System.Data.SqlDbType.Real).Value = panel.Stop;
                    cmd.Parameters.Add("@StudSpacing", System.Data.SqlDbType.Real).Value = panel.StudSpacing;
                    cmd.Parameters.Add("@FirstStudCenterline", System.Data.SqlDbType.Real).Value = panel.FirstStudCenterLine;
                    // Only the exact, case-sensitive string YES maps to 1; anything else,
                    // including null or lower-case yes, writes 0. IsRaked below follows the same
                    // rule.
                    cmd.Parameters.Add("@LoadBearing", System.Data.SqlDbType.SmallInt).Value = panel.LoadBearing == "YES" ? 1 : 0;
                    cmd.Parameters.Add("@PanelStatus", System.Data.SqlDbType.NVarChar, 1).Value = "I";
                    cmd.Parameters.Add("@SpecialNotes", System.Data.SqlDbType.NVarChar, 255).Value = panel.Note.EmptyIfNull();
                    cmd.Parameters.Add("@LeftSheetExtent", System.Data.SqlDbType.Float).Value = panel.LeftEdgeHoldBack;
                    // Right and top extents are absolute positions made of panel size plus
                    // hold-back: a length of 144 with a right hold-back of -0.5 gives 143.5. Left
                    // and bottom use the hold-back value alone.
                    cmd.Parameters.Add("@RightSheetExtent", System.Data.SqlDbType.Float).Value = (panel.WallLength + panel.RightEdgeHoldBack);
                    cmd.Parameters.Add("@TopSheetExtent", System.Data.SqlDbType.Float).Value = (panel.Height + panel.TopEdgeHoldBack);
                    cmd.Parameters.Add("@BottomSheetExtent", System.Data.SqlDbType.Float).Value = panel.BotEdgeHoldBack;
                    cmd.Parameters.Add("@StudHeight", System.Data.SqlDbType.Float).Value = panel.StudHeight;
                    // Start is written twice, as the real StartPosition and the decimal
                    // PanelStart.
                    cmd.Parameters.Add("@PanelStart", System.Data.SqlDbType.Decimal).Value = panel.Start;
                    cmd.Parameters.Add("@BoardFoot", System.Data.SqlDbType.Decimal).Value = panel.BoardFeet;
                    cmd.Parameters.Add("@IsRaked", System.Data.SqlDbType.SmallInt).Value = panel.IsRaked == "YES" ? 1 : 0;
                    cmd.ExecuteNonQuery();
                    // panelProgress rises only after the row is inserted; a throw above leaves it
                    // unchanged.
                    ++panelProgress;
                }
            }
            catch (Exception ex)
            {
                throw;
            }

            // Tracks the highest PartIndex of every part written for this panel, so the support
            // marks at the end can be numbered after it. If the parts go up to index 37, the first
            // two support marks get 38 and 39.
            int subAssyNoCountable = 0;
            // Junctions are saved with countable code 9 and do not advance boardProgress.
            foreach (BoardObj j in panel.Junctions)
            {
                subAssyNoCountable = Math.Max(subAssyNoCountable, j.PartIndex);
                // Order matters here: Grade takes the old description before Description is
                // replaced with the junction's label. Swapping these two lines would store the
                // label in both fields.
                j.Material.Grade = j.Material.Description.DefaultIfEmptyOrNull("");
                j.Material.Description = j.Label.DefaultIfEmptyOrNull("");
                SaveBoardToDatabase(j, cnn, trn, 9);
            }

            // Sub-assemblies raise the shared maximum through the ref parameter. Each adds one to
            // assmProgress and its board count to boardProgress.
            foreach (SubAssemblyObj s in panel.SubAssemblies)
            {
                SaveSubAssemblyToDatabase(s, cnn, trn, ref subAssyNoCountable);
                ++assmProgress;
                boardProgress += s.Boards.Count;
            }

            foreach (BoardObj br in panel.Bracings)
            {
                subAssyNoCountable = Math.Max(subAssyNoCountable, br.PartIndex);

                SaveBoardToDatabase(br, cnn, trn, 4);//4 = bracing
                ++boardProgress;
            }

            foreach (BoardObj b in panel.Boards)
            {
                subAssyNoCountable = Math.Max(subAssyNoCountable, b.PartIndex);
                SaveBoardToDatabase(b, cnn, trn, 0);//0 = default
                ++boardProgress;
            }

            foreach (BoardObj s in panel.Sheets)
            {
                subAssyNoCountable = Math.Max(subAssyNoCountable, s.PartIndex);
                SaveBoardToDatabase(s, cnn, trn, 2);//2 = sheet
                ++boardProgress;
            }
            // Loose members get countable code 1, except family members 105 and 106, which get 0.
            foreach (BoardObj b in panel.LooseMembers)
            {
                int countCode = 1;
                if (b.FamilyMember == 105 || b.FamilyMember == 106)
                {
                    countCode = 0;
                }
                subAssyNoCountable = Math.Max(subAssyNoCountable, b.PartIndex);
                SaveBoardToDatabase(b, cnn, trn, countCode);
                ++boardProgress;
            }

            // Support marks are built last, after every other part has raised subAssyNoCountable.
            // Each conversion increments it, so the marks get unique indices. They are saved with
            // code 9 and not counted in boardProgress.
            foreach (SupportedMemberDetailObj smdo in panel.SupportedMemberDetails)
            {
                BoardObj b = ConvertSupportMarkToPseudoBoard(panel, smdo, ref subAssyNoCountable);
                SaveBoardToDatabase(b, cnn, trn, 9);
            }
        }

        /// <summary>
        /// partIndex comes back as the highest board part index seen, for use in later support-mark
        /// numbering. An error is passed on to the caller.
        /// </summary>
        public static void SaveSubAssemblyToDatabase(SubAssemblyObj assembly, SqlConnection cnn, SqlTransaction trn, ref int partIndex)
        {
            try
            {
                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    cmd.Transaction = trn;
                    cmd.CommandText = @"INSERT INTO SubAssembly(OrderID,LevelNo,PanelID, SubAssemblyID,SubAssemblyFut, SubAssemblyLabel,StartPosition,EndPosition,Length,PartCat,BoardFoot) VALUES (@OrderID,@LevelNo,@PanelID, @SubAssemblyID,@SubAssemblyFut, @SubAssemblyLabel,@StartPosition,@EndPosition,@Length,@PartCat,@BoardFoot) ";
                    cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = assembly.JobId;
                    cmd.Parameters.Add("@LevelNo", System.Data.SqlDbType.SmallInt).Value = assembly.LevelNo;
                    cmd.Parameters.Add("@PanelID", System.Data.SqlDbType.NVarChar, 10).Value = assembly.WallName;
                    cmd.Parameters.Add("@SubAssemblyID", System.Data.SqlDbType.BigInt).Value = assembly.SubAssemblyIndex;
                    cmd.Parameters.Add("@SubAssemblyFut", System.Data.SqlDbType.SmallInt).Value = assembly.FamilyMember;
                    cmd.Parameters.Add("@SubAssemblyLabel", System.Data.SqlDbType.NVarChar, 25).Value = assembly.FamilyMemberName;
                    cmd.Parameters.Add("@Height", System.Data.SqlDbType.Real).Value = assembly.Height;
                    // Length is derived as Stop minus Start, so a sub-assembly from 12 to 48.5
                    // stores 36.5.
                    cmd.Parameters.Add("@Length", System.Data.SqlDbType.Real).Value = assembly.Stop - assembly.Start;
                    cmd.Parameters.Add("@StartPosition", System.Data.SqlDbType.Real).Value = assembly.Start;
                    cmd.Parameters.Add("@EndPosition", System.Data.SqlDbType.Real).Value = assembly.Stop;
                    // The part category is the constant xx for every sub-assembly row.
                    cmd.Parameters.Add("@PartCat", System.Data.SqlDbType.NVarChar, 4).Value = "xx";
                    cmd.Parameters.Add("@BoardFoot", System.Data.SqlDbType.Decimal).Value = assembly.BoardFeet;
                    cmd.ExecuteNonQuery();
                }
                foreach (BoardObj b in assembly.Boards)
                {
                    int cntCode = 0;
                    // These six family member values, -1 included, give a board countable code 9;
                    // every other board in the assembly gets 0.
                    if (b.FamilyMember == 70 || b.FamilyMember == -1 || b.FamilyMember == 71 || b.FamilyMember == 40 || b.FamilyMember == 77 || b.FamilyMember == 87)
                        cntCode = 9;
                    // Boards are changed in place: each takes the assembly's index so that its
                    // part row links to the sub-assembly row.
                    b.SubAssemblyIndex = assembly.SubAssemblyIndex;
                    // Family member 6 is rewritten before saving, to 48 when the assembly's own
                    // family member is 25 and to 51 otherwise. The change stays on the board
                    // object after the call.
                    if (b.FamilyMember == 6)
                        b.FamilyMember = assembly.FamilyMember == 25 ? 48 : 51; // hard code in the sub-assy fut name
                    partIndex = Math.Max(partIndex, b.PartIndex);
                    SaveBoardToDatabase(b, cnn, trn, cntCode);
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Normalizes the board's text fields in place, writes one PanelPart row, then writes one
        /// PanelPartFeature row per feature, all in trn. Any error is rethrown so the caller's
        /// transaction rolls back. Because fields are rewritten on the object, the caller also sees
        /// the saved values afterwards.
        /// </summary>
        public static void SaveBoardToDatabase(BoardObj board, SqlConnection cnn, SqlTransaction trn, int CountCode)
        {
            try
            {
                // A board whose material description is exactly DUMMYREFERENCE gets part status
                // and cut status C, and all others get I. The check runs before the quote
                // replacement below.
                string status = "DUMMYREFERENCE".Equals(board.Material.Description) ? "C" : "I";
                string Cutstatus = "DUMMYREFERENCE".Equals(board.Material.Description) ? "C" : "I";
                // Each angle text defaults to 0 when null or empty, drops every forward slash and
                // turns each backslash into a minus sign. A backslash followed by 5 becomes -5 and
                // 30/ becomes 30, so float.Parse below can read them.
                board.StartBevel = board.StartBevel.DefaultIfEmptyOrNull("0").Replace(@"/", "").Replace(@"\", "-");
                board.EndBevel = board.EndBevel.DefaultIfEmptyOrNull("0").Replace(@"/", "").Replace(@"\", "-");
                board.StartAngle = board.StartAngle.DefaultIfEmptyOrNull("0").Replace(@"/", "").Replace(@"\", "-");
                board.EndAngle = board.EndAngle.DefaultIfEmptyOrNull("0").Replace(@"/", "").Replace(@"\", "-");
                board.StartRip = board.StartRip.DefaultIfEmptyOrNull("0").Replace(@"/", "").Replace(@"\", "-");
                board.EndRip = board.EndRip.DefaultIfEmptyOrNull("0").Replace(@"/", "").Replace(@"\", "-");
                // Inch and foot marks are spelled out: a double quote becomes IN and an apostrophe
                // becomes FT, each with a space on both sides, so 2x4 12' is stored as 2x4 12 FT
                // with a trailing space.
                board.Material.Description = board.Material.Description.DefaultIfEmptyOrNull("").Replace("\"", " IN ").Replace("'", " FT ");
                // A four-point elevation goes through the integrity helper, and any other count is
                // reduced to its bounding box. Either way the insert reads indices 0 to 3, so both
                // lists need at least four points or the indexer throws and the error passes up.
                List<PointObj> elevPoints = board.ElevationView.Count == 4
                    ? ObjectsHelpers.ElevPointIntegrity(board.ElevationView)
                    : ObjectsHelpers.ElevPointBoundingBox(board.ElevationView);
                // The bottom view always goes through the plan integrity helper, whatever its
                // point count.
                List<PointObj> botPoints = ObjectsHelpers.PlanPointIntegrity(board.BottomView);

                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    cmd.Transaction = trn;
                    cmd.CommandText = @"INSERT INTO PanelPart( OrderID,LevelNo,PanelID,SubAssemblyID,PartIndex,SubAssemblyGrpID,PartLabel,Fut,MaterialCode,MaterialCommited,PanelPartStatus,MatSize,ElevBlx,ElevBly,ElevTlx,ElevTly,ElevTrx,ElevTry,ElevBrx,ElevBry,BotBlx,BotBly,BotTlx,BotTly,BotTrx,BotTry,BotBrx,BotBry,Length,Width,StartAngle,EndAngle,PartCat,Thickness,OrientationCode,Optimum,BotElevAngle,TopElevAngle,CutFromLength,TypeOfFastener,EdgeSpacing,FieldSpacing,FastenerEndGap,BoardFoot,CutStatus,StartRippedAngle,EndRippedAngle,NomLen,Grade,Species,CountableCode,MaterialsId) VALUES(  @OrderID,@LevelNo,@PanelID,@SubAssemblyID,@PartIndex,@SubAssemblyGrpID,@PartLabel,@Fut,@MaterialCode,@MaterialCommited,@PanelPartStatus,@MatSize,@ElevBlx,@ElevBly,@ElevTlx,@ElevTly,@ElevTrx,@ElevTry,@ElevBrx,@ElevBry,@BotBlx,@BotBly,@BotTlx,@BotTly,@BotTrx,@BotTry,@BotBrx,@BotBry,@Length,@Width,@StartAngle,@EndAngle,@PartCat,@Thickness,@OrientationCode,@Optimum,@BotElevAngle,@TopElevAngle,@CutFromLength,@TypeOfFastener,@EdgeSpacing,@FieldSpacing,@FastenerEndGap,@BoardFoot,@CutStatus,@StartRippedAngle,@EndRippedAngle,@NomLen,@Grade,@Species,@CountableCode,@MaterialsId)";

                    cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = board.JobId;
                    cmd.Parameters.Add("@LevelNo", System.Data.SqlDbType.SmallInt).Value = board.LevelNo;
                    cmd.Parameters.Add("@PanelID", System.Data.SqlDbType.NVarChar, 10).Value = board.WallName;
                    cmd.Parameters.Add("@SubAssemblyID", System.Data.SqlDbType.BigInt).Value = board.SubAssemblyIndex;
                    cmd.Parameters.Add("@PartIndex", System.Data.SqlDbType.SmallInt).Value = board.PartIndex;
                    cmd.Parameters.Add("@SubAssemblyGrpID", System.Data.SqlDbType.SmallInt).Value = 0;
                    cmd.Parameters.Add("@PartLabel", System.Data.SqlDbType.NVarChar, 25).Value = board.FamilyMemberName;
                    cmd.Parameters.Add("@Fut", System.Data.SqlDbType.SmallInt).Value = board.FamilyMember;
                    cmd.Parameters.Add("@MaterialCode", System.Data.SqlDbType.NVarChar, 50).Value = board.Material.Description.EmptyIfNull();
                    cmd.Parameters.Add("@MaterialCommited", System.Data.SqlDbType.SmallInt).Value = 0;
                    cmd.Parameters.Add("@PanelPartStatus", System.Data.SqlDbType.NVarChar, 1).Value = status;
                    cmd.Parameters.Add("@MatSize", System.Data.SqlDbType.NVarChar, 15).Value = board.Material.Size.EmptyIfNull();
                    // Points are read as bottom-left, top-left, top-right and bottom-right, the
                    // same order ConvertSupportMarkToPseudoBoard adds them in.
                    cmd.Parameters.Add("@ElevBlx", System.Data.SqlDbType.Real).Value = elevPoints[0].X;
                    cmd.Parameters.Add("@ElevBly", System.Data.SqlDbType.Real).Value = elevPoints[0].Y;
                    cmd.Parameters.Add("@ElevTlx", System.Data.SqlDbType.Real).Value = elevPoints[1].X;
                    cmd.Parameters.Add("@ElevTly", System.Data.SqlDbType.Real).Value = elevPoints[1].Y;
                    cmd.Parameters.Add("@ElevTrx", System.Data.SqlDbType.Real).Value = elevPoints[2].X;
                    cmd.Parameters.Add("@ElevTry", System.Data.SqlDbType.Real).Value = elevPoints[2].Y;
                    cmd.Parameters.Add("@ElevBrx", System.Data.SqlDbType.Real).Value = elevPoints[3].X;
                    cmd.Parameters.Add("@ElevBry", System.Data.SqlDbType.Real).Value = elevPoints[3].Y;
                    cmd.Parameters.Add("@BotBlx", System.Data.SqlDbType.Real).Value = botPoints[0].X;
                    cmd.Parameters.Add("@BotBly", System.Data.SqlDbType.Real).Value = botPoints[0].Y;
                    cmd.Parameters.Add("@BotTlx", System.Data.SqlDbType.Real).Value = botPoints[1].X;
                    cmd.Parameters.Add("@BotTly", System.Data.SqlDbType.Real).Value = botPoints[1].Y;
                    cmd.Parameters.Add("@BotTrx", System.Data.SqlDbType.Real).Value = botPoints[2].X;
                    cmd.Parameters.Add("@BotTry", System.Data.SqlDbType.Real).Value = botPoints[2].Y;
                    cmd.Parameters.Add("@BotBrx", System.Data.SqlDbType.Real).Value = botPoints[3].X;
                    cmd.Parameters.Add("@BotBry", System.Data.SqlDbType.Real).Value = botPoints[3].Y;

                    cmd.Parameters.Add("@Length", System.Data.SqlDbType.Real).Value = board.Length;
                    cmd.Parameters.Add("@Width", System.Data.SqlDbType.Real).Value = board.Material.ActualWidth;
                    // This parse is culture dependent and throws on text it cannot read, which
                    // is passed on to the caller.
                    cmd.Parameters.Add("@StartAngle", System.Data.SqlDbType.Real).Value = float.Parse(board.StartAngle);
                    cmd.Parameters.Add("@EndAngle", System.Data.SqlDbType.Real).Value = float.Parse(board.EndAngle);
                    // PartCat takes the board's label, or an empty string when it has none; the
                    // column parameter is sized 3.
                    cmd.Parameters.Add("@PartCat", System.Data.SqlDbType.NVarChar, 3).Value = board.Label.DefaultIfEmptyOrNull("");
                    cmd.Parameters.Add("@Thickness", System.Data.SqlDbType.Real).Value = board.Material.ActualThickness;
                    cmd.Parameters.Add("@OrientationCode", System.Data.SqlDbType.SmallInt).Value = 0;
                    cmd.Parameters.Add("@Optimum", System.Data.SqlDbType.SmallInt).Value = 0;
                    cmd.Parameters.Add("@WholePiece", System.Data.SqlDbType.SmallInt).Value = 0;
                    // Bevels fill the bottom and top elevation angles after the same normalization
                    // as the angles.
                    cmd.Parameters.Add("@BotElevAngle", System.Data.SqlDbType.Float).Value = float.Parse(board.StartBevel);
                    cmd.Parameters.Add("@TopElevAngle", System.Data.SqlDbType.Float).Value = float.Parse(board.EndBevel);
                    // CutFromLength and NomLen below both take the material's nominal length.
                    cmd.Parameters.Add("@CutFromLength", System.Data.SqlDbType.Decimal).Value = board.Material.NominalLength;
                    cmd.Parameters.Add("@TypeOfFastener", System.Data.SqlDbType.NVarChar, 50).Value = "";
                    // The fastener type and spacing columns are written as empty and zero for
                    // every part.
                    cmd.Parameters.Add("@EdgeSpacing", System.Data.SqlDbType.Decimal).Value = 0.00;
                    cmd.Parameters.Add("@FieldSpacing", System.Data.SqlDbType.Decimal).Value = 0.00;
                    cmd.Parameters.Add("@FastenerEndGap", System.Data.SqlDbType.Decimal).Value = 0.00;
                    cmd.Parameters.Add("@BoardFoot", System.Data.SqlDbType.Decimal).Value = board.BoardFeet;
                    cmd.Parameters.Add("@CutStatus", System.Data.SqlDbType.NVarChar, 1).Value = Cutstatus;
                    cmd.Parameters.Add("@PickStatus", System.Data.SqlDbType.NVarChar, 1).Value = "I";
                    cmd.Parameters.Add("@StartRippedAngle", System.Data.SqlDbType.Decimal).Value = float.Parse(board.StartRip);
                    cmd.Parameters.Add("@EndRippedAngle", System.Data.SqlDbType.Decimal).Value = float.Parse(board.EndRip);
                    cmd.Parameters.Add("@NomLen", System.Data.SqlDbType.Decimal).Value = board.Material.NominalLength;
                    cmd.Parameters.Add("@Grade", System.Data.SqlDbType.NVarChar, 50).Value = board.Material.Grade.EmptyIfNull();
                    cmd.Parameters.Add("@Species", System.Data.SqlDbType.NVarChar, 50).Value = board.Material.Species.EmptyIfNull();
                    // The caller picks the countable code: 0, 1, 2, 4 or 9 from
                    // SavePanelToDatabase, and 0 or 9 from SaveSubAssemblyToDatabase.
                    cmd.Parameters.Add("@CountableCode", System.Data.SqlDbType.SmallInt).Value = CountCode;
                    cmd.Parameters.Add("@MaterialsId", System.Data.SqlDbType.NVarChar, 50).Value = board.Material.MaterialsId;
                    cmd.ExecuteNonQuery();
                }

                // Feature indices restart at 1 for each board, so three features get 1, 2 and 3,
                // keyed with the board's PartIndex.
                int cntr = 0;
                foreach (PartFeatureObj pf in board.Features)
                {
                    using (SqlCommand cmd = cnn.CreateCommand())
                    {
                        cmd.Transaction = trn;
                        cmd.CommandText = @"INSERT INTO PanelPartFeature( OrderID,PanelID,PartIndex,FeatureIndex,FeatureOffset,FeatureDescription,FeatureText) VALUES(  @OrderID,@PanelID,@PartIndex,@FeatureIndex,@FeatureOffset,@FeatureDescription,@FeatureText)";
                        cmd.Parameters.Add("@OrderID", System.Data.SqlDbType.NVarChar, 50).Value = board.JobId;
                        cmd.Parameters.Add("@PanelID", System.Data.SqlDbType.NVarChar, 10).Value = board.WallName;
                        cmd.Parameters.Add("@PartIndex", System.Data.SqlDbType.SmallInt).Value = board.PartIndex;
                        cmd.Parameters.Add("@FeatureIndex", System.Data.SqlDbType.SmallInt).Value = ++cntr;
                        cmd.Parameters.Add("@FeatureOffset", System.Data.SqlDbType.Real).Value = pf.FeatureOffset;
                        cmd.Parameters.Add("@FeatureDescription", System.Data.SqlDbType.NVarChar, 50).Value = pf.FeatureDescription;
                        cmd.Parameters.Add("@FeatureText", System.Data.SqlDbType.NVarChar, 2048).Value = pf.FeatureText;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns 1000 above the largest BundleRunOrder in the whole table, not just this job's.
        /// An empty table gives 1000 through coalesce, and a maximum of 2500 gives 3500. Any
        /// exception, including a value GetInt64 cannot read, is swallowed and leaves 1000.
        /// </summary>
        public static long GetMaxBundleRunOrder(SqlConnection cnn)
        {
            long max = 1000;
            try
            {
                using (SqlCommand cmd = cnn.CreateCommand())
                {
                    // This command carries no transaction, so it must run while none is pending on
                    // the connection, as SaveJobToDatabase arranges.
                    cmd.CommandText = @"SELECT coalesce(MAX(BundleRunOrder),0) RunOrder FROM OrderBundle";

                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        if (rdr.Read())
                        {
                            max += rdr.GetInt64(0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return max;
        }

        #endregion JobSaveHelpers

        #region PseudoBoard

        /// <summary>
        /// Builds a part for one supported-member mark as a box around its contact points, labelled
        /// and graded from ShopNetDbConstants, with zero board feet and both angles 0. The ref
        /// index is incremented first, so the mark takes the next number after the highest part
        /// seen.
        /// </summary>
        public static BoardObj ConvertSupportMarkToPseudoBoard(PanelObj panel, SupportedMemberDetailObj smdo, ref int partIndex)
        {
            // Material is set with a nested object initializer, which assigns Description on the
            // board's existing Material object rather than creating a new one.
            BoardObj bo = new BoardObj
            {
                BoardFeet = 0f,
                FamilyMemberName = "SUPPORT MARK",
                FamilyMember = 102,
                StartAngle = "0",
                EndAngle = "0",
                Material = { Description = smdo.SupportedMemberName },
                Label = ShopNetDbConstants.SupportMarkId,
                PartIndex = ++partIndex,
                JobId = panel.JobId,
                LevelNo = panel.LevelNo,
                WallName = panel.WallName,
                SubAssemblyId = "0",
            };

            // The bounds start at the float extremes so that the first point sets them. With no
            // contact points they stay there, and the sizes below come out as negative infinity.
            float xmin = float.MaxValue, ymin = float.MaxValue, zmin = float.MaxValue;
            float xmax = float.MinValue, ymax = float.MinValue, zmax = float.MinValue;

            foreach (Point3DObj pt3d in smdo.ContactPoints)
            {
                xmin = Math.Min(xmin, pt3d.X);
                xmax = Math.Max(xmax, pt3d.X);

                ymin = Math.Min(ymin, pt3d.Y);
                ymax = Math.Max(ymax, pt3d.Y);

                zmin = Math.Min(zmin, pt3d.Z);
                zmax = Math.Max(zmax, pt3d.Z);
            }

            // set out the four elevation points
            bo.ElevationView.Add(new PointObj(xmin, zmin));
            // Elevation uses X along the wall and Z for height, and the top edge is raised by
            // SupportMarkOffsetFromDepth. For x from 10 to 14 and z from 0 to 9.25, the corners
            // are (10,0), (10,9.75), (14,9.75) and (14,0).
            bo.ElevationView.Add(new PointObj(xmin, zmax + ShopNetDbConstants.SupportMarkOffsetFromDepth));
            bo.ElevationView.Add(new PointObj(xmax, zmax + ShopNetDbConstants.SupportMarkOffsetFromDepth));
            bo.ElevationView.Add(new PointObj(xmax, zmin));

            // set out the four bottom points
            bo.BottomView.Add(new PointObj(xmin, ymin - panel.Thickness));
            // The plan view uses X and Y shifted down by the panel thickness: y from 0 to 3.5 on a
            // 3.5-thick panel gives y values of -3.5 and 0.
            bo.BottomView.Add(new PointObj(xmin, ymax - panel.Thickness));
            bo.BottomView.Add(new PointObj(xmax, ymax - panel.Thickness));
            bo.BottomView.Add(new PointObj(xmax, ymin - panel.Thickness));

            // Thickness is the Y extent, and width, length and nominal length are the X extent,
            // which is 3.5 and 4 in the example above.
            bo.Material.ActualThickness = ymax - ymin;
            bo.Material.ActualWidth = xmax - xmin;
            bo.Length = xmax - xmin;
            bo.Material.Grade = ShopNetDbConstants.SupportMarkGrade;
            bo.Material.NominalLength = xmax - xmin;
            return bo;
        }

        #endregion PseudoBoard
    }

    /// <summary>
    /// Fixed values the support-mark conversion writes: the part label, the material grade, and the
    /// lift added above the highest contact point in the elevation view.
    /// </summary>
    internal static class ShopNetDbConstants
    {
        public const string SupportMarkId = "S_M";
        public const string SupportMarkGrade = "SM";
        public const float SupportMarkOffsetFromDepth = 0.5f;
    }
}
