/*
 * Gathers beam objects from a job's dataset and turns them into a bundle of panel, sub-assembly
 * and board objects. GetBeamsCollection runs an item collection configured for "IBeam" against the
 * dataset, then copies every RectPrismObject item row into the job output's beam list.
 * GenerateBundleOfDummyPanelsFromBeams takes a list of beams and converts each beam's dimensions
 * to inches in place. It then files each beam as a board, with material data, outline points and
 * feature XML, under a panel keyed by its part label. The two methods do not call each other; they
 * share only the beam objects, which the second method changes directly.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

using Daldaren.ServiceInterfaces;
using Daldaren.Services.JobService;
using Daldaren.Shared;

using MateriaLTake;

using LormeNix.Materials.ModelAccess;
using LormeNix.Production.mmdl.Utils;
using LormeNix.PlugIn.PanelUtils;

using LormeNix.Production.Output.Panel;
using LormeNix.Production.Output.OCRData;
using LormeNix.Production.Output.ProductionItemObjects;

using LormeNix.Production.Output.Phase2;
using System.Drawing;

using LormeNix.Utilities.Configuration;

using Formatter = DataConversionToEhx.Formatter;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
/// <summary>
/// Static helpers with no state of their own; all results go into the objects passed in or
/// returned.
/// </summary>
public static class ShopNetProductionItemObjectHelpers
{
    public static void GetBeamsCollection(ref JobObj output, IJob job, DataSet dataset, ShopNetGenerator generator)
    {
        // A failure while collecting is only shown in a message box; the row scan below still runs
        // on whatever the dataset holds.
        try {
            var beamCollection = new MmdlGetDataCollection();
            beamCollection.CollectionName  = "IBeam";
            beamCollection.CollectionType = "IBeam";
            beamCollection.MaterialQueryMode = false;
            beamCollection.MaterialKeyList = new List<string>();
            // The collection is given the generator's Fire member before Run, so it is in place
            // for the whole run.
            beamCollection.f = generator.Fire;
            beamCollection.Run(dataset, job);
            } catch (Exception ex) {
            MessageBox.Show(ex.Message);
            }
        // Rows are matched on the exact runtime type name, so an item whose type derives from
        // RectPrismObject under another name is not added. Matches are appended, so beams already
        // in output.Beams are kept.
        foreach (DataRow dr in dataset.Tables["dtItemObject"].AsEnumerable()) {
            Type type = dr["Item"].GetType();
            if (type.Name.Equals("RectPrismObject")) {
                output.Beams.Add(dr["Item"] as RectPrismObject);
                }
            }
        }
    /// <summary>
    /// Each distinct PartLabel becomes one panel with a single sub-assembly. Every beam, duplicates
    /// included, adds one board to that sub-assembly. Any exception stops the build and is passed
    /// on to the caller.
    /// </summary>
    public static BundleObj GenerateBundleOfDummyPanelsFromBeams(string jobID, List<ItemObject> beams, Units units)
    {
        // Dimensions are converted from this default units instance, while the units parameter is
        // used only when writing feature XML further down.
        Units displayUnits = UnitsFactory.DefaultInstance;
        BundleObj beamBundle = new BundleObj();
        beamBundle.JobId = jobID;
        // Every panel, sub-assembly and board built below copies this level number and, for
        // panels, this bundle name.
        beamBundle.LevelNo = 9;
        beamBundle.BundleName = "Beams";
        beamBundle.Description = "Beams";

        try {
            int beamId = 0;
            // The explicit cast throws InvalidCastException for any element that is not a
            // RectPrismObject, and the catch below passes it on.
            foreach (RectPrismObject beam in beams) {
                // localBeam refers to the same object as the list element, because RectPrismObject
                // is a reference type (the as cast needs one). The conversions below therefore
                // overwrite the caller's beams, and passing the same beams in again would convert
                // them a second time.
                var localBeam = beam;
                localBeam.ActualLength = ConvertUtils.GetInches(displayUnits, localBeam.ActualLength);
                localBeam.ActualThickness = ConvertUtils.GetInches(displayUnits, localBeam.ActualThickness);
                localBeam.ActualWidth = ConvertUtils.GetInches(displayUnits, localBeam.ActualWidth);
                localBeam.FlangeDepth = ConvertUtils.GetInches(displayUnits, localBeam.FlangeDepth);
                localBeam.Length = ConvertUtils.GetInches(displayUnits, localBeam.Length);
                localBeam.NominalLength = ConvertUtils.GetInches(displayUnits, localBeam.NominalLength);
                localBeam.NominalThickness = ConvertUtils.GetInches(displayUnits, localBeam.NominalThickness);
                localBeam.NominalWidth = ConvertUtils.GetInches(displayUnits, localBeam.NominalWidth);
                localBeam.RoundedLength = ConvertUtils.GetInches(displayUnits, localBeam.RoundedLength);
                // The nominal length is raised to the rounded length when that is longer, e.g.
                // nominal 144 and rounded 168 gives 168. That raised value feeds the material's
                // nominal length and the board-feet figure.
                if (localBeam.RoundedLength > localBeam.NominalLength) {
                    localBeam.NominalLength = localBeam.RoundedLength;
                    }
                localBeam.WebThickness = ConvertUtils.GetInches(displayUnits, localBeam.WebThickness);

                var uniqueMaterialId = localBeam.PartLabel;
                // Panels are looked up by WallName, which holds the part label, so the first beam
                // with a label creates the panel and later beams with that label reuse it.
                var index = beamBundle.Panels.FindIndex(0, (pnl) => { return pnl.WallName == uniqueMaterialId; });
                PanelObj panel;
                if (index < 0) {
                    // Taking Count before Add makes index the new panel's position, so
                    // WallSequence and BundleLayer are zero-based and in order of first
                    // appearance.
                    index = beamBundle.Panels.Count;
                    panel = new PanelObj();
                    panel.JobId = jobID;
                    panel.LevelNo = beamBundle.LevelNo;
                    panel.WallName = uniqueMaterialId;
                    panel.WallSequence = index;
                    panel.BundleName = beamBundle.BundleName;
                    panel.BundleLayer = index;
                    panel.LayerPosition = 1;
                    panel.Category = "Beam";
                    // Panel size and extent come only from the first beam seen for this label;
                    // later beams with the same label do not change them.
                    panel.Thickness = localBeam.ActualThickness;
                    panel.Height = localBeam.ActualWidth;
                    panel.WallLength = localBeam.Length;
                    panel.Start = 0.0f;
                    panel.Stop = localBeam.Length;
                    panel.StudSpacing = 0.0f;
                    panel.FirstStudCenterLine = 0.0f;
                    panel.LoadBearing = "NO";
                    panel.Note = "";
                    panel.LeftEdgeHoldBack = 0;
                    panel.BotEdgeHoldBack = 0;
                    panel.StudHeight = 0;
                    panel.BoardFeet = 0;
                    panel.IsRaked = "NO";
                    beamBundle.Panels.Add(panel);
                    }

                var sub = beamBundle.Panels[index];
                // The sub-assembly is created only while the panel has none, so Count is 0 here
                // and SubAssemblyIndex is always 990.
                if (sub.SubAssemblies.Count == 0) {
                    var subAssembly = new SubAssemblyObj();
                    subAssembly.JobId = sub.JobId;
                    subAssembly.LevelNo = sub.LevelNo;
                    subAssembly.WallName = sub.WallName;
                    subAssembly.FamilyMemberName = "Beam";
                    subAssembly.FamilyMember = 31;
                    subAssembly.Start = sub.Start;
                    subAssembly.Stop = sub.Stop;
                    subAssembly.Width = sub.Thickness;
                    subAssembly.Height = sub.Height;
                    subAssembly.Description = "Beam";
                    subAssembly.SubAssemblyIndex = 990 + sub.SubAssemblies.Count;
                    subAssembly.AlignmentCode = "B";
                    subAssembly.BoardFeet = 0;
                    subAssembly.SubAssemblyName = localBeam.PartLabel;
                    beamBundle.Panels[index].SubAssemblies.Add(subAssembly);
                }

                var board = new BoardObj();
                board.JobId = sub.JobId;
                board.LevelNo = sub.LevelNo;
                board.WallName = sub.WallName;
                // Every board is linked to the panel's first sub-assembly, the only one this
                // method creates.
                board.SubAssemblyIndex = beamBundle.Panels[index].SubAssemblies[0].SubAssemblyIndex;
                // PartIndex counts up from 1 across the whole bundle, not per panel, e.g. three
                // beams split over two labels get 1, 2 and 3.
                board.PartIndex = ++beamId;
                board.Length = localBeam.ActualLength;
                board.BoardFeet = 0;
                board.Label = uniqueMaterialId;
                // The label is cut to its first three characters, e.g. "B12A" becomes "B12". A
                // null PartLabel throws here and the exception is passed on.
                if (board.Label.Length > 3) {
                    board.Label = board.Label.Substring(0,3);
                }
                // Appending a space and trimming turns a null value into an empty string and
                // strips surrounding whitespace.
                board.Material.MaterialsId = ((localBeam.MaterialID + " ").Trim());
                board.Material.Size = ((localBeam.MaterialSize + " ").Trim());
                board.Material.Grade = ((localBeam.MaterialGrade + " ").Trim());
                board.Material.Species = ((localBeam.MaterialSpecies + " ").Trim());
                board.Material.ActualThickness = localBeam.ActualThickness;
                board.Material.ActualWidth = localBeam.ActualWidth;
                board.Material.NominalThickness = localBeam.NominalThickness;
                board.Material.NominalWidth = localBeam.NominalWidth;
                board.Material.NominalLength = localBeam.NominalLength;
                // Size is set again so that a blank MaterialSize falls back to nominal thickness
                // and width, e.g. 2 and 10 give "2X10".
                board.Material.Size = ((localBeam.MaterialSize + " ").Trim().Length) > 0 ?
                    ((localBeam.MaterialSize + " ").Trim()) : $"{board.Material.NominalThickness}X{board.Material.NominalWidth}";
                board.Material.Width = board.Material.ActualWidth;
                board.Material.Thickness = board.Material.ActualThickness;
                board.Material.Description = localBeam.MaterialCode;
                board.Material.ActualLength = localBeam.ActualLength;
                // Board length ends as the beam's Length, while the material keeps ActualLength
                // from the line above.
                board.Length = localBeam.Length;
                // Board feet are nominal width times thickness times length in inches divided by
                // 144, e.g. 10 × 2 × 168 / 144 ≈ 23.33.
                board.BoardFeet = (((localBeam.NominalWidth * localBeam.NominalThickness) * localBeam.NominalLength) / 144);
                board.FamilyMemberName = "BEAM";
                board.FamilyMember = 58;
                // The elevation outline is a rectangle of length by actual width with one corner
                // at the origin.
                board.ElevationView.Add(new PointObj(0, 0));
                board.ElevationView.Add(new PointObj(0, localBeam.ActualWidth));
                board.ElevationView.Add(new PointObj(localBeam.Length, localBeam.ActualWidth));
                board.ElevationView.Add(new PointObj(localBeam.Length, 0));
                // The bottom outline is the same length by actual thickness, drawn below the
                // x-axis with negative y values.
                board.BottomView.Add(new PointObj(0, -localBeam.ActualThickness));
                board.BottomView.Add(new PointObj(localBeam.Length, -localBeam.ActualThickness));
                board.BottomView.Add(new PointObj(localBeam.Length, 0));
                board.BottomView.Add(new PointObj(0, 0));

                // Each feature becomes one part feature entry named after its runtime type.
                foreach (var feature in localBeam.Features) {
                    var partFeature = new PartFeatureObj();
                    var featureType = feature.GetType();
                    // A feature type not named in the switch still adds an entry, with empty text
                    // and no offset set.
                    string featureXml = string.Empty;
                    switch (featureType.Name) {
                        case "CircularHoleFeature":
                            var circularFeature = feature as CircularHoleFeature;
                            // The offset is converted to inches like the beam dimensions, while
                            // the XML is written with the units parameter.
                            partFeature.FeatureOffset = ConvertUtils.GetInches(displayUnits, circularFeature.XLocation);
                            featureXml = circularFeature.ToXml(units, "2", 2).EmptyIfNull();
                            break;
                        case "RectangularHoleFeature":
                            var rectangularFeature = feature as RectangularHoleFeature;
                            partFeature.FeatureOffset = ConvertUtils.GetInches(displayUnits, rectangularFeature.XLocation);
                            featureXml = rectangularFeature.ToXml(units, "2", 2).EmptyIfNull();
                            break;
                        case "TextOutputFeature":
                            var textFeature = feature as TextOutputFeature;
                            partFeature.FeatureOffset = ConvertUtils.GetInches(displayUnits, textFeature.XLocation);
                            featureXml = textFeature.ToXml(units, "2", 2).EmptyIfNull();
                            break;
                        // Cut planes take their offset from Offset rather than XLocation.
                        case "CutPlaneFeature":
                            var cutPlaneFeature = feature as CutPlaneFeature;
                            partFeature.FeatureOffset = ConvertUtils.GetInches(displayUnits, cutPlaneFeature.Offset);
                            featureXml = cutPlaneFeature.ToXml(units, "2", 2).EmptyIfNull();
                            break;
                        case "BirdsmouthFeature":
                            var birdsmouthFeature = feature as BirdsmouthFeature;
                            // Birdsmouth features take their offset from LengthMeas.
                            partFeature.FeatureOffset = ConvertUtils.GetInches(displayUnits, birdsmouthFeature.LengthMeas);
                            var xml = birdsmouthFeature.ToXml(units, "2", 2);
                            featureXml = birdsmouthFeature.ToXml(units, "2", 2).EmptyIfNull();
                            break;
                        }
                    partFeature.FeatureDescription = featureType.Name;
                    partFeature.FeatureText = featureXml.EmptyIfNull();
                    board.Features.Add(partFeature);
                    }
                // Each beam adds a board here, so a label shared by several beams gives one
                // sub-assembly holding several boards.
                beamBundle.Panels[index].SubAssemblies[0].Boards.Add(board);
                }
        } catch (Exception) {
            // The rethrow keeps the original stack trace, and no partly built bundle is returned.
            throw;
            }

        return beamBundle;
        }
}
}
