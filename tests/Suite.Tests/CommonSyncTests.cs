using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using LormeNix.Common.Sync;
using LormeNix.Common.SyncService;
using LormeNix.Configuration;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using Xunit;

namespace Suite.Tests
{
    // Part 232 (LormeNix.Common.Sync): the client cache sync and the refresh of caller-held lists.
    // No SQL Server here: a sync runs up to DatabaseFactoryWrapper.CreateDatabase, which fails on a
    // closed loopback port.
    public sealed class CommonSyncTests
    {
        [Serializable]
        public sealed class Rate : CacheableEntity
        {
            private string _name;

            public Rate() { }

            public Rate(Guid id, string name) : base(id)
            {
                _name = name;
            }

            public string Name { get { return _name; } set { SetString(ref _name, value); } }
        }

        // The server's answer to a refresh, as the sync manager writes it into the cached list: the
        // interface is implemented again, so its RefreshCollection is the one the helper calls.
        private sealed class Server : AdminSyncManager, IAdminSyncManager
        {
            public readonly List<IEntityFieldInfo> Refreshed = new List<IEntityFieldInfo>();
            public Action<IEntityFieldInfo> Answer = field => { };

            public new void RefreshCollection(IEntityFieldInfo field)
            {
                Refreshed.Add(field);
                Answer(field);
            }

            public new void RefreshCollectionWithoutParent(IEntityFieldInfo field) => RefreshCollection(field);
        }

        // As the infrastructure initializer (part 261) joins the caches to the id mapper.
        static CommonSyncTests() => EntityCache.IdMapperInstance = IdMapper.Instance;

        // Refresh helper --------------------------------------------------------------------------

        [Fact]
        public void ARefreshUnderAParentRefusesAnEmptyParentIdOrNoParentType()
        {
            var list = new List<Rate>();
            Assert.Equal("parentId", Assert.Throws<ArgumentException>(() => RefreshHelper.RefreshCollectionNotInParentEntity(list, Guid.Empty, typeof(Rate))).ParamName);
            Assert.Equal("parentType", Assert.Throws<ArgumentException>(() => RefreshHelper.RefreshCollectionNotInParentEntity(list, Guid.NewGuid(), null)).ParamName);
        }

        [Fact]
        public void TheCallersListFollowsTheRefreshedCacheAndKeepsItsOwnCopies()
        {
            var cache = EntityCacheFactory.Instance.GetCache<Rate>();
            Rate kept = new Rate(Guid.NewGuid(), "Labour"), dropped = new Rate(Guid.NewGuid(), "Freight"), added = new Rate(Guid.NewGuid(), "Crane");
            cache.SetValue(kept.Id, kept);
            cache.SetValue(dropped.Id, dropped);
            try
            {
                var list = new List<Rate> { (Rate)kept.Clone(), (Rate)dropped.Clone() };
                Guid parent = Guid.NewGuid();
                var server = new Server
                {
                    Answer = field =>
                    {
                        // The refresh works on the cached instances, under the parent given.
                        Assert.Same(kept, field.GetValueWithId(kept.Id));
                        Assert.Equal(parent, field.ParentId);
                        kept.Name = "Labour rate";
                        field.RemoveValueWithId(dropped.Id);
                        field.UpdateValue(added);
                    }
                };

                RefreshHelper.RefreshCollectionNotInParentEntity(list, parent, typeof(Rate), server);

                Assert.Single(server.Refreshed);
                Assert.Equal(new[] { kept.Id, added.Id }, list.Select(r => r.Id));
                Assert.Equal(new[] { "Labour rate", "Crane" }, list.Select(r => r.Name));
                // Copies stay copies: the caller never holds the cache's objects.
                Assert.NotSame(kept, list[0]);
                Assert.NotSame(added, list[1]);

                // A list of the cached objects themselves takes the new one as it is.
                var cachedList = new List<Rate> { kept };
                server.Answer = field => field.UpdateValue(dropped);
                RefreshHelper.RefreshCollectionNotInParentEntity(cachedList, server, true);
                Assert.Equal(new[] { kept, dropped }, cachedList);
            }
            finally
            {
                cache.Clear();
            }
        }

        [Fact]
        public void AListWithAnEntityMissingFromTheCacheIsNotRefreshed()
        {
            var cache = EntityCacheFactory.Instance.GetCache<Rate>();
            var cached = new Rate(Guid.NewGuid(), "Labour");
            cache.SetValue(cached.Id, cached);
            try
            {
                var fresh = new Rate(Guid.NewGuid(), "New");
                var list = new List<Rate> { (Rate)cached.Clone(), fresh };
                var server = new Server();

                RefreshHelper.RefreshCollectionNotInParentEntity(list, server);

                Assert.Empty(server.Refreshed);
                Assert.Same(fresh, list[1]);
                Assert.Equal(2, list.Count);
            }
            finally
            {
                cache.Clear();
            }
        }

        // Sync manager ------------------------------------------------------------------------------

        [Fact]
        public void AParentTypesTimestampStartsFromTheGlobalOneAndThenKeepsItsOwn()
        {
            var manager = new SyncManager();
            var first = new SqlBinary(new byte[] { 0, 0, 0, 0, 0, 0, 0, 5 });
            manager.SetLatestTimestamp(null, first);
            Assert.Equal(first, manager.GetLatestTimestamp(typeof(Rate)));

            // A later global stamp does not move the parent type's.
            manager.SetLatestTimestamp(null, new SqlBinary(new byte[] { 0, 0, 0, 0, 0, 0, 0, 9 }));
            Assert.Equal(first, manager.GetLatestTimestamp(typeof(Rate)));
            Assert.Equal(new SqlBinary(new byte[] { 0, 0, 0, 0, 0, 0, 0, 9 }), manager.GetLatestTimestamp(null));
        }

        [Fact]
        public void WithoutParentsOrAnEntityNothingIsAskedOfTheServer()
        {
            var manager = new SyncManager();
            Assert.False(manager.SyncWithChild(null, null, typeof(Rate)));
            // No view is aware of the sync: nothing to do.
            manager.Sync();

            // A null entity is refused and reported wrapped, as every failure of the manager is.
            var error = Assert.Throws<ServiceException>(() => manager.RefreshEntityEx(null, null));
            Assert.IsType<ArgumentNullException>(error.InnerException);
            Assert.IsType<ArgumentNullException>(Assert.Throws<ServiceException>(() => new AdminSyncManager().AdminRefreshEntityEx(null, null)).InnerException);
            // The administration's manager leaves the plain refresh out.
            new AdminSyncManager().RefreshEntityEx(null, null);
        }

        private sealed class View : ISyncAware
        {
            public int Refreshes;

            public Type GetParentType() => null;

            public IList<Guid> GetParentIds() => new[] { Guid.NewGuid() };

            public void RefreshView() => Refreshes++;
        }

        // A program of its own: the sync reads the default database, which fails over to the
        // secondary only on the first failure of a process (the data access tests try that).
        public sealed class SyncProgram : MarshalByRefObject
        {
            public string[] Sync(string ini)
            {
                ConfigLibrary.SetLormeNixINILoc(ini);
                var view = new View();
                var manager = new SyncManager { SyncAware = view };
                var result = new List<string>();
                try
                {
                    manager.Sync();
                }
                catch (Exception error)
                {
                    string chain = error.GetType().Name;
                    for (Exception inner = error.InnerException; inner != null; inner = inner.InnerException)
                        chain += " < " + inner.GetType().Name;
                    result.Add(chain);
                    result.Add(error.InnerException.StackTrace.Contains("SyncDAC.GetServerTimestamp").ToString());
                }
                result.Add(view.Refreshes.ToString());
                return result.ToArray();
            }
        }

        [Fact]
        public void ASyncAsksTheServerForItsTimestampFirst()
        {
            string ini = Path.Combine(Path.GetTempPath(), "lnxsync-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllLines(ini, new[] { "[Configurations]", "Plant=Plant", "[Configuration]", "Current=Plant", "[Plant]", "DBDefault=Data Source=127.0.0.1,1;Initial Catalog=Main;Connect Timeout=3" });
            // Not unloaded: after an unload Mono aborts on the generic factory code the domains shared.
            AppDomain domain = AppDomain.CreateDomain("sync", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            try
            {
                var program = (SyncProgram)domain.CreateInstanceAndUnwrap(typeof(SyncProgram).Assembly.FullName, typeof(SyncProgram).FullName);
                // SELECT @@DBTS is not sent: the default database is not found; the view is not refreshed.
                Assert.Equal(new[] { "ServiceException < DatabaseNotFoundException < SqlException", "True", "0" }, program.Sync(ini));
            }
            finally
            {
                File.Delete(ini);
            }
        }
    }
}
