using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlveRen;
using CSUtil;
using CSUtil.Logging;
using ProtoBuf;
using Serilog.Events;
using Xunit;

namespace Suite.Tests
{
    public class AlveRenCSUtilTests
    {
        // Written the way the design engine writes a payload (StreamUtil) and read the way it reads one.
        private static T RoundTrip<T>(T instance)
        {
            return Serializer.Deserialize<T>(new MemoryStream(StreamUtil.SerializeToByteArray(instance)));
        }

        private static Dictionary<string, object> Values(object instance)
        {
            return instance.GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(instance));
        }

        [Fact]
        public void ConnectionInputAndAnalysisSettingReadBackEqual()
        {
            var connection = new ConnectionInput
            {
                numPlies = 3, aEdge = 1.5, plyThickness = 1.75, minMemberDepth = 9.25, maxMemberDepth = 24,
                connectionType = ConnectionTypeEnum.SCREWS, pennyWeight = 16, diameter = 0.25, capacity = 1250.5,
                ocSpacing = 12, numRows = 2, maxSideLoad = 800, description = "3-ply screwed", emfID = 42,
                loadingType = ConnectionInput.ConnectionLoadTypeEnum.LinearSide, patternType = PatternTypeEnum.ALIGNED,
                vendor = ConnectorVendorEnum.kFastenerNeutral,
            };
            var setting = new AnalysisSetting
            {
                ID = 7, name = "Live load deflection", precision = 2, choiseList = "240;360;480", exposeToUser = true,
                defaultValue = "360", hasDefault = true, unitsTypeEnum = AnalysisSetting.UnitsTypeEnum.kkNpM2Fmt,
            };

            var connectionBack = RoundTrip(connection);
            var settingBack = RoundTrip(setting);

            Assert.NotSame(connection, connectionBack);
            Assert.Equal(Values(connection), Values(connectionBack));
            Assert.Equal(Values(setting), Values(settingBack));
            Assert.Equal(42, (int)settingBack.unitsTypeEnum);
        }

        [Fact]
        public void DefaultsAreNotWrittenAndAnEmptyMessageReadsTheInitializers()
        {
            Assert.Empty(StreamUtil.SerializeToByteArray(new ConnectionInput()));

            var empty = Serializer.Deserialize<ConnectionInput>(new MemoryStream());
            Assert.Equal(ConnectionTypeEnum.NOCONNECTION, empty.connectionType);
            Assert.Equal(ConnectionInput.ConnectionLoadTypeEnum.ConcAxial, empty.loadingType);
            Assert.Equal(PatternTypeEnum.STAGGERED, empty.patternType);
            Assert.Equal("", empty.description);

            // A null description is not written and comes back as the empty default.
            Assert.Equal("", RoundTrip(new ConnectionInput { description = null, numPlies = 2 }).description);
            // ConnectionInputData's emfID defaults to -1, so a 0 is written and survives.
            Assert.Equal(0, RoundTrip(new ConnectionInputData { emfID = 0 }).emfID);
            Assert.Equal(-1, Serializer.Deserialize<ConnectionInputData>(new MemoryStream()).emfID);
        }

        [Fact]
        public void SolutionCarriesValidationErrorsAsCodePage1252Text()
        {
            var solution = new Solution();
            solution.validationErrorColl.Add(new RenteVio.ValidationResult { description = StringUtil.GetByteArrayFromString("Span > 20' ±5°") });
            solution.validationErrorColl.Add(new RenteVio.ValidationResult());

            var back = RoundTrip(solution);

            Assert.Equal(2, back.validationErrorColl.Count);
            Assert.Equal("Span > 20' ±5°", StringUtil.GetStringFromByteArray(back.validationErrorColl[0].description));
            Assert.Equal("", StringUtil.GetStringFromByteArray(back.validationErrorColl[1].description));
        }

        [Fact]
        public void MathAndStringHelpersComputeTheirResults()
        {
            // The tolerance bound is inclusive.
            Assert.True(MathFunctions.ApproxEquals(1.0, 1.5, 0.5));
            Assert.False(MathFunctions.ApproxEquals(1.0, 1.5001, 0.5));
            Assert.True(MathFunctions.ApproxEquals(2.5f, 2.0f, 0.5f));

            // Code page 1252: one byte a character, and the accented letters keep their code.
            byte[] bytes = StringUtil.GetByteArrayFromString("Größe 5°");
            Assert.Equal(8, bytes.Length);
            Assert.Equal(0xF6, bytes[2]);
            Assert.Equal(0xB0, bytes[7]);
            Assert.Equal("Größe 5°", StringUtil.GetStringFromByteArray(bytes));
        }

        [Fact]
        public void ApproxEqualsRejectsNaNAndZeroToleranceIsExact()
        {
            Assert.False(MathFunctions.ApproxEquals(double.NaN, double.NaN, double.PositiveInfinity));
            Assert.False(MathFunctions.ApproxEquals(float.NaN, 1f, 10f));
            Assert.True(MathFunctions.ApproxEquals(0.1, 0.1, 0));
            Assert.False(MathFunctions.ApproxEquals(1f, 1.0001f, 0f));
        }

        [Fact]
        public void StringHelpersTreatNullAsEmpty()
        {
            Assert.Equal("", StringUtil.GetStringFromByteArray(null));
            Assert.Equal("", StringUtil.GetStringFromByteArray(new byte[0]));
            Assert.Empty(StringUtil.GetByteArrayFromString(null));
        }

        private class FailingStream : MemoryStream
        {
            public override int Read(byte[] buffer, int offset, int count) { throw new IOException("broken"); }
        }

        [Fact]
        public void StreamToByteArrayReadsOnFromThePositionAndSwallowsFailures()
        {
            var stream = new MemoryStream(new byte[] { 1, 2, 3, 4, 5 }) { Position = 2 };
            Assert.Equal(new byte[] { 3, 4, 5 }, StreamUtil.StreamToByteArray(stream));
            Assert.Empty(StreamUtil.StreamToByteArray(stream));
            Assert.Empty(StreamUtil.StreamToByteArray(null));
            Assert.Empty(StreamUtil.StreamToByteArray(new FailingStream { Capacity = 4 }));
            // A type that is no protocol-buffer contract cannot be written: the failure reaches the caller.
            Assert.Throws<InvalidOperationException>(() => StreamUtil.SerializeToByteArray(new object()));
        }

        [Fact]
        public void ALogLineReachesTheFileSink()
        {
            string message = "Connection check " + Guid.NewGuid();

            Logger.Log(message, LoggingLevel.Warning);

            string file = new DirectoryInfo(LoggerHelper.LogFolderPath).GetFiles("RallaVia*.log")
                .OrderBy(f => f.LastWriteTimeUtc).Last().FullName;
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                string line = reader.ReadToEnd().Split('\n').Single(l => l.Contains(message));
                Assert.Contains("[WRN] " + message, line);
            }
        }

        private class CollectingSink : Serilog.Core.ILogEventSink
        {
            public readonly List<LogEvent> Events = new List<LogEvent>();
            public void Emit(LogEvent logEvent) { Events.Add(logEvent); }
        }

        [Fact]
        public void LogByLevelMapsEachLevelAndPassesTheException()
        {
            var sink = new CollectingSink();
            var logger = new Serilog.LoggerConfiguration().MinimumLevel.Verbose().WriteTo.Sink(sink).CreateLogger();

            foreach (LoggingLevel level in Enum.GetValues(typeof(LoggingLevel)))
            {
                LoggerHelper.LogByLevel(logger, level.ToString(), level);
            }
            var error = new InvalidOperationException("bad span");
            LoggerHelper.LogByLevel(logger, error, "with error", LoggingLevel.Error);
            LoggerHelper.LogByLevel(logger, "outside the enum", (LoggingLevel)99);

            Assert.Equal(new[] { LogEventLevel.Debug, LogEventLevel.Information, LogEventLevel.Warning, LogEventLevel.Error, LogEventLevel.Fatal, LogEventLevel.Error },
                sink.Events.Select(e => e.Level).ToArray());
            Assert.Equal("Warning", sink.Events[2].MessageTemplate.Text);
            Assert.Same(error, sink.Events[5].Exception);
        }

        [Fact]
        public void ContextFormattingKeepsOnlyTheFileNameAndDropsAnEmptyBracket()
        {
            Assert.Equal("Saved Core [at Foo.cs -> Bar:12]", LoggerHelper.FormatMessageWithContext("Saved", "/build/src/Foo.cs", "Bar", 12, "Core"));
            Assert.Equal("Saved [at  -> Bar:]", LoggerHelper.FormatMessageWithContext("Saved", null, "Bar", null));
            Assert.Equal("Saved ", LoggerHelper.FormatMessageWithContext("Saved", null, null, null));
        }
    }
}
