/*
 * Builds the report selection model from member payloads paired with report details, filling two
 * parallel trees at once. One is the AnalysisProblems folder collection sent for analysis; the
 * other is the FolderViewModel tree shown for selection. Each payload goes into a top-level folder
 * named by its member level and a subfolder named by its member type. Each product in the
 * payload's consider list yields one MemberPayload and one DesignModelView that is built from it.
 * GetFolderIndex and GetSubFolderIndex find or create a folder by name in both trees together, so
 * one index addresses the same folder in each.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using ProtoBuf;

using BCCalcResources;
using QualaRio.FramerConverter;
using QualaRio.Connections.Utils;

using BCGenericAPI;
using AlveRen;
using Lormenix.Design;

namespace RallaVia.ReportEngine
{
    #region MvvMFactory class
    /// <summary>
    /// Holds no state of its own; everything is built into the AnalysisProblems and
    /// DesignSelectionModelView objects passed between the methods.
    /// </summary>
    internal static class MvvMFactory
    {
        //================================================================================================
        /// <summary>
        /// CreateModel
        /// </summary>
        /// <param name="reportInformation"></param>
        /// <param name="factory"></param>
        /// <param name="facade"></param>
        /// <param name="projectInfo"></param>
        /// <returns></returns>
        internal static DesignSelectionModelView CreateModel(List<KeyValuePair<IMemberPayload, Lormenix.Design.ReportDetails>> reportInformation,
                                                             SapphireObjectFactory factory, BCGenericAPIEngine facade,
                                                             AlveRen.AnalysisProblems.Project projectInfo)
        {
            AnalysisProblems problemDesign = new AnalysisProblems();
            AnalysisSettings analysisSettings = new AnalysisSettings();
            // Advanced must exist before the loop, because the loop writes OverrideCantileverLimit
            // into it for horizontal payloads.
            analysisSettings.Advanced = new AdvancedSettings();
            problemDesign.project = projectInfo;
            // The model is created before any folders exist. The index helpers below then add
            // folders to it and to problemDesign in step.
            DesignSelectionModelView designs = new DesignSelectionModelView(factory, facade, problemDesign, analysisSettings);
            foreach (KeyValuePair<IMemberPayload, Lormenix.Design.ReportDetails> details in reportInformation)
            {
                IMemberPayload payload = details.Key;
                Lormenix.Design.ReportDetails reportInfo = details.Value;

                // Members with no level are grouped under a top-level folder named "Designs".
                string level = reportInfo.ReportInfo.MemberInfo.Level;
                if (string.IsNullOrEmpty(level))
                    level = "Designs";

                // The subfolder name depends only on member type and label; for example, a
                // TopMountedBeam labelled "Bk3" lands in "Blockings".
                string folderName = GetFolderDescription(payload.MemberType, payload.MemberLabel);

                foreach (IProduct product in payload.ConsiderList)
                {
                    // Looked up for every product; after the first product of a payload the folder
                    // already exists, so later lookups only find it.
                    Int32 floderIndex = GetFolderIndex(problemDesign, designs, level);
                    Int32 subFloderIndex = GetSubFolderIndex(problemDesign.folderColl[floderIndex],
                                                             designs.Folders[floderIndex], folderName);

                    Int32 memberIndex = 0;
                    FromFramer tmp = new FromFramer();
                    // Set for every product, so the problem keeps the design method of the last
                    // payload processed.
                    problemDesign.designMethodEnum = tmp.GetBCDesignMethod(payload.BuildingCode.ToString());
                    // A blank MemberPayload is appended first and its index taken, and the
                    // branches below replace it. A payload that is neither horizontal nor vertical
                    // keeps the blank one.
                    problemDesign.folderColl[floderIndex].subFolderColl[subFloderIndex].memberPayloadColl.Add(new MemberPayload());
                    memberIndex = problemDesign.folderColl[floderIndex].subFolderColl[subFloderIndex].memberPayloadColl.Count - 1;

                    if (payload is IHorizontalMemberPayload)
                    {
                        IHorizontalMemberPayload mp = (payload as IHorizontalMemberPayload);
                        MemberPayload newPayload = factory.CreateHorizontalMemberPayload(mp, product);
                        problemDesign.folderColl[floderIndex].subFolderColl[subFloderIndex].memberPayloadColl[memberIndex] = newPayload;

                        // One setting for the whole problem, overwritten by each horizontal
                        // payload, so the last one wins.
                        analysisSettings.Advanced.OverrideCantileverLimit = (payload as IHorizontalMemberPayload).OverrideCantileverLimitations;
                    }
                    else if (payload is IVerticalMemberPayload)
                    {
                        IVerticalMemberPayload mp = (payload as IVerticalMemberPayload);
                        problemDesign.folderColl[floderIndex].subFolderColl[subFloderIndex].memberPayloadColl[memberIndex] =
                            factory.CreateVerticalMemberPayload(mp, product);
                    }

                    // The view model is built from the MemberPayload object that sits in the
                    // problem tree at this index.
                    designs.Folders[floderIndex].SubFolders[subFloderIndex].AddDesign(
                        new DesignModelView(product, reportInfo,
                            problemDesign.folderColl[floderIndex].subFolderColl[subFloderIndex].memberPayloadColl[memberIndex]));

                    // A fresh GUID per product identifies its payload. It is assigned after the
                    // view model is built, on the object held in the problem tree; PrintReportCmd
                    // later uses it to find that payload again.
                    byte[] newUniqueId = System.Guid.NewGuid().ToByteArray();

                    problemDesign.folderColl[floderIndex].subFolderColl[subFloderIndex].memberPayloadColl[memberIndex].GUID = newUniqueId;
                }
            }

            return designs;
        }

        //================================================================================================
        /// <summary>
        /// GetFolderIndex
        /// </summary>
        /// <param name="project"></param>
        /// <param name="model"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        private static Int32 GetFolderIndex(AnalysisProblems project, DesignSelectionModelView model, string level)
        {
            // Linear search with an exact, case-sensitive character comparison. If nothing
            // matches, the loop leaves index equal to the old count, which is where the new folder
            // lands; for example, with two folders and no match, index is 2 and the new folder is
            // appended at position 2.
            Int32 index = 0;
            bool found = false;
            for (; index < project.folderColl.Count; index++)
            {
                if (project.folderColl[index].name.SequenceEqual(level))
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // Both lists grow together, so the returned index is also valid in model.Folders.
                // This relies on the two lists having equal counts beforehand.
                project.folderColl.Add(new AnalysisProblems.Folder());
                project.folderColl[index].name = level;
                model.Folders.Add(new FolderViewModel(level));
            }

            return index;
        }
        
        //================================================================================================
        /// <summary>
        /// GetSubFolderIndex
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        private static Int32 GetSubFolderIndex(AnalysisProblems.Folder folder, FolderViewModel folderMvvM, string type)
        {
            // Uses the same find-or-append scheme as GetFolderIndex, one level down; the new
            // subfolder view model also gets its parent link through AddFolder.
            Int32 tindex = 0;
            bool found = false;
            for (; tindex < folder.subFolderColl.Count; tindex++)
            {
                if (folder.subFolderColl[tindex].name.SequenceEqual(type))
                {
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                folder.subFolderColl.Add(new AnalysisProblems.Folder());
                folder.subFolderColl[tindex].name = type;
                folderMvvM.AddFolder(new FolderViewModel(type));
            }

            return tindex;
        }
        
        //================================================================================================
        /// <summary>
        /// GetStringBytes
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        private static byte[] GetStringBytes(string p)
        {
            // Uses code page 1252. Null or empty input returns an empty array rather than
            // throwing.
            Encoding enc = Encoding.GetEncoding(1252);
            if (p != null && p.Length > 0)
                return enc.GetBytes(p);

            return enc.GetBytes("");
        }

        //================================================================================================
        /// <summary>
        /// GetFolderDescription
        /// </summary>
        /// <param name="type"></param>
        /// <param name="memberLabel"></param>
        /// <returns></returns>
        private static string GetFolderDescription(DesignEngineMemberType type, string memberLabel)
        {
            // Maps member types to the subfolder names shown in the tree; any type not listed
            // falls through to "Misc.".
            switch (type)
            {
                case DesignEngineMemberType.FloorJoist:
                    return "Floor Joists";

                case DesignEngineMemberType.RoofJoist:
                    return "Roof Joists";

                case DesignEngineMemberType.TopMountedBeam:
                    // The prefix checks are case-sensitive and need a non-null label. "Ca…" gives
                    // rim boards, "Bk…" gives blockings, and anything else gives flush beams.
                    if (memberLabel.StartsWith("Ca"))
                        return "Rim boards";
                    if (memberLabel.StartsWith("Bk"))
                        return "Blockings";
                    else
                        return "Flush Beams";

                case DesignEngineMemberType.HangingBeam:
                    return "Dropped Beams";

                case DesignEngineMemberType.TopMountedRoofBeam:
                    return "Flush Roof Beams";

                case DesignEngineMemberType.HangingRoofBeam:
                    return "Dropped Roof Beams";
                case DesignEngineMemberType.Header:
                    return "Wall Headers";

                case DesignEngineMemberType.Column:
                    return "Columns";

                case DesignEngineMemberType.StraddlingColumn:
                    return "Embedded Columns";

                default:
                    return "Misc.";
            }
        }
    }
    #endregion MvvMFactory class
}
