using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Infrastructure.BusinessEntities.BusinessObjects;
using LormeNix.Infrastructure.Entity;
using Xunit;

namespace Suite.Tests
{
    // Parts 260 (LormeNix.Infrastructure.Entity) and 255 (LormeNix.Infrastructure.BusinessEntities).
    public class InfrastructureEntityTests
    {
        [Serializable]
        public class Part : BaseEntity
        {
            private string _name;
            private Part _child;
            [Associate]
            private Part _supplier;

            public Part() { }

            public Part(Guid id) : base(id) { }

            public string Name { get { return _name; } set { SetString(ref _name, value); } }
            public Part Child { get { return _child; } set { Set(ref _child, value); } }
            public Part Supplier { get { return _supplier; } set { Set(ref _supplier, value); } }
        }

        [Serializable]
        public class SpecialPart : Part { }

        [Serializable]
        public class Frame : BaseEntity
        {
            private EntityCollection<Part> _parts = new EntityCollection<Part>();
            [AssociateChildren("Design", "FrameSupplier", "FrameId", "SupplierId")]
            private EntityCollection<Part> _suppliers = new EntityCollection<Part>();

            public Frame() { }

            public Frame(Guid id) : base(id) { }

            public EntityCollection<Part> Parts { get { return _parts; } }
            public EntityCollection<Part> Suppliers { get { return _suppliers; } }
        }

        [Serializable]
        public class Note : BaseEntity { }

        // Change detection -------------------------------------------------------------------

        [Fact]
        public void ChangesOfAnEntityAreModifiedAddedOrARemovalThenAnAddition()
        {
            var part = new Part { Name = "Beam" };
            var previous = (Part)part.Clone();
            part.Name = "Post";

            var modified = part.GetChanges(new ChangedEntityContext(null, true), previous).Single();
            Assert.Equal(ChangedStatus.Modified, modified.Status);
            Assert.Same(part, modified.Entity);
            Assert.True(modified.IsRoot);

            var added = part.GetChanges(new ChangedEntityContext(null, true), null).Single();
            Assert.Equal(ChangedStatus.Added, added.Status);

            // A new Id replaces the entity: the old one goes, the new one comes.
            var old = new Part(Guid.NewGuid()) { Name = "Post" };
            var replaced = part.GetChanges(new ChangedEntityContext(null, true), old).ToList();
            Assert.Equal(new List<ChangedStatus> { ChangedStatus.Removed, ChangedStatus.Added }, replaced.Select(c => c.Status).ToList());
            Assert.Same(old, replaced[0].Entity);
            Assert.Same(part, replaced[1].Entity);

            Assert.Throws<ArgumentNullException>(() => part.GetChanges(null, previous));
        }

        [Fact]
        public void ChangeOfAChildIsReportedUnderItsParentAndAnUnchangedEntityHasNone()
        {
            var part = new Part { Name = "Truss", Child = new Part { Name = "Chord" } };
            var previous = (Part)part.Clone();
            Assert.Empty(part.GetChanges(new ChangedEntityContext(null, true), previous));

            part.Child.Name = "Web";
            var change = part.GetChanges(new ChangedEntityContext(null, true), previous).Single();
            Assert.Equal(ChangedStatus.Modified, change.Status);
            Assert.Same(part.Child, change.Entity);
            Assert.Same(part, change.Parent);
            Assert.Equal("_child", change.Field);

            // Dropping the child changes the parent, and the child comes out as removed under it.
            part.Child = null;
            var removed = part.GetChanges(new ChangedEntityContext(null, true), previous).ToList();
            Assert.Equal(new List<ChangedStatus> { ChangedStatus.Modified, ChangedStatus.Removed }, removed.Select(c => c.Status).ToList());
            Assert.Same(part, removed[0].Entity);
            Assert.Same(previous.Child, removed[1].Entity);
            Assert.Same(part, removed[1].Parent);
        }

        [Fact]
        public void HasChangesComparesOnlyEntitiesOfOneLine()
        {
            var part = new Part { Name = "Beam" };
            var context = new ChangeDetectionContext(ChangeDetectionMethod.Deep);
            Assert.False(part.HasChanges(context, (Part)part.Clone()));
            Assert.True(part.HasChanges(new ChangeDetectionContext(ChangeDetectionMethod.Deep), new SpecialPart()));
            Assert.Throws<ArgumentException>(() => part.HasChanges(new ChangeDetectionContext(ChangeDetectionMethod.Deep), new Note()));
            Assert.Throws<ArgumentNullException>(() => part.HasChanges(null, part));
        }

        // Copies -----------------------------------------------------------------------------

        [Fact]
        public void CloneCopiesChildrenAndSharesAssociatesAndCopyToFillsAnEntityOfTheSameType()
        {
            var supplier = new Part { Name = "Mill" };
            var part = new Part { Name = "Beam", Child = new Part { Name = "Plate" }, Supplier = supplier };

            var clone = (Part)part.Clone();
            Assert.Equal(part.Id, clone.Id);
            Assert.NotSame(part.Child, clone.Child);
            Assert.Equal("Plate", clone.Child.Name);
            Assert.Same(supplier, clone.Supplier);

            var target = new Part();
            Assert.True(part.CopyTo(new CopyToEntityContext(null, CopyMethod.Deep, CopyIgnoreFields.None), target));
            Assert.Equal("Beam", target.Name);
            Assert.Equal(part.Id, target.Id);
            Assert.NotSame(part.Child, target.Child);
            Assert.Equal(part.Child.Id, target.Child.Id);
            Assert.False(part.CopyTo(new CopyToEntityContext(null, CopyMethod.Deep, CopyIgnoreFields.None), new Note()));

            var copy = (Part)part.GetCopy();
            Assert.NotEqual(part.Id, copy.Id);
            Assert.Null(copy.DatabaseId);
        }

        [Fact]
        public void CopyToReportsAChangeMadeOnlyInACollection()
        {
            var frame = new Frame();
            frame.Parts.Add(new Part { Name = "Web" });
            var target = (Frame)frame.Clone();
            frame.Parts.Add(new Part { Name = "Chord" });

            Assert.True(frame.CopyTo(new CopyToEntityContext(null, CopyMethod.Deep, CopyIgnoreFields.None), target));
            Assert.Equal(new[] { "Web", "Chord" }, target.Parts.Select(p => p.Name));
        }

        // Collections ------------------------------------------------------------------------

        [Fact]
        public void SortOrdersByAComparerThatAnswersWithAnyPositiveValue()
        {
            var parts = new EntityCollection<Part> { new Part { Name = "Web" }, new Part { Name = "Post" }, new Part { Name = "Chord" } };
            // An ordinal comparison answers with the difference of the first unequal characters.
            parts.Sort(Comparer<Part>.Create((a, b) => string.CompareOrdinal(a.Name, b.Name)));
            Assert.Equal(new[] { "Chord", "Post", "Web" }, parts.Select(p => p.Name));
        }

        [Fact]
        public void AssociateChildrenChangeTheirRelationOnlyWhenTheListOfIdsChanges()
        {
            var frame = new Frame();
            frame.Suppliers.Add(new Part { Name = "Mill" });
            // The supplier was renamed since: the relation still holds the same supplier.
            var previous = new Frame(frame.Id);
            previous.Suppliers.Add(new Part(frame.Suppliers[0].Id) { Name = "Works" });
            Assert.DoesNotContain(frame.GetChanges(new ChangedEntityContext(null, true), previous), c => c.Entity is ManyToManyRelation);

            frame.Suppliers.Add(new Part { Name = "Dock" });
            var relation = Assert.Single(frame.GetChanges(new ChangedEntityContext(null, true), previous), c => c.Entity is ManyToManyRelation);
            Assert.Equal(ChangedStatus.Modified, relation.Status);
        }

        // XML check sums ---------------------------------------------------------------------

        public class Settings : XmlSerializableBase
        {
            public string Grade { get; set; }
            public int Plies { get; set; }
        }

        [Fact]
        public void CheckSumPassesAddedWhitespaceAndRefusesAnEditedValue()
        {
            var id = Guid.NewGuid();
            string xml = new Settings { Grade = "SPF No.2", Plies = 3 }.ToXml(out string typeName);
            int sum = XmlSerializableBase.GenerateCheckSum(xml, id);

            XmlSerializableBase.ValidateCheckSum(xml.Replace("><", ">\r\n\t<"), typeName, id, sum);
            Assert.Equal(3, ((Settings)XmlSerializableBase.FromXml(xml, typeName)).Plies);

            var edited = Assert.Throws<ConstraintException>(() => XmlSerializableBase.ValidateCheckSum(xml.Replace(">3<", ">4<"), typeName, id, sum));
            Assert.Contains(id.ToString(), edited.Message);
            // The sum belongs to its record, and a missing one counts as corruption too.
            Assert.Throws<ConstraintException>(() => XmlSerializableBase.ValidateCheckSum(xml, typeName, Guid.NewGuid(), sum));
            Assert.Throws<ConstraintException>(() => XmlSerializableBase.ValidateCheckSum(xml, typeName, id, null));
        }

        // Data contexts ----------------------------------------------------------------------

        [Fact]
        public void CustomDataContextKeepsItsConnectionStringEncrypted()
        {
            const string connectionString = "Data Source=127.0.0.1,1;Initial Catalog=Plant;User ID=planner";
            IDataContext context = DataContextBuilder.Create(connectionString);

            Assert.Equal(DataContextMode.UseCustom, context.Mode);
            Assert.Equal(connectionString, context.ConnectionString);
            var stream = new MemoryStream();
            new BinaryFormatter().Serialize(stream, context);
            Assert.DoesNotContain("planner", Encoding.UTF8.GetString(stream.ToArray()));

            Assert.Equal(context, DataContextBuilder.Create(connectionString));
            Assert.NotEqual(context, DataContextBuilder.Create(connectionString + ";Pooling=false"));
            Assert.Throws<ArgumentNullException>(() => DataContextBuilder.Create(string.Empty));
        }

        // Business objects (255) -------------------------------------------------------------

        [Fact]
        public void DynamicIdIsTheSetOfItsIdsAndABusinessObjectNeedsAnId()
        {
            Guid a = new Guid("00000000-0000-0000-0000-00000000000a");
            Guid b = new Guid("00000000-0000-0000-0000-00000000000b");

            DynamicId parsed = DynamicId.Parse(b + "," + a);
            Assert.Equal(new DynamicId(a, b), parsed);
            Assert.Equal(new DynamicId(a, b).GetHashCode(), parsed.GetHashCode());
            Assert.Equal(a + "," + b, parsed.ToString());
            Assert.NotEqual(new DynamicId(a), parsed);
            Assert.Null(DynamicId.Parse(","));

            Assert.Throws<ArgumentOutOfRangeException>(() => new BusinessObject(Guid.Empty, typeof(Part), "Part", true, new BusinessProperty[0], null, null, Guid.Empty));
            Assert.Throws<ArgumentNullOrWhiteSpaceException>(() => new BusinessProperty(Guid.NewGuid(), Guid.NewGuid(), typeof(string), " "));
        }
    }
}
