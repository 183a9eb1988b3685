using System.Collections.Generic;
using System.Linq;
using MacroHelpers.UserTest;
using OrderProcessingCore.Enums;
using OrderProcessingCore.Interfaces;
using OrderProcessingCore.Utilities;
using Xunit;

namespace Suite.Tests
{
    // Part 013: an order's tasks checked before the order runs.
    public sealed class OrderProcessingTests
    {
        private sealed class Parameter : ITaskParameter
        {
            public string Name { get; set; }

            public string Value { get; set; }
        }

        private sealed class OrderTask : ITask
        {
            public OrderTask(CommandID command, params string[] nameValues)
            {
                Command = command;
                Parameters = Enumerable.Range(0, nameValues.Length / 2).Select(i => new Parameter { Name = nameValues[2 * i], Value = nameValues[2 * i + 1] }).ToList();
            }

            public CommandID Command { get; }

            public IEnumerable<ITaskParameter> Parameters { get; }
        }

        [Fact]
        public void ANewTaskWithAJobFileIsValid()
        {
            Assert.True(OrderMacroFactory.Validate(new OrderTask(CommandID.New, "FilePath", "a.mmdl"), out List<TestRunErrorMessage> errors));
            Assert.Empty(errors);
        }

        [Fact]
        public void AWrongExtensionOrAMissingFilePathGivesErrors()
        {
            Assert.False(OrderMacroFactory.Validate(new OrderTask(CommandID.New, "FilePath", "a.txt"), out List<TestRunErrorMessage> wrongExtension));
            Assert.NotEmpty(wrongExtension);
            Assert.False(OrderMacroFactory.Validate(new OrderTask(CommandID.New), out List<TestRunErrorMessage> missing));
            Assert.NotEmpty(missing);
            Assert.False(OrderMacroFactory.Validate(new OrderTask(CommandID.ImportIFC, "FilePath", "a.mmdl"), out List<TestRunErrorMessage> notIfc));
            Assert.NotEmpty(notIfc);
            Assert.True(OrderMacroFactory.Validate(new OrderTask(CommandID.ImportIFC, "FilePath", "a.ifc"), out _));
        }
    }
}
