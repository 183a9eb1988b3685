using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.UI.Validation;
using LormeNix.Foundation.UI.Validation.Configuration;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Foundation.Validation;
using RuleManager = LormeNix.Foundation.UI.Validation.RuleManager;
using Xunit;

namespace Suite.Tests
{
    public class FoundationUITests
    {
        private sealed class FakeProgressWindow : IProgressDialogWindow
        {
            public int Closed;
            public IProgressDialogWindowViewModel ViewModel { get; set; }
            public bool? ShowDialog() => true;
            public void Close() => Closed++;
        }

        [Fact]
        public void ProgressDialogCommandsCanExecuteAndRun()
        {
            var window = new FakeProgressWindow();
            var viewModel = new ProgressDialogWindowViewModel(window);

            Assert.Same(viewModel, window.ViewModel);
            Assert.True(viewModel.OKCommand.CanExecute(null));
            viewModel.OKCommand.Execute(null);
            Assert.Equal(1, window.Closed);
        }

        [Fact]
        public void SmtpSettingsReportBrokenRuleForPortOutOfRange()
        {
            var settings = new SMTPSettingsViewModel { UseSpecificPort = true, ServerPort = 70000 };

            BrokenRule rule = Assert.Single(settings.Validate());
            Assert.True(rule.IsMessage);
            Assert.Contains("65535", rule.MessageOrMessageID);
        }

        [Fact]
        public void SmtpSettingsCheckThePortOnlyWhenASpecificPortIsUsed()
        {
            var settings = new SMTPSettingsViewModel { UseSpecificPort = true, ServerPort = 25 };
            Assert.Empty(settings.Validate());

            settings.ServerPort = 0;
            settings.UseSpecificPort = false;
            Assert.Empty(settings.Validate());
        }

        [Fact]
        public void ErrorMessageConverterFormatsMessageRulesAndPassesStrings()
        {
            var converter = new ErrorMessageConverter();
            var rule = new BrokenRule("Port {0} is invalid", new[] { "0" }, null) { IsMessage = true };

            Assert.Equal("Port 0 is invalid", converter.Convert(rule, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal("plain", converter.Convert("plain", typeof(string), null, CultureInfo.InvariantCulture));
        }

        // One rule of a property "Entity.Value" as a module's ValidationRules.xml declares it, read
        // as RuleManager.Load reads it and handed out by RuleManager.GetRules.
        private static RuleBase LoadRule(string ruleXml, string propertyAttributes = "")
        {
            string xml = "<ValidationSettings><ValidationObjects><ValidationObject Name=\"Entity\"><Properties>"
                + "<Property Name=\"Value\" " + propertyAttributes + "><RuleGroups><RuleGroup><Rules>" + ruleXml
                + "</Rules></RuleGroup></RuleGroups></Property></Properties></ValidationObject></ValidationObjects></ValidationSettings>";
            var assembly = typeof(FoundationUITests).Assembly;
            RuleManager.Instance.Rules[assembly.FullName] = (ValidationSettings)new XmlSerializer(typeof(ValidationSettings)).Deserialize(new StringReader(xml));
            return Assert.Single(RuleManager.Instance.GetRules(assembly, "Value", new RulesPathInfo("Entity", "Value")));
        }

        [Fact]
        public void FormatRulesAcceptPlainNumbersRequireASpecialCharacterAndRefuseAMissingValue()
        {
            var culture = CultureInfo.InvariantCulture;
            RuleBase numeric = LoadRule("<Format Type=\"NumericText\" />");
            Assert.True(numeric.Validate("123", culture).IsValid);
            Assert.True(numeric.Validate("-4.5", culture).IsValid);
            Assert.False(numeric.Validate("12a", culture).IsValid);
            // A value the property does not allow to be empty fails instead of throwing.
            Assert.False(numeric.Validate(null, culture).IsValid);

            RuleBase password = LoadRule("<Format Type=\"Password\" />");
            Assert.True(password.Validate("Abcdef1!", culture).IsValid);
            Assert.False(password.Validate("Abcdefg1", culture).IsValid);
        }

        [Fact]
        public void ExcludedCurrencySymbolFollowsTheCultureOfEachCallWhateverItsLength()
        {
            RuleBase range = LoadRule("<Range Min=\"0\" MinOperator=\"GreaterThanOrEqual\" />", "ExcludeSymbol=\"CurrentCurrencySymbol\"");
            var dollars = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            dollars.NumberFormat.CurrencySymbol = "$";
            var kroner = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            kroner.NumberFormat.CurrencySymbol = "kr";

            Assert.True(range.Validate("$50", dollars).IsValid);
            Assert.True(range.Validate("50kr", kroner).IsValid);
            Assert.True(range.Validate("kr50", kroner).IsValid);
            Assert.False(range.Validate("kr-5", kroner).IsValid);

            // A symbol longer than the value is not in it, and the value is checked as it is.
            var francs = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            francs.NumberFormat.CurrencySymbol = "CHF";
            Assert.True(range.Validate("12", francs).IsValid);
        }
    }
}
