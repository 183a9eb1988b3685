using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace Lormenix.Design
{
   /// <summary>
   /// Ply to ply solution for a SystCalcEngine connection.
   /// </summary>
   [Serializable]
   public sealed class PlyToPlySolution : IPlyToPlySolution, ISerializable
   {
      /// <summary>
      /// Held as the base Enum so any pattern enum type fits; readers must know the concrete type
      /// to use it.
      /// </summary>
      private Enum _plyToPlyPatternImage;
      private readonly List<string> _dimensions;
      private readonly List<string> _notes;
      /// <summary>
      /// Keyed by ply; the count for each ply controls whether the web and shim appear in the PDF
      /// output.
      /// </summary>
      private Dictionary<Guid, int> _fastenerMaterials;

      /// <summary>
      /// Constructor for ply to ply solution.
      /// </summary>
      /// <param name="plyToPlyPatternImage">Ply to ply pattern image</param>
      /// <param name="dimensions">Strings of ply to ply dimensions to be displayed in the PDF output</param>
      /// <param name="notes">Strings of ply to ply notes to be displayed in the PDF output</param>
      /// <param name="fastenerMaterials">Dictionary of fastener materials for each ply</param>
      public PlyToPlySolution(Enum plyToPlyPatternImage, List<string> dimensions, List<string> notes, Dictionary<Guid, int> fastenerMaterials)
      {
         // The arguments are stored as given, without copies or null checks, so a caller that
         // later changes a list or the dictionary changes this solution too.
         _plyToPlyPatternImage = plyToPlyPatternImage;
         _dimensions = dimensions;
         _notes = notes;
         _fastenerMaterials = fastenerMaterials;
      }

      /// <summary>
      /// Pattern to ply to ply pattern image
      /// </summary>
      public Enum PlyToPlyPatternImage
      {
         [XmlElement(Name = "PlyToPlyPatternImage")]
         get { return _plyToPlyPatternImage; }
      }

      /// <summary>
      /// Strings of ply to ply dimensions to be displayed in the PDF output
      /// </summary>
      public List<string> Dimensions
      {
         [XmlEnumerableElement(Name = "Dimensions", ChildName = "Dimension")]
         get { return _dimensions; }
      }

      /// <summary>
      /// Strings of ply to ply notes to be displayed in the PDF output
      /// </summary>
      public List<string> Notes
      {
         [XmlEnumerableElement(Name = "Notes", ChildName = "Note")]
         get { return _notes; }
      }

      /// <summary>
      /// Ply to ply fastener materials that controls the display of the web and shim in the PDF output
      /// </summary>
      public Dictionary<Guid, int> FastenerMaterials
      {
         // Each dictionary entry becomes one Fastener child element holding a ply key and its
         // count.
         [XmlEnumerableElement(Name = "FastenerMaterials", ChildName = "Fastener")]
         get { return _fastenerMaterials; }
      }

      #region Serialization

      /// <summary>
      /// Contructor for deserialization.
      /// </summary>
      /// <param name="info">Serialization info.</param>
      /// <param name="context">Streaming context.</param>
      [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
      private PlyToPlySolution(SerializationInfo info, StreamingContext context)
      {
         // The deserialization constructor runs no initializers and leaves the readonly lists to
         // be filled here, so every field the helper writes must keep a matching entry from
         // GetObjectData.
         SerializationHelper.SetFields(this, info, context);
      }

      /// <summary>
      /// Method called when it is time to serialize an object.
      /// </summary>
      /// <param name="info">Object to populate with data.</param>
      /// <param name="context">Structure that defines the source and destination of a given serialized stream.</param>
      [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
      void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
      {
         // Renaming or removing a field changes what is written here and what the deserialization
         // constructor reads back.
         SerializationHelper.GetFieldData(this, info, context);
      }
   #endregion
   }
}
