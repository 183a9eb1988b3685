/*
 * Exports the job's design-ready solid members to an XML file in one of two formats. ExportData
 * gathers material data for the job's entities and turns each member whose member problem is set
 * for design into an EntityMember. Each member gets a length taken from its matching material
 * data, and those that are also primary are collected separately. It then adds material data from
 * every level and hands everything to the builder chosen by the export consideration. When tracing
 * is on, each added member's bearing, load, hole and product details are appended to a debug file
 * named after the current view. UpdateTypeOfDesign separately sets a member problem's design type
 * from its member type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Foundation.Utilities.Files;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.ServiceInterfaces;
using Daldaren.Utilities;

namespace Daldaren.Engineering
{
    public class ExportAlternateEWP
    {
        public ExportAlternateEWP() { }

        public void ExportData(IJobPortalEx jobPortal, ConsolidatedSolidMembers consolidatedSM, string fileName, MemberExportConsideration memberExportConsideration, bool outputToTrace)
        {
            // No file is written when there is no portal or no primary members to export.
            if (jobPortal == null)
                return;
            if (consolidatedSM.GetAllPrimaryMembers().Count == 0)
                return;

            // Invalid file-name characters in the view name become 'X'. The path stays empty when
            // not tracing, which is harmless because DebugOutput is only called when tracing.
            string xmlDebugFilePath = outputToTrace ? jobPortal.CurrentView.EntityName.ReplaceInvalidFileNameChars('X') + "_XML_Input_Entity.dbg" : string.Empty;

            // Tracks exported IDs so that an entity appearing more than once in allMembers is
            // exported only once, on its first occurrence.
            List<Guid> memberAdded = new List<Guid>();
            IMaterialData[] md, md1;
            IConnectorData[] cd;
            IOpeningData[] od;
            IPanelData[] mpd;
            IAdditionalMaterialData[] amd;
            // Only md from the job's internal entities is used, for the length lookup. The other
            // outputs are scratch targets that the level loop overwrites.
            jobPortal.Managers.ManagerMaterialCollector.GetMaterialData(jobPortal.Job.InternalEntities, out md, out cd, out od, out mpd, out amd);

            var allEntityMembers = JobEntityData.CreateJobEntityData(jobPortal);
            IList<IExposesMemberProblemSolid> allMembers = consolidatedSM.GetAllMembers();
            IList<IExposesMemberProblemSolid> allPrimaryMembers = consolidatedSM.GetAllPrimaryMembers();
            var buildCode = jobPortal.Job.EngineeringSetup.BuildingCode;
            IList<EntityMember> primaryMembers = new List<EntityMember>();
            foreach (IExposesMemberProblemSolid entity in allMembers)
            {
                // Members with no member problem, or one not set for design, are skipped entirely,
                // even when they are primary.
                if (!memberAdded.Contains(entity.ID) && entity.MemberProblem != null && entity.MemberProblem.IsSetForDesign)
                {
                    EntityMember member = GetEntityMember(entity, md, buildCode);

                    // Primary members are exported like any other and are also listed for the
                    // builder's MastersList.
                    if (allPrimaryMembers.Contains(entity))
                        primaryMembers.Add(member);
                    allEntityMembers.AddEntityMember(member);
                    memberAdded.Add(entity.ID);
                    if (outputToTrace)
                        DebugOutput(entity, xmlDebugFilePath);
                }
            }

            // Material data from each level is added to the export. The job-level md fetched above
            // only feeds member lengths.
            foreach (BribeLio level in jobPortal.Job.Levels)
            {
                jobPortal.Managers.ManagerMaterialCollector.GetMaterialData(level.InternalEntities, out md1, out cd, out od, out mpd, out amd);
                allEntityMembers.AddMaterialData(md1);
            }
            
            // Any consideration other than Universal or WoodWorks writes nothing.
            if (memberExportConsideration == MemberExportConsideration.Universal)
            {
                var universalXmlBuilder = new UniversalXmlBuilder(false);
                universalXmlBuilder.MastersList = primaryMembers;
                universalXmlBuilder.WriteData(allEntityMembers, fileName);

            }
            else if (memberExportConsideration == MemberExportConsideration.WoodWorks)
            {
                var woodWorksXmlBuilder = new WoodWorksXmlBuilder(jobPortal);
                woodWorksXmlBuilder.MastersList = primaryMembers;
                woodWorksXmlBuilder.WriteData(allEntityMembers, fileName);

            }
            memberAdded.Clear();
        }

        private EntityMember GetEntityMember(IExposesMemberProblemSolid entity, IMaterialData[] allMaterialData, IBuildingCode buildingCode)
        {
            return EntityMember.CreateEntityMember(entity, GetRoundedLengthFromMaterials(entity, allMaterialData), buildingCode);
        }

        private float GetRoundedLengthFromMaterials(IEntity entity, IMaterialData[] allMaterialData)
        {
            // The first match wins, in material-data order. A material entity matches if it is the
            // member itself, or if it is a container whose ID equals the member's parent's ID.
            foreach (IMaterialData md in allMaterialData)
            {
                foreach (IMaterialEntity materialEntity in md.Entities)
                {
                    IEntity matEntityEntity = materialEntity as IEntity;

                    if (matEntityEntity != null)
                    {
                        // If this is the right member, or if this is a wall panel and the right wall is being placed, return the full length
                        if (entity.ID == matEntityEntity.ID || (materialEntity is IEntityContainer && entity.Parent is IEntity &&
                            ((IEntity)entity.Parent).ID == matEntityEntity.ID))
                            return md.Length;
                    }
                }
            }
            // A member with no matching material data is exported with length 0.
            return 0.0f;
        }

        /// <summary>
        /// Compression types get a centered design, and longitudinal shear and headers get a
        /// uniform one. Other horizontal members are fully supported or uniform, depending on
        /// MemberFullySupported. All other members keep their current design type.
        /// </summary>
        public void UpdateTypeOfDesign(IMemberProblemSolid mp)
        {
            if (mp.TypeOfMember == MemberProblemType.ConcentricCompressionVertical
                || mp.TypeOfMember == MemberProblemType.ConcentricCompressionCombination)
            {
                mp.TypeOfDesign = SupportCondition.TypeOfDesign_Centered;
            }
            else if (mp.TypeOfMember == MemberProblemType.LongitudinalShear
                || mp.TypeOfMember == MemberProblemType.Header)
            {
                mp.TypeOfDesign = SupportCondition.TypeOfDesign_Uniform;
            }
            else if (mp is IMemberProblemHorizontalSolid)
            {
                mp.TypeOfDesign = ((IMemberProblemHorizontalSolid)mp).MemberFullySupported() ? SupportCondition.TypeOfDesign_FullySupported : SupportCondition.TypeOfDesign_Uniform;
            }
        }

        private void DebugOutput(IExposesMemberProblemSolid entity, string xmlDebugFilePath)
        {
            StringBuilder s = new StringBuilder();
            IMemberProblemSolid mp = entity.MemberProblem as IMemberProblemSolid;
            IMemberProblemHorizontalSolid mpHorizontal = mp as IMemberProblemHorizontalSolid;
            IMemberProblemVerticalSolid mpVertical = mp as IMemberProblemVerticalSolid;
            IMaterial m = entity.SolidDesignMaterial.SelectedInstanceMaterial;

            s.Append("   Entity: " + entity.EntityTypeName + " - " + entity.EntityName + "\r\n");
            s.Append("      Number of bearings: " + mp.GetSupports().Length + "\r\n");
            s.Append("      Number of loads: " + mp.GetLoads().Length + "\r\n");
            // A hole count is written only for horizontal or vertical member problems.
            if (mpHorizontal != null)
                s.Append("      Number of holes: " + mpHorizontal.GetDesignHoles().Count + "\r\n");
            else if (mpVertical != null)
                s.Append("      Number of holes: " + mpVertical.GetDesignHoles().Count + "\r\n");
            // Product lines appear only when a material instance is selected.
            if (m != null)
            {
                s.Append("      Product ID: " + m.AlternateID + "\r\n");
                s.Append("      Product Name: " + entity.SolidDesignMaterial.SelectedMaterialName + "\r\n");
            }
            
            // Appends, so repeated exports of the same view keep adding to the same debug file.
            FileWriter.Append(FileWriter.ContentType.Trace, xmlDebugFilePath, s.ToString());
        }
    }
}
