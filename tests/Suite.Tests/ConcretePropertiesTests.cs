using System;
using Daldaren.LocalizedStrings;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 309 (Daldaren.Shared.DisplayProperties.dll): the concrete add-in's defaults.
    public class ConcretePropertiesTests
    {
        [Fact]
        public void DefaultsAreFourFeetDeepAtZeroInTheDefaultScheme()
        {
            var concrete = new ConcreteProperties();
            Assert.Equal(UnitsFactory.DefaultInstance.DistanceToInternal(4, Units.LengthUnits.Feet), concrete.Depth);
            Assert.Equal(0f, concrete.Elevation);
            Assert.Equal(Strings.Text(Strings.ID.Default), concrete.SelectedSchemeName);
        }

        [Fact]
        public void CopyKeepsTheSchemeAndMatchesItsSource()
        {
            var concrete = new ConcreteProperties { SchemeID = Guid.NewGuid(), Depth = 6f, Elevation = 2f };
            var copy = new ConcreteProperties(concrete);
            Assert.Equal(concrete.SchemeID, copy.SchemeID);
            Assert.True(copy.IsEqual(concrete));
        }
    }
}
