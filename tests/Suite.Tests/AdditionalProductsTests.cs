using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Daldaren.Interfaces.AdditionalMaterials;
using Daldaren.Interfaces.BillOfMaterials;
using Daldaren.Interfaces.BillOfMaterials.Enums;
using Daldaren.Materials;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.MemberClassifications;
using Daldaren.Utilities;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Settings;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Part 325's additional products: the find products view model (FindProductsViewModel) over
    /// the facility's inventory products, adding to and replacing in the products managed, and the
    /// bill of materials' log of changed product specifications (CreateAssemblyInfo.cs). The run is
    /// standalone engineering (no materials database): the inventory's product list is the one
    /// 328's product cache holds, filled here as the database would fill it.
    /// </summary>
    public sealed class AdditionalProductsTests : IDisposable
    {
        private readonly bool standalone = ApplicationSettings.IsStandaloneEngineering;

        private static readonly Type productCache = typeof(Daldaren.SuiteHelpers.Materials).GetNestedType("AdditionalProductsDataCache", BindingFlags.NonPublic);

        public AdditionalProductsTests()
        {
            ApplicationSettings.IsStandaloneEngineering = true;
            Daldaren.SuiteHelpers.Materials.ForceReloadAllProductsInInventory();
        }

        public void Dispose()
        {
            Daldaren.SuiteHelpers.Materials.ForceReloadAllProductsInInventory();
            ApplicationSettings.IsStandaloneEngineering = standalone;
        }

        private sealed class Category : IMaterialCategory
        {
            public Category(string name) { Name = name; }
            public Guid Id { get; } = Guid.NewGuid();
            public string Name { get; }
            public bool IsUserDefined => false;
            public bool HasStockLengths => false;
        }

        // An inventory material of a category, as the materials database would give it.
        private static IMaterialProduct Product(string name, IMaterialCategory category)
        {
            var material = (InventoryMaterial)FormatterServices.GetUninitializedObject(typeof(InventoryMaterial));
            Set(material, "id", Guid.NewGuid());
            Set(material, "name", name);
            Set(material, "_matCatObj", category);
            return new FixingMaterialProduct(material, 1, material.ID);
        }

        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        private static void Stock(IMaterialProduct product)
        {
            productCache.GetMethod("AddProduct").Invoke(null, new object[] { new DisplayMaterialProduct(product, "SKU-" + product.Material.Name, "EA", true) });
        }

        private static UserDefinedAppCatTypes Usage(string name, Guid id)
        {
            return new UserDefinedAppCatTypes(new[] { new BitFieldEnumMember(name, id) });
        }

        [Fact]
        public void ReplacingTheManagedProductTakesTheFoundOneOfItsCategoryWithItsFormulaQuantityAndUsage()
        {
            var connectors = new Category("Framing Connectors");
            IMaterialProduct lus = Product("LUS210", connectors), joist = Product("2x10 SPF", new Category("Floor Members")), hus = Product("HUS210", connectors);
            Stock(joist);
            Stock(hus);
            var manage = new ManageProductsViewModel(null, null);
            manage.AddMaterial(lus);
            var formula = new Formula();
            UserDefinedAppCatTypes usage = Usage("Deck", Guid.NewGuid());
            manage.SelectedProducts[0].Formula = formula;
            manage.SelectedProducts[0].Quantity = "4";
            manage.SelectedProducts[0].Usage = usage;

            var find = new FindProductsViewModel(null, null, manage);

            Assert.Equal(new[] { "2x10 SPF", "HUS210" }, Names(find.AllMaterials));
            // The product picked first is the one of the replaced product's category.
            Assert.Equal(new[] { "HUS210" }, Names(find.SelectedProducts));
            find.ReplaceSelectedProduct();
            DisplayProductSpecification replaced = Assert.Single(manage.Products);
            Assert.Same(hus, replaced.DisplayMaterialProduct.Product);
            Assert.Same(formula, replaced.Formula);
            Assert.Equal("4", replaced.Quantity);
            Assert.Same(usage, replaced.Usage);
        }

        [Fact]
        public void AddingTakesEveryPickedProductAndNothingIsPickedFirstWithoutAManagedOne()
        {
            IMaterialProduct joist = Product("2x10 SPF", new Category("Floor Members")), hus = Product("HUS210", new Category("Framing Connectors"));
            Stock(joist);
            Stock(hus);
            var manage = new ManageProductsViewModel(null, null);
            var find = new FindProductsViewModel(null, null, manage);
            Assert.Empty(find.SelectedProducts);

            find.SelectedProducts.Add(find.AllMaterials[0]);
            find.SelectedProducts.Add(find.AllMaterials[1]);
            find.AddSelectedProducts(false);

            Assert.Equal(new object[] { joist, hus }, new object[] { manage.Products[0].DisplayMaterialProduct.Product, manage.Products[1].DisplayMaterialProduct.Product });
            Assert.Null(manage.Products[0].Quantity);
        }

        [Fact]
        public void MaterialSetupReloadsTheSameListWithTheInventoryAsItIsNow()
        {
            Stock(Product("2x10 SPF", new Category("Floor Members")));
            var find = new FindProductsViewModel(null, null, new ManageProductsViewModel(null, null));
            IList<FindProductData> shown = find.AllMaterials;
            Daldaren.SuiteHelpers.Materials.ForceReloadAllProductsInInventory();
            Stock(Product("LUS210", new Category("Framing Connectors")));

            find.MaterialSetup(null);

            Assert.Same(shown, find.AllMaterials);
            Assert.Equal(new[] { "LUS210" }, Names(shown));
        }

        private static string[] Names(IEnumerable<FindProductData> products)
        {
            var names = new List<string>();
            foreach (FindProductData product in products)
                names.Add(product.MaterialProduct.Material.Name);
            return names.ToArray();
        }

        private static DisplayProductSpecification Specification(IMaterialProduct product, string quantity, BitFieldEnum usage)
        {
            return new DisplayProductSpecification(new DisplayMaterialProduct(product, "SKU", "EA", true)) { Quantity = quantity, Usage = usage };
        }

        [Fact]
        public void ChangeLogFindsAChangedSpecificationsOriginalAndItsModifiedOneWhateverItsQuantityNow()
        {
            var connectors = new Category("Framing Connectors");
            IMaterialProduct lus = Product("LUS210", connectors), hus = Product("HUS210", connectors);
            Guid deck = Guid.NewGuid();
            var log = new DisplayProductSpecificationChangeLog();
            log.Add(new DisplayProductSpecificationChangeInfo(Specification(lus, "4", Usage("Deck", deck)), Specification(hus, "4", Usage("Deck", deck))));

            // The same contents, in other objects: the usage is the same member.
            Assert.True(log.TryGetOriginal(Specification(hus, "4", Usage("Deck", deck)), out DisplayProductSpecification original));
            Assert.Same(lus, original.DisplayMaterialProduct.Product);
            // A modified product counted otherwise is another change.
            Assert.False(log.TryGetOriginal(Specification(hus, "6", Usage("Deck", deck)), out original));
            Assert.Null(original);
            // The original is found though its quantity was counted again...
            Assert.True(log.TryGetModified(Specification(lus, "6", Usage("Deck", deck)), out DisplayProductSpecification modified));
            Assert.Same(hus, modified.DisplayMaterialProduct.Product);
            // ...but not for another usage or product.
            Assert.False(log.TryGetModified(Specification(lus, "4", Usage("Porch", Guid.NewGuid())), out modified));
            Assert.False(log.TryGetModified(Specification(hus, "4", Usage("Deck", deck)), out modified));

            Assert.False(log.Remove(new DisplayProductSpecificationChangeInfo(Specification(lus, "4", Usage("Deck", deck)), Specification(hus, "5", Usage("Deck", deck)))));
            Assert.True(log.RemoveByOriginal(Specification(lus, "4", Usage("Deck", deck))));
            Assert.Empty(log);
        }

        [Fact]
        public void TypeCategoryIsReadBackAsTheSameCategoryFromItsSavedFields()
        {
            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, TypeAndCharacteristicCategories.StudWall);
                stream.Position = 0;
                var read = (TypeAndCharacteristicCategories)formatter.Deserialize(stream);

                Assert.Equal(TypeAndCharacteristicCategories.StudWall, read);
                Assert.NotEqual(TypeAndCharacteristicCategories.SillWall, read);
                Assert.Equal(TypeAndCharacteristicCategories.StudWall.ToString(), read.ToString());
            }
        }
    }
}
