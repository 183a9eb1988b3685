// Stand-in for the calculation engine that BCGenericAPI loads in process (BCGAPICLI.dll, global
// type AnalysisFacade). It is not the engine: it takes the protobuf request (metres, newtons),
// works out the simple-span statics of each horizontal member from its own loads (reactions, end
// shear and the largest moment), checks them against the member's control values and answers
// with a ReportGeneratedHeader in the units its caller reads (foot-pounds, pounds, inches), each
// member it solved marked valid. The report is the suite's own PDF design report (part 023) of
// that header.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlveRen;

public class AnalysisFacade
{
    private const int Version = 1;

    private const double NewtonMetresPerFootPound = 1.3558179483314004;
    private const double NewtonsPerPound = 4.4482216152605;
    private const double MetresPerInch = 0.0254;

    // The stand-in's one reference grade (structural composite lumber), in psi: the request
    // carries each product's section and the load durations, not its material's design values.
    private const double BendingStress = 2600;
    private const double ShearStress = 285;

    public Stream RunAnalysis(Stream payloadInputStream)
    {
        var rdh = ProtoBuf.Serializer.Deserialize<ReportDescriptionHeader>(payloadInputStream);
        var rgh = new ReportGeneratedHeader { analysisHeader = rdh, GUID = rdh.GUID, version = Version, solutionHeader = new SolutionHeader() };
        foreach (var member in Members(rdh.payloadHeader.analysisProblem.folderColl).Where(m => m.horizontalMemberPayload != null))
        {
            rgh.solutionHeader.solutionColl.Add(SolveSimpleSpan(member));
            member.status = MemberPayload.MemberStatus.VALID;
        }
        return ToStream(rgh);
    }

    public Stream GenerateMemberReport(Stream payloadInputStream)
    {
        return LanvaNor.Report.ReportGenerator.GenerateReportHeader(payloadInputStream);
    }

    private static Stream ToStream(ReportGeneratedHeader rgh)
    {
        var ms = new MemoryStream();
        ProtoBuf.Serializer.Serialize(ms, rgh);
        ms.Position = 0;
        return ms;
    }

    private static IEnumerable<MemberPayload> Members(IEnumerable<AnalysisProblems.Folder> folders)
    {
        foreach (var folder in folders)
        {
            foreach (var member in folder.memberPayloadColl) { yield return member; }
            foreach (var member in Members(folder.subFolderColl)) { yield return member; }
        }
    }

    /// <summary>
    /// Supports at both ends of the member. Each leaf load is a linearly varying line load from
    /// start to end (the sum of its components), or a point load where start equals end.
    /// </summary>
    private static Solution SolveSimpleSpan(MemberPayload member)
    {
        double length = member.horizontalMemberPayload.length;
        var leaves = member.loadColl.SelectMany(l => l.loadColl.Count > 0 ? l.loadColl : new List<GenericLoad> { l })
            .Where(l => l.load != null && l.load.loadComponentColl.Count > 0)
            .ToList();
        var loads = leaves
            .Select(l => new { a = l.load.start, b = l.load.end, wa = (double)l.load.loadComponentColl.Sum(c => c.startValue), wb = (double)l.load.loadComponentColl.Sum(c => c.endValue) })
            .ToList();

        // Resultant and its position for each load; the reactions follow from moments about the
        // left support.
        double total = 0, momentAboutLeft = 0;
        foreach (var l in loads)
        {
            double force, at;
            Resultant(l.a, l.b, l.wa, l.wb, l.b, out force, out at);
            total += force;
            momentAboutLeft += force * at;
        }
        double right = length > 0 ? momentAboutLeft / length : 0;
        double left = total - right;

        // Bending moment sampled along the span: left reaction less the loads to the left of x.
        double maxMoment = 0, maxAt = 0;
        const int steps = 200;
        for (int i = 0; i <= steps; i++)
        {
            double x = length * i / steps;
            double m = left * x;
            foreach (var l in loads)
            {
                double force, at;
                Resultant(l.a, l.b, l.wa, l.wb, x, out force, out at);
                m -= force * (x - at);
            }
            // Gravity loads come as negative values, so the largest moment is taken by size.
            if (Math.Abs(m) > Math.Abs(maxMoment)) { maxMoment = m; maxAt = x; }
        }

        bool leftGoverns = Math.Abs(left) >= Math.Abs(right);
        double designMoment = Math.Abs(maxMoment) / NewtonMetresPerFootPound;
        double designShear = Math.Max(Math.Abs(left), Math.Abs(right)) / NewtonsPerPound;

        // Control values: the reference stresses on the product's section (inches, its plies side
        // by side), times the load duration factor of the loads taken together, which is that of
        // the shortest-lasting load among them (the largest factor).
        var product = member.product ?? new Product();
        double width = product.productWidth * Math.Max(product.plies, 1), depth = product.productDepth;
        if (product.isRotated) { double side = width; width = depth; depth = side; }
        double duration = leaves.SelectMany(l => l.load.loadComponentColl).Select(c => Duration(member.loadDurationFactorsInput, c.loadComponentTypeEnum)).DefaultIfEmpty(1).Max();
        double controlMoment = BendingStress * duration * width * depth * depth / 6 / 12;
        double controlShear = ShearStress * duration * 2 * width * depth / 3;

        return new Solution
        {
            payloadGUID = member.GUID,
            isValid = true,
            pass = designMoment <= controlMoment && designShear <= controlShear,
            horizontalSpanningSolution = new HorizontalSpanningSolution
            {
                positiveMoment = new RenteVio.Moment { designMoment = (float)designMoment, controlMoment = (float)controlMoment, percentAllowable = (float)(100 * designMoment / controlMoment), loadDurationFactor = (float)duration, location = (float)(maxAt / MetresPerInch) },
                endShear = new RenteVio.Shear { designShear = (float)designShear, controlShear = (float)controlShear, percentAllowable = (float)(100 * designShear / controlShear), loadDurationFactor = (float)duration, location = (float)((leftGoverns ? 0 : length) / MetresPerInch) },
            },
        };
    }

    /// <summary>
    /// The load duration factor of a load type, from the request's factors (in percent); 1 where
    /// the request gives none.
    /// </summary>
    private static double Duration(LoadDurationFactorsInput factors, LoadComponentTypeEnum type)
    {
        string name = type.ToString();
        double percent = factors == null ? 0
            : name.Contains("WIND") || name.Contains("TORNADO") ? factors.WindLoadDuration
            : name.Contains("SNOW") ? factors.SnowLoadDuration
            : name.Contains("ROOF") ? factors.RoofLiveLoadDuration
            : name.Contains("DEAD") ? factors.DeadLoadDuration
            : factors.LiveLoadDuration;
        return percent > 0 ? percent / 100 : 1;
    }

    /// <summary>
    /// Force and centroid of the part of the load from a up to x (x past b takes the whole load).
    /// </summary>
    private static void Resultant(double a, double b, double wa, double wb, double x, out double force, out double at)
    {
        if (b <= a)
        {
            force = x >= a ? wa : 0;
            at = a;
            return;
        }
        double e = Math.Min(Math.Max(x, a), b);
        double we = wa + (wb - wa) * (e - a) / (b - a);
        double len = e - a;
        force = (wa + we) / 2 * len;
        at = force != 0 ? a + len * (wa + 2 * we) / (3 * (wa + we)) : a;
    }
}
