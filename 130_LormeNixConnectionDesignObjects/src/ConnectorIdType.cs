/*
 * Lists the kinds of connector identifier, with None as zero.
 */
using System;

namespace LormeNix.ConnectionDesign.Objects
{
  [Serializable]
  public enum ConnectorIdType
  {
    None = 0,
    XmlHangerId = 1,
    MaterialName = 2,
    Connector = 3,
    KPK = 4
  }
}
