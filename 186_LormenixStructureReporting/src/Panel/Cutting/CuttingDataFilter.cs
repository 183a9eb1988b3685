/*
 * Decides which entities appear in the cutting report by looking up their member type in the
 * settings dictionary, where a type passes only if it is a key and its Include flag is set. Accept
 * tests the entity against several interfaces in a fixed order, and the first one that matches
 * gives the answer. A custom linear member that is neither area nor linear, and a loose wall
 * member, fall through to the later checks. Anything that matches no check passes only if it is a
 * wood wall.
 */
using System.Collections.Generic;
using LormeNix.Settings;
using Daldaren.Entity;
using Daldaren.Entity.SheetZones;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Utilities;

namespace LormeNix.Structure.Reporting.Panel.Cutting
{
    // Inside the namespace, so that it comes before the namespace LormeNix.Configuration (part 303).
    using Configuration = LormeNix.Settings.Configuration;
    class CuttingDataFilter : IDataFilter
    {
        readonly Dictionary<MemberType, MemberTypeMaterialTakeoffSettings> settings = new Dictionary<MemberType, MemberTypeMaterialTakeoffSettings>();

        /// <summary>
        /// Replaces the dictionary from the field initializer with the caller's reference, so later
        /// changes the caller makes to that dictionary affect filtering.
        /// </summary>
        public CuttingDataFilter(Dictionary<MemberType, MemberTypeMaterialTakeoffSettings> filterSettings)
        {
            settings = filterSettings;
        }

        public bool Accept(IEntity entity)
        {
            var brace = entity as IStripBraceMember;
            if (brace != null)
            {
                // In the Light configuration the timber check is skipped, so any included brace
                // type passes whatever its material class.
                if (ProgramConfiguration.IsCurrentConfiguration(Configuration.Light))
                    return settings.ContainsKey(brace.MemberType) && settings[brace.MemberType].Include;

                return settings.ContainsKey(brace.MemberType) && settings[brace.MemberType].Include && brace.Properties.MaterialClass == StripBracingProperties.BraceMaterialClass.Timber;
            }

            var customLinearMember = entity as ICustomLinearMember;
            if(customLinearMember != null)
            {
                if(customLinearMember.IsArea)
                { 
                    // Area members are filtered by their parent container's type rather than by
                    // their own type.
                    IContainCustomLinearMember parentContainerMember = entity.FindParent<IContainCustomLinearMember>();
                    return settings.ContainsKey(parentContainerMember.ParentType) && settings[parentContainerMember.ParentType].Include;
                }
                else if(customLinearMember.IsLinear)
                {
                    return settings.ContainsKey(customLinearMember.Type) && settings[customLinearMember.Type].Include;
                }

            }
            var taggableProduct = entity as IReportInMaterialTakeoffLinear;
            if (taggableProduct != null)
            {
                return settings.ContainsKey(taggableProduct.Type) && settings[taggableProduct.Type].Include;
            }
            var wallMember = entity as IWoodWallMember;
            // Loose wall members skip this check and can still pass only through the sheet, stud
            // tie or wall checks below.
            if (wallMember != null && !wallMember.IsLooseMember)
            {
                return settings.ContainsKey(wallMember.Type) && settings[wallMember.Type].Include;
            }
            var sheetMember = entity as ISheetMember;
            if( sheetMember != null )
            {
                return settings.ContainsKey(sheetMember.MemberType) && settings[sheetMember.MemberType].Include;
            }
            var studTie = entity as IStudTieMember;
            if( studTie != null )
            {
                return settings.ContainsKey(studTie.MemberType) && settings[studTie.MemberType].Include;
            }
            return entity is IWoodWall;
        }

        /// <summary>
        /// Only wood wall members are taken for the studs section; any other entity returns false.
        /// </summary>
        public bool AcceptStudsSection(IEntity entity)
        {
            if (entity is IWoodWallMember)
                return true;

            return false;
        }
    }
}
