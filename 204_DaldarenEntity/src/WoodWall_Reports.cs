using System;
using System.Collections.Generic;
using System.Resources;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Shared.DisplayProperties;

using Daldaren.ServiceManager.PanelLifting;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.ServiceInterfaces.AutoDimension;
using Daldaren.ServiceInterfaces.Importing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.ServiceInterfaces.Stacking;

using Daldaren.Entity.SheetZones;
using Daldaren.Woodwall.Utilities;
using Daldaren.Interfaces.Reports;
using LormeNix.Common;
#if !FIREPLACE
using Daldaren.Interfaces;
using LormeNix.Opti.Woodwall.Helper;
#endif

namespace Daldaren.Entity
{
    /// <summary>
    /// designed walls composed of wood members, structural panels (sheathing), 
    /// and structural composite lumber
    /// </summary>
    partial class WoodWall : CommonWall, IWoodWall
    {
        #region Public Methods
        #region Reportable interface methods
        //NOTE:  This data is BuildingView specific.  This data is only used by the BuildingView application, but since that program currently uses the Fireplace DLL, it is here instead of the FP dll.
#if !FIREPLACE

        public override ReportTableCollection GetReportData()
        {
            ReportTableCollection reportDataCollection = new ReportTableCollection();

            // get the report data for any entities of any type, e.g. walls, materials, etc
            EntityCollection reportables = this.Entities.GetAllEntitiesOfType(typeof(IReportable), true);

            WallTestTable ee = new WallTestTable();
            ee.Length = base.Length;
            ee.Height = base.VerticalLength;
            ee.Name = ElevationReportMetafileFileName;
            ee.ElevMeta = ReportMetaFileCreator.GetMetafileFullPathAndFilename(ReportMetaFileCreator.ElevationMetafileFolderName, ElevationReportMetafileFileName);

            reportDataCollection.Add(ee);

            foreach (IReportable reportable in reportables)
            {
                reportDataCollection.Add(reportable.GetReportData());
            }

            // Gather all the Wall Data

            PanelTable pnl = new PanelTable();
            pnl.Elevmeta = ReportMetaFileCreator.GetMetafileFullPathAndFilename(ReportMetaFileCreator.ElevationMetafileFolderName, ElevationReportMetafileFileName);
            pnl.Jobref = ContainingJob.Name;
            if (Properties.LocationIntExt == WallLocation.External)
            {
                pnl.External = 1;
            }
            else
            {
                pnl.External = 0;
            }

            OuterPlateRow outerPlate = (OuterPlateRow)((TopPlates)GetComponentOfType(WoodWallComponent.TopPlate)).GetPlateRow(PlateType.Outer);

            float smallestX = int.MaxValue;
            WoodWallMember plyContainer = null;
            foreach (WoodWallMember member in outerPlate.Entities.Filter(true, typeof(WoodWallMember)))
            {

                PolygonN poly = member.Poly;
                float xVal;
                if (StartsAtRightEnd)
                {
                    xVal = MirrorElevation(poly.Right());
                }
                else
                {
                    xVal = poly.Left();
                }
                if (xVal < smallestX)
                {
                    smallestX = xVal;
                    plyContainer = member;
                }
            }

            if (null != plyContainer)
            {
                float smallestXElevation = smallestX;
                float largestXElevation = (StartsAtRightEnd) ? MirrorElevation(plyContainer.Poly.Left()) : plyContainer.Poly.Right();
                pnl.Vtpleft = (int)(Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(smallestXElevation, Units.LengthUnits.IF)));
                pnl.Vtpright = (int)(Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(largestXElevation, Units.LengthUnits.IF)));
                pnl.Vtplength = (int)(Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(plyContainer.LongestLength(), Units.LengthUnits.IF)));
            }

            if (Properties.TopPlateProps.HasLooseOuterPlate)
            {
                pnl.Vtp = 2;
            }
            else if (Properties.TopPlateProps.HasAttachedOuterPlate)
            {
                pnl.Vtp = 1;
            }
            else
            {
                pnl.Vtp = 0;
            }

            if (IsStacked)
            {
                pnl.Bundlename = AssociatedStackedPanel.ParentBundleEx.EntityName;
                pnl.Bundlerow = AssociatedStackedPanel.RowNumber;
            }

            pnl.Maxheight = (int)(Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(WallHeight, Units.LengthUnits.IF)));
            pnl.Extsht1bot = (int)(Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(Properties.SheathingProps.BottomEdgePanelHoldback, Units.LengthUnits.IF)));
            pnl.Extsht1top = (int)(Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(Properties.SheathingProps.TopEdgePanelHoldback, Units.LengthUnits.IF)));
            pnl.Extsht1l = (int)(Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(Properties.SheathingProps.LeftEdgePanelHoldback, Units.LengthUnits.IF)));
            pnl.Extsht1r = (int)(Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(Properties.SheathingProps.RightEdgePanelHoldback, Units.LengthUnits.IF)));
            pnl.Extsht1des = Properties.SheathingProps.SheetZoneProps.PrimaryMaterialPicker.SelectedMaterialName;

            string panelLabel = GetLabel();
            string wallLabelPrefix = (WallDisplayProperties as DisplayCommonWallProperties).BaseProperties.LabelPrefix;
            string subLabel = wallLabelPrefix.PadLeft(2);
            string gapFilter = "  ";
            panelLabel = panelLabel.Substring(wallLabelPrefix.Length, panelLabel.Length - wallLabelPrefix.Length);
            panelLabel = panelLabel.PadLeft(4);
            pnl.Panel = subLabel + gapFilter + panelLabel;

            pnl.LevelName = ContainingLevel.EntityName;
            pnl.Length = (int)Math.Round(Length * 12 * 16, 0);

            pnl.Nogg1 = 999999;
            pnl.Nogg2 = 999999;
            pnl.Nogg3 = 999999;
            pnl.Nogg4 = 999999;
            pnl.Nogg5 = 999999;
            pnl.Nogg6 = 999999;
            pnl.Nogg7 = 999999;
            pnl.Nogg8 = 999999;

            pnl.Nomvol = 0.0f;

            TopPlates topPlateEntity = GetComponentOfType(WoodWallComponent.TopPlate) as TopPlates;

            foreach (IWoodWallComponent woodWallComponentEntity in Components)
            {
                EntityCollection wallMembers = woodWallComponentEntity.Entities.GetAllEntitiesOfType(typeof(IWoodWallMember), true);

                foreach (IWoodWallMember wp in wallMembers)
                {
                    float len = ((IWallMember)wp).LongestLength();
                    pnl.Nomvol += len;
                }

                if (woodWallComponentEntity is CommonStuds)
                {
                    CommonStuds studs = (woodWallComponentEntity as CommonStuds);
                    pnl.Stud1loc = (int)Math.Round((float)(studs.FirstStudLocation * 12 * 16), 0);
                    pnl.Studspac = (int)Math.Round((float)(studs.StudSpacing * 12 * 16), 0);
                    pnl.Studdesc = Properties.MaterialProperties.StudMaterialPicker.SelectedMaterialName;

                    float fC = 0f;
                    for (int i = 0; i < studs.InternalEntities.Count; i++)
                    {
                        var cs = (WoodWallMember)studs.InternalEntities[i];
                        if (i > 0 && fC != cs.LongestLength())
                        {
                            fC = 0f;
                            break;
                        }
                        if (i > 0)
                            break;
                        fC = cs.LongestLength();
                    }
                    pnl.Studlen = (int)Math.Round((float)(fC * 12 * 16), 0);
                }
                else if (woodWallComponentEntity is TopPlates)
                {
                    var tpItems = ((IEntityParent)woodWallComponentEntity).GetAllEntitiesOfType(typeof(WoodWallMember), true);
                    int i = 1;
                    foreach (WoodWallMember tp in tpItems)
                    {
                        LineEq tlEq;
                        LineEq leftLine = tp.LeftLine;
                        LineEq rightLine = tp.RightLine;
                        if (this.LeftLine.C > this.RightLine.C)
                        {
                            tlEq = leftLine;
                        }
                        else
                        {
                            tlEq = rightLine;
                        }

                        LineSeg topSegment = new LineSeg(
                                    tlEq.Project(tp.CenterSegment[0]),
                                    tlEq.Project(tp.CenterSegment[1]));

                        float segLength = topSegment.Length();
                        float ang = topSegment.FindAngleToHorizontal();
                        float lenTp1, lenTp2;
                        lenTp1 = tp.LongestLength();
                        lenTp2 = lenTp1;
                        float springLeft = topSegment[0].Y;
                        float springRight = topSegment[1].Y;
                        if (i == 1)
                        {
                            pnl.Tpitch1 = UnitsFactory.DefaultInstance.InternalToDisplayString(ang, Units.Type.Angle, true);
                            pnl.Tp1length = (int)Math.Round((float)(lenTp1 * 12 * 16), 0);
                            pnl.Tp1springl = (int)Math.Round((float)(springLeft * 12 * 16), 0);
                            pnl.Tp1springr = (int)Math.Round((float)(springRight * 12 * 16), 0);
                        }
                        else if (i == 2)
                        {
                            pnl.Tpitch2 = UnitsFactory.DefaultInstance.InternalToDisplayString(ang, Units.Type.Angle, true);
                            pnl.Tp2length = (int)Math.Round((float)(lenTp2 * 12 * 16), 0);
                            pnl.Tp2springl = (int)Math.Round((float)(springLeft * 12 * 16), 0);
                            pnl.Tp2springr = (int)Math.Round((float)(springRight * 12 * 16), 0);
                        }
                        else if (i == 3)
                        {
                            pnl.Tpitch3 = UnitsFactory.DefaultInstance.InternalToDisplayString(ang, Units.Type.Angle, true);
                            pnl.Tp3length = (int)Math.Round((float)(lenTp2 * 12 * 16), 0);
                            pnl.Tp3springl = (int)Math.Round((float)(springLeft * 12 * 16), 0);
                            pnl.Tp3springr = (int)Math.Round((float)(springRight * 12 * 16), 0);
                        }
                        if (i == 1)
                            pnl.Width = (int)Math.Round((float)(tp.Width * 12 * 16), 0);
                        i++;
                    }
                }
                else if (woodWallComponentEntity is BottomPlates)
                {
                    var tpItems = ((IEntityParent)woodWallComponentEntity).GetAllEntitiesOfType(typeof(WoodWallMember), true);
                    int i = 1;
                    foreach (WoodWallMember tp in tpItems)
                    {
                        LineEq blEq;
                        LineEq leftLine = tp.LeftLine;
                        LineEq rightLine = tp.RightLine;
                        if (this.LeftLine.C < this.RightLine.C)
                        {
                            blEq = leftLine;
                        }
                        else
                        {
                            blEq = rightLine;
                        }
                        LineSeg bottomSegment = new LineSeg(
                                    blEq.Project(tp.CenterSegment[0]),
                                    blEq.Project(tp.CenterSegment[1]));
                        float segLength = bottomSegment.Length();
                        float ang = bottomSegment.FindAngleToHorizontal();
                        float lenTp1, lenTp2;
                        lenTp1 = tp.LongestLength();
                        lenTp2 = lenTp1;
                        float springLeft = bottomSegment[0].Y;
                        float springRight = bottomSegment[1].Y;
                        if (i == 1)
                        {
                            pnl.Bpitch1 = UnitsFactory.DefaultInstance.InternalToDisplayString(ang, Units.Type.Angle, true);
                            pnl.Bp1length = (int)Math.Round((float)(lenTp1 * 12 * 16), 0);
                            pnl.Bp1springl = (int)Math.Round((float)(springLeft * 12 * 16), 0);
                            pnl.Bp1springr = (int)Math.Round((float)(springRight * 12 * 16), 0);
                        }
                        else if (i == 2)
                        {
                            pnl.Bpitch2 = UnitsFactory.DefaultInstance.InternalToDisplayString(ang, Units.Type.Angle, true);
                            pnl.Bp2length = (int)Math.Round((float)(lenTp2 * 12 * 16), 0);
                            pnl.Bp2springl = (int)Math.Round((float)(springLeft * 12 * 16), 0);
                            pnl.Bp2springr = (int)Math.Round((float)(springRight * 12 * 16), 0);
                        }
                        else if (i == 3)
                        {
                            pnl.Bpitch3 = UnitsFactory.DefaultInstance.InternalToDisplayString(ang, Units.Type.Angle, true);
                            pnl.Bp3length = (int)Math.Round((float)(lenTp2 * 12 * 16), 0);
                            pnl.Bp3springl = (int)Math.Round((float)(springLeft * 12 * 16), 0);
                            pnl.Bp3springr = (int)Math.Round((float)(springRight * 12 * 16), 0);
                        }
                        i++;
                    }
                }


                if (wallMembers != null)
                {
                    foreach (WoodWallMember wp in wallMembers)
                    {
                        if ((ContainingJob == null) || !(ContainingJob.LayeringContainer.IsModelOnlyEntity(wp.ID)))
                        {
                            WallMemberTable wmt = new WallMemberTable();

                            MaterialListItem mat = wp.MaterialListEntry;
                            ILabel myMemberLabel = null;
                            string label = (MaterialListItems.GetLabel(mat, out myMemberLabel)) ? myMemberLabel.Text : string.Empty;

                            wmt.MbrName = WoodWallUtilities.MemberTypeDisplayName(mat.type, mat.reductions);

                            wmt.LevelName = ContainingLevel.EntityName;
                            wmt.WallLabel = Label.Text;
                            wmt.MbrType = (int)mat.type;
                            wmt.Description = mat.material;
                            wmt.Length = (int)Math.Round((float)(mat.length * 12 * 16), 0);
                            wmt.Quantity = 1;
                            wmt.JobName = ContainingJob.ToString();
                            wmt.Width = (int)Math.Round((float)(mat.width * 12 * 16), 0);
                            wmt.Label = label;
                            wmt.LeftElevAng = mat.startBevelCuts;
                            wmt.RightElevAng = mat.endBevelCuts;
                            wmt.LeftPlanAng = mat.startAngleCuts;
                            wmt.RightPlanAng = mat.endAngleCuts;

                            if (wp.LeftLine.A == 1 && wp.LeftLine.B == 0)
                            {
                                wmt.Rake = (int)Math.Round((GetRakeDist(topPlateEntity, wp) * 12 * 16), 0);
                                wmt.Run = (int)Math.Round(wp.SmallestX * 12 * 16, 0);
                            }
                            else
                            {
                                wmt.Rake = 0;
                                wmt.Run = 0;
                            }
                            reportDataCollection.Add(wmt);
                        }
                    }
                }
            }
           
            string prodNote = (WallDisplayProperties as DisplayWoodWallProperties).BaseProperties.ProductionNotes;
            prodNote = prodNote.Replace("\n", @"\n");
            pnl.PanelProductionNote = prodNote;
            
            reportDataCollection.Add(pnl);

            GetPanCutsData(reportDataCollection);

            GetPansopenData(reportDataCollection);

            return reportDataCollection;
        }
#endif
        private void GetPansopenData(ReportTableCollection tableCollection)
        {
            foreach (IWoodWallComponent woodWallComponentEntity in Components)
            {
                if (woodWallComponentEntity is IContainRoughOpenings)
                {
                    PansOpen fanopen = new PansOpen();

                    PanelMaterialData material = new PanelMaterialData();
                    fanopen.JobName = ContainingJob.Name;
                    fanopen.WallLabel = Label.Text;

                    foreach (IRoughOpening currentOpening in
                        (woodWallComponentEntity as IContainRoughOpenings).ContainedRoughOpenings)
                    {
                        currentOpening.CalcAbsoluteOpeningHoleExtents(this);
                        //  Type of radial opening polygon
                        if (currentOpening.Type == OpeningType.FlatRadial)
                        { fanopen.OpenType = 1; }
                        else if (currentOpening.Type == OpeningType.Radial)
                        { fanopen.OpenType = 2; }
                        else
                        { fanopen.OpenType = 0; }

                        PolygonN holePoly = currentOpening.CalcAbsoluteOpeningHoleExtents(this);

                        float holeWidth = holePoly.Right() - holePoly.Left();
                        fanopen.HoleWidth = (int)Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(holeWidth,
                            Units.LengthUnits.IF));
                        fanopen.HoleHeight =
                            (int)
                            Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(
                                holePoly.Top() - holePoly.Bottom(), Units.LengthUnits.IF));
                        fanopen.HoleTop =
                            (int)
                            Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(holePoly.Top(),
                                                                                       Units.LengthUnits.IF));
                        float holeLeft = holePoly.Centre().X;
                        float absoluteHoleLeft;
                        if (StartsAtRightEnd)
                        {
                            absoluteHoleLeft = MirrorElevation(holeLeft);
                        }
                        else
                        {
                            absoluteHoleLeft = holeLeft;
                        }
                        fanopen.HoleLoc =
                            (int)
                            Math.Round(UnitsFactory.DefaultInstance.InternalToDistance(absoluteHoleLeft - 0.5f * holeWidth,
                                                                                       Units.LengthUnits.IF));
                    }
                    tableCollection.Add(fanopen);
                }
            }
        }


        private void GetPanCutsData(ReportTableCollection tableCollection)
        {
            List<ISheetMember> comps = new List<ISheetMember>();
            foreach (ISheetMember ss in Components.Filter(true, typeof(ISheetMember)))
            {
                comps.Add(ss);
            }

            for (int i = 0; i < comps.Count; i++)
            {
                int qty = 1;
                PanCuts cuts = new PanCuts();
                float length, width;
                FindLengthAndWidth(comps[i].ElevationViewPolygon, out length, out width);

                for (int j = i + 1; j < comps.Count; j++)
                {
                    float length2, width2;
                    FindLengthAndWidth(comps[j].ElevationViewPolygon, out length2, out width2);

                    if (length == length2 && width == width2 && comps[i].SheetMaterial == comps[j].SheetMaterial)
                    {
                        comps.RemoveAt(j);
                        j--;
                        qty++;
                    }
                }

                // Gather Information about Sheathing from Material
                IMaterial material = comps[i].SheetMaterial;
                ISheetMaterial mySheetMaterial = null;
                IUserDefinedFlatMaterial myUserDefinedMaterial = null;
                if (material is ISheetMaterial)
                {
                    mySheetMaterial = material as ISheetMaterial;
                }
                else if (material is IUserDefinedFlatMaterial)
                {
                    myUserDefinedMaterial = material as IUserDefinedFlatMaterial;
                }


                if (mySheetMaterial != null)
                {
                    cuts.Thickness = AddDashesToFIS(UnitsFactory.DefaultInstance.InternalDistanceToDisplayString(
                        mySheetMaterial.Thickness, Units.LengthUnits.Inches, Units.Display.Decimal));
                }
                else if (myUserDefinedMaterial != null)
                {
                    cuts.Thickness = AddDashesToFIS(UnitsFactory.DefaultInstance.InternalDistanceToDisplayString(
                        myUserDefinedMaterial.Thickness, Units.LengthUnits.Inches, Units.Display.Decimal));
                }
                cuts.Length= AddDashesToFIS(UnitsFactory.DefaultInstance.InternalDistanceToDisplayString(length,
                                                                            Units.LengthUnits.Inches, Units.Display.Decimal));
                cuts.Width= AddDashesToFIS(UnitsFactory.DefaultInstance.InternalDistanceToDisplayString(width,
                                                                            Units.LengthUnits.Inches, Units.Display.Decimal));
                
                cuts.JobName = ContainingJob.Name;
                cuts.WallLabel = Label.Text;
                cuts.Name = comps[i].SheetMaterialName;
                cuts.Quantity = qty;
               
                tableCollection.Add(cuts);
            }
        }

        private static string AddDashesToFIS(string value)
        {
            bool isMinus = value[0] == '-';

            float length = value.Length - (isMinus ? 1 : 0);

            // insert dash between the ones and the sixteenths
            if (length > 4)
            {
                value = value.Insert(value.Length - 4, "-");
            }
            // insert dash between the whole numbers and the ones
            if (length > 2)
            {
                value = value.Insert(value.Length - 2, "-");
            }

            return value;
        }
        private static void FindLengthAndWidth(PolygonN poly, out float length, out float width)
        {
            float tempLength = poly.Right() - poly.Left();
            float tempHeight = poly.Top() - poly.Bottom();
            length = (float)Math.Max(tempLength, tempHeight);
            width = (float)Math.Min(tempLength, tempHeight);
        }
      

        /// <summary>
        /// Gets the data to metafiles.
        /// </summary>
        /// <returns>the list of metafile datas</returns>
        public override List<ReportMetafileData> ReportMetafileData
        {
            get
            {

                DrawingBuffer elevationDrawingBuffer = GetDrawingBuffer(ViewType.Elevation, DrawingBufferArgs.Default);
                ReportMetafileData elevationMetafileData = new ReportMetafileData(ViewType.Elevation,
                    ReportMetaFileCreator.ElevationMetafileFolderName, ElevationReportMetafileFileName, elevationDrawingBuffer, ElevationMetafileVisibilityChecker);
                return new List<ReportMetafileData> { elevationMetafileData };

            }
        }

       
        #endregion
        #endregion
        #region Private Methods

        private string ElevationReportMetafileFileName
        {
            get
            {
                return EntityName;
            }
        }

        private float GetRakeDist(TopPlates topPlates, WoodWallMember wwm)
        {
            if (topPlates == null)
            {
                return 0f;
            }
            float rakeDist = 0f;
            LineSeg wallMemberSegment;
            float angle = 0f;
            var tpCollection = ((IEntityParent)topPlates).GetAllEntitiesOfType(typeof(WoodWallMember), true);
            foreach (WoodWallMember tp in tpCollection)
            {
                LineEq topWallLine;
                LineEq leftLine = tp.LeftLine;
                LineEq rightLine = tp.RightLine;
                if (this.LeftLine.C < this.RightLine.C)
                {
                    topWallLine = leftLine;
                }
                else
                {
                    topWallLine = rightLine;
                }

                wallMemberSegment = new LineSeg(
                    topWallLine.Project(tp.CenterSegment[0]),
                    topWallLine.Project(tp.CenterSegment[1]));
                angle = wallMemberSegment.FindAngleToHorizontal();

                if (angle == 0)
                {
                    return wwm.SmallestX;
                }

                FPoint fPointVal;
                bool intersected = wwm.CenterSegment.Intersect(
                    wallMemberSegment, out fPointVal, false);
                if (intersected)
                {
                    foreach (WoodWallMember compareTP in tpCollection)
                    {
                        LineEq compareTopWallLine;
                        LineEq compareLeftLine = compareTP.LeftLine;
                        LineEq compareRightLine = compareTP.RightLine;
                        if (this.LeftLine.C < this.RightLine.C)
                        {
                            compareTopWallLine = compareLeftLine;

                        }
                        else
                        {
                            compareTopWallLine = compareRightLine;

                        }
                        wallMemberSegment = new LineSeg(
                            compareTopWallLine.VerticallyProject(compareTP.CenterSegment[0]),
                            compareTopWallLine.VerticallyProject(compareTP.CenterSegment[1]));
                        angle = wallMemberSegment.FindAngleToHorizontal();
                        if (topWallLine.EquivalentLine(compareTopWallLine, 0.0001f))
                        {
                            //These are on the same top plate
                            FPoint rakePoint;
                            if (angle < 0f)
                            {
                                rakePoint = new FPoint(wwm.GreatestX, wwm.TopHeight);
                            }
                            else
                            {
                                rakePoint = new FPoint(wwm.SmallestX, wwm.TopHeight);
                            }
                            // create points sorted by X
                            FPoint pt1, pt2;
                            if (wallMemberSegment[1].X > wallMemberSegment[0].X)
                            {
                                pt1 = wallMemberSegment[0];
                                pt2 = wallMemberSegment[1];
                            }
                            else
                            {
                                pt1 = wallMemberSegment[1];
                                pt2 = wallMemberSegment[0];
                            }

                            // ensure this is a valid point
                            if (angle < 0f)
                            {
                                if (pt2.X - rakePoint.X < Units.TolSixteenthInchToInternal)
                                {
                                    continue;
                                }

                                float actualDist = rakePoint.Distance(pt2);

                                // if rake distance of current wall member is less than the actual distance, keep it.
                                if (actualDist > rakeDist)
                                {
                                    rakeDist = actualDist;
                                }
                            }
                            else
                            {
                                if (rakePoint.X - pt1.X < Units.TolSixteenthInchToInternal)
                                {
                                    continue;
                                }

                                float actualDist = rakePoint.Distance(pt1);

                                // if rake distance of current wall member is less than the actual distance, keep it.
                                if (actualDist > rakeDist)
                                {
                                    rakeDist =  actualDist;
                                }
                            }
                        }

                    }
                    break;
                }
            }

            return rakeDist;
        }


        #endregion
        bool ElevationMetafileVisibilityChecker(Primitive prim, CheckVisibilityArgs args)
        {
            bool visible = true;
            if (prim is Table)
            {
                visible = false;
            }
            return visible;
        }
    }
}
