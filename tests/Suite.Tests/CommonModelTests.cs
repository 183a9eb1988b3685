using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LormeNix.Common;
using LormeNix.Foundation.Utilities.Factory;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using Xunit;

namespace Suite.Tests
{
    // Part 227 (LormeNix.Common): the refresh helper and the application model fed by the IdMapper.
    public sealed class CommonModelTests
    {
        public sealed class Folder : CacheableEntity
        {
            public Folder(Guid id) : base(id) { }

            public readonly List<Sheet> Sheets = new List<Sheet>();
        }

        public sealed class Sheet : CacheableEntity
        {
            public Sheet(Guid id) : base(id) { }

            public Folder Folder;
        }

        // The managers the IdMapper's handler finds by entity name: a folder holds its sheets, a
        // sheet names its folder.
        public sealed class FolderManagerBC : RootEntityManagerBC<Folder, FolderManagerBC>
        {
            public override IList GetContainer(string childType, BaseEntity parent) => childType == nameof(Sheet) ? ((Folder)parent).Sheets : null;

            protected override bool Realize(Folder entity) => true;
        }

        public sealed class SheetManagerBC : RootEntityManagerBC<Sheet, SheetManagerBC>
        {
            public override BaseEntity GetParent(BaseEntity entity) => ((Sheet)entity).Folder;

            protected override bool Realize(Sheet entity) => true;
        }

        private sealed class ModelManagerBCFactory : FactoryBase<IBusinessController>
        {
            public ModelManagerBCFactory()
            {
                AddTypeToMap<Folder, FolderManagerBC>();
                AddTypeToMap<Sheet, SheetManagerBC>();
            }
        }

        private sealed class Model : AppModelBase
        {
            public readonly List<Folder> Folders = new List<Folder>();
            public readonly List<Sheet> Sheets = new List<Sheet>();

            public override Dictionary<string, IList> TypeListDictionary => new Dictionary<string, IList> { { typeof(Folder).FullName, Folders }, { typeof(Sheet).FullName, Sheets } };

            public override T GetModelInterface<T>() => this as T;

            public override IOrganization RootOrganization => null;

            public override void Remove(Guid blockId)
            {
            }
        }

        static CommonModelTests()
        {
            ManagerBCFactory.Instance.AddFactories(new IFactory<IBusinessController>[] { new ModelManagerBCFactory() });
        }

        private static TypedDataReader Rows(params object[][] rows)
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(Guid));
            table.Columns.Add("ParentId", typeof(Guid));
            table.Columns.Add("ParentKind", typeof(string));
            foreach (var row in rows)
            {
                table.Rows.Add(row);
            }
            return new TypedDataReader(table.CreateDataReader());
        }

        private static BaseEntity CreateSheet(TypedDataReader reader) => new Sheet(reader.GetGuid("Id"));

        // Refresh helper ----------------------------------------------------------------------------

        [Fact]
        public void TwoRowsGiveTwoModifiedChanges()
        {
            Guid first = Guid.NewGuid(), second = Guid.NewGuid();
            var changes = RefreshHelper.CreateChangedEntities(Rows(new object[] { first, DBNull.Value, null }, new object[] { second, DBNull.Value, null }), CreateSheet);

            Assert.Equal(2, changes.Count);
            Assert.All(changes, change => Assert.Equal(ChangedStatus.Modified, change.Status));
            Assert.Equal(new[] { first, second }, new[] { changes[0].Entity.Id, changes[1].Entity.Id });
            Assert.True(changes[0].IsRoot);
        }

        [Fact]
        public void AChildsParentIsFixedByTheTypeArgumentOrReadFromEachRow()
        {
            Guid folder = Guid.NewGuid(), sheet = Guid.NewGuid();
            object[] inFolder = { Guid.NewGuid(), folder, nameof(Folder) }, underSheet = { sheet, DBNull.Value, nameof(Sheet) };
            var fixedParent = Assert.Single(RefreshHelper.CreateChangedEntities<Folder>(Rows(inFolder), r => r.GetGuid("ParentId"), CreateSheet));
            Assert.Equal(typeof(Folder), fixedParent.ParentType);
            Assert.Equal(folder, fixedParent.ParentId);
            Assert.Equal(string.Empty, fixedParent.Field);

            // Each row names its own parent type; a null parent id reads as none.
            var perRow = RefreshHelper.CreateChangedEntities(Rows(inFolder, underSheet), r => r.GetGuid("ParentId"), r => r.GetString("ParentKind") == nameof(Sheet) ? typeof(Sheet) : typeof(Folder), CreateSheet);
            Assert.Equal(new[] { typeof(Folder), typeof(Sheet) }, new[] { perRow[0].ParentType, perRow[1].ParentType });
            Assert.Equal(sheet, perRow[1].Entity.Id);
            Assert.True(perRow[0].HasParent);
            Assert.False(perRow[1].HasParent);
            Assert.All(perRow, change => Assert.Equal(ChangedStatus.Modified, change.Status));
        }

        // Application model -------------------------------------------------------------------------

        [Fact]
        public void TheModelLinksACreatedChildToItsParentAndUnlinksItOnRemoval()
        {
            var model = new Model();
            var folder = new Folder(Guid.NewGuid());
            var sheet = new Sheet(Guid.NewGuid()) { Folder = folder };
            // As AppModel.RegisterAppModel subscribes it, but for this test only: a registration
            // holds for the whole process.
            IdMapper.Instance.IdMapperChanged += model.Instance_IdMapperChanged;
            try
            {
                IdMapper.Instance.AddCreateEntity(folder);
                IdMapper.Instance.AddCreateEntity(sheet);
                Assert.Same(folder, Assert.Single(model.Folders));
                Assert.Same(sheet, Assert.Single(model.Sheets));
                Assert.Same(sheet, Assert.Single(folder.Sheets));

                // A loaded entity, or one replaced under its id, changes no list.
                var loaded = new Folder(Guid.NewGuid());
                IdMapper.Instance.Add(loaded);
                IdMapper.Instance.Add(new Folder(loaded.Id));
                Assert.Single(model.Folders);

                IdMapper.Instance.Remove(sheet.Id);
                Assert.Empty(model.Sheets);
                Assert.Empty(folder.Sheets);
                IdMapper.Instance.Remove(loaded.Id);
                Assert.Single(model.Folders);
            }
            finally
            {
                IdMapper.Instance.IdMapperChanged -= model.Instance_IdMapperChanged;
                IdMapper.Instance.Remove(folder.Id);
                IdMapper.Instance.Remove(sheet.Id);
            }
        }
    }
}
