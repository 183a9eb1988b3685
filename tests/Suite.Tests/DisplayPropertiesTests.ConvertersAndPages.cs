using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Infrastructure.BaseClasses;
using LormeNix.Infrastructure.Entity;
using Xunit;

namespace Suite.Tests
{
    public sealed partial class DisplayPropertiesTests
    {
        // The shared converter checks typed text against the limits of the property being edited,
        // not those of the Distance it showed last.
        [Fact]
        public void ATypedLengthIsCheckedAgainstTheLimitsOfTheEditedProperty()
        {
            Typed("50", 0, 100);
            var other = new Member { Length = new Distance(0, 0, 12) };
            var error = Assert.Throws<NotSupportedException>(() => TypeDescriptor.GetConverter(typeof(Distance)).ConvertFrom(new GridContext(other, nameof(Member.Length)), null, "50"));
            Assert.Equal("The value 50 mm is out of range. Enter a value from 0 mm to 12 mm.", error.Message);
        }

        // A term that is no length makes the whole expression count as 0, not the other terms' sum.
        [Fact]
        public void AnExpressionWithATermThatIsNoLengthIsRefused()
        {
            Assert.Throws<NotSupportedException>(() => Typed("=10 + x", 1, 100));
        }

        private sealed class Roof
        {
            public Slope Pitch { get; set; }
        }

        // Text that is no slope is refused, not taken for a flat slope within the limits.
        [Fact]
        public void TextThatIsNoSlopeIsRefused()
        {
            Typed("1", 0, 10);
            var roof = new Roof { Pitch = new Slope(0.5f, 0, 1.5f) };
            Assert.Throws<NotSupportedException>(() => TypeDescriptor.GetConverter(typeof(Slope)).ConvertFrom(new GridContext(roof, nameof(Roof.Pitch)), null, "x"));
        }

        // A child moved forward ends at the index it is moved to, among display properties and
        // among settings alike.
        [Fact]
        public void AChildMovedForwardEndsAtItsTargetIndex()
        {
            var a = new PropertyGridListContainer("A");
            var display = new DisplayPropertiesCollection { a, new PropertyGridListContainer("B"), new PropertyGridListContainer("C") };
            Assert.True(display.ReOrderChild(a, 0, 2));
            Assert.Same(a, display[2]);

            var x = new LibraryFavoritesList("X");
            var settings = new LibraryFavoritesList("List");
            settings.Add(x);
            settings.Add(new LibraryFavoritesList("Y"));
            settings.Add(new LibraryFavoritesList("Z"));
            Assert.True(settings.ReOrderChild(x, 0, 2));
            Assert.Same(x, settings[2]);
        }

        // Part 313's fascia pages of a plane, as the grid lists their rows: a page without fascia
        // settings shows no row (each would read the missing settings), and a northlight plane's
        // page shows no rake row.
        [Fact]
        public void AFasciaPageWithoutSettingsShowsNoRowAndANorthlightsNoRakeRow()
        {
            Assert.Empty(new DisplayPropertiesPlaneAutoFascia((IAutoFasciaProperties)null).GetProperties().Cast<PropertyDescriptor>().Where(row => row.IsBrowsable));
            Assert.Empty(new DisplayPropertiesPlaneAutoStructFascia((IAutoFasciaProperties)null).GetProperties().Cast<PropertyDescriptor>().Where(row => row.IsBrowsable));

            var fascia = new PropertiesPlaneAutoFascia(FasciaType.Gable) { AutoFasciaGenerationType = AutoFasciaGeneration.Material, FasciaAtRakeGenerationType = FasciaAtRakeGeneration.Material };
            var northlight = new DisplayPropertiesPlaneAutoFascia(fascia) { OnNorthlight = true };
            Assert.DoesNotContain(northlight.GetProperties().Cast<PropertyDescriptor>(), row => row.IsBrowsable && row.Name.Contains("Rake"));
        }
    }
}
