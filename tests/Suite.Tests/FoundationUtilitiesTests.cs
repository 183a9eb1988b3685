using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Comparers;
using LormeNix.Foundation.Utilities.Files;
using LormeNix.Foundation.Utilities.Numeric;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.UI.Converters;
using Xunit;

namespace Suite.Tests
{
    public class FoundationUtilitiesTests
    {
        [Serializable]
        public class Sample
        {
            public string Name { get; set; }
            public int[] Values { get; set; }
        }

        [Fact]
        public void SerializationHelperRoundTripsAnObjectThroughABlobAndXml()
        {
            var sample = new Sample { Name = "Truss A", Values = new[] { 1, 2, 3 } };

            MemoryBlob blob = SerializationHelper.ToBlob(sample);
            var copy = SerializationHelper.ToObject<Sample>(blob);
            Assert.Equal("Truss A", copy.Name);
            Assert.Equal(new[] { 1, 2, 3 }, copy.Values);
            Assert.Equal(SerializationHelper.ToBytes(sample), blob.ToArray());

            string xml = SerializationHelper.ObjectToString(sample, simplifyXml: true);
            Assert.StartsWith("<Sample>", xml);
            var fromXml = SerializationHelper.StringToObject<Sample>(xml);
            Assert.Equal("Truss A", fromXml.Name);
            Assert.Equal(new[] { 1, 2, 3 }, fromXml.Values);
        }

        [Fact]
        public void DataLargerThanOneChunkSurvivesStreamBlobAndBytes()
        {
            // 2.5 MB spans three 1 MB chunks, so reads and writes cross chunk boundaries.
            var data = Enumerable.Range(0, 2500000).Select(i => (byte)(i * 7)).ToArray();

            var bytes = SerializationHelper.ToBytes(data);
            Assert.Equal(data, (byte[])SerializationHelper.ToObject(bytes));

            using (var stream = new ChunkedMemoryStream())
            {
                stream.Write(data, 0, 1000);
                stream.Write(data, 1000, data.Length - 1000);
                // The blob holds the whole stream, wherever the position stands.
                MemoryBlob blob = stream.ToBlob();
                Assert.Equal(data.Length, blob.Length());
                Assert.Equal(new MemoryBlob(data), blob);

                using (var read = blob.ToStream())
                {
                    read.Position = 1048570;
                    var buffer = new byte[20];
                    Assert.Equal(20, read.Read(buffer, 0, 20));
                    Assert.Equal(data.Skip(1048570).Take(20), buffer);
                    Assert.Throws<NotSupportedException>(() => read.WriteByte(1));
                }
            }
        }

        [Fact]
        public void SerializationHelperPassesNullAndRefusesANullFormatter()
        {
            Assert.Null(SerializationHelper.ToBytes(null));
            Assert.Null(SerializationHelper.ToObject((byte[])null));
            Assert.Null(SerializationHelper.ToObject(new byte[0]));
            Assert.Null(SerializationHelper.ToBlob(null));
            Assert.Null(SerializationHelper.StringToObject<Sample>(""));
            Assert.Throws<ArgumentNullException>(() => SerializationHelper.ToBytes(null, new Sample()));
        }

        [Fact]
        public void ConvertersTurnBoundValuesIntoDisplayValues()
        {
            var culture = CultureInfo.InvariantCulture;

            // The chain the query property grids use: DBNull handling around a Yes/No converter.
            IValueConverter yesNo = new DBNullHandlingConverter { Converter = new BooleanToResourceStringConverter() };
            Assert.Equal("Yes", yesNo.Convert(true, typeof(string), null, culture));
            Assert.Equal("No", yesNo.Convert("0", typeof(string), null, culture));
            Assert.Null(yesNo.Convert(DBNull.Value, typeof(string), null, culture));

            var visibility = new BooleanToVisibilityConverter();
            Assert.Equal(Visibility.Visible, visibility.Convert(true, typeof(Visibility), null, culture));
            Assert.Equal(Visibility.Hidden, visibility.Convert(false, typeof(Visibility), Visibility.Hidden, culture));

            var and = new MultiBooleanAndConverter { TrueResult = "all", FalseResult = "not all" };
            Assert.Equal("all", and.Convert(new object[] { true, true }, typeof(object), null, culture));
            Assert.Equal("not all", and.Convert(new object[] { true, false }, typeof(object), null, culture));
            Assert.Equal(DependencyProperty.UnsetValue, and.Convert(new object[] { true, DependencyProperty.UnsetValue }, typeof(object), null, culture));

            // A cleared percentage field reads as zero.
            Assert.Equal(0d, new PercentageConverter().ConvertBack("", typeof(double), null, culture));
        }

        [Fact]
        public void ConverterRulesForDefaultsOneWayAndBadInput()
        {
            var culture = CultureInfo.InvariantCulture;

            var boolean = new BooleanConverter();
            Assert.Equal(true, boolean.Convert(true, typeof(object), null, culture));
            Assert.Equal(false, boolean.ConvertBack(false, typeof(bool), null, culture));
            Assert.Equal(Binding.DoNothing, boolean.Convert(null, typeof(object), null, culture));
            Assert.Throws<ArgumentException>(() => boolean.Convert(1, typeof(object), null, culture));

            IValueConverter equals = new EqualsConverter();
            Assert.Throws<NotImplementedException>(() => equals.ConvertBack(true, typeof(object), null, culture));
            IMultiValueConverter contained = new IsItemContainedConverter();
            Assert.Equal(true, contained.Convert(new object[] { 2, new List<int> { 1, 2 } }, typeof(bool), null, culture));
            Assert.Throws<NotImplementedException>(() => contained.ConvertBack(true, new[] { typeof(object) }, null, culture));
        }

        [Fact]
        public void CachesAndObservableSetKeepAndReportTheirItems()
        {
            var strings = new BasicCache<int, object>();
            var numbers = new NumberCache();
            var compound = new CompoundCache<int, object>(new ICache<int, object>[] { numbers, strings });

            // Each value goes to the first cache that supports its type.
            Assert.True(compound.SetValue(1, 42));
            Assert.True(compound.SetValue(2, "two"));
            Assert.Equal(1, numbers.Count);
            Assert.Equal(1, strings.Count);
            Assert.Equal(2, compound.Count);
            Assert.Equal("two", compound.GetValue(2));
            Assert.True(compound.Contains(1));
            Assert.Equal(new object[] { 42, "two" }, compound.ToArray());

            var readOnly = new ReadOnlyCompoundCache<int, object>(new IReadOnlyCache<int, object>[] { strings, numbers });
            Assert.True(readOnly.GetValue(1, out var value));
            Assert.Equal(42, value);

            Assert.True(compound.Remove(1));
            Assert.False(compound.Contains(1));
            compound.Clear();
            Assert.Equal(0, compound.Count);

            var set = new ObservableHashSet<string>();
            var changes = new List<NotifyCollectionChangedEventArgs>();
            set.CollectionChanged += (s, e) => changes.Add(e);
            set.Add("a");
            set.Update(new[] { "b", "c" }, new[] { "a" });
            Assert.Equal(new[] { "b", "c" }, set.OrderBy(x => x));
            Assert.Equal(new[] { NotifyCollectionChangedAction.Add, NotifyCollectionChangedAction.Remove, NotifyCollectionChangedAction.Add }, changes.Select(c => c.Action).ToArray());
            Assert.Equal(new object[] { "b", "c" }, changes[2].NewItems.Cast<object>());
        }

        [Fact]
        public void CachesAndSetRefuseWhatTheyCannotHoldAndReportOnlyChanges()
        {
            var compound = new CompoundCache<int, object>(new ICache<int, object>[] { new NumberCache() });
            Assert.False(compound.SetValue(1, "text"));
            Assert.False(compound.Supports(typeof(string)));
            Assert.Null(compound.GetValue(1));
            Assert.False(compound.GetValue(1, out _));
            Assert.False(compound.Remove(1));

            var set = new ObservableHashSet<string>();
            set.Add("a");
            var changes = new List<NotifyCollectionChangedEventArgs>();
            set.CollectionChanged += (s, e) => changes.Add(e);
            Assert.False(set.Add("a"));
            set.Update(new[] { "a" }, new[] { "z" });
            Assert.Empty(changes);
            set.Replace(new[] { "x", "y" });
            Assert.Equal(NotifyCollectionChangedAction.Reset, changes.Single().Action);
            Assert.Equal(new[] { "x", "y" }, set.OrderBy(x => x));
        }

        [Fact]
        public void CollectionsKeepOrderAndContentsAfterARemove()
        {
            var queue = new PriorityQueue<int, int, int>();
            for (int i = 1; i <= 7; i++) queue.Add(i, i, i);
            Assert.True(queue.Remove(1));
            Assert.Equal(new[] { 7, 6, 5, 4, 3, 2 }, queue.ToArray());

            // One key stored in both caches, under values of two types.
            var compound = new CompoundCache<int, object>(new ICache<int, object>[] { new NumberCache(), new BasicCache<int, object>() });
            compound.SetValue(1, 42);
            compound.SetValue(1, "one");
            Assert.True(compound.Remove(1));
            Assert.False(compound.Contains(1));
        }

        [Fact]
        public void NumbersCompareByValue()
        {
            var values = new List<Numeric<int>> { new Numeric<int>(3), new Numeric<int>(1) };
            values.Sort();
            Assert.Equal(new[] { 1, 3 }, values.Select(v => (int)v));
            Assert.True(values.Contains(new Numeric<int>(3)));

            // A decimal run past the int range against a small whole number.
            Assert.True(IntelligentStringComparer.Compare("a3000000000.5", "a5", StringComparison.Ordinal) > 0);
        }

        [Fact]
        public void MigratedTypeBindsAsAGenericArgument()
        {
            var binder = BinaryFormatterFactory.Instance.CreateCompositeBinder();
            Assert.Equal(typeof(HashSet<MemoryBlob>), binder.BindToType(typeof(HashSet<>).Assembly.FullName,
                "System.Collections.Generic.HashSet`1[[LormeNix.Infrastructure.Utilities.MemoryBlob, LormeNix.Infrastructure.Utilities, Version=8.2.0.0, Culture=neutral, PublicKeyToken=null]]"));
            Assert.Equal(typeof(List<MemoryBlob>), binder.BindToType(typeof(List<>).Assembly.FullName,
                "System.Collections.Generic.List`1[[LormeNix.Infrastructure.Utilities.MemoryBlob, LormeNix.Infrastructure.Utilities]]"));
        }

        [Fact]
        public void FileHelperKeepsTheSourceAndCopiesOnlyTheNamedFiles()
        {
            string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string target = source + "-copy";
            Directory.CreateDirectory(Path.Combine(source, "sub"));
            File.WriteAllText(Path.Combine(source, "sub", "a.txt"), "a");
            File.WriteAllText(Path.Combine(source, "sub", "b.txt"), "b");
            try
            {
                Assert.Equal(FileHelper.MoveAllFilesInDirectoryResult.DestinationPathInvalid, FileHelper.MoveAllFilesInDirectory(source, source, out _));
                Assert.True(File.Exists(Path.Combine(source, "sub", "a.txt")));

                Assert.True(FileHelper.CopyFilesInDirectory(source, target, true, null, new[] { "a" }));
                Assert.True(File.Exists(Path.Combine(target, "sub", "a.txt")));
                Assert.False(File.Exists(Path.Combine(target, "sub", "b.txt")));
            }
            finally
            {
                if (Directory.Exists(source)) Directory.Delete(source, true);
                if (Directory.Exists(target)) Directory.Delete(target, true);
            }
        }

        private sealed class NumberCache : BasicCache<int, object>
        {
            public override bool Supports(Type type)
            {
                return type == typeof(int);
            }
        }
    }
}
