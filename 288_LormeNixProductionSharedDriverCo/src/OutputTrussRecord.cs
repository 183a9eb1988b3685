namespace LormeNix.ProductionShared.DriverControlImplementations
{
  using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
  using LormeNix.ProductionShared.DriverControlInterfaces.Common;
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// Truss assembly record with values measured against an uncambered chord, span, laser origin,
  /// and optional overhangs, cantilevers and cut-offs.
  /// </summary>
  [Serializable]
  public class OutputTrussRecord : OutputAssemblyRecord, IOutputTrussRecord
  {
    #region Constructor

    /// <summary>
    /// This constructor is needed to create an instance of the class during the deserialization.
    /// </summary>
    public OutputTrussRecord() 
    {
      // The optional collections start empty rather than null, so a new record can be enumerated
      // straight away.
      LaserOrigin = new Point2();

      Overhangs = new List<IAssemblyOverhang>();

      Cantilevers = new List<IAssemblyCantilever>();

      CutOffs = new List<IAssemblyCutOff>();
    }

    /// <summary>
    /// Constructs an OutputTrussRecord by copying the parameters of another one.
    /// </summary>
    /// <param name="trussRecord">An <see cref="OutputTrussRecord"/>.</param>
    public OutputTrussRecord(OutputTrussRecord trussRecord) : base(trussRecord)
    {
      JigXNotCambered = trussRecord.JigXNotCambered;
      HorizontalChordHeightNotCambered = trussRecord.HorizontalChordHeightNotCambered;
      ApexHeightNotCambered = trussRecord.ApexHeightNotCambered;
      AssemblySpecificationId = trussRecord.AssemblySpecificationId;
      SpanSOP = trussRecord.SpanSOP;
      LaserOrigin = trussRecord.LaserOrigin;
      // Each overhang, cantilever and cut-off is cloned into a new list, so the copy can be edited
      // on its own. A null collection stays null.
      Overhangs = trussRecord.Overhangs?.Select(overhang => overhang.Clone()).ToList();
      Cantilevers = trussRecord.Cantilevers?.Select(cantilever => cantilever.Clone()).ToList();
      CutOffs = trussRecord.CutOffs?.Select(cutOff => cutOff.Clone()).ToList();
      AssemblyQuantity = trussRecord.AssemblyQuantity;
    }

    #endregion Constructor

    #region Properties

    /// <summary>
    /// If the output assembly bundle is being calculated in reference to a cambered chord.
    /// This represent jig length to the right hand end plate position along the truss bottom chord line.
    /// </summary>
    public double JigXNotCambered { get; set; }

    /// <summary>
    /// If the output assembly bundle is being calculated in reference to a cambered chord.
    /// This represent height of the horizontal chord to the right hand end plate position along the truss bottom chord line.
    /// value will be zero for a bolted girder.
    /// </summary>
    public double HorizontalChordHeightNotCambered { get; set; }
    
    /// <summary>
    /// If the output assembly bundle is being calculated in reference to a cambered chord.
    /// This represent height of the truss chevron to the right hand end plate position along the truss bottom chord line.
    /// </summary>
    public double ApexHeightNotCambered { get; set; }

    /// <summary>
    /// An unique identifier.
    /// </summary>
    public long AssemblySpecificationId { get; set; }

    /// <summary>
    /// The span of the assembly.
    /// </summary>
    public double SpanSOP { get; set; }

    /// <summary>
    /// The assembly laser origin.
    /// </summary>
    public Point2 LaserOrigin { get; set; }

    /// <summary>
    /// Optional data containing details about the overhangs for the assembly.
    /// </summary>
    public IEnumerable<IAssemblyOverhang> Overhangs { get; set; }

    /// <summary>
    /// Optional data containing details about the cantilevers for the assembly.
    /// </summary>
    public IEnumerable<IAssemblyCantilever> Cantilevers { get; set; }

    /// <summary>
    /// Optional data containing details about the cut-offs for the assembly.
    /// </summary>
    public IEnumerable<IAssemblyCutOff> CutOffs { get; set; }

    public int AssemblyQuantity { get; set; }

    #endregion Properties

    /// <summary>
    /// Virtual, so derived records such as the bundle record return their own type when cloned
    /// through this class.
    /// </summary>
    public override IOutputAssemblyRecord Clone()
    {
      return new OutputTrussRecord(this);
    }
  }
}
