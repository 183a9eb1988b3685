using System;
using System.Linq;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Xunit;

namespace Suite.Tests
{
    // The service manager (part 324, ServiceManager.dll).
    public sealed class ServiceManagerTests
    {
        // A change record of another kind than the service manager's own node.
        private sealed class OtherToken : IEntityChangeToken
        {
            public Guid EntityID => Guid.Empty;
            public IEntity EntityChanged => null;
            public EntityAction ActionChanged => EntityAction.Add;
            public GroupPrimitive PrimitiveBuffer => null;
            public EntityChangeType ChangeType => EntityChangeType.Changed;
            public ViewType ViewType => ViewType.Plan;
        }

        // Change log: one entry per entity and table, a repeat change merged into it, a delete moving
        // the entity's insert to the deleted table with its place in the order.
        [Fact]
        public void ChangeLogKeepsOneEntryPerEntityAndMovesADeletedInsert()
        {
            var changes = new UniqueEntityChangeCollection();
            Post changed = new Post(), added = new Post();

            Assert.True(changes.Add(new EntityChangeNode(changed, EntityAction.Change, EntityChangeType.Geometry)));
            Assert.True(changes.Add(new EntityChangeNode(added, EntityAction.Add, EntityChangeType.Add)));
            Assert.False(changes.Add(new EntityChangeNode(changed, EntityAction.Change, EntityChangeType.Geometry)));
            Assert.True(changes.Add(new EntityChangeNode(changed, EntityAction.Change, EntityChangeType.Properties)));

            Assert.Equal(2, changes.Count);
            IEntityChange merged = changes.First();
            Assert.Same(changed, merged.EntityChanged);
            Assert.True(merged.ChangeType.HasFlag(EntityChangeType.Geometry));
            Assert.True(merged.ChangeType.HasFlag(EntityChangeType.Properties));

            changes.Add(new EntityChangeNode(added, EntityAction.Delete, EntityChangeType.None));

            Assert.Equal(2, changes.Count);
            Assert.True(changes.Contains(new EntityChangeNode(added, EntityAction.Delete, EntityChangeType.None)));
            Assert.False(changes.Contains(new EntityChangeNode(added, EntityAction.Add, EntityChangeType.Add)));
            Assert.Equal(new[] { EntityAction.Change, EntityAction.Delete }, changes.Select(c => c.ActionChanged).ToArray());

            Assert.False(changes.Add(new OtherToken()));
            Assert.Equal(2, changes.Count);
        }
    }
}
