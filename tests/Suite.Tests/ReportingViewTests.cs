using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using LormeNix.Reporting.BusinessEntities.ImageLibrary;
using LormeNix.Reporting.View.Converters;
using Xunit;

namespace Suite.Tests
{
    /// <summary>The report windows (part 100): the value converters their bindings use.</summary>
    public class ReportingViewTests
    {
        public enum AliasedSide
        {
            Left = 1,
            Start = 1,
            Right = 2,
        }

        [Fact]
        public void EnumValueToDisplayText_EnumWithAliasedMembers_GivesText()
        {
            // No resource holds this key, so the key itself is the text.
            Assert.Equal("ViewTest_AliasedSide_Right",
                new EnumValueToDisplayTextConverter().Convert(AliasedSide.Right, typeof(string), "ViewTest_{1}_{0}", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void GenericToTypedList_ValueItemsWithNull_CopiesEveryItem()
        {
            var list = (IList)new GenericToTypedListConverter().Convert(new ArrayList { 1, null, 2 }, typeof(IList), null, CultureInfo.InvariantCulture);

            Assert.Equal(new int?[] { 1, null, 2 }, list.Cast<int?>());
        }

        [Fact]
        public void DataLocationToIsChecked_UncheckedButton_LeavesChosenLocation()
        {
            var converter = (IValueConverter)Activator.CreateInstance(typeof(GenericToTypedListConverter).Assembly
                .GetType("LormeNix.Reporting.View.Converters.DataLocationToIsCheckedConverter"), true);

            Assert.Equal(DataLocation.RelativePath, converter.ConvertBack(true, typeof(DataLocation), "RelativePath", CultureInfo.InvariantCulture));
            // The button that the new choice unchecks writes nothing back.
            Assert.Same(Binding.DoNothing, converter.ConvertBack(false, typeof(DataLocation), "AbsolutePath", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ValueToBoolean_UncheckedOption_LeavesChosenValue()
        {
            var converter = new ValueToBooleanConverter();

            Assert.Equal(DataLocation.RelativePath, converter.ConvertBack(true, typeof(DataLocation), "RelativePath", CultureInfo.InvariantCulture));
            // The option that the new choice unchecks writes nothing back.
            Assert.Same(Binding.DoNothing, converter.ConvertBack(false, typeof(DataLocation), "AbsolutePath", CultureInfo.InvariantCulture));
        }
    }
}
