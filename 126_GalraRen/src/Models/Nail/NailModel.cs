/*
 * Holds one nail's identifier, name, guid, fastener type, corrosion protection and dimensions, all
 * fixed when it is constructed.
 */
using GalraRen.Enums;
using GalraRen.Models.CorrosionProtection;

namespace GalraRen.Models.Nail
{
  public class NailModel
  {
    public DALTATO_NAIL Id { get; private set; }
    public string Name { get; private set; }
    public string Guid { get; private set; }
    public DALTATO_FASTENER_TYPE Type { get; private set; }
    public CorrosionProtectionModel Corrosion { get; private set; }
    public double Diameter { get; private set; }
    public double Length { get; private set; }

    /// <summary>
    /// Takes length before diameter, the reverse of the property order; values are stored
    /// unchecked, and only code in the same assembly can call this.
    /// </summary>
    internal NailModel(DALTATO_NAIL id, string name, string guid, DALTATO_FASTENER_TYPE type, CorrosionProtectionModel corrosion, double length, double diameter)
    {
      this.Id = id;
      this.Name = name;
      this.Guid = guid;
      this.Type = type;
      this.Corrosion = corrosion;
      this.Diameter = diameter;
      this.Length = length;
    }
  }
}
