using System.Globalization;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.Dialogs;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.Foundation.Validation;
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
    }
}
