using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Daldaren.Materials;
using Daldaren.SuiteHelpers;
using LormeNix.Foundation.Units;
using LormeNix.Materials.Common.Truss;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The materials of part 328 as the design selections, the lumber settings and saved data
    /// keep them.
    /// </summary>
    public sealed partial class MaterialCategoryMaskTests
    {
        private static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        // A stock item of its own manufacturer, as the inventory holds it; no material database
        // is here, so the record is put together from its parts.
        private static InventoryMaterial StockItem()
        {
            var material = (InventoryMaterial)FormatterServices.GetUninitializedObject(typeof(InventoryMaterial));
            var fields = typeof(InventoryMaterial);
            fields.GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(material, Guid.NewGuid());
            fields.GetField("_matType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(material, MaterialType.DimensionLumber);
            fields.GetField("manufacturer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(material,
                new MaterialManufacturer(Guid.NewGuid(), "Mill", DateTime.Now, DateTime.Now, "", "USD"));
            return material;
        }

        [Fact]
        public void TwoSpacingSelectionsReadFromOlderDataWithoutSelectedSpacingsCompareEqual()
        {
            // Older files of a category other than the joists leave the selected spacings unset.
            Func<SpacingDesignSelection> readOld = () =>
            {
                var info = new SerializationInfo(typeof(SpacingDesignSelection), new FormatterConverter());
                info.AddValue("_appCat", MaterialApplicationCategory.Beam);
                var selection = (SpacingDesignSelection)Activator.CreateInstance(typeof(SpacingDesignSelection),
                    BindingFlags.Instance | BindingFlags.NonPublic, null,
                    new object[] { info, new StreamingContext(StreamingContextStates.File) }, null);
                selection.OnDeserialization(null);
                return selection;
            };

            SpacingDesignSelection first = readOld();
            SpacingDesignSelection second = readOld();

            Assert.Null(first.SelectedSpacings);
            Assert.True(first.SameContents(second));
        }

        [Fact]
        public void DesignMaterialsOfASelectionWithNothingChosenAreTurnedByTheirOwnFlatState()
        {
            InventoryMaterial edgewise = StockItem();
            InventoryMaterial flat = StockItem();
            var selection = (MaterialDesignSelection)Activator.CreateInstance(typeof(MaterialDesignSelection),
                BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { MaterialApplicationCategory.Beam, "", null, null,
                    new IInventoryMaterial[] { edgewise, flat }, new IInventoryMaterial[] { flat }, false, 24f }, null);

            var designMaterials = selection.GetDesignMaterials().Cast<IDesignMaterial>().ToList();

            IDesignMaterial flatDesign = designMaterials.Single(dm => dm.IsSameID(flat.ID));
            IDesignMaterial edgeDesign = designMaterials.Single(dm => dm.IsSameID(edgewise.ID));
            bool autoRotated = MatCatHelper.IsAutoRotated(MaterialType.DimensionLumber, MaterialApplicationCategory.Beam);
            Assert.Equal(!autoRotated, flatDesign.ContainedMaterial.IsRotated);
            Assert.Equal(autoRotated, edgeDesign.ContainedMaterial.IsRotated);
        }

        [Fact]
        public void ALumberSettingsMaximumSizesAreReadInTheSameUnitsAsItsFixityAlone()
        {
            if (UnitsAPI.Instance.InternalUnits == null)
                UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            SuiteFixityDefinition fixity = SuiteFixityDefinition.NewInstance(
                new Fixity(FixityTypes.MaxSizes, 0f, 0f, 11.25f, 3.5f));
            var orientation = (NonDesignSelection)FormatterServices.GetUninitializedObject(typeof(NonDesignSelection));
            var lumber = (NonDesignMaterialSelection)FormatterServices.GetUninitializedObject(typeof(NonDesignMaterialSelection));
            SetField(lumber, "_selection", orientation);
            var setting = (SuiteMemberLumberSettingDefinition)FormatterServices.GetUninitializedObject(typeof(SuiteMemberLumberSettingDefinition));
            SetField(setting, "fixityDef", fixity);
            SetField(setting, "materialSelection", lumber);

            MaterialAnalysisInfo fromFixity = MaterialAnalysisInfo.New(fixity);
            MaterialAnalysisInfo fromSetting = MaterialAnalysisInfo.New(setting);

            Assert.NotEqual(11.25f, fromFixity.MaxDepth);
            Assert.Equal(fromFixity.MaxDepth, fromSetting.MaxDepth);
            Assert.Equal(fromFixity.MaxThickness, fromSetting.MaxThickness);
        }
    }
}
