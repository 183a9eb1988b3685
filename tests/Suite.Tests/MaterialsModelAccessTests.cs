using System;
using System.Data.SqlClient;
using LormeNix.Infrastructure.Entity;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.BusinessInterfaces.RoundingWastage;
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;
using LormeNix.Materials.ModelAccess;
using Xunit;

namespace Suite.Tests
{
    // Part 162 (LormeNix.Materials.ModelAccess): editable handles over the providers of part 163.
    // No SQL Server here: the data handle's first read stops where Connection.CreateSqlConn opens
    // a connection to a closed loopback port.
    public sealed class MaterialsModelAccessTests
    {
        private const string Unreachable = "Data Source=127.0.0.1,1;Initial Catalog=Materials;Connect Timeout=3";

        private static DataHandle UnreachableData()
        {
            var source = new V4Handle("SQL Server", Unreachable, 30, DataContextBuilder.Create(Unreachable));
            return new DataHandle(source.Name, source.Initialize());
        }

        // Jobs ---------------------------------------------------------------------------------

        [Fact]
        public void AreaCostsOfSheetsUseTheLargeAreaUnitAndPiecesConvertAsTheyAre()
        {
            Assert.Same(UnitBaseHandle.AreaLarge, UnitBaseHandle.Get(CostingUnitBaseType.Area, true));
            Assert.Same(UnitBaseHandle.AreaSmall, UnitBaseHandle.Get(CostingUnitBaseType.Area, false));
            Assert.Equal(12.5f, UnitBaseHandle.Piece.ConvertToExternalUnit(12.5f));
            Assert.Equal(12.5f, UnitBaseHandle.Piece.ConvertToInternalUnit(12.5f));
        }

        [Fact]
        public void TheDataHandleReadsTheOrganizationsFromTheServerOnFirstUse()
        {
            DataHandle data = UnreachableData();
            Assert.Equal("SQL Server", data.Name);
            Assert.Null(data.SelectedBlockHandle);

            var error = Assert.Throws<SqlException>(() => data.GetRootOrganization());
            Assert.Contains("Connection.CreateSqlConn", error.StackTrace);
            Assert.Contains("SqlBusiness.SelectAll", error.StackTrace);
        }

        [Fact]
        public void ASchemeSavedAsANewOneKeepsTheDescriptionAndRulesAndAwaitsItsOwnName()
        {
            var source = new AccumulationSchemeHandle(Guid.NewGuid(), "Walls", "Studs and plates");
            source.AccumulationRules.Add(new RangeRuleHandle { RuleName = "Short", Properties = new RangeProperties(0, 96, Guid.Empty, 96, WastageTypeEnum.None, 0) });

            var copy = new AccumulationSchemeHandle(source);
            Assert.Equal(string.Empty, copy.Name);
            Assert.Equal("Studs and plates", copy.Description);
            var rule = Assert.IsType<RangeRuleHandle>(Assert.Single(copy.AccumulationRules));
            Assert.Equal("Short", rule.RuleName);
            Assert.Equal(96.0, rule.Properties.To);
        }

        [Fact]
        public void AnEditedTimberIsTakenOverWithItsDesignData()
        {
            // The edited copy holds design data; the material it is applied to has read none yet.
            Guid category = Guid.NewGuid();
            var edited = new UDMRectangularTimberHandle(new MaterialKey(category, Guid.NewGuid()), new[] { new DesignDataHandle(Guid.Empty, 3) }) { SpeciesAbbr = "SPF" };
            var timber = new UDMRectangularTimberHandle(new MaterialKey(category, Guid.NewGuid()));

            timber.Set(edited);
            Assert.Equal("SPF", timber.SpeciesAbbr);
            Assert.Equal((byte)3, Assert.Single(timber.DesignDataCollection).DesignCode);
        }

        // Rules and error paths ----------------------------------------------------------------

        [Fact]
        public void AnAccumulationRuleTakesItsSettingsFromTheRuleItIsSetTo()
        {
            // New handles have no stored rule to read from.
            var range = new RangeRuleHandle();
            range.Set(new RangeRule(Guid.NewGuid(), "Short", 2, new RangeProperties(0, 96, Guid.Empty, 120, WastageTypeEnum.None, 0)));
            Assert.Equal("Short", range.RuleName);
            Assert.Equal(120.0, range.Properties.ResultingLength);
            range.Set(null);
            Assert.Equal(0.0, range.Properties.ResultingLength);

            var footage = new TotalLinearFootageRuleHandle();
            footage.Set(new TotalLinearFootageRule(Guid.NewGuid(), "Total", 1));
            Assert.Equal("Total", footage.RuleName);
            var optimization = new StockLengthOptimizationRuleHandle();
            optimization.Set(new StockLengthOptimizationRule(Guid.NewGuid(), "Optimize", 3));
            Assert.Equal("Optimize", optimization.RuleName);
        }

        [Fact]
        public void ACommitRecordsItsChangesForTheSelectedOrganizationSoNeedsOne()
        {
            // Refused before the transaction is begun, so no server call is made.
            var error = Assert.Throws<ArgumentException>(() => UnreachableData().Commit());
            Assert.Equal("selectedOrgId", error.ParamName);
        }

        [Fact]
        public void CostsConvertBetweenUnitsByTheTotalOfTheMaterial()
        {
            var sheet = new UDMSheetHandle(new MaterialKey(Guid.NewGuid(), Guid.NewGuid())) { Width = 2f, Length = 3f, MassPerArea = 4f };
            MaterialDimension dimension = MaterialDimension.CreateSheet(sheet, 0.5f, sheet.Width, sheet.Length, sheet.MassPerArea);

            // 10 a piece: a 2 x 3 sheet weighs 24, so 10 / 24 a unit of weight.
            Assert.True(CostPerConverter.Convert(out float perWeight, UnitBaseHandle.Weight, 10f, UnitBaseHandle.Piece, dimension, 0f, 1));
            Assert.Equal(10f / 24f, perWeight, 5);
            // 10 a piece over a length of 2 and a quantity of 3: 10 / 6 a unit of length.
            Assert.True(CostPerConverter.Convert(out float perLength, UnitBaseHandle.Length, 10f, UnitBaseHandle.Piece, dimension, 2f, 3));
            Assert.Equal(10f / 6f, perLength, 5);
            // The two area units share one multiplier, and no cost converts from or to None or a
            // size the material lacks.
            Assert.True(CostPerConverter.Convert(out float perArea, UnitBaseHandle.AreaLarge, 7f, UnitBaseHandle.AreaSmall, dimension, 0f, 1));
            Assert.Equal(7f, perArea);
            Assert.False(CostPerConverter.Convert(out float none, UnitBaseHandle.None, 10f, UnitBaseHandle.Piece, dimension, 0f, 1));
            Assert.Equal(-1f, none);
            Assert.False(CostPerConverter.Convert(out float volume, UnitBaseHandle.Actual_Volume, 10f, UnitBaseHandle.Piece, MaterialDimension.CreateEmpty(sheet), 2f, 1));
            Assert.Equal(-1f, volume);
        }

        [Fact]
        public void AUserDefinedMaterialIsShownAndEditedThroughItsPropertyTypes()
        {
            var sheet = new UDMSheetHandle(new MaterialKey(Guid.NewGuid(), Guid.NewGuid()));
            PropertyEditHandle width = sheet.GetEditProperty(PredefinedPropertyType.ActualWidthSmall);
            width.Value = "1.25";
            Assert.Equal(0f, sheet.Width);
            width.Apply();
            Assert.Equal(1.25f, sheet.Width);
            Assert.Equal("1.25", sheet[PredefinedPropertyType.ActualWidthSmall].Value);

            // A property the shape lacks and the material does not declare is not shown; a
            // declared one is found by its field name, the type id.
            Assert.Null(sheet[PredefinedPropertyType.Species]);
            Guid colourId = Guid.NewGuid();
            var colour = new UserDeclaredPropertyType(new PropertyTypeHandle(colourId, "Colour", "", DataTypeEnum.Text, 0, ""), new PropertyDefinitionHandle(colourId, -1));
            sheet.Properties.Add(new PropertyValueHandle(Guid.NewGuid(), colourId, "", "red", false));
            Assert.Equal("red", sheet[colour].Value);
            PropertyEditHandle edit = sheet.GetEditProperty(colour);
            edit.Value = "blue";
            edit.IsModifiable = true;
            edit.Apply();
            Assert.Equal("blue", sheet.Properties.Find(colourId.ToString()).Value);
            Assert.True(sheet.Properties.Find(colourId.ToString()).IsModifiable);
            Assert.Throws<ArgumentException>(() => sheet.Properties.Add(new PropertyValueHandle(Guid.NewGuid(), colourId, "", "green", false)));
        }

        [Fact]
        public void AnEnumeratedPropertyValueIsReadAsAMemberOfItsEnum()
        {
            Assert.Equal(FastenerTypesEnum.Bolt, new PropertyValueHandle(Guid.NewGuid(), Guid.NewGuid(), "FastenerTypesEnum", "Bolt", false).ValueAsEnum);
            Assert.Equal(FastenerTypesEnum.Bolt, new PropertyValueHandle(Guid.NewGuid(), Guid.NewGuid(), "FastenerTypesEnum", "4", false).ValueAsEnum);
            // A text that names no member, a type no property uses and a plain text give none.
            Assert.Null(new PropertyValueHandle(Guid.NewGuid(), Guid.NewGuid(), "FastenerTypesEnum", "Wrench", false).ValueAsEnum);
            Assert.Null(new PropertyValueHandle(Guid.NewGuid(), Guid.NewGuid(), "ShoeSizeEnum", "4", false).ValueAsEnum);
            Assert.Null(new PropertyValueHandle(Guid.NewGuid(), Guid.NewGuid(), "", "4", false).ValueAsEnum);
        }

        [Fact]
        public void NewCategoriesAreKeptUniqueAndCostedByLengthOnlyWhenStocked()
        {
            var categories = new MaterialCategoryCollection(null);
            var brackets = new GenericMaterialCategoryHandle(Guid.NewGuid()) { Name = "Brackets" };
            categories.Add(brackets);
            Assert.Throws<ArgumentException>(() => categories.Add(brackets));
            Assert.True(categories.IsNameInUse("BRACKETS"));
            brackets.IsObsolete = true;
            Assert.False(categories.IsNameInUse("Brackets"));

            Assert.Equal(CostingUnitBaseType.Piece, brackets.UnitBaseType);
            brackets.SetIsStockLength(true);
            Assert.Equal(CostingUnitBaseType.Length, brackets.UnitBaseType);
            brackets.UnitBaseType = CostingUnitBaseType.Weight;
            brackets.SetIsStockLength(true);
            Assert.Equal(CostingUnitBaseType.Weight, brackets.UnitBaseType);
        }
    }
}
