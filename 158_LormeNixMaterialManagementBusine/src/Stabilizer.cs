using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Data.SqlTypes;

namespace LormeNix.MaterialManagement.BusinessEntities
{
   #region Stabilizer

   /// <summary>
   /// Read-only stabilizer catalog entry; dimensions and weight are fixed at construction and have
   /// no setters.
   /// </summary>
   [IncludeInOutputGroup("material")]
   [Serializable]
   public sealed class Stabilizer : Material, IStabilizer
   {
      #region Variable declarations

      private readonly float _length;
      private readonly float _width;
      private readonly float _depth;
      private readonly float _thickness;
      private readonly float _weight;

      #endregion 

      #region Constructors

      /// <summary>
      /// Parameterless constructor leaves every dimension at zero, so such an instance reports a
      /// zero-sized stabilizer.
      /// </summary>
      public Stabilizer() { }

      ///<summary>
      ///Constructs a Stabilizer material.
      ///</summary>
      internal Stabilizer(Guid materialsId, Guid materialCategoriesId, string name, string description, string alias, Guid? imagesID, object image, float length,
                          float depth, float width, float thickness, float weight, bool isObsolete, SqlBinary timeStamp)
         : base(materialsId, materialCategoriesId, name, description, alias, string.Empty, imagesID, image, 
                false, false, isObsolete, timeStamp)

      {
         _length = length;
         _depth = depth;
         _width = width;
         _thickness = thickness;
         _weight = weight;
      }

      #endregion //End of Constructors

      #region Public Properties

      /// <summary>
      /// Represents the type of material class.
      /// </summary>
      [ExcludeFromOutput]
      public override MaterialClassType MaterialClassType
      {
         get { return MaterialClassType.Stabilizer; }
      }

      /// <summary>
      /// Represents the Weight of the material instance of type float.
      /// </summary>
      public float Weight
      {
         get { return _weight; }
      }

      /// <summary>
      /// Represents the Width of the material instance of type float.
      /// </summary>
      public float Width
      {
         get { return _width; }
      }

      /// <summary>
      /// Represents the Length of the Stabilizer instance of type float.
      /// </summary>
      public float Length
      {
         get { return _length; }
      }

      /// <summary>
      /// Represents the Depth of the material instance of type float.
      /// </summary>
      public float Depth
      {
         get { return _depth; }
      }

      /// <summary>
      /// Represents the Thickness of the material instance of type float.
      /// </summary>
      public float Thickness
      {
         get { return _thickness; }
      }

      #endregion //End of Public Properties
   }


#endregion
}
