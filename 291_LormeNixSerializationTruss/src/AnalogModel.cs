/*
 * Pairs a signature and its status with lists of chords and joints. The full constructor stores
 * the list references it is given, so later changes to those lists also show through this model.
 */
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss {
  public sealed class AnalogModel {
    public AnalogModel() { }
    public AnalogModel(Signature signature, SignatureStatus signatureStatus, List<Chord2> chords, List<Joint2> joints) {
      Signature = signature;
      SignatureStatus = signatureStatus;
      Chords = chords;
      Joints = joints;
    }
    public Signature Signature { get; set; }

    public SignatureStatus SignatureStatus { get; set; }

    public List<Chord2> Chords { get; set; }

    public List<Joint2> Joints { get; set; }
  }
}
