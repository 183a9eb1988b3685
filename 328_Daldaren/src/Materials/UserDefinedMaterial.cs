  /*
   * Declares the contracts for user-defined materials. A base interface carries shape, nominal and
   * actual width and depth, and grade. Three derived interfaces add treatment flags, trapezoid
   * edge lengths, or diameter and length.
   */
  using LormeNix.MaterialManagement.BusinessModel;
  using LormeNix.MaterialManagement.BusinessEntities;
  using LormeNix.MaterialManagement.BusinessInterfaces;
  using LormeNix.Foundation.Core;using System.Collections;  
  
namespace Daldaren.Materials
{
    public interface IUserDefinedMaterial : IMaterial, IMaterialWeight
    {
        /// <summary>
        /// Shape is a plain settable property, so nothing here ties its value to the derived
        /// interface an object implements.
        /// </summary>
        UserDefinedMaterialShape Shape { get; set; }
        float NominalWidth { get; set; }
        float NominalDepth { get; set; }
        string Grade { get; set; }
        float ActualWidth { get; set; }
        float ActualDepth { get; set; }       
    }


    /// <summary>
    /// Listing IMaterial and IMaterialWeight again changes nothing, since IUserDefinedMaterial
    /// already inherits both; the same holds for the other two derived interfaces.
    /// </summary>
    public interface IUserDefinedRectangleMaterial : IUserDefinedMaterial, IMaterial, IMaterialWeight
    {
        UserDefinedMaterialTreatment Condition { get; set; }
        bool Treated {get; set;}        
    }

    public interface IUserDefinedTrapezoidMaterial : IUserDefinedMaterial, IMaterial, IMaterialWeight
    {
        float LongEdge { get; set; }
        float ShortEdge { get; set; }
        bool Treated {get; set;}
        UserDefinedMaterialTreatment Condition { get; set; }
    }

    public interface IUserDefinedReceptacleMaterial : IUserDefinedMaterial, IMaterial, IMaterialWeight
    {
        float Diameter {get; set;}
        float Length {get; set;}
    }
}
