using System;
using System.Collections.Generic;
using System.IO;
using Daldaren.Reflection;
using Daldaren.SettingsManagement;
using Xunit;

// A type declared outside any namespace, as a plug-in or script class may be.
public sealed class DaldarenUtilitiesTestsGlobalPart
{
    public int Length = 12;
}

namespace Suite.Tests
{
    // Part 328 (Utilities.dll): member paths set through reflection, the field walker, and the
    // settings files that objects are written to and read from.
    public sealed partial class DaldarenUtilitiesTests
    {
        private struct Offset
        {
            public int X;
        }

        private sealed class Placement
        {
            public Offset Offset;
        }

        [Fact]
        public void SettingAFieldInsideAStructMemberChangesTheOwningObject()
        {
            var placement = new Placement();

            Assert.True(Reflector.SetValue(placement, "Offset.X", 7));

            Assert.Equal(7, placement.Offset.X);
        }

        private sealed class Holder
        {
            public object Part = new DaldarenUtilitiesTestsGlobalPart();
        }

        [Fact]
        public void FieldWalkSkippingSystemTypesReachesATypeOutsideAnyNamespace()
        {
            var holder = new Holder();
            var owners = new List<object>();

            new FieldReflectionExecutor(ReflectionExecutorFlags.SkipSystemTypes)
                .Process(holder, field => field.Name == "Length", (field, owner) => owners.Add(owner));

            Assert.Equal(new[] { holder.Part }, owners);
        }

        private enum Finish
        {
            Raw,
            Primed,
            Painted
        }

        private class SettingsBase
        {
            private int spacing = 16;

            public int Spacing { get { return spacing; } }

            public void Widen() { spacing = 24; }
        }

        // Settings name the file after ToString, so each object points at its own file in the
        // temporary folder.
        private sealed class FrameSettings : SettingsBase
        {
            private readonly string fileStem;
            public Finish Finish = Finish.Raw;

            public FrameSettings(string fileStem) { this.fileStem = fileStem; }

            public override string ToString() { return fileStem; }
        }

        private static void WithSettingsFile(Action<string> use)
        {
            string stem = Path.Combine(Path.GetTempPath(), "DaldarenSettings" + Guid.NewGuid().ToString("N"));
            try
            {
                use(stem);
            }
            finally
            {
                File.Delete(stem + ".User.XML");
            }
        }

        [Fact]
        public void EnumSettingWrittenToANewFileIsReadBack()
        {
            WithSettingsFile(stem =>
            {
                Settings.Write(new FrameSettings(stem) { Finish = Finish.Painted }, "Frame", Settings.SettingTypeID.User);

                var read = new FrameSettings(stem);
                Settings.Read(read, "Frame", Settings.SettingTypeID.User);

                Assert.Equal(Finish.Painted, read.Finish);
            });
        }

        [Fact]
        public void BaseClassSettingWrittenToANewFileIsReadBack()
        {
            WithSettingsFile(stem =>
            {
                var written = new FrameSettings(stem);
                written.Widen();
                Settings.Write(written, "Frame", Settings.SettingTypeID.User);

                var read = new FrameSettings(stem);
                Settings.Read(read, "Frame", Settings.SettingTypeID.User);

                Assert.Equal(24, read.Spacing);
            });
        }
    }
}
