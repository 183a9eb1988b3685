/*
 * Holds the header data of one BVX job and its list of parts. Callers fill the properties: lengths
 * and sizes are preformatted strings, and counts and times are ints.
 */
using System.Collections.Generic;

namespace LormeNix.Production.Output.Drivers.BVX
{
    public class Bvx
    {
        public Bvx()
        {
            // Parts starts as an empty list, so parts can be added without a null check.
            Parts = new List<Part>();

            // The version defaults to "2.1", the same string the operation ToXml methods test when
            // they choose their FrameId-based attribute layout.
            BvxVersion = "2.1";
        }

        public string Operator { get; set; }

        public string DeliveryDate { get; set; }

        public string BvxVersion { get; set; }

        public string JobInfo { get; set; }

        public int ProcessingTime { get; set; }

        public string ReqLinMeter { get; set; }

        public string CutLinMeter { get; set; }

        public string CubicMeter { get; set; }

        public string Complete { get; set; }

        public int Positions { get; set; }

        public int FinishedQuantity { get; set; }

        public int ReqQuantity { get; set; }

        public int MachineNumber { get; set; }

        public string ProgVersion { get; set; }

        public int RemainingTime { get; set; }

        public int BoardQuantity { get; set; }

        public int BoardPartQuantity { get; set; }

        public string TotalPartLength { get; set; }

        public string TotalBoardLength { get; set; }

        public List<Part> Parts { get; set; }
    }
}
