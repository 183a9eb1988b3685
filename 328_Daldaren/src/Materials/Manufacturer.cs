/*
 * Defines the Manufacturer enumeration. Each member gets a fixed GUID string through MfgID and a
 * set of ValidFor attributes naming the member categories it may supply. The file holds no logic:
 * the attributes only carry data, and they take effect only where reflection reads them from the
 * enum fields.
 */
using System;



namespace Daldaren.Materials
  {
     #region Substances

     #region Enumerations

    /// <summary>
    /// Members carry no explicit numbers, so None is 0 and each later member is one more than the
    /// one before it. Inserting, removing or reordering members shifts the numeric value of every
    /// member after that point, while the MfgID strings stay unchanged.
    /// </summary>
    internal enum Manufacturer
      {
      /// <summary>
      /// None has an MfgID but no ValidFor attribute, so it is tagged for no category.
      /// </summary>
      [Daldaren.Materials.MfgID("1A7999EB-472A-4FF2-9C63-107D872FC04C")]
      None,        

      [Daldaren.Materials.MfgID("BA396A8E-E643-4C8E-B497-99BF013B4FD5")]
      [ValidForBeam]
      [ValidForWallMember]
      [ValidForSheathing]
      [ValidForFloorMember]
      [ValidForRoofMember]
      [ValidForPost]
      [ValidForReinforcementAccessory]
      Midador,

      [Daldaren.Materials.MfgID("A9213873-109B-4B6D-845B-5B0107CC4BAE")]
      [ValidForConnector]
      [ValidForBracing]
      [ValidForTruss]
      LormeNix,

      [Daldaren.Materials.MfgID("AB13EBE1-59B0-44D6-86CB-680706853DF4")]
      [ValidForBeam]
      [ValidForWallMember]
      [ValidForSheathing]
      [ValidForFloorMember]
      [ValidForRoofMember]
      [ValidForPost]
      [ValidForBracing]
      [ValidForTruss]
      NonProprietary,

      /// <summary>
      /// LormeNixNonPro's categories are exactly the union of LormeNix's three (connector, bracing,
      /// truss) and NonProprietary's eight, so it adds connectors to the NonProprietary set.
      /// </summary>
      [Daldaren.Materials.MfgID("B3E338AC-1DC6-4870-AB30-B6AC4CB127AD")]
      [ValidForBeam]
      [ValidForWallMember]
      [ValidForSheathing]
      [ValidForFloorMember]
      [ValidForRoofMember]
      [ValidForPost]
      [ValidForConnector]
      [ValidForBracing]
      [ValidForTruss]
      LormeNixNonPro,

      [Daldaren.Materials.MfgID("B6A58F9A-4557-430F-BB2E-D20EDB41E5E4")]
      [ValidForBeam]
      [ValidForWallMember]
      [ValidForFloorMember]
      [ValidForRoofMember]
      [ValidForPost]
      [ValidForBracing]
      UserDefined,

      [Daldaren.Materials.MfgID("C30FBAC8-BA01-47E1-8624-B960824f9765")]
      [ValidForSheathing]
      [ValidForWallMember]
      HardyFrame,

      /// <summary>
      /// Simpson is the only member tagged ValidForTrussConnector, just as Midador is the only one
      /// tagged ValidForReinforcementAccessory.
      /// </summary>
      [Daldaren.Materials.MfgID("231D4B35-D439-46E1-BE8E-D6457BE37B22")]
      [ValidForConnector]
      [ValidForTrussConnector]
      Simpson,

      /// <summary>
      /// USP stays in the enum with its MfgID and no ValidFor attributes; the Obsolete attribute
      /// makes the compiler warn on each use and points to LormeNix.
      /// </summary>
      [Daldaren.Materials.MfgID("DC10B950-1580-4E3F-9D6A-74D194E2E7C9")]
      [System.ObsoleteAttribute("Obsolete - use LormeNix instead")]
      USP,

      [Daldaren.Materials.MfgID("A39FDE95-6E5C-48c2-9C72-7C92BAF226AA")]
      [ValidForBeam]
      [ValidForWallMember]
      [ValidForFloorMember]
      [ValidForRoofMember]
      [ValidForPost]
      Boise,

      [Daldaren.Materials.MfgID("4F83A874-FF36-4eba-B739-FD959C2364B2")]
      [ValidForWallMember]
      Composite1,

      [Daldaren.Materials.MfgID("d3b10f00-046e-489f-b64e-5d5ad3e577c3")]
      [ValidForBeam]
      [ValidForPost]
      Generic,

      [Daldaren.Materials.MfgID("22FC22F3-3AC9-47E1-A30F-44692D6C5A5C")]
      [ValidForConnector]
      Cullen,

      [Daldaren.Materials.MfgID("E36E1FA5-5C97-4D1B-B822-9409E8398C11")]
      [ValidForConnector]
      SimpsonUK,

      [Daldaren.Materials.MfgID("06c8e0f7-b28d-1011-8ae6-c0cb38ade558")]
      [ValidForConnector]
      SimpsonBRAVERIA,

      [Daldaren.Materials.MfgID("73ed9620-eaa1-1006-8758-166c651f0df2")]
      [ValidForConnector]
      FastenMaster,

      /// <summary>
      /// Barrette is tagged only for floor and roof members. As the last member, it is the one
      /// place where adding a new member changes no earlier value.
      /// </summary>
      [Daldaren.Materials.MfgID("0a3956f4-1e47-1024-9cfd-c954de45e0f5")]
      [ValidForFloorMember]
      [ValidForRoofMember]
      Barrette

      }      
     #endregion

     #endregion
     }
