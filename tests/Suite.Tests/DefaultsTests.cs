using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using LormeNix.Defaults;
using LormeNix.Defaults.Interfaces.Desinfo;
using LormeNix.MaterialManagement.BusinessInterfaces;
using Xunit;

namespace Suite.Tests
{
    // Part 234 (LormeNix.Defaults.dll): pooled fixity tokens and deflection constants, deflection
    // parameters and the simple design status.
    public sealed class DefaultsTests : IClassFixture<DefaultsTests.Domain>
    {
        // The pools are process-wide: the pooled values are made in a domain of their own.
        // Not unloaded: after an unload Mono aborts on the generic code the domains shared.
        public sealed class Domain
        {
            public Domain()
            {
                AppDomain domain = AppDomain.CreateDomain("defaults", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                Program = (PoolProgram)domain.CreateInstanceAndUnwrap(typeof(PoolProgram).Assembly.FullName, typeof(PoolProgram).FullName);
            }

            public PoolProgram Program { get; }
        }

        public sealed class PoolProgram : MarshalByRefObject
        {
            private static T RoundTrip<T>(T value)
            {
                var formatter = new BinaryFormatter();
                using (var stream = new MemoryStream())
                {
                    formatter.Serialize(stream, value);
                    stream.Position = 0;
                    return (T)formatter.Deserialize(stream);
                }
            }

            private static string Show(DeflectionConstant constant)
            {
                return constant.AllowableLR + " " + constant.AllowableMaxDeflectionLimit + " " + constant.MinimumForRatioTest;
            }

            public string[] PooledValues()
            {
                FixityToken t = FixityToken.NewInstance(MAT_FIXITY.FIX_DEPTH, 10, 2, 0, 0);
                FixityToken deeper = FixityToken.NewInstance_MaxDepth(t, 12);
                DeflectionConstant constant = DeflectionConstant.New(360, 0.5f, null);
                return new[]
                {
                    ReferenceEquals(t, FixityToken.NewInstance(MAT_FIXITY.FIX_DEPTH, 10, 2, 0, 0)).ToString(),
                    ReferenceEquals(t, deeper) + " " + t.MaxDepth + " " + deeper.MaxDepth,
                    ReferenceEquals(t, RoundTrip(t)).ToString(),
                    Show(constant) + " " + (constant.MinimumForRatioTest == DeflectionConstant.New().MinimumForRatioTest),
                };
            }

            public string[] FixityFlags()
            {
                FixityToken t = FixityToken.NewInstance(MAT_FIXITY.FIX_DEPTH, 10, 2, 1, 0.5f);
                FixityToken graded = FixityToken.NewInstance_FixGrade(t, true);
                FixityToken sized = FixityToken.NewInstance_FixityType(t, MAT_FIXITY.FIXED_SIZE);
                return new[]
                {
                    // The token's fixity carries the type and all four bounds back into the pool.
                    ReferenceEquals(t, FixityToken.NewInstance(t.Fixity)).ToString(),
                    t.IsFixGrade + " " + graded.IsFixGrade + " " + graded.IsFixDepth + " " + graded.MinDepth + " " + graded.MinThickness,
                    ReferenceEquals(t, FixityToken.NewInstance_FixGrade(graded, false)).ToString(),
                    t.IsFixSize + " " + sized.IsFixSize + " " + sized.IsFixThickness,
                    (FixityToken.Intern(null) == null).ToString(),
                };
            }

            public string[] DerivedConstants()
            {
                DeflectionConstant source = DeflectionConstant.New(360, 1.5f, 24f);
                return new[]
                {
                    Show(DeflectionConstant.New()),
                    Show(DeflectionConstant.New_AllowableLR(240, source)),
                    Show(DeflectionConstant.New_AllowableMaxDeflectionLimit(2f, null)),
                    Show(DeflectionConstant.New_MinimumForRatioTest(12f, source)),
                    // Same ratio, other limit: one hash, two values.
                    ReferenceEquals(source, DeflectionConstant.New(360, 2f, 24f)) + " " + ReferenceEquals(source, DeflectionConstant.New(source)),
                };
            }

            public string[] Parameters()
            {
                var parameter = new DeflectionParameter();
                parameter.TopChordPanelDeflectionConstant = DeflectionConstant.New(240, 1f, 0f);
                parameter.CantileverDeflectionConstant = DeflectionConstant.New(180, 2f, 0f);
                // Saved before the floor joist limits were set: they take the top chord's and the
                // cantilever's.
                DeflectionParameter loaded = RoundTrip(parameter);

                var limits = new DeflectionLimits { LoadsetName = "Live", TestNumber = 3 };
                limits.DeflectionParam.WebDeflectionConstant = DeflectionConstant.New(120, 3f, 0f);
                var copy = new DeflectionLimits();
                copy.Copy(limits);
                var clone = (DeflectionLimits)limits.Clone();
                return new[]
                {
                    (parameter.FloorJoistDeflectionConstant == null).ToString(),
                    ReferenceEquals(loaded.TopChordPanelDeflectionConstant, parameter.TopChordPanelDeflectionConstant) + " " +
                        ReferenceEquals(loaded.FloorJoistDeflectionConstant, parameter.TopChordPanelDeflectionConstant) + " " +
                        ReferenceEquals(loaded.FloorJoistCantileverDeflectionConstant, parameter.CantileverDeflectionConstant),
                    copy.LoadsetName + " " + copy.TestNumber + " " + ReferenceEquals(copy.DeflectionParam, limits.DeflectionParam) + " " +
                        Show(copy.DeflectionParam.WebDeflectionConstant),
                    ReferenceEquals(clone.DeflectionParam, limits.DeflectionParam) + " " + Show(clone.DeflectionParam.WebDeflectionConstant),
                };
            }
        }

        private readonly PoolProgram _program;

        public DefaultsTests(Domain domain)
        {
            _program = domain.Program;
        }

        [Fact]
        public void EqualValuesShareOnePooledInstance()
        {
            Assert.Equal(new[] { "True", "False 10 12", "True", "360 0.5 0 True" }, _program.PooledValues());
        }

        [Fact]
        public void FixityTokensChangeOneFlagOrBoundAndKeepTheRest()
        {
            Assert.Equal(new[] { "True", "False True True 1 0.5", "True", "False True True", "True" }, _program.FixityFlags());
        }

        [Fact]
        public void DerivedDeflectionConstantsTakeTheRestFromTheSourceOrTheDefault()
        {
            Assert.Equal(new[] { "0 99 0", "240 1.5 24", "0 2 0", "360 1.5 12", "False True" }, _program.DerivedConstants());
        }

        [Fact]
        public void DeflectionParametersLoadOlderDataAndLimitsCopyIntoTheirOwnParameters()
        {
            Assert.Equal(new[] { "True", "True True True", "Live 3 False 120 3 0", "False 120 3 0" }, _program.Parameters());
        }

        [Theory]
        [InlineData(DesignStatus.NonStructural | DesignStatus.NotDesigned, SimpleDesignStatus.NonStructural)]
        [InlineData(DesignStatus.NotDesigned | DesignStatus.Failed, SimpleDesignStatus.NotDesigned)]
        [InlineData(DesignStatus.Designed | DesignStatus.ValidationRequired, SimpleDesignStatus.Failed)]
        [InlineData(DesignStatus.Designed, SimpleDesignStatus.Designed)]
        [InlineData(DesignStatus.DesignWithWarnings | DesignStatus.NonCertified, SimpleDesignStatus.NonCertified)]
        [InlineData(DesignStatus.DesignWithWarnings, SimpleDesignStatus.DesignedWithWarnings)]
        [InlineData(DesignStatus.Warnings, SimpleDesignStatus.Failed)]
        public void TheSimpleDesignStatusFollowsItsPrecedence(DesignStatus status, SimpleDesignStatus simple)
        {
            Assert.Equal(simple, DesignUtilities.GetSimpleDesignStatus(status));
        }
    }
}
