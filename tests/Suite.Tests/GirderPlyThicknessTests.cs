using System;
using System.Linq;
using System.Xml;
using LormeNix.ConnectionDesign.API;
using LormeNix.ConnectionDesign.Data;
using LormeNix.ConnectionDesign.Engine;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;
using LormeNix.Foundation.Units;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// A girder's plies in a hanger design (part 130's connection, 106's design): counted once.
    /// </summary>
    public class GirderPlyThicknessTests
    {
        [Fact]
        public void ATwoPlyGirderOfOneAndAHalfInchesIsTakenAsThreeInchesThick()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            Guid hangerId;
            XmlDocument doc = ConnectionDesignTests.OneHangerDocument(out hangerId);
            // The hanger's carrier takes 2.5 to 3.5 thick: neither one ply nor the plies counted twice.
            XmlNode carrier = doc.SelectSingleNode("//*[MaxThickness='6']");
            carrier["MinThickness"].InnerText = "2.5";
            carrier["MaxThickness"].InnerText = "3.5";
            EngineeredConnection connection = ConnectionDesignTests.GirderAndJoist(800f);
            HangerDesignRecord record = new HangerDesignRecord();

            Assert.Equal(3.0f, connection.SupportingConstructs[0].TotalThickness, 3);
            Assert.True(ConnectionDesignAPI.Instance.DesignHanger(new HangerDataManager(LormeNixRegion.NA, new XmlDatabaseCore(doc)), "LUS26",
                connection, new HangerDesignOptions { ReportFailures = true }, record));
            Assert.True(record.AnyFixingPassedDesign);
        }

        // A girder of no plies has no thickness, and the hanger's carrier refuses it.
        [Fact]
        public void AGirderOfNoPliesIsRefusedByTheCarriersThicknessCheck()
        {
            UnitsAPI.Instance.SetInternalUnits(InternalUnits.Imperial);
            Guid hangerId;
            XmlDocument doc = ConnectionDesignTests.OneHangerDocument(out hangerId);
            HangerDesignRecord record = new HangerDesignRecord();

            Assert.False(ConnectionDesignAPI.Instance.DesignHanger(new HangerDataManager(LormeNixRegion.NA, new XmlDatabaseCore(doc)), "LUS26",
                ConnectionDesignTests.GirderAndJoist(800f, 0), new HangerDesignOptions { ReportFailures = true }, record));
            Assert.Contains(HangerDesignStatus.FailSupportingThickness, record.FixingList.Cast<FixingDesignRecord>().Single().FailureLog.DesignFailures);
        }
    }
}
