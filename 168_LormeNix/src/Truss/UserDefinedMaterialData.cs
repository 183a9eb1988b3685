/*
 * Collects every user-defined material referenced by a list of trusses into a serializable set of
 * id and metadata pairs, from which each material can be rebuilt later. CreateData walks each
 * truss's solid members and sheathings. For Truss instances it also walks the structure's member
 * material defaults and its left, intermediate and right details. Every material found is passed
 * to AddUserDefinedMaterialItem, which keeps one entry per material id, so the first metadata seen
 * for an id wins. UserDefinedMaterialDataItem.CreateUserDefinedMaterial turns a stored pair back
 * into a material through MaterialApi.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.TrussBase;
using LormeNix.Pieces;
using LormeNix.Parts;
using LormeNix.FabricatedItems;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.MaterialManagement.MaterialsAPI;
using LormeNix.ModeledTruss.Details;

namespace LormeNix.Truss
{
    [Serializable]
    public class UserDefinedMaterialData
    {
        private List<UserDefinedMaterialDataItem> _userDefinedMaterials;

        public static UserDefinedMaterialData CreateData(ITrussList trussList)
        {
            // Keyed by material id so that a material shared by several pieces or trusses is
            // recorded once.
            var userDefinedMaterials = new Dictionary<Guid, string>();
            foreach (var truss in trussList)
            {
                // OfType skips pieces that are not SolidMember; each piece contributes up to four
                // material slots, or five for a WoodMember.
                foreach (var piece in truss.Pieces.Members.AllPieces().OfType<SolidMember>())
                {
                    AddUserDefinedMaterialItem(userDefinedMaterials, piece.Material);
                    AddUserDefinedMaterialItem(userDefinedMaterials, piece.OriginalMaterial);
                    AddUserDefinedMaterialItem(userDefinedMaterials, piece.OldMaterial);
                    AddUserDefinedMaterialItem(userDefinedMaterials, piece.TempMaterial);
                    if (piece is WoodMember)
                    {
                        AddUserDefinedMaterialItem(userDefinedMaterials, ((WoodMember)piece).AltDesignOriginalMaterial);
                    }
                }

                // Sheathings are read only when Pieces is a TrussParts, and each face is optional.
                TrussParts trussPieces = truss.Pieces as TrussParts;
                if (trussPieces != null && trussPieces.Sheathings != null)
                {
                    if (trussPieces.Sheathings.Front != null)
                    {
                        AddUserDefinedMaterialItem(userDefinedMaterials, trussPieces.Sheathings.Front.Material);
                    }

                    if (trussPieces.Sheathings.Back != null)
                    {
                        AddUserDefinedMaterialItem(userDefinedMaterials, trussPieces.Sheathings.Back.Material);
                    }
                }

                // The structure information is read only for trusses of the concrete Truss class.
                Truss mTruss = truss as Truss;
                if (mTruss != null)
                {
                    foreach (StructureTrussMemberMaterial trussMaterial in mTruss.StructureInformation.StructureTrussMemberMaterials.TrussMemberMaterials)
                    {
                        AddUserDefinedMaterialItem(userDefinedMaterials, trussMaterial.DefaultMaterial);
                    }

                    // Starting from an empty ITrussDetail sequence gives the three concatenated
                    // lists a common element type. The foreach then casts each element to
                    // StructureDetail, so a detail of another class raises an
                    // InvalidCastException.
                    foreach (StructureDetail trussDetail in Enumerable.Empty<ITrussDetail>()
                        .Concat(mTruss.StructureInformation.StructureDetails.LeftDetails)
                        .Concat(mTruss.StructureInformation.StructureDetails.IntermediateDetails)
                        .Concat(mTruss.StructureInformation.StructureDetails.RightDetails))
                    {
                        // Each detail data block is optional, and a null block contributes no
                        // material.
                        if (trussDetail.DetailDataProvider.FloorEndData != null)
                        {
                            AddUserDefinedMaterialItem(userDefinedMaterials, trussDetail.DetailDataProvider.FloorEndData.TrimmableEndMaterial);
                        }

                        if (trussDetail.DetailDataProvider.FloorEndData != null)
                        {
                            AddUserDefinedMaterialItem(userDefinedMaterials, trussDetail.DetailDataProvider.FloorEndData.ShortEndVerticalsMaterial);
                        }

                        if (trussDetail.DetailDataProvider.FloorStrongbackData != null)
                        {
                            AddUserDefinedMaterialItem(userDefinedMaterials, trussDetail.DetailDataProvider.FloorStrongbackData.StrongbackMaterial);
                        }

                        if (trussDetail.DetailDataProvider.FloorTopChordEndData != null)
                        {
                            AddUserDefinedMaterialItem(userDefinedMaterials, trussDetail.DetailDataProvider.FloorTopChordEndData.BlockMaterial);
                        }

                        if (trussDetail.DetailDataProvider.FloorTopChordIntermediateData != null)
                        {
                            AddUserDefinedMaterialItem(userDefinedMaterials, trussDetail.DetailDataProvider.FloorTopChordIntermediateData.BlockMaterial);
                        }

                        if (trussDetail.DetailDataProvider.RoofHeelEndData != null)
                        {
                            AddUserDefinedMaterialItem(userDefinedMaterials, trussDetail.DetailDataProvider.RoofHeelEndData.HeelMemberMat);
                        }
                    }
                }
            }

            // Turns the id-to-metadata map into items, which the private constructor copies into a
            // list.
            return new UserDefinedMaterialData(userDefinedMaterials.Select(pair => new UserDefinedMaterialDataItem(pair.Key, pair.Value)));
        }

        private static void AddUserDefinedMaterialItem(Dictionary<Guid, String> dictionary, IMaterial material)
        {
            // Skips null materials, non-user-defined ones and ids already recorded. For example, a
            // user-defined material set as both Material and OriginalMaterial of a piece is added
            // at the first call and ignored at the second.
            if (material != null && material.IsUserdefined && !dictionary.ContainsKey(material.Id))
            {
                dictionary.Add(material.Id, MaterialApi.Definitions.GetMaterialMetadata(material));
            }
        }

        /// <summary>
        /// Private, so outside code obtains instances through CreateData; ToList runs the
        /// projection once and stores the result.
        /// </summary>
        private UserDefinedMaterialData(IEnumerable<UserDefinedMaterialDataItem> userDefinedMaterials)
        {
            _userDefinedMaterials = userDefinedMaterials.ToList();
        }

        public IEnumerable<UserDefinedMaterialDataItem> UserDefinedMaterials
        {
            get { return _userDefinedMaterials; }
        }
    }

    /// <summary>
    /// Stores one material's id together with the metadata string returned by
    /// MaterialApi.Definitions.GetMaterialMetadata; both are serialized with the containing data.
    /// </summary>
    [Serializable]
    public class UserDefinedMaterialDataItem
    {
        private Guid _materialId;
        private string _metadata;

        public UserDefinedMaterialDataItem(Guid id, string metadata)
        {
            _materialId = id;
            _metadata = metadata;
        }

        /// <summary>
        /// Creates the user defined material from its id and metadata.
        /// </summary>
        public IMaterial CreateUserDefinedMaterial()
        {
            // Each call performs a fresh lookup, and the result is not cached in the item.
            return MaterialApi.Definitions.FindMemberMaterialByMetadata(_materialId, _metadata);
        }
    }

}
