/*
 * Maps each material class to its category Guid, in both directions, from one static table. Lookup
 * goes from a type to its category, and GetTypesManagedByMaterialCategory goes from a category
 * back to every type that shares it. Several types share a category, so the reverse direction can
 * yield more than one type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities.Materials;

namespace LormeNix.MaterialManagement.BusinessEntities
{
   public static class SystemMaterialMapper
   {
      /// <summary>
      /// Keyed by exact Type, so each type may appear only once. The collection initializer calls
      /// Add, and a repeated key would throw while the static class initializes, leaving every
      /// member unusable. Values may repeat: the six plate types share one Guid, the eight fastener
      /// types another, and the user-defined lumber and I-shape entries each share their own. Guid
      /// parsing ignores letter case, so upper- and lower-case literals compare by value, and the
      /// aggregate entry takes its Guid from AggregateMaterial instead of a literal.
      /// </summary>
      private static readonly Dictionary<Type, Guid> _mapper = new Dictionary<Type, Guid>()
      {
         {typeof(Lumber), new Guid("ec33b14b-d53f-46a8-80e4-22b378ce4a63") }, // Lumber Category
         {typeof(RectangularEWP), new Guid("d92c9f76-7657-4a8d-9acb-46765294fa4e") }, // EWP Category
         {typeof(IShapeEWP), new Guid("fb4910f9-fae9-4f1d-8ecf-b2b56bf67f9b") }, // IShapeEWP Category
         {typeof(MetalWeb), new Guid("fccaa22e-7c9a-4efc-bd37-8df99c1f910b") }, // Metal Web Category
         {typeof(ShearPanel), new Guid("66142727-9342-45b5-9659-162d42e48f25") }, // OSB Category
         {typeof(Hanger), new Guid("f57e166e-7f5a-43ad-acc3-dfabff4d02b2") }, // Hanger Category
         {typeof(Connector), new Guid("9ce3e968-0e3f-4fae-86fa-7a26d1ec0f64") }, // Connector Category
         {typeof(Plate), new Guid("5ac963dd-3f28-4c38-92f8-f37fb9c891c8") }, // Plate Category

         {typeof(TPlate), new Guid("5ac963dd-3f28-4c38-92f8-f37fb9c891c8")}, 
         {typeof(HingePlate), new Guid("5ac963dd-3f28-4c38-92f8-f37fb9c891c8")}, 
         {typeof(DoubleHingePlate), new Guid("5ac963dd-3f28-4c38-92f8-f37fb9c891c8")}, 
         {typeof(FieldHingePlate), new Guid("5ac963dd-3f28-4c38-92f8-f37fb9c891c8")}, 
         {typeof(SideStepPlate), new Guid("5ac963dd-3f28-4c38-92f8-f37fb9c891c8")}, 

         {typeof(Sheet), new Guid("1c68ed78-d74d-4b57-ac99-4b5d7d50c409") }, // Sheet Category

         {typeof(Fastener), new Guid("a5b97b51-53f7-49f5-9bbb-90a37793c819") }, // Fastener Category
         {typeof(Nail), new Guid("a5b97b51-53f7-49f5-9bbb-90a37793c819") }, 
         {typeof(Screw), new Guid("a5b97b51-53f7-49f5-9bbb-90a37793c819") }, 
         {typeof(Nut), new Guid("a5b97b51-53f7-49f5-9bbb-90a37793c819") }, 
         {typeof(Bolt), new Guid("a5b97b51-53f7-49f5-9bbb-90a37793c819") }, 
         {typeof(Washer), new Guid("a5b97b51-53f7-49f5-9bbb-90a37793c819") }, 
         {typeof(Epoxy), new Guid("a5b97b51-53f7-49f5-9bbb-90a37793c819") }, 
         {typeof(Misc), new Guid("a5b97b51-53f7-49f5-9bbb-90a37793c819") }, 
         
         {typeof(Stabilizer), new Guid("0ACCF15D-BD39-44AE-B9E5-A11235003F8D") }, // Stabilizer Category

         {typeof(AlternateLumber), new Guid("8c349eb2-2699-4cba-8cd8-78f6b2a6a509")}, // Alternate Category
         {typeof(OddSizeLumber), new Guid("8b47fbb3-04b4-48b7-a910-73a644e09a6a")}, // Odd Size Lumber Category

         // User defined materials
         {typeof(UserDefinedFastener), new Guid("4D8512C1-5086-4CBF-87F5-83BD662C0D24")}, // User Defined Fastener
         {typeof(UserDefinedInsulation), new Guid("759DB155-77E3-49AB-B10C-5846243EC87B")}, // User Defined Insulation
         {typeof(UserDefinedSheet), new Guid("d677fe79-fc41-4ffa-800c-05ecbc8209a8")}, // User Defined Sheet
         {typeof(UserDefinedRectangular), new Guid("14460d29-bfeb-48dd-95b2-d96f0cfb9938")}, // User Defined Lumber
         {typeof(UserDefinedLumber), new Guid("14460d29-bfeb-48dd-95b2-d96f0cfb9938")}, // User Defined Lumber
         {typeof(UserDefinedRectangularEWP), new Guid("14460d29-bfeb-48dd-95b2-d96f0cfb9938")}, // User Defined Lumber
         {typeof(UserDefinedStrip), new Guid("96DACF4E-6D8A-4AE5-B912-21BB23B8F455")},  // User Defined Strip
         {typeof(UserDefinedIShape), new Guid("7580b49e-d1b0-4367-98f1-dcd3175af80b")},  // User Defined I-Shape
         {typeof(UserDefinedIShapeEWP), new Guid("7580b49e-d1b0-4367-98f1-dcd3175af80b")},  // User Defined I-Shape
         {typeof(UserDefinedCShape), new Guid("C6261DA6-EAE4-4CCD-A695-0B8760CD159D")}, // User Defined C-Shape,
         {typeof(UserDefinedTShape), new Guid("24C94CC1-6636-44CA-BF7B-61E3E095423A")},  // User Defined T-Shape
         {typeof(UserDefinedReceptacle), new Guid("EF5714F2-47EC-428F-BD3B-2BFA3D2F8507")}, // User Defined Receptacle
         {typeof(Steel), new Guid("01b486e7-699a-4d1e-b489-dd4d08fa5e17")},  // User Defined Steel

         // Accessories Category
         {typeof(WallBracingAssembly), new Guid("b4511d6e-b099-4175-9d87-ee5911518a36")},  // Wall Bracing Assembly
         {typeof(WallBracing), new Guid("209DBB80-FF49-48B4-AA51-D4FA7C2CAC7F")}, // Wall Bracing
         {typeof(RolledStripBracing), new Guid("A6749FD9-27ED-4BD7-A398-D3CB330C408A")},  // Rolled Strip bracing
         {typeof(EndCap), new Guid("A21F9E61-0D57-45A3-902E-21F8D1ADD8ED")},  // End Cap
         {typeof(JoistBox), new Guid("4944B3C7-9342-4309-8265-B0B7996B4326")},  // Joist Box
         {typeof(AngleAndStrap), new Guid("BB2F00EF-B434-47EB-ADA6-271EE8696A4D")},  // Angle Strap
         {typeof(ColumnCapAndBase), new Guid("AA70FCE6-8F56-478E-B573-BB955D59A22B")},  // Column cap and base
         {typeof(ConcreteAndMasonry), new Guid("08302695-8B64-437D-8135-59F29B10D1C9")},  // Concrete and Masonry
         {typeof(Holdown), new Guid("447F3BFE-64DE-443D-AA51-91395A47F7AE")},  // Holdown
         {typeof(TrussAndRafterTiedown), new Guid("263A6DCC-710E-4A70-BB6B-B29076979FDC")},  // Truss Tiedown
         {typeof(Eliminator), new Guid("195ef6b9-9b50-48c0-9baf-f2886c6cc1fc")},  // Web Stiffener
         {typeof(MetalBridging), new Guid("07801D0C-075B-48D2-9EAD-1C9833520364")},  // Metal Bridging
         {typeof(GeneralHardware), new Guid("96C297D8-C054-4E5C-98CD-38E89550768C")},  // General Hardware
         {typeof(NailPlate), new Guid("6D4FED68-929F-4423-AE12-FB140AAFEAFC")}, // Nail Plate
         {typeof(BottomPlatePacker), new Guid("FD4010CF-6C65-4545-9C18-00F446734986")},  // Bottom Plate Packer
         {typeof(Insulation), new Guid("0A590766-F53E-4C1D-97CF-B296019F69CF")}, // Insulation
         {typeof(AggregateMaterial), AggregateMaterial.AggregateMaterialCategoryId }, // Aggregate Material
         {typeof(CapAndPost), new Guid("E7B45DF7-4EC9-42F3-8E3A-D7B486AC6B7A")}, // Cap and Post
         {typeof(SteelHeader), new Guid("E51BB076-DA4D-4AC3-9E8C-7B1A07F7C910")} // Steel Header
      };

      /// <summary>
      /// Returns Guid.Empty for a null type or for a type with no entry. Matching is on the exact
      /// Type, so a subclass of a mapped class is not found unless it has its own entry.
      /// </summary>
      public static Guid Lookup(Type materialType)
      {
         return materialType == null ? Guid.Empty :
            _mapper.TryGetValue(materialType, out var categoryId)
               ? categoryId
               : Guid.Empty;
      }

      public static IEnumerable<Type> GetTypesManagedByMaterialCategory(Guid originalMaterialCategoriesId)
      {
         // Filters the table by value, so the plate category yields six types and the fastener
         // category eight, while a Guid with no entry yields an empty sequence. The query is
         // deferred and runs against the static table each time it is enumerated.
         return _mapper.Where(kvp => kvp.Value == originalMaterialCategoriesId).Select(kvp => kvp.Key);
      }
   }
}
