// Stand-in for the outside member analyzer that part 107's OIAInterface drives: its adapter
// (EngAdap), its parameters, the loads it reads (feet, pounds per foot) and the reactions it
// returns. The analyzer itself is not rebuilt: the adapter starts and stops, and a job submitted to
// it fails, as the analyzer does when it is not installed; its callers take that path.
using System;
using System.Collections;
using System.Collections.Generic;

public class EngParameters
{
    public enum ProblemType
    {
        ptSolid,
        ptTruss
    }

    public ProblemType SolidOrTruss;

    public bool bDebugOn;

    public string sDebugDir;

    public string sDebugLbl;

    public string sOFrameDataDir;
}

/// <summary>
/// A load point: the place (feet) and the line load there (pounds per foot).
/// </summary>
public class LoadPoint
{
    public LoadPoint(float xLocation, float yLocation, float load)
    {
        xLoad5Location = xLocation;
        yLoad5Location = yLocation;
        ptLoad5 = load;
    }

    public float xLoad5Location;

    public float yLoad5Location;

    public float ptLoad5;
}

/// <summary>
/// A load as the analyzer reads it: one point, or the two ends of a line load.
/// </summary>
public class LDG5Load
{
    public enum ChordType
    {
        topChord,
        bottomChord
    }

    public enum Direction
    {
        down
    }

    public enum SkipLoadConfig
    {
        allLoadsSent,
        loadInPosition
    }

    public int lineSpecial;

    public int LDG5Type;

    public ChordType chordType;

    public Direction direction;

    public SkipLoadConfig skipLoadConfig;

    public bool bSkipNegSupRemoval;

    public List<LoadPoint> points = new List<LoadPoint>();
}

/// <summary>
/// One load case's reaction at a bearing: the largest downward and upward values.
/// </summary>
public class ReactionLoad
{
    public ReactionLoad(float yMaxNeg, float yMaxPos, int loadType)
    {
        fYmaxNeg = yMaxNeg;
        fYmaxPos = yMaxPos;
        iLoadType = loadType;
    }

    public float fYmaxNeg;

    public float fYmaxPos;

    public int iLoadType;
}

/// <summary>
/// A bearing's reactions (ReactionLoad items) at its place (inches).
/// </summary>
public class ReactionPoint
{
    public ReactionPoint(float x, float y, int bearing)
    {
        xLocation = x;
        yLocation = y;
        bearingID = bearing;
    }

    public float xLocation;

    public float yLocation;

    public int bearingID;

    public ArrayList bearingLoads = new ArrayList();

    public int GetBearingID()
    {
        return bearingID;
    }

    public float GetXLocation()
    {
        return xLocation;
    }

    public float GetYLocation()
    {
        return yLocation;
    }
}

/// <summary>
/// A place the analyzer gives (inches, its y up).
/// </summary>
public class OIAPoint
{
    public float x;

    public float y;
}

/// <summary>
/// A member the analyzer cuts, by its kinds.
/// </summary>
public class OIACutMember
{
    public enum OIA_MEMBER_TYPE
    {
        OIA_LHV,
        OIA_LHV_PC,
        OIA_LHV_SC,
        OIA_LHV_CSPK_EXT,
        OIA_LHV_CSPK_INT,
        OIA_LSTUD,
        OIA_RHV,
        OIA_RHV_PC,
        OIA_RHV_SC,
        OIA_RHV_CSPK_EXT,
        OIA_RHV_CSPK_INT,
        OIA_RSTUD,
        OIA_LHJ,
        OIA_LHJ_ANGLED,
        OIA_LHJ_N,
        OIA_LHJ_S,
        OIA_JACK,
        OIA_RHJ,
        OIA_RHJ_ANGLED,
        OIA_RHJ_N,
        OIA_RHJ_S,
        OIA_BLOCK,
        OIA_BLOCK_1,
        OIA_BLOCK_2,
        OIA_BLOCK_3,
        OIA_BLOCK_ANGLED_1,
        OIA_BLOCK_ANGLED_2,
        OIA_RIDGE,
        OIA_SHORTRIDGE,
        OIA_LONGRIDGE,
        OIA_STUB_LONGRIDGE,
        OIA_STUB_SHORTRIDGE,
        OIA_LRAFTER,
        OIA_RRAFTER,
        OIA_RRAFTER_PC,
        OIA_RRAFTER_SC,
        OIA_RRAFTER_CSPK_EXT,
        OIA_RRAFTER_CSPK_INT,
        OIA_LRAFTER_PC,
        OIA_LRAFTER_SC,
        OIA_LRAFTER_CSPK_EXT,
        OIA_LRAFTER_CSPK_INT,
        OIA_SQUATSTUB,
        OIA_JILL,
        OIA_BOTTOM_CAP,
        OIA_BOTTOM_CAP_HR,
        OIA_TOP_CAP,
        OIA_STUB_TOP_A,
        OIA_STUB_TOP_B
    }
}

/// <summary>
/// The analyzer's kinds of truss member, named as its cut members are (OIACutMember).
/// </summary>
public enum TRS_MEMBER_TYPE
{
    LHV,
    LHV_PC,
    LHV_SC,
    LHV_CSPK_EXT,
    LHV_CSPK_INT,
    LSTUD,
    RHV,
    RHV_PC,
    RHV_SC,
    RHV_CSPK_EXT,
    RHV_CSPK_INT,
    RSTUD,
    LHJ,
    LHJ_ANGLED,
    LHJ_N,
    LHJ_S,
    JACK,
    RHJ,
    RHJ_ANGLED,
    RHJ_N,
    RHJ_S,
    BLOCK,
    BLOCK_1,
    BLOCK_2,
    BLOCK_3,
    BLOCK_ANGLED_1,
    BLOCK_ANGLED_2,
    RIDGE,
    SHORTRIDGE,
    LONGRIDGE,
    STUB_LONGRIDGE,
    STUB_SHORTRIDGE,
    LRAFTER,
    RRAFTER,
    RRAFTER_PC,
    RRAFTER_SC,
    RRAFTER_CSPK_EXT,
    RRAFTER_CSPK_INT,
    LRAFTER_PC,
    LRAFTER_SC,
    LRAFTER_CSPK_EXT,
    LRAFTER_CSPK_INT,
    SQUATSTUB,
    JILL,
    BOTTOM_CAP,
    BOTTOM_CAP_HR,
    TOP_CAP,
    STUB_TOP_A,
    STUB_TOP_B
}

public class EngAdap
{
    public void Initialize(EngParameters parameters)
    {
    }

    public void Shutdown()
    {
    }

    /// <summary>
    /// The outside analyzer is not here: a submitted job fails.
    /// </summary>
    public void SubmitJob(List<string> profile, List<LDG5Load> loading, EngParameters parameters, ArrayList reactions, ArrayList debugData)
    {
        throw new NotSupportedException("The member analyzer is not installed.");
    }
}
