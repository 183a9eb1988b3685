using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using ShearCalculationLibrary.ProgramData.Enumerations;
using Xunit;

namespace Suite.Tests
{
    // Part 330 (PropertiesCommonWall.dll): a shear panel's properties: moving the panel along its
    // wall, and whether a double ply panel fits the wall.
    public sealed class CommonWallPropertiesTests
    {
        // A selection of one material of the kind, width and depth given, as the panel's consider list
        // hands it out. The material database is not here, so the selection is put together from
        // its parts.
        internal static NonDesignMaterialSelection MaterialOf(MaterialType type, float width, float depth)
        {
            Assembly materials = typeof(NonDesignMaterialSelection).Assembly;
            object material = FormatterServices.GetUninitializedObject(materials.GetType("Daldaren.Materials.InventoryShearPanel"));
            Set(material, "id", Guid.NewGuid());
            Set(material, "actualWidth", width);
            Set(material, "actualDepth", depth);
            Set(material, "_matType", type);
            Set(material, "manufacturer", new MaterialManufacturer(MaterialManufacturers.HardyFrameID, "HardyFrame", DateTime.Now, DateTime.Now, "", "USD"));
            object selection = FormatterServices.GetUninitializedObject(materials.GetType("Daldaren.Materials.NonDesignSelection"));
            Set(selection, "_material", material);
            Set(selection, "_appCat", MaterialApplicationCategory.FramingShear);
            var result = (NonDesignMaterialSelection)FormatterServices.GetUninitializedObject(typeof(NonDesignMaterialSelection));
            Set(result, "_selection", selection);
            return result;
        }

        internal static void Set(object target, string field, object value)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        // A HardyFrame shear panel 24 wide and 3.5 deep, centred at 30, no outer studs. The
        // defaults of a new panel read the facility's materials from the material database, which
        // is not here, so the panel is set up through its own setters.
        private static ShearPanelProperties Panel()
        {
            var props = (ShearPanelProperties)FormatterServices.GetUninitializedObject(typeof(ShearPanelProperties));
            props.PanelManufacturer = Manufacturer.HardyFrame;
            props.PanelSelection = MaterialOf(MaterialType.ShearPanel, 24f, 3.5f);
            props.Justification = ComponentJustification.Centerline;
            props.PlaceOuterStuds = StudPlacement.None;
            props.ReferenceLocation = 30f;
            return props;
        }

        // Runs the call and closes each window it opens (the warning box), giving their captions.
        private static List<string> ClosingWindows(Action call)
        {
            var captions = new List<string>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, args) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        captions.Add(form.Text);
                        form.Close();
                    }
                };
                timer.Start();
                call();
            }
            return captions;
        }

        [Fact]
        public void AShiftInsideTheWallMovesThePanel()
        {
            ShearPanelProperties panel = Panel();

            Assert.True(panel.ShiftInWall(10f, 0f, 100f));
            Assert.Equal(40f, panel.ReferenceLocation);
            // The panel may reach the wall's end exactly: 76 + 12 is 88, inside 0 to 88.
            Assert.True(panel.ShiftInWall(36f, 0f, 88f));
            Assert.Equal(76f, panel.ReferenceLocation);
        }

        [Fact]
        public void AShiftPastTheWallEndKeepsThePlaceAndWarns()
        {
            ShearPanelProperties panel = Panel();
            bool moved = true;

            List<string> captions = ClosingWindows(() => moved = panel.ShiftInWall(60f, 0f, 100f));

            Assert.False(moved);
            Assert.Equal(30f, panel.ReferenceLocation);
            Assert.Single(captions);
        }

        [Fact]
        public void ThePanelsFaceAndStudsGiveTheStretchOfWallItTakes()
        {
            ShearPanelProperties panel = Panel();
            var wall = new PolygonN(new FPoint(0, 0), new FPoint(24, 0), new FPoint(24, 8), new FPoint(0, 8));
            var longerWall = new PolygonN(new FPoint(0, 0), new FPoint(30, 0), new FPoint(30, 8), new FPoint(0, 8));

            // The 24 wide panel from its start face at 0, centred at 0, from its end face at 24.
            Assert.True(panel.ValidateLocation(0f, ComponentJustification.InsideFace, StudPlacement.None, wall, false));
            Assert.False(panel.ValidateLocation(0f, ComponentJustification.Centerline, StudPlacement.None, wall, false));
            Assert.True(panel.ValidateLocation(24f, ComponentJustification.OutsideFace, StudPlacement.None, wall, false));

            // Two 1.5 wide studs at the start and one at the end take 3 before and 1.5 after it:
            // from 3 the panel and studs reach 0 to 28.5 of the 30 long wall.
            panel.StudMaterial = StartEndMaterial.New(MaterialOf(MaterialType.DimensionLumber, 1.5f, 3.5f));
            StartEndPly plies = StartEndPly.New(2, 1);
            Assert.False(panel.ValidateLocation(0f, ComponentJustification.InsideFace, StudPlacement.Both, wall, false, plies));
            Assert.True(panel.ValidateLocation(3f, ComponentJustification.InsideFace, StudPlacement.Both, longerWall, false, plies));
            Assert.False(panel.ValidateLocation(2f, ComponentJustification.InsideFace, StudPlacement.Both, longerWall, false, plies));
            Assert.False(panel.ValidateLocation(5f, ComponentJustification.InsideFace, StudPlacement.Both, longerWall, false, plies));
            // Without studs the plies take nothing.
            Assert.True(panel.ValidateLocation(0f, ComponentJustification.InsideFace, StudPlacement.None, wall, false, plies));
        }

        [Fact]
        public void AFramedPanelTakesItsFramesLengthOrTheProgramsPlace()
        {
            ShearPanelProperties panel = Panel();
            var wall = new PolygonN(new FPoint(0, 0), new FPoint(100, 0), new FPoint(100, 8), new FPoint(0, 8));
            var frame = new CommonShearFrameProperties { PanelLength = 48f, InputMethod = ShearInputMethod.CenterOfShear };

            // A framed type without its frame's settings is refused; a framed shear panel holds down.
            panel.Set_PanelType(ShearAssemblyType.Framed_Shear, null);
            Assert.Equal(ShearAssemblyType.Shear, panel.PanelType);
            panel.Set_PanelType(ShearAssemblyType.Framed_Shear, frame);
            Assert.Equal(ShearAssemblyType.Framed_Shear, panel.PanelType);
            Assert.True(panel.GenerateHoldDowns);

            // Centred at 20 the 48 long frame would start before the wall; at 24 it fits.
            Assert.False(panel.ValidateLocation(20f, ComponentJustification.Centerline, StudPlacement.None, wall, false));
            Assert.True(panel.ValidateLocation(24f, ComponentJustification.Centerline, StudPlacement.None, wall, false));
            // Picked by wall selection, the program places it: any place will do.
            frame.InputMethod = ShearInputMethod.WallSelection;
            Assert.True(panel.ValidateLocation(-500f, ComponentJustification.Centerline, StudPlacement.None, wall, false));

            panel.Set_PanelType(ShearAssemblyType.Framed_Brace, frame);
            Assert.False(panel.GenerateHoldDowns);
        }

        [Fact]
        public void DoublePlyIsOfferedWhereTheWallHoldsTwoPanels()
        {
            ShearPanelProperties panel = Panel();

            Assert.True(panel.IsInputDoublePlyApplicable(7.0f));
            Assert.False(panel.IsInputDoublePlyApplicable(6.9f));
        }

        [Fact]
        public void DoublePlyAndWallSidesAreForHardyFrameShearPanelsOnly()
        {
            ShearPanelProperties panel = Panel();

            // Wall sides need a wall strictly thicker than the panel.
            Assert.True(panel.IsWallSideSettingsApplicable(3.6f));
            Assert.False(panel.IsWallSideSettingsApplicable(3.5f));
            panel.PanelManufacturer = Manufacturer.TrusJoist;
            Assert.False(panel.IsInputDoublePlyApplicable(7.0f));
            Assert.False(panel.IsWallSideSettingsApplicable(8f));
        }
    }
}
