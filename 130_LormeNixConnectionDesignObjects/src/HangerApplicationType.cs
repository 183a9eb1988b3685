using System;
using System.Linq;

namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// HangerApplicationType describes properties that apply the hanger to ExtTwoDIntTwoND 
    /// connectors applied at the bottom and is used to determine wall hanger types and to 
    /// determine whether to allow hanger-joist connectors at all, as Top connector is used 
    /// for  the subsequent hanger-joist conention - the space allocated within the connect 
    /// to produce the effect of the truss stopping at the joist.
    /// </summary>
    /// <remarks>
    /// On PC EXTENDED_PROPERTIES TABLE
    /// </remarks>
    [Flags]
    public enum HangerApplicationType
    {
        /// <summary>
        /// Unknown describes that the hanger is not know, usually it is used as a mark to hangers not defined in xml but in db.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Top describes that the hanger has the Top feature and is used to determine whether to allow hanger-joist connectors at all, as Top connector is used  for  the subsequent hanger-joist conention - the space allocated within the connect to produce the effect of the truss stopping at the joist.
        /// </summary>
        Top = 1,
        /// <summary>
        /// Bottom describes that the hanger has the Bottom feature and is used to determine whether to allow hanger-joist connectors at all, as Top connector is used  for  the subsequent hanger-joist conention - the space allocated within the connect to produce the effect of the truss stopping at the joist.
        /// </summary>
        Bottom = 2,
        /// <summary>
        /// Wall describes that the hanger has the wall property. When so, it will use WAL screws. Describes that the hanger has the Wall feature and is used to determine wall hanger types.
        /// </summary>
        Wall = 4,
        /// <summary>
        /// Truss describes that the hanger has the Truss feature. 
        /// </summary>
        Truss = 8,
        /// <summary>
        /// Loose describes that the hanger has the Loose feature.
        /// </summary>
        Loose = 16,
        /// <summary>
        /// NoHanerFound describes that no hanger can be found; usually when there is no hanger exported to xml, the built in toekick hanger can be used and mark as NoHangerFound.
        /// </summary>
        NoHangerFound = 32,
        /// <summary>
        /// InStock describes that the hanger is listed as InStock feature. 
        /// </summary>
        InStock = 64,
        /// <summary>
        /// TopMount describes that the hanger has the top mount feature. When so, it may need to auto include hanger nails.
        /// </summary>
        TopMount = 128,
        /// <summary>
        /// Custom describes that the hanger has the Custom feature. dialog uses to filter the items from hanger lists, according to what is specified in the ‘Recommended duration’ boxes. Was FOR_CUSTOM_DURATIONS
        /// </summary>
        Custom = 256,
        /// <summary>
        /// Virtual describes that the hanger has the virtual feature. Dialog used to search but not to be output
        /// </summary>
        Virtual = 512,
        /// <summary>
        /// BiDirectional describes that the hanger has the Bi-directional feature. Dialog doesn't want these on it's lists, but we will offer a dialog that lets the user add instances of these. It's basically the Girder Truss hanger. Needs to be output if used.
        /// </summary>
        BiDirectional = 1024,
        /// <summary>
        /// Obsolete describes that the hanger has the Obsolete feature. 
        /// </summary>
        Obsolete = 2048,
        /// <summary>
        /// FloorBeam describes that the hanger has the Floor Beam feature.
        /// </summary>
        FloorBeam = 4096,
        /// <summary>
        /// VariableMount describes that the hanger has extra open and closed properties or able to flip around for Skew or Perpendicular connections.  This isn't a new type yet, but covers hangers in DB ( as Bidirectional or SingleHanger and VariableMount ) and could be 'open' or 'closed' so for skew we need to flip hanger for full contact.
        /// </summary>
        VariableMount = 8192,
        /// <summary>
        /// Nailer describes that the hanger has the nailer feature. 
        /// </summary>
        Nailer = 16384, // ability to connect to nailers.
        CleatApplication = 32768,
        EmbeddedWall = 65536,
        FaceMount = 131072,
        OppositeSkew = 262144,
        PlyToPly = 524288,
        SkewedFaceMount = 1048576,
        ToeNailToTopMount = 2097152,
        ToeNailed = 4194304,
        Ulterior = 8388608,
    }
}
