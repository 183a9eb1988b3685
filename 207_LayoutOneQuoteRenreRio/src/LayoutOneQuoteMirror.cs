/*
 * When a database-save trigger fires and the install is licensed, gathers every truss in the job
 * and groups them by label text with a count per label. The groups are ordered by a
 * label-to-position dictionary built from the same trusses, then written as one comma-separated
 * line each to a .dat file the user picks in a save dialog. TrussDAT holds one label's figures and
 * formats its line, and TrussInfoSorter supplies the ordering. The static lastJobSaveLocation
 * carries the chosen folder from one save to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Daldaren.Entity;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.ServiceManager.Reporting;
using Daldaren.Shared;
using Daldaren.Utilities;

using __STRINGS__ = Daldaren.LocalizedStrings.Strings;

namespace LayoutOneQuoteRenreRio
{
    [OCMAccessComponentID("d4a1da07-4101-414b-a019-a3882b8f9309")]
    public class LayoutOneQuoteMirror : IRenreRioEx
    {
        #region ivars

        /// <summary>
        /// Stays empty until the first confirmed save, and from then on holds a folder ending in a
        /// separator. While it is non-empty, the save dialog opens there instead of in the job's
        /// own folder.
        /// </summary>
        static string lastJobSaveLocation = String.Empty;

        #endregion


        #region ctor

        public LayoutOneQuoteMirror()
        {
        }

        #endregion


        /// <summary>
        /// Licensed means the security checker's IsMiveLor flag is false. Both GetLocation and
        /// DoMirror test it.
        /// </summary>
        private bool IsLicensed()
        {
            return (!Daldaren.Security.SecurityChecker.IsMiveLor);
        }


        #region IRenreRioEx Members

        public string GetDisplayName
        {
            get { return __STRINGS__.Text(20923); }
        }

        public Icon GetIcon
        {
            get { return null; }
        }

        /// <summary>
        /// An unlicensed install reports None instead of TrussReport. DoMirror repeats the check,
        /// so calling it directly on an unlicensed install still does nothing.
        /// </summary>
        public RenreRioPlacement GetLocation
        {
            get
            {
                if (IsLicensed())
                {
                    return RenreRioPlacement.TrussReport;
                }
                else
                {
                    return RenreRioPlacement.None;
                }
            }
        }

        public string Description
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// The portal must also implement IJobPortalEx, because the job is reached through that
        /// cast. Control then runs aggregate, sort, prompt and write, in that order.
        /// </summary>
        public void DoMirror(IJobPortal jobPortal)
        {
            if (!IsLicensed())
            {
                return;
            }

            EntityCollection jobTrusses = (jobPortal as IJobPortalEx).Job.GetAllEntitiesOfType(typeof(IBasicTruss), true);
            List<TrussDAT> trussInfo = GetTrussInfo(jobTrusses);

            // Both FullName and Name are passed so that WriteDATFile can cut the name off the full
            // path to find the job's folder.
            WriteDATFile(trussInfo, jobPortal.FullName, jobPortal.Name, jobPortal.Units);
        }

        public string Name
        {
            get { return __STRINGS__.Text(20923); }
        }

        public RenreRioType SupportedTriggerTypes
        {
            get { return RenreRioType.DatabaseSave; }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Each truss's label is matched against the list by a linear scan. The first truss seen
        /// for a label supplies all the geometry, and later ones only add to the count. For labels
        /// A, B, A the result is A with count 2 and B with count 1. An empty collection returns an
        /// empty list.
        /// </summary>
        private List<TrussDAT> GetTrussInfo(EntityCollection jobTrusses)
        {
            List<TrussDAT> trussInfo = new List<TrussDAT>();

            foreach (IBasicTruss truss in jobTrusses)
            {
                // Check to see if we already have its label cataloged.
                //	If so, increment its number of occurrences by 1.
                bool foundMatch = false;
                foreach (TrussDAT t in trussInfo)
                {
                    // String.CompareTo is culture-sensitive and case-sensitive, so labels that
                    // differ only in case make separate entries.
                    if (t.LabelName.CompareTo(truss.Label.Text) == 0)
                    {
                        t.IncrementNumberOfTruss();
                        foundMatch = true;
                        break;
                    }
                }

                if (!foundMatch)
                {
                    trussInfo.Add(new TrussDAT(truss));
                }
            }

            // Sort the truss data to keep it in line with sorting in layout and exports
            trussInfo.Sort(new TrussInfoSorter(LayoutOneSorting.GetSortingDictionary(jobTrusses)));

            return trussInfo;
        }

        /// <summary>
        /// Nothing is written unless the user confirms the dialog. Cancelling leaves both the disk
        /// and lastJobSaveLocation untouched.
        /// </summary>
        private void WriteDATFile(List<TrussDAT> trussInfo, string jobPathName, string jobName, Units jobUnits)
        {
            // The job's name with its extension replaced: "House.mmdl" gives "House.dat".
            string suggestedFileName = Path.GetFileNameWithoutExtension(jobName);
            suggestedFileName += ".dat";

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.DefaultExt = "dat";
            saveFileDialog.Filter = "*.dat|*.dat";
            if (lastJobSaveLocation.CompareTo(String.Empty) != 0)
            {
                saveFileDialog.InitialDirectory = lastJobSaveLocation;
            }
            else
            {
                // Strips the trailing job name from the full path: "Jobs\House.mmdl" minus
                // "House.mmdl" leaves "Jobs\". This relies on FullName ending with Name.
                string jobPath = jobPathName.Remove(jobPathName.Length - jobName.Length, jobName.Length);
                saveFileDialog.InitialDirectory = jobPath;
            }

            saveFileDialog.FileName = suggestedFileName;

            DialogResult result = saveFileDialog.ShowDialog();
            if (result == DialogResult.OK)
            {
                // Keeps the chosen folder with its trailing separator; being static, it is shared
                // by every instance and persists for the rest of the session, so later saves open
                // there.
                lastJobSaveLocation = Path.GetDirectoryName(saveFileDialog.FileName) + Path.DirectorySeparatorChar;

                FileStream outputDATFileStream = null;
                try
                {
                    // FileMode.Create truncates an existing file, which the dialog's
                    // OverwritePrompt has already confirmed with the user.
                    outputDATFileStream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write);
                    // Disposing the writer flushes the buffered lines. Lines are written in the
                    // sorted list order, one per label.
                    using (StreamWriter sw = new StreamWriter(outputDATFileStream))
                    {
                        foreach (TrussDAT t in trussInfo)
                        {
                            sw.WriteLine(t.GetReportString(jobUnits));

                        }
                    }
                }
                catch (Exception e)
                {
                    // Any failure while opening or writing is reported in a message box with the
                    // full exception text and is not rethrown.
                    string writeDATFileError = String.Concat("An error occurred while creating ", jobName, ". Please inform Sam K. about this.", Environment.NewLine, Environment.NewLine,
                                                              e.ToString());
                    MessageBox.Show(writeDATFileError);
                }
                finally
                {
                    if (outputDATFileStream != null)
                    {
                        outputDATFileStream.Close();
                    }
                }
            }

            // The dialog is disposed whether the user confirmed or cancelled.
            saveFileDialog.Dispose();
        }

        #endregion

        #region class TrussInfoSorter

        /// <summary>
        /// Labels found in the dictionary sort first, ascending by their integer position. Labels
        /// not in it go after all of those and compare equal to each other. With {A:2, B:0}, the
        /// entries A, C, B sort to B, A, C.
        /// </summary>
        class TrussInfoSorter : IComparer<TrussDAT>
        {
            private Dictionary<string, int> trussSortOrder = null;
            public TrussInfoSorter(Dictionary<string, int> sortOrder)
            {
                trussSortOrder = sortOrder;
            }

            #region IComparer<TrussDAT> Members

            int IComparer<TrussDAT>.Compare(TrussDAT x, TrussDAT y)
            {
                // When both labels have a position, the two positions decide the order directly.
                if (trussSortOrder.ContainsKey(x.LabelName) && trussSortOrder.ContainsKey(y.LabelName))
                {
                    // Compare these normally based on the data
                    if (trussSortOrder[x.LabelName] < trussSortOrder[y.LabelName])
                    {
                        return -1;
                    }

                    if (trussSortOrder[y.LabelName] < trussSortOrder[x.LabelName])
                    {
                        return 1;
                    }

                    return 0;
                }
                else if (trussSortOrder.ContainsKey(x.LabelName))
                {
                    // Y is not contained, put X before it.
                    return -1;
                }
                else if (trussSortOrder.ContainsKey(y.LabelName))
                {
                    // X is not contained, put Y before it.
                    return 1;
                }

                // Neither label has a position, so they count as equal. List.Sort is not stable,
                // so their relative order is not guaranteed.
                return 0;
            }

            #endregion
        }

        #endregion


        #region class TrussDAT

        /// <summary>
        /// Holds one label's figures, taken from the first truss with that label, plus how many
        /// trusses share it.
        /// </summary>
        [System.Diagnostics.DebuggerDisplay("Truss Info {labelName}")]
        class TrussDAT
        {
            #region Properties

            public string LabelName
            {
                get { return labelName; }
            }

            #endregion

            #region Member Variables

            string labelName = String.Empty;
            int plies = 0;
            /// <summary>
            /// Starts at 1 because an instance is created for a label's first occurrence.
            /// </summary>
            int numberOfTrusses = 1;
            /// <summary>
            /// Lengths, overhangs and heels are written in the job's internal units. Only the two
            /// pitches are converted in GetReportString.
            /// </summary>
            float length = 0;
            float tcPitch = 0;
            float bcPitch = 0;
            float leftOverhang = 0;
            float rightOverhang = 0;
            float leftHeel = 0;
            float rightHeel = 0;

            #endregion

            #region Constructors

            /// <summary>
            /// The truss must also implement IEntityLabel and IGroupedTruss, since the label and
            /// BaseSpan are read through those casts. A TrussEntity fills in pitches, overhangs and
            /// heels. An IFloorTruss supplies only heels and ply, leaving both pitches and both
            /// overhangs at zero. A truss that is neither keeps plies at 0.
            /// </summary>
            public TrussDAT(IBasicTruss truss)
            {
                labelName = ((IEntityLabel)truss).Label.Text;
                length = ((IGroupedTruss)truss).BaseSpan;

                if (truss is TrussEntity)
                {
                    TrussEntity theTruss = (truss as TrussEntity);
                    tcPitch = FirstSlopedPitch(theTruss.Profile.TCSegments);
                    bcPitch = FirstSlopedPitch(theTruss.Profile.BCSegments);

                    if (theTruss.Profile.LeftOverhangSeg != null)
                    {
                        // Only the horizontal extent of the overhang segment is kept, as the
                        // absolute difference of its X coordinates, so its slope does not change
                        // the figure.
                        leftOverhang = Math.Abs(theTruss.Profile.LeftOverhangSeg.StartPoint.X - theTruss.Profile.LeftOverhangSeg.EndPoint.X);
                    }

                    if (theTruss.Profile.RightOverhangSeg != null)
                    {
                        rightOverhang = Math.Abs(theTruss.Profile.RightOverhangSeg.StartPoint.X - theTruss.Profile.RightOverhangSeg.EndPoint.X);
                    }

                    if (theTruss.Profile.LeftHeelSeg != null)
                    {
                        leftHeel = theTruss.Profile.LeftHeelSeg.Length();
                    }

                    if (theTruss.Profile.RightHeelSeg != null)
                    {
                        rightHeel = theTruss.Profile.RightHeelSeg.Length();
                    }

                    // A RoofTrussEntity supplies its own ply count; any other TrussEntity counts
                    // as a single ply.
                    if (theTruss is RoofTrussEntity)
                    {
                        plies = (theTruss as RoofTrussEntity).Ply;
                    }
                    else
                    {
                        plies = 1;
                    }
                }
                else if (truss is IFloorTruss)
                {
                    IFloorTruss tFloor = (truss as IFloorTruss);
                    leftHeel = tFloor.LeftHeelHeight;
                    rightHeel = tFloor.RightHeelHeight;
                    plies = tFloor.Ply;
                }
            }

            #endregion

            #region Private Methods

            /// <summary>
            /// Walks the segments in order and returns the angle of the first one that is neither
            /// horizontal nor vertical within Units.ToleranceDistance. It returns 0 when the array
            /// is empty or every segment is flat or vertical.
            /// </summary>
            private float FirstSlopedPitch(LineSegArray segs)
            {
                float pitch = 0;

                for (int i = 0; i < segs.Count; i++)
                {
                    LineSeg theSeg = segs[i];
                    if (!theSeg.IsHorizontal(Units.ToleranceDistance) && !theSeg.IsVertical(Units.ToleranceDistance))
                    {
                        pitch = theSeg.FindAngleToHorizontal();
                        // Only use the first sloped segment.
                        break;
                    }
                }

                return pitch;
            }

            #endregion

            #region Public Methods

            public void IncrementNumberOfTruss()
            {
                numberOfTrusses++;
            }

            /// <summary>
            /// Builds the fields in this order: plies, count padded to width 5, length, top and
            /// bottom pitch, left and right overhang, left and right heel, then the label. Each
            /// number has three decimals and is padded to width 7. Plies 1, count 3, length 240
            /// begins "1,    3,240.000,".
            /// </summary>
            public string GetReportString(Units jobUnits)
            {
                string tmp = string.Empty;

                // number of plies
                tmp += plies.ToString() + ",";
                // number of trusses
                tmp += numberOfTrusses.ToString().PadLeft(5) + ",";

                // length
                string formattedLength = string.Format("{0:F3}", length);
                // PadLeft only adds spaces and never truncates, so a value longer than 7
                // characters widens its field.
                tmp += formattedLength.PadLeft(7) + ",";

                // roof pitch
                double pitch = jobUnits.InternalToAngle(tcPitch, Units.AngleUnits.Rise12);
                string formattedPitch = string.Format("{0:F3}", pitch);
                tmp += formattedPitch.PadLeft(7) + ",";

                // floor pitch
                pitch = jobUnits.InternalToAngle(bcPitch, Units.AngleUnits.Rise12);
                formattedPitch = string.Format("{0:F3}", pitch);
                tmp += formattedPitch.PadLeft(7) + ",";

                // left overhang
                string formattedLeft = string.Format("{0:F3}", leftOverhang);
                tmp += formattedLeft.PadLeft(7) + ",";

                // right overhang
                string formattedRight = string.Format("{0:F3}", rightOverhang);
                tmp += formattedRight.PadLeft(7) + ",";

                // left heel
                string formattedLeftHeel = string.Format("{0:F3}", leftHeel);
                tmp += formattedLeftHeel.PadLeft(7) + ",";

                // right heel
                string formattedRightHeel = string.Format("{0:F3}", rightHeel);
                tmp += formattedRightHeel.PadLeft(7) + ",";

                // label
                tmp += labelName;

                // The label comes last, unpadded and with no trailing comma.
                return tmp;
            }

            #endregion
        }

        #endregion

    }
}
