using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.Production.Output.XML;
using LormeNix.ProductionShared.DriverControlImplementations;
using LormeNix.ProductionShared.DriverControlInterfaces;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The production output plug-ins: the shared geometry and records, and the XML
    /// layout, CDT, WUP and BTL writers. Each writer's CreateOutput stops at the licence check, whose
    /// stand-in refuses; the tests start behind it, at the parts each writer runs next.
    /// </summary>
    public class ProductionOutputTests
    {
        // Units and transforms

        [Fact]
        public void MetricDesignConvertsToMetresAndRotationTurnsCounterClockwise()
        {
            OutputUnits.Instance.SetUnits(DesignUnits.Metric);
            Assert.Equal(LengthMeasurementUnit.Millimeter, OutputUnits.Instance.InternalMeasurementUnit);
            Assert.Equal(2.5, OutputUnits.GetExternalValue(2500.0, LengthMeasurementUnit.Meter), 6);
            Assert.Equal(2500.0f, OutputUnits.GetInternalValue(2.5f, LengthMeasurementUnit.Meter), 3);

            var transform = new Transform();
            transform.Rotate((float)(Math.PI / 2));
            FPoint turned = transform.TransformPoint(new FPoint(1, 0));
            Assert.Equal(0.0f, turned.X, 5);
            Assert.Equal(1.0f, turned.Y, 5);
        }

        [Fact]
        public void ASegmentTangentToACircleTouchesItOnlyWhereItReachesTheTouchingPoint()
        {
            // Radius 10 about the origin; the tangent at 30 degrees touches at (8.660254, 5) and runs along (-0.5, 0.866025).
            var circle = new CircleEq(0, 0, 10);
            var touching = new LineSeg(new FPoint(10.660254f, 1.535898f), new FPoint(6.660254f, 8.464102f));
            var shortOfIt = new LineSeg(new FPoint(7.660254f, 6.732051f), new FPoint(5.660254f, 10.196152f));

            FPoint[] points = circle.Intersect(touching, out bool isTangent);
            Assert.True(isTangent);
            Assert.Equal(8.660254f, points.Single().X, 3);
            Assert.Equal(5.0f, points.Single().Y, 3);

            Assert.Empty(circle.Intersect(shortOfIt, out isTangent));
        }

        [Fact]
        public void UnknownFormatNameFallsBackToTheDesignsDefaultStyle()
        {
            OutputUnits.Instance.SetUnits(DesignUnits.Metric);
            Assert.Equal("mm", OutputUnits.Instance.GetOutputUnitFormat("no such style").FormatKey);
            Assert.Equal("cm", OutputUnits.Instance.GetOutputUnitFormat("CM").FormatKey);

            OutputUnits.Instance.SetUnits(DesignUnits.Imperial);
            Assert.Equal("imperial", OutputUnits.Instance.GetOutputUnitFormat("no such style").FormatKey);
            Assert.Equal(1.0, OutputUnits.GetExternalValue(12.0, LengthMeasurementUnit.Foot), 6);
        }

        // Transfer data

        [Fact]
        public void TransferDataCloneCopiesEachWallRecordAsANewObject()
        {
            var wall1 = new OutputWallPanelRecord { NameExternal = "W1" };
            wall1.MemberList = new List<IOutputMemberRecord> { new OutputMemberRecord { NameExternal = "S1", MemberType = OutputMemberType.Stud } };
            var wall2 = new OutputWallPanelRecord { NameExternal = "W2" };
            var data = new OutputAssemblyTransferData { JobName = "Job 7", AssemblyList = new List<IOutputAssemblyRecord> { wall1, wall2 } };

            var copy = (OutputAssemblyTransferData)data.Clone();

            Assert.NotSame(data, copy);
            Assert.Equal("Job 7", copy.JobName);
            var walls = copy.AssemblyList.ToList();
            Assert.Equal(new[] { "W1", "W2" }, walls.Select(w => w.NameExternal).ToArray());
            Assert.NotSame(wall1, walls[0]);
            Assert.NotSame(wall2, walls[1]);
            Assert.IsType<OutputWallPanelRecord>(walls[0]);
            var member = walls[0].MemberList.Single();
            Assert.NotSame(wall1.MemberList.Single(), member);
            Assert.Equal("S1", member.NameExternal);

            walls[0].NameExternal = "changed";
            Assert.Equal("W1", wall1.NameExternal);
        }

        [Fact]
        public void TransferDataCloneKeepsANullListNull()
        {
            var data = new OutputAssemblyTransferData { BundleList = null };

            var copy = (OutputAssemblyTransferData)data.Clone();

            Assert.Null(copy.BundleList);
            Assert.Empty(copy.MaterialList);
        }

        [Fact]
        public void TransferDataCloneKeepsTheBundlePanelsFields()
        {
            var panel = new OutputBundlePanelRecord { AssemblyId = 7, LeftEdgeHoldBack = 12.5 };
            var data = new OutputAssemblyTransferData { BundleList = new List<IOutputBundleRecord> { new OutputBundleRecord { BundleItemList = new List<IOutputBundleItemRecord> { panel } } } };

            var copy = (OutputAssemblyTransferData)data.Clone();

            var copied = Assert.IsType<OutputBundlePanelRecord>(((OutputBundleRecord)copy.BundleList.Single()).BundleItemList.Single());
            Assert.NotSame(panel, copied);
            Assert.Equal(7, copied.AssemblyId);
            Assert.Equal(12.5, copied.LeftEdgeHoldBack);
        }

        [Fact]
        public void AllMembersOfAnAssemblyIncludeThoseOfItsLayers()
        {
            var layer = new OutputAssemblyLayerRecord { MemberList = new List<IOutputMemberRecord> { new OutputMemberRecord { NameExternal = "Plate", MemberType = OutputMemberType.TopPlate } } };
            var wall = new OutputWallPanelRecord
            {
                MemberList = new List<IOutputMemberRecord> { new OutputMemberRecord { NameExternal = "Stud", MemberType = OutputMemberType.Stud } },
                AssemblyList = new List<IOutputAssemblyRecord> { layer },
            };

            var all = wall.GetAssemblyAllMemberList().ToList();

            Assert.Equal(new[] { "Stud", "Plate" }, all.Select(m => m.NameExternal).ToArray());
            Assert.True(all[1].MemberIsOfType(new[] { OutputMemberType.TopPlate, OutputMemberType.BottomPlate }));
            Assert.False(all[0].MemberIsOfType(new[] { OutputMemberType.TopPlate }));
        }

        // XML layout

        [Fact]
        public void GroupByFloorCassetteFilesPanelsByNameLooseAndBeams()
        {
            var data = new OutputAssemblyTransferData
            {
                AssemblyList = new List<IOutputAssemblyRecord>
                {
                    new OutputFloorPanelRecord { NameExternal = "F1", FloorContainer = "C1" },
                    new OutputFloorPanelRecord { NameExternal = "F2" },
                    new OutputFloorPanelRecord { NameExternal = "Beams", FloorContainer = "F1" },
                    new OutputWallPanelRecord { NameExternal = "W1" },
                },
            };

            var groups = new LayoutHelper().GroupByFloorCassette(data, false);

            Assert.Equal(new[] { "F1", "loose", "beams" }, groups.Keys.ToArray());
            Assert.Equal("F2", groups["loose"].Single().NameExternal);
            Assert.Equal("Beams", groups["beams"].Single().NameExternal);

            var withSubfolders = new LayoutHelper().GroupByFloorCassette(data, true);
            Assert.Equal(new[] { "F1", "F2-loose", "beams" }, withSubfolders.Keys.ToArray());
        }

        [Fact]
        public void GroupByPanelRefusesTwoPanelsOfOneName()
        {
            var data = new OutputAssemblyTransferData
            {
                AssemblyList = new List<IOutputAssemblyRecord> { new OutputWallPanelRecord { NameExternal = "W1" }, new OutputWallPanelRecord { NameExternal = "W1" } },
            };

            Assert.Throws<ArgumentException>(() => new LayoutHelper().GroupByPanel(data));
        }

        [Fact]
        public void FileCreationInfoTakesADesignSoftwareNameWithoutVersion()
        {
            var data = new OutputAssemblyTransferData { DesignSoftware = "Designer" };

            var infos = LayoutHelper.GenerateFileCreationInfos(data, new XmlPanelScheme());

            Assert.Equal("Designer", infos.Single(i => i.Key == "ApplicationName").Value);
            Assert.Equal(string.Empty, infos.Single(i => i.Key == "ApplicationVersion").Value);
        }

        [Fact]
        public void XmlValidatorSetsTheInternalUnitsOfTheDesign()
        {
            var validator = new XMLValidator();
            try
            {
                Assert.True(validator.TrySetInternalUnits(DesignUnits.Metric));
                Assert.Equal(InternalUnits.Metric, UnitsAPI.Instance.InternalUnits);
                Assert.True(LormeNix.ProductionShared.Geometry.Tolerance.IsMetric);
            }
            finally
            {
                validator.TrySetInternalUnits(DesignUnits.Imperial);
            }

            Assert.Equal(InternalUnits.Imperial, UnitsAPI.Instance.InternalUnits);
            Assert.Empty(validator.ExceptionList);
        }

        [Fact]
        public void XmlValidatorRefusesAnEmptyConfiguration()
        {
            var validator = new XMLValidator();

            Assert.False(validator.TryParseConfigurationValues(new Dictionary<string, string>(), new LayoutHelper(), out XmlPanelScheme scheme));

            Assert.Null(scheme);
            OutputResult result = validator.GetOutputResult();
            Assert.Equal(ConvertResult.InvalidData, result.Result);
            Assert.Equal(XMLValidator.INCORRECT_DATA_PROFILE, result.Exceptions.Single().Message);
        }

        [Fact]
        public void XmlValidatorReadsTheFloorAssemblyKeyAndFallsBackToTheWallMarking()
        {
            var validator = new XMLValidator();
            var values = new Dictionary<string, string> { { "UseFloorAssembly", "true" } };

            Assert.True(validator.TryParseConfigurationValues(values, new LayoutHelper(), out XmlPanelScheme scheme));

            Assert.True(scheme.IsUseFloorAssembly);
            PartDefinitionMember stud = scheme.PartDefinitionList.Single(p => p.PartType == "Stud");
            Assert.Equal("S", stud.MarkingSymbol);
            Assert.Equal(ConvertResult.Success, validator.ConvertResult);
        }
    }
}
