using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using AlveRen;
using BCGenericAPI;
using Lormenix.Design;
using LormeNix.Foundation.Units;
using LormeNix.LoadingDefinitions;
using LormeNix.Support;
using Newtonsoft.Json.Linq;
using RallaVia;
using RallaVia.ReportEngine;
using Xunit;
using HorizontalSpanningSolution = Lormenix.Design.HorizontalSpanningSolution;
using ReportDetails = Lormenix.Design.ReportDetails;
using ReportInformation = Lormenix.Design.ReportInformation;

namespace Suite.Tests
{
    /// <summary>
    /// The member design engine (part 071): a framer's member checked against the engine's
    /// contracts, converted to the calculation's payload and designed through the generic API
    /// (part 030) over the calculation stand-in; sent to the calculation web site (part 091, its
    /// loopback stand-in); and printed through the print selection's model and command. The member
    /// is the framer's, so it is made here: a 12 ft flush beam of product 1003 on two 3 1/2" walls,
    /// with a uniform dead load of 1000 N/m (or the span and uniform loads a test gives).
    /// </summary>
    public class MemberDesignEngineTests
    {
        private const float SpanFeet = 12f;
        private const float LoadNewtonsPerMeter = 1000f;

        private sealed class Material : IMaterialInfo
        {
            public Guid ID { get; } = Guid.NewGuid();
            public string MaterialID => "1003";
            public string Name => "1-3/4\" x 9-1/2\" LVL";
            public float Cost => 10f;
            public Guid ManufacturersID => Guid.Empty;
            public float MaterialWidth(LengthMeasurementUnit unit) => UnitsAPI.Convert(1.75f, LengthMeasurementUnit.Inches, unit);
            public float MaterialDepth(LengthMeasurementUnit unit) => UnitsAPI.Convert(9.5f, LengthMeasurementUnit.Inches, unit);
        }

        private sealed class Product : IProduct
        {
            public IMaterialInfo MaterialDetails { get; } = new Material();
            public int Plies => 1;
            public bool IsRotated => false;
            public float OnCenterSpacing(LengthMeasurementUnit unit) => UnitsAPI.Convert(16f, LengthMeasurementUnit.Inches, unit);
        }

        private sealed class UniformLoad : IDistributedLoad
        {
            private readonly float _spanFeet, _newtonsPerMeter;

            public UniformLoad(LoadType type, float spanFeet, float newtonsPerMeter)
            {
                LoadType = type;
                _spanFeet = spanFeet;
                _newtonsPerMeter = newtonsPerMeter;
            }

            public LoadType LoadType { get; }
            public LoadOriginType Origin => LoadOriginType.Floor;
            public LoadApplicationDirection Direction => LoadApplicationDirection.Vertical;
            public LoadApplication LoadApplication { get; } = new LoadApplication(MemberLoadLocation.Top);
            public string Source => "Floor";
            public string SourceID => null;
            public string UserLoadNote => null;
            public float Start(LengthMeasurementUnit unit) => 0f;
            public float End(LengthMeasurementUnit unit) => UnitsAPI.Convert(_spanFeet, LengthMeasurementUnit.Feet, unit);
            public float StartMagnitude(ForceMeasurementUnit force, LengthMeasurementUnit length) => PerLength(force, length);
            public float EndMagnitude(ForceMeasurementUnit force, LengthMeasurementUnit length) => PerLength(force, length);
            private float PerLength(ForceMeasurementUnit force, LengthMeasurementUnit length) =>
                UnitsAPI.Convert(_newtonsPerMeter, ForceMeasurementUnit.Newton, force) / UnitsAPI.Convert(1f, LengthMeasurementUnit.Meter, length);
        }

        private sealed class Loads : ILoadingContainer
        {
            public IDistributedLoad[] Distributed { get; set; } = { new UniformLoad(LoadType.Dead, SpanFeet, LoadNewtonsPerMeter) };
            public IEnumerable<IConcentratedLoad> GetConcentratedLoads() => Enumerable.Empty<IConcentratedLoad>();
            public IEnumerable<IDistributedLoad> GetDistributedLoads() => Distributed;
            public IEnumerable<IConcentratedLoad> GetAlternateAxisConcentratedLoads() => Enumerable.Empty<IConcentratedLoad>();
            public IEnumerable<IDistributedLoad> GetAlternateAxisDistributedLoads() => Enumerable.Empty<IDistributedLoad>();
            public IEnumerable<IAxialLoad> GetAxialLoads() => Enumerable.Empty<IAxialLoad>();
            public float DefaultSpacing(LengthMeasurementUnit unit) => UnitsAPI.Convert(16f, LengthMeasurementUnit.Inches, unit);
        }

        private sealed class Braced : IHorizontalBracing
        {
            public bool CustomMemberBracingUsed => false;
            public float UnbracedLengthAtTop(LengthMeasurementUnit unit) => 0f;
            public float UnbracedLengthAtBottom(LengthMeasurementUnit unit) => 0f;
        }

        private sealed class UsDurations : ILoadDurationFactors
        {
            public float Dead { get; set; } = 0.9f;
            public float Live => 1f;
            public float Snow => 1.15f;
            public float Wind => 1.6f;
            public float RoofLive => 1.25f;
        }

        private sealed class Beam : IHorizontalMemberPayload
        {
            public Guid EntityID { get; } = Guid.NewGuid();
            public string MemberLabel => "B1";
            public string DesignTag => "2";
            public DesignEngineMemberType MemberType => DesignEngineMemberType.FlushBeam;
            public BuildingCodeType BuildingCode { get; set; } = BuildingCodeType.IBC2018;
            public int BuildingImportance => 1;
            public IRegionalPayloadData RegionalPayloadData => null;
            public ILoadDurationFactors UserDefinedLDFs { get; } = new UsDurations();
            public IDeflectionCriteria DeflectionCriteria => null;
            public PreferredFastener PreferredFastener => PreferredFastener.Nails;
            public PreferredFastenerManufacturer PreferredFastenerManufacturer => PreferredFastenerManufacturer.None;
            public ServiceLevel ServiceLevel => ServiceLevel.DryUse;
            public UsageCategory UsageCategory => UsageCategory.Alpha;
            public float SpanFeet { get; set; } = MemberDesignEngineTests.SpanFeet;
            public ILoadingContainer Loads { get; set; } = new Loads();
            public IEnumerable<ISupport> Supports { get; set; }
            public IProduct DefaultProduct { get; } = new Product();
            public IProduct[] OtherProducts { get; set; } = { };
            public IEnumerable<IProduct> ConsiderList => new[] { DefaultProduct }.Concat(OtherProducts);
            public float Length(LengthMeasurementUnit unit) => UnitsAPI.Convert(SpanFeet, LengthMeasurementUnit.Feet, unit);
            public bool FullySupported => false;
            public bool OverrideCantileverLimitations => false;
            public IHorizontalBracing Bracing { get; } = new Braced();
            public EndCutCondition StartEndCutCondition => EndCutCondition.Square;
            public EndCutCondition EndEndCutCondition => EndCutCondition.Square;
            public IEndCutDetail StartEndCutDetail => null;
            public IEndCutDetail EndEndCutDetail => null;
            public IEnumerable<IHole> Holes => Enumerable.Empty<IHole>();
            public IFloorPerformance Performance => null;
            public float Slope(AngleMeasurementUnit unit) => 0f;
            public float RollAngle(AngleMeasurementUnit unit) => 0f;
            public IEnumerable<float> SquashBlockLocations(LengthMeasurementUnit unit) => Enumerable.Empty<float>();
            // What the single member design engine (part 184) also asks; this engine reads none of it.
            public DesignMethodology DesignMethod => DesignMethodology.ASD;
            public bool IsClearSpan => false;
            public float ContinuousSpanCVC => 0f;
            public bool IsCSA086_14 => false;
            public float MaxVibrationLimit => 0f;
            public bool IsModelledBeam => false;
            public bool ConsiderMultiplyWidthForBeamStabilityFactor => false;
            public bool ConsiderBeamSecondaryBearingCheckJoist => false;
            public bool ConsiderBeamSecondaryBearingCheckTruss => false;
            public float AllowableCantileverDeflection(LengthMeasurementUnit unit) => 0f;
            public IEnumerable<ISupportedConnection> SupportedConnections => Enumerable.Empty<ISupportedConnection>();
            public IEnumerable<IFastener> PlyToPlyFastenerConsiderList => Enumerable.Empty<IFastener>();
            public bool AvoidLaminationAtHangerLocation => false;
            public int MaxUniqueSolutions => 0;
            public float UseSameSolutionForLoadsWithin(LineLoadMeasurementUnit unit) => 0f;
            public float MinLaminationLength => 0f;
            public bool AutomaticallyUseScrewsForLargerLoads => false;
            public float ForLoadsGreaterThan(LineLoadMeasurementUnit unit) => 0f;
            public bool AutomaticallyUseScrewsForThreeOrMore => false;
        }

        // A 3 1/2" wall bearing from start to start + 3.5 inches (the engine's own support class).
        private static ISupport Wall(float startInches)
        {
            var wall = new BDESupport { Type = SupportType.WallAnalog, Condition = SupportCondition.None, Configuration = SupportConfigurationType.Flush, Fixity = SupportFixity.Pinned, BearingCondition = BearingLengthCondition.Expected };
            wall.SetStart(startInches, LengthMeasurementUnit.Inches);
            wall.SetEnd(startInches + 3.5f, LengthMeasurementUnit.Inches);
            wall.SetWallWidth(3.5f, LengthMeasurementUnit.Inches);
            wall.SetStrength(625f, PressureMeasurementUnit.PoundsPerSquareInch);
            return wall;
        }

        private static Beam TwelveFootBeam()
        {
            return new Beam { Supports = new[] { Wall(0f), Wall(SpanFeet * 12f - 3.5f) } };
        }

        // The issue's 14 ft beam on two walls, with a dead and a floor live load over its length.
        private static Beam FourteenFootBeam(float liveNewtonsPerMeter)
        {
            var loads = new Loads { Distributed = new[] { new UniformLoad(LoadType.Dead, 14f, 900f), new UniformLoad(LoadType.FloorLive, 14f, liveNewtonsPerMeter) } };
            return new Beam { SpanFeet = 14f, Loads = loads, Supports = new[] { Wall(0f), Wall(14f * 12f - 3.5f) } };
        }

        private static ReportInformation Report()
        {
            var job = new Dictionary<string, string> { { "Job Name", "Garage" }, { "City", "Boise" } };
            return new ReportInformation(new ReportFileInformation { FileName = "Garage.bcc", FileLocation = @"C:\jobs", JobInfoCollection = job },
                new MemberReportInformation { Label = "B1", DesignTag = "2", Level = "Level 1", SelectedProductName = "1-3/4x9-1/2 LVL" },
                Enumerable.Empty<ConsolidatedLoadInformation>());
        }

        private static bool Analysed(BCMemberDesignEngine engine)
        {
            // The engine creates the generic API on its first analysis only.
            return typeof(BCMemberDesignEngine).GetField("_facade", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(engine) != null;
        }

        // The product's solution, found as the print window finds it.
        private static ProductDesignSolution SolutionOf(IDesignSolution design, IMemberPayload member)
        {
            var product = member.DefaultProduct;
            return (ProductDesignSolution)design.GetProductDesignSolution(product.MaterialDetails.ID, product.IsRotated, product.Plies, product.OnCenterSpacing(LengthMeasurementUnit.Inches), LengthMeasurementUnit.Inches);
        }

        private static SolutionHeader Calculation(IProductDesignSolution solution)
        {
            return PrintReportCmd.GetSolutionHeader(solution.Calculations.Tag);
        }

        [Fact]
        public void DesignMemberGivesTheCalculationsSolutionOfTheProduct()
        {
            var beam = FourteenFootBeam(1500f);

            var design = new BCMemberDesignEngine().DesignMember(beam);

            var solution = Assert.IsType<HorizontalSpanningSolution>(SolutionOf(design, beam));
            Assert.Same(beam.DefaultProduct, solution.Product);
            // The payload goes out in metres and newtons; the engine answers its moment (wL^2/8)
            // in foot-pounds and its end shear (wL/2) in pounds, each within what the product's
            // section carries for a live load's duration.
            var moment = solution.MomentSolutions.Single();
            var shear = solution.ShearSolutions.Single();
            Assert.Equal(4029, moment.DesignMoment(MomentMeasurementUnit.FootPounds), 0);
            Assert.Equal(1151, shear.DesignShear(ForceMeasurementUnit.PoundForce), 0);
            Assert.Equal(5703, moment.ControlMoment(MomentMeasurementUnit.FootPounds), 0);
            Assert.Equal(3159, shear.ControlShear(ForceMeasurementUnit.PoundForce), 0);
            Assert.Equal(MaterialDesignStatus.Pass, solution.DesignStatus);
            // The calculation is kept with the solution, for the report: the engine's answer for
            // this member (its entity id as the payload's GUID).
            var calculation = Calculation(solution).solutionColl.Single();
            Assert.True(calculation.isValid);
            Assert.Equal(beam.EntityID.ToString(), CSUtil.StringUtil.GetStringFromByteArray(calculation.payloadGUID));
        }

        [Fact]
        public void SupportsAreConsolidatedByTheirInchTolerances()
        {
            BDESupport Bearing(float start, float end)
            {
                var support = new BDESupport();
                support.SetStart(start, LengthMeasurementUnit.Inches);
                support.SetEnd(end, LengthMeasurementUnit.Inches);
                return support;
            }

            // Walls 46" apart are no butt joint, and a 20" hanger spans past the 14" of a huge one.
            var factory = new SapphireObjectFactory();
            Assert.Equal(2, factory.GetConsolidatedSupport(new ISupport[] { Bearing(0, 4), Bearing(50, 54) }, 100).Count());
            var merged = factory.GetConsolidatedSupport(new ISupport[] { Bearing(40, 60), Bearing(58, 62) }, 100).Single();
            Assert.Equal(62, merged.End(LengthMeasurementUnit.Inches));
        }

        [Fact]
        public void ABeamLoadedPastItsControlMomentFails()
        {
            var beam = FourteenFootBeam(3000f);

            var solution = SolutionOf(new BCMemberDesignEngine().DesignMember(beam), beam);

            // 6547 ft-lb against the section's 5703; its shear (1871 lb of 3159) still passes.
            var moment = ((HorizontalSpanningSolution)solution).MomentSolutions.Single();
            Assert.Equal(6547, moment.DesignMoment(MomentMeasurementUnit.FootPounds), 0);
            Assert.True(moment.DesignMoment(MomentMeasurementUnit.FootPounds) > moment.ControlMoment(MomentMeasurementUnit.FootPounds));
            Assert.Equal(MaterialDesignStatus.Fail, solution.DesignStatus);
        }

        [Fact]
        public void AMemberOnMoreThanFortyNineSpansIsRefusedBeforeAnyAnalysis()
        {
            // The limit counts spans, one fewer than the supports: 51 supports make 50 spans.
            var beam = new Beam { Supports = Enumerable.Range(0, 51).Select(i => Wall(i * 2.8f)).ToList() };
            var engine = new BCMemberDesignEngine();

            var solution = SolutionOf(engine.DesignMember(beam), beam);

            Assert.Equal(MaterialDesignStatus.Fail, solution.DesignStatus);
            Assert.Equal("Design restriction: Cannot design member with more than 49 supports", solution.Notes.Single().Text);
            Assert.Null(Calculation(solution).solutionColl.Single().horizontalSpanningSolution);
            Assert.False(Analysed(engine));
        }

        [Fact]
        public void AUserLoadDurationTheBuildingCodeDoesNotAllowIsRefused()
        {
            // A US code takes 0.9 for dead load; 0.65 is the Canadian value.
            var beam = TwelveFootBeam();
            beam.BuildingCode = BuildingCodeType.IBC_2_15;
            ((UsDurations)beam.UserDefinedLDFs).Dead = 0.65f;
            var engine = new BCMemberDesignEngine();

            var solution = SolutionOf(engine.DesignMember(beam), beam);

            Assert.Equal("Design restriction: User defined load duration for 'Load type Dead' does not match building code required load duration of US=0.9/CN=0.65.", solution.Notes.Single().Text);
            Assert.False(Analysed(engine));
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void SendToCalcWebPostsTheMemberToTheCalculationSite()
        {
            var site = "http://127.0.0.1:" + FreePort() + "/";
            var members = new List<KeyValuePair<IMemberPayload, ReportDetails>> { new KeyValuePair<IMemberPayload, ReportDetails>(TwelveFootBeam(), new ReportDetails(null, Report())) };

            using (new BCCalcWeb.CalcWebSite(site))
            {
                new BCMemberDesignEngine().SendToCalcWeb(members, null, 1007, 5, 9, site, "Garage.v2.bcc");

                // The engine leaves a self-posting page for the browser; the test does the
                // browser's part and posts its form.
                var page = File.ReadAllText(string.Format(@"{0}\{1}", Path.GetTempPath(), "sendtoweb.htm"));
                Func<string, string> js = v => Regex.Unescape(v.Replace("\\'", "'"));
                var values = Regex.Matches(page, @"setAttribute\('value','((?:\\.|[^'\\])*)'\)");
                var action = js(Regex.Match(page, @"postForm\.action = '((?:\\.|[^'\\])*)'").Groups[1].Value);
                var header = js(values[0].Groups[1].Value);
                string answer;
                using (var web = new WebClient())
                {
                    web.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    answer = web.UploadString(action, "RDH=" + Uri.EscapeDataString(header) + "&FileName=" + Uri.EscapeDataString(js(values[1].Groups[1].Value)));
                }

                var opened = JObject.Parse(answer);
                Assert.Equal(1007, (int)opened["organizationID"]);
                Assert.Equal(9, (int)opened["builderID"]);
                Assert.Equal(5, (int)opened["projectID"]);
                Assert.Equal("Garage", (string)opened["fileName"]);
                Assert.Equal("Garage", (string)opened["project"]);
                // The member is sent named by its label and tag.
                Assert.Contains("\"memberName\":\"B1(2)\"", header);
            }
        }

        [Fact]
        public void SendingTwoProductsToCalcWebLeavesTheNextDesignToTheDesignRules()
        {
            // Each product of the member goes out as a payload of its own, named from the
            // member's report details.
            var beam = TwelveFootBeam();
            beam.OtherProducts = new IProduct[] { new Product() };
            var members = new List<KeyValuePair<IMemberPayload, ReportDetails>> { new KeyValuePair<IMemberPayload, ReportDetails>(beam, new ReportDetails(null, Report())) };
            var engine = new BCMemberDesignEngine();
            engine.SendToCalcWeb(members, null, 1007, 5, 9, "http://127.0.0.1:" + FreePort() + "/", "Garage.bcc");

            // The send's own rules (no single bearing) do not stay on for a later design.
            var single = new Beam { Supports = new[] { Wall(0f) } };
            var solution = SolutionOf(engine.DesignMember(single), single);
            Assert.DoesNotContain(solution.Notes, n => n.Text.Contains("Send To Calc"));
        }

        private static DesignSelectionModelView PrintSelection(Beam beam)
        {
            // What DisplayMemberReports hands to the print window: the model of the designs to
            // print, with its print command.
            var engine = new BCMemberDesignEngine();
            var members = new List<KeyValuePair<IMemberPayload, ReportDetails>> { new KeyValuePair<IMemberPayload, ReportDetails>(beam, new ReportDetails(engine.DesignMember(beam), Report())) };
            return MvvMFactory.CreateModel(members, engine._factory, new BCGenericAPIEngine(), new AnalysisProblems.Project { name = "Garage" });
        }

        [Fact]
        public void PrintingTheSingleDesignGivesThePdfReport()
        {
            var started = DateTime.Now.AddSeconds(-1);
            var selection = PrintSelection(TwelveFootBeam());

            // The window prints a single printable design at once (Window_Loaded, Button_Click).
            var design = selection.Children.OfType<DesignModelView>().Single();
            Assert.True(design.CanGenerateReport);
            var done = new ManualResetEvent(false);
            Exception error = null;
            ((BackgroundWorker)selection.ExecuteCmd).RunWorkerCompleted += (s, e) => { error = e.Error; done.Set(); };
            selection.ExecuteCmd.Execute(null);
            Assert.True(done.WaitOne(TimeSpan.FromMinutes(1)));
            Assert.Null(error);

            // The report's viewer thread writes the PDF to the temp folder and opens it; no viewer
            // can be started here, so the file stays.
            FileInfo pdf = null;
            for (int i = 0; i < 100 && pdf == null; i++, Thread.Sleep(100))
                pdf = new DirectoryInfo(Path.GetTempPath()).GetFiles("BCReport*.pdf").Where(f => f.LastWriteTime >= started && f.Length > 0).OrderByDescending(f => f.LastWriteTime).FirstOrDefault();
            Assert.NotNull(pdf);
            Thread.Sleep(200);
            var bytes = File.ReadAllBytes(pdf.FullName);
            pdf.Delete();
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(bytes, 0, 4));
            using (var document = PdfSharpCore.Pdf.IO.PdfReader.Open(new MemoryStream(bytes), PdfSharpCore.Pdf.IO.PdfDocumentOpenMode.Import))
                Assert.Equal(1, document.PageCount);
        }

        [Fact]
        public void ThePrintSelectionsFoldersCheckWhenEmptyAndHideUnderACollapsedAncestor()
        {
            var level = new FolderViewModel("Level 1");
            var beams = new FolderViewModel("Floor Beams");
            var girders = new FolderViewModel("Girders");
            level.AddFolder(beams);
            beams.AddFolder(girders);

            // Checking a folder whose subfolders hold no design checks them all.
            level.IsChecked = true;
            Assert.Equal(new bool?[] { true, true, true }, new[] { level.IsChecked, beams.IsChecked, girders.IsChecked });

            // A folder under a collapsed one is hidden although its own parent stays open.
            level.IsExpenderOpened = false;
            Assert.False(girders.IsRowVisible);
        }

        [Fact]
        public void ARefusedDesignCannotBePrinted()
        {
            var selection = PrintSelection(new Beam { Supports = new[] { Wall(0f), Wall(0f) } });

            var design = selection.Children.OfType<DesignModelView>().Single();
            Assert.False(design.CanGenerateReport);
            Assert.False(design.IsChecked);
            Assert.Equal("Design restriction: Cannot design member with 2 supports overlapped", design.ErrorMessage);
        }
    }
}
