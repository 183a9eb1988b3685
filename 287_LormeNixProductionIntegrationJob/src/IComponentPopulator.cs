/*
 * Declares the operations that fill production data transfer objects from framing-model parts:
 * lateral bracing, truss members and plates, wall rough openings, wall members, and material
 * properties on members. Every method returns void, so callers pass in the lists and DTOs that
 * receive the results.
 */
using LormeNix.Integration.FramingModel;
using LormeNix.Persistence.Utilities;
using LormeNix.ProductionShared.DataTransferObjects;
using LormeNix.TrussHelper;
using System.Collections.Generic;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    public interface IComponentPopulator
    {
        void PopulateLateralBracings(List<LateralBraceDTO> bracings, ITrussHelper trussHelper, TrussBase.ITruss truss, TrussBracedMemberType braceType);
        void PopulateTrussMembers(ITrussHelper trussHelper, TrussBase.ITruss truss, List<MemberDTO> memberDTOs, IEnumerable<ManagementApp.Interfaces.Production.PieceData> pieceDataList, SenderApplication senderApplication);
        void PopulateTrussPlates(ITrussHelper trussHelper, TrussBase.ITruss truss, List<MemberDTO> memberDTOs, ManagementApp.Interfaces.Production.PieceData[] pieceData, SenderApplication senderApplication);
        void PopulateRoughOpenings(IWoodWallComponent wallComponent, WallComponentDTO subComponentDTO);
        void PopulateWoodMemberWithMaterialProperties(MaterialManagement.BusinessInterfaces.IMaterial material, WoodMemberDTO memberDTO, ManagementApp.Interfaces.Production.PieceData pieceData);
        void PopulateMemberWithMaterialProperties(MaterialManagement.BusinessInterfaces.IMaterial material, MemberDTO memberDTO);
        /// <summary>
        /// WallPanelTransformer calls this once per wall part and once per attached object, passing
        /// that component's Members list as the target together with the item's piece data.
        /// </summary>
        void PopulateWallMembers(IEnumerable<FabricatedItems.IPiece> pieces, List<MemberDTO> memberDTOs, IEnumerable<ManagementApp.Interfaces.Production.PieceData> pieceDataList, SenderApplication senderApplication);
    }
}
