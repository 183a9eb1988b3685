using System;
using System.Collections.Generic;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.LabelTemplateParsing;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 323 (ServiceInterfaces.dll): filling a material label from its template, plain tokens
    // or an IF expression; an option's saved properties compared with the current ones.
    public sealed class DaldarenServiceInterfacesTests
    {
        // Settings an entity keeps in its option state, as the holdown and opening assembly do.
        [Serializable]
        private sealed class SupportSettings : PropertiesBase
        {
            public float Width;
            public EntityBase Support;
            public Dictionary<SupportSettings, int> Counts = new Dictionary<SupportSettings, int>();

            public override void InitializeDefaultValues()
            {
            }
        }

        private static bool SameOptionState(SupportSettings saved, SupportSettings current, out List<PropertyDetail> changes)
        {
            var state = new OptionModifyPropertyData(0, saved);
            bool same = state.CompareContents(new OptionModifyPropertyData(0, current));
            changes = state.PropertyChanges;
            return same;
        }

        [Fact]
        public void SettingsKeyedBySettingsDifferWhenAKeyMatchesNoneOfTheOtherKeys()
        {
            var saved = new SupportSettings();
            saved.Counts.Add(new SupportSettings { Width = 1 }, 1);
            saved.Counts.Add(new SupportSettings { Width = 2 }, 2);
            var current = new SupportSettings();
            current.Counts.Add(new SupportSettings { Width = 1 }, 1);
            current.Counts.Add(new SupportSettings { Width = 5 }, 2);

            // The width 2 key, tried against the width 1 key first, still has to match the width 5 key.
            Assert.False(SameOptionState(saved, current, out List<PropertyDetail> changes));
            Assert.Equal("Counts", Assert.Single(changes).PropertyName);
        }

        [Fact]
        public void ACopyOfTheSameEntityInTheSettingsIsNoChangeAndAnotherEntityIs()
        {
            var support = new Daldaren.Entity.TextBlockCell();
            var saved = new SupportSettings { Width = 3, Support = support };

            // A copy has the entity's identity.
            Assert.True(SameOptionState(saved, new SupportSettings { Width = 3, Support = (EntityBase)support.Clone() }, out List<PropertyDetail> changes));
            Assert.Empty(changes);
            Assert.False(SameOptionState(saved, new SupportSettings { Width = 3, Support = new Daldaren.Entity.TextBlockCell() }, out changes));
            Assert.Equal("Support", Assert.Single(changes).PropertyName);
        }

        private static MaterialLabelTokenTemplateData Stud(string ply, string quantity)
        {
            return new MaterialLabelTokenTemplateData
            {
                LabelTokenSpecies = "SPF",
                LabelTokenGrade = "No.2",
                LabelTokenSize = "2x4",
                LabelTokenPly = ply,
                LabelTokenQuantity = quantity,
                LabelTokenThinned = true
            };
        }

        [Fact]
        public void AMaterialLabelTakesTheMaterialsValues()
        {
            string template = "%QuantityPrefix%%Quantity%%QuantitySuffix% %Size%%Ply% %Species% %Grade%";

            // The ply goes after the size with a dash; a quantity of two or more fills its token.
            Assert.Equal("%QuantityPrefix%3%QuantitySuffix% 2x4-2 SPF No.2", LabelTemplateParserHelper.MaterialLabelTokenParser(template, Stud("2", "3")));
            // One ply and a quantity of one are left out, with the quantity's prefix and suffix.
            Assert.Equal(" 2x4 SPF No.2", LabelTemplateParserHelper.MaterialLabelTokenParser(template, Stud("1", "1")));
        }

        [Fact]
        public void AnIfTemplateChoosesItsBranchByTheMaterial()
        {
            Assert.True(LabelTemplateParserHelper.IsExpressionTemplate("if(%Thinned%,Thin,Full)"));
            Assert.Equal("Thin", LabelTemplateParserHelper.EvaluateExpressionTemplate(Stud("1", "1"), "if(%Thinned%,Thin,Full)"));

            // A plain template is left as it is.
            Assert.Equal("%Species%", LabelTemplateParserHelper.EvaluateExpressionTemplate(Stud("1", "1"), "%Species%"));
        }

        [Fact]
        public void AnIfWhoseConditionIsNotBooleanLeavesTheTemplate()
        {
            // The IF throws on a condition that is text; the label falls back to the template.
            Assert.Equal("if(%Species%,A,B)", LabelTemplateParserHelper.EvaluateExpressionTemplate(Stud("1", "1"), "if(%Species%,A,B)"));
        }
    }
}
