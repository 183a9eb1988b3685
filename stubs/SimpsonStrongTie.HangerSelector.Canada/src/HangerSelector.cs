// Stand-in for the hanger maker's Canadian hanger selector (namespace
// SimpsonStrongTie.HangerSelector.Canada), which no package registry serves. It holds only the
// members SimpsonWrapper calls. The selection is real: it reads a small catalogue
// (HangersCanada.csv, beside this assembly) and keeps the hangers that fit the joist's type,
// width and height, the header's height, the slope and skew asked for and the premium setting,
// cheapest (lowest cost index) first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SimpsonStrongTie.HangerSelector.Canada
{
    public enum HeaderType { SawnLumber = 0, IJoist = 1, LVL = 2, Truss = 3, Glulam = 4 }
    public enum JoistType { SawnLumber = 0, IJoist = 1, LVL = 2, Truss = 3 }
    public enum SlopeType { None = 0, Up = 1, Down = 2 }
    public enum SkewType { None = 0, Left = 1, Right = 2 }
    public enum NoteType { None = 0, WebStiffenerRequired = 1 }
    public enum NailLocation { Face = 0, TopFlange = 1, Joist = 2 }

    public class Header
    {
        public HeaderType Type;
        public double Width;
        public double Height;
        public bool SkewEnabled;

        public Header(HeaderType type, double width, double height, int skewEnabled)
        {
            Type = type;
            Width = width;
            Height = height;
            SkewEnabled = skewEnabled != 0;
        }
    }

    public class Slope
    {
        public SlopeType Type;
        public double Angle;
        public Slope(SlopeType type, double angle) { Type = type; Angle = angle; }
    }

    public class Skew
    {
        public SkewType Type;
        public double Angle;
        public Skew(SkewType type, double angle) { Type = type; Angle = angle; }
    }

    public class Joist
    {
        public JoistType Type;
        public double Height;
        public double Width;
        public bool Std205PSF;
        public int StressGrade;
        public int Fb;
        public Slope Slope = new Slope(SlopeType.None, 0);
        public Skew Skew = new Skew(SkewType.None, 0);

        public Joist(JoistType type, double height, double width, int std205PSF, int stressGrade, int fb)
        {
            Type = type;
            Height = height;
            Width = width;
            Std205PSF = std205PSF != 0;
            StressGrade = stressGrade;
            Fb = fb;
        }
    }

    public class Nailing
    {
        public NailLocation Location;
        public string Nails;
    }

    public class OutputData
    {
        public string ModelName;
        public double BSize;
        public double WSize;
        public double HSize;
        public int LoadCapacity;
        public int UpliftCapacity;
        public List<Nailing> NailList = new List<Nailing>();
        public NoteType NoteType;
        public int CostIndex;
    }

    public class InputData
    {
        public int MaxResults;
        public bool PremiumProducts;
        public Header Header;
        public List<Joist> JoistList = new List<Joist>();

        /// <summary>Width tolerance in inches between the joist and the hanger's seat width.</summary>
        const double WidthTolerance = 0.125;

        public InputData(int maxResults, int premiumProducts)
        {
            MaxResults = maxResults;
            PremiumProducts = premiumProducts != 0;
        }

        /// <summary>
        /// Hangers of the catalogue that fit the first joist on the header. Throws on a request it
        /// cannot answer (no header or joist, a type it does not know, sizes not above zero, or no
        /// catalogue).
        /// </summary>
        public List<OutputData> Select()
        {
            if (Header == null || JoistList.Count == 0)
                throw new InvalidOperationException("A header and a joist are needed.");
            Joist j = JoistList[0];
            if (!Enum.IsDefined(typeof(HeaderType), Header.Type) || !Enum.IsDefined(typeof(JoistType), j.Type))
                throw new ArgumentException("Unknown header or joist type.");
            if (j.Width <= 0 || j.Height <= 0 || Header.Width <= 0 || Header.Height <= 0)
                throw new ArgumentException("Member sizes must be above zero.");

            bool sloped = j.Slope != null && j.Slope.Type != SlopeType.None && j.Slope.Angle != 0;
            bool skewed = j.Skew != null && j.Skew.Type != SkewType.None && j.Skew.Angle != 0;

            return Catalogue.Load()
                .Where(h => h.JoistTypes.Contains(j.Type))
                .Where(h => Math.Abs(h.Width - j.Width) <= WidthTolerance)
                .Where(h => j.Height >= h.MinHeight && j.Height <= h.MaxHeight)
                .Where(h => Header.Height >= h.MinHeaderHeight)
                .Where(h => !sloped || h.Slope)
                .Where(h => !skewed || (h.Skew && Header.SkewEnabled))
                .Where(h => PremiumProducts || !h.Premium)
                .OrderBy(h => h.Output.CostIndex)
                .Take(MaxResults)
                .Select(h => h.Output)
                .ToList();
        }
    }

    class CatalogueEntry
    {
        public OutputData Output;
        public List<JoistType> JoistTypes;
        public double Width, MinHeight, MaxHeight, MinHeaderHeight;
        public bool Slope, Skew, Premium;
    }

    static class Catalogue
    {
        public const string FileName = "HangersCanada.csv";

        public static List<CatalogueEntry> Load()
        {
            string path = Path.Combine(Path.GetDirectoryName(typeof(Catalogue).Assembly.Location), FileName);
            var list = new List<CatalogueEntry>();
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                string[] f = line.Split(';');
                var output = new OutputData
                {
                    ModelName = f[0],
                    WSize = D(f[2]),
                    HSize = D(f[4]),
                    BSize = D(f[6]),
                    LoadCapacity = int.Parse(f[7], CultureInfo.InvariantCulture),
                    UpliftCapacity = int.Parse(f[8], CultureInfo.InvariantCulture),
                    NoteType = (NoteType)int.Parse(f[15], CultureInfo.InvariantCulture),
                    CostIndex = int.Parse(f[16], CultureInfo.InvariantCulture)
                };
                output.NailList.Add(new Nailing { Location = NailLocation.Face, Nails = f[9] });
                output.NailList.Add(new Nailing { Location = NailLocation.TopFlange, Nails = f[10] });
                output.NailList.Add(new Nailing { Location = NailLocation.Joist, Nails = f[11] });
                list.Add(new CatalogueEntry
                {
                    Output = output,
                    JoistTypes = f[1].Split('|').Select(t => (JoistType)int.Parse(t, CultureInfo.InvariantCulture)).ToList(),
                    Width = D(f[2]),
                    MinHeight = D(f[3]),
                    MaxHeight = D(f[4]),
                    MinHeaderHeight = D(f[5]),
                    Slope = f[12] == "1",
                    Skew = f[13] == "1",
                    Premium = f[14] == "1"
                });
            }
            return list;
        }

        static double D(string s) => double.Parse(s, CultureInfo.InvariantCulture);
    }
}
