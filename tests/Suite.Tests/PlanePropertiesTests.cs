using System.IO;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    // Part 313 (PropertiesPlane.dll): a plane's truss mod file, read through the grid's file
    // location (the part's internal TMod), gives the plane's mod variables.
    public class PlanePropertiesTests
    {
        private static string WriteTMod(string text)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, text);
            return file;
        }

        [Fact]
        public void TModFileGivesItsVariablesAndAMissingFileNone()
        {
            string file = WriteTMod("hdr *\nVAR = W 1,a,b,10,20,15\n*\n");
            var display = new DisplayPropertiesPlane(new PropertiesPlane());

            display.TModFileLocation = file;

            Assert.Equal(file, display.Properties.TModFilePath);
            ModVariable variable = Assert.Single(display.Properties.ModVariables);
            Assert.Equal("W1", variable.Name);
            Assert.Equal("10", variable.Description);
            Assert.Equal("20", variable.ValueType);
            Assert.Equal("15", variable.Value);

            display.TModFileLocation = Path.Combine(Path.GetTempPath(), "no-such-dir", "missing.tmd");

            Assert.Empty(display.Properties.ModVariables);
            File.Delete(file);
        }

        [Fact]
        public void TheSameTModFileAgainKeepsTheEnteredValues()
        {
            string file = WriteTMod("hdr *\nVAR = W 1,a,b,10,20,15\nREM = x\n*\n");
            var display = new DisplayPropertiesPlane(new PropertiesPlane());
            display.TModFileLocation = file;
            display.TModVrbl0 = "18";

            display.TModFileLocation = file;

            Assert.Equal("18", display.TModVrbl0);
            Assert.Single(display.Properties.ModVariables);
            File.Delete(file);
        }
    }
}
