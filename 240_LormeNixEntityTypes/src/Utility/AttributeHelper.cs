using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using LormeNix.EntityTypes.Comparer;

namespace LormeNix.EntityTypes.Utility
{
    /// <summary>
    ///     Utility class for manipulating and utilizing custom Attributes for
    ///     Entity Type classes.
    /// </summary>
    internal class AttributeHelper
    {
        #region "Make This Project StyleCop Compliant"

        #region "EntityType Enumerations"

        /// <summary>
        ///     Gets the name tag text.
        /// </summary>
        /// <param name="info">The info.</param>
        public static string GetNameTagText( MemberInfo info )
        {
            // A null member gets an empty string rather than its own name.
            if( info == null )
            {
                return string.Empty;
            }

            // The NameTag attribute gives a resource key. Without the attribute, the raw member
            // name is returned.
            object[] nameTags = info.GetCustomAttributes( typeof( NameTagAttribute ), true );
            string retVal = info.Name;

            if( nameTags.Length > 0 )
            {
                NameTagAttribute nameTag = nameTags[0] as NameTagAttribute;
                if( nameTag != null )
                {
                    retVal = ResourceHelper.GetString( nameTag.Name );
                }
            }
            return retVal;
        }

        /// <summary>
        ///     gets the Property Display name from the passed in
        ///     EntityTypeProperty.
        /// </summary>
        /// <param name="prop"> The Property we want the display name from.</param>
        /// <returns> Property Display Name</returns>
        public static string GetPropertyDisplayName( EntityTypeProperty prop )
        {
            // Looks up the enum field that has the value's name. If the value is not a named
            // member, GetField returns null and the name comes back empty.
            return GetNameTagText( prop.GetType().GetField( prop.ToString() ) );
        }

        /// <summary>
        ///     Gets the usage category display name.
        /// </summary>
        /// <param name="category"> The category. </param>
        /// <returns> The string of the usage category. </returns>
        public static string GetUsageCategoryDisplayName( EntityTypeUsageCategory category )
        {
            return GetNameTagText( category.GetType().GetField( category.ToString() ) );
        }

        /// <summary>
        ///     Gets the type of the member.
        /// </summary>
        /// <param name="mbr"> The MBR.</param>
        /// <returns> Member Display text.</returns>
        public static string GetMemberTypeDisplayName( EntityTypeMember mbr )
        {
            return GetNameTagText( mbr.GetType().GetField( mbr.ToString() ) );
        }

        public static string GetMemberTypeImageTypeDisplayName( MemberTypeImageType imageType )
        {
            return GetNameTagText(imageType.GetType().GetField(imageType.ToString()));
        }

        /// <summary>
        ///     Gets the property valid usages.
        /// </summary>
        /// <param name="prop"> The prop.</param>
        /// <returns> List of Property valid usages.</returns>
        public static List<EntityTypeUsageCategory> GetPropertyValidUsages( EntityTypeProperty prop )
        {
            List<EntityTypeUsageCategory> retVal = new List<EntityTypeUsageCategory>();
            // If the value is not a named field, field is null and the next line throws.
            FieldInfo field = prop.GetType().GetField( prop.ToString() );

            // A field can carry several usage category attributes, and each one adds a category to
            // the list.
            PropertyUsageCategoryAttribute[] attributes = (PropertyUsageCategoryAttribute[]) field.GetCustomAttributes( typeof( PropertyUsageCategoryAttribute ), false );
            foreach( PropertyUsageCategoryAttribute att in attributes )
            {
                retVal.Add( att.Usage );
            }

            return retVal;
        }
        #endregion

        #region "EntityType PropertyItem"

        /// <summary>
        ///     Gets a flag indicating if the property is visible given the
        ///     attribute conditions.
        /// </summary>
        /// <param name="prop"> The prop.</param>
        public static bool IsPropertyVisible( EntityTypeProperty prop )
        {
            // Unlike the name lookups, this throws when the value is not a named member.
            PropertyVisibilityAttribute[] attributes = (PropertyVisibilityAttribute[]) prop.GetType().GetField( prop.ToString() ).GetCustomAttributes( typeof( PropertyVisibilityAttribute ), false );

            // Default is..if attribute not present, then visible.
            bool retVal = true;
            if( attributes.Length > 0 )
            {
                PropertyVisibilityAttribute att = attributes[0];   

                if( att != null )
                {
                    retVal = att.Visible;
                }
            }

            return retVal;
        }

        /// <summary>
        ///     Gets the property group name.
        /// </summary>
        /// <param name="prop"> The prop.</param>
        /// <returns> Property Group Name.</returns>
        public static string GetPropertyGroupDisplayName( EntityTypeProperty prop )
        {
            // Every property must have a group name attribute. If it is missing, this throws
            // instead of returning an empty string.
            PropertyGroupNameAttribute[] attributes = (PropertyGroupNameAttribute[]) prop.GetType().GetField( prop.ToString() ).GetCustomAttributes( typeof( PropertyGroupNameAttribute ), false );

            string retVal = string.Empty;
            if( attributes.Length > 0 )
            {
                PropertyGroupNameAttribute att = attributes[0];

                if( att != null )
                {
                    retVal = ResourceHelper.GetString( att.GroupName );
                }
            }
            else
            {
                throw new NotImplementedException( string.Format("The PropertyGroupName attribute must be implemented on EntityTypeProperty {0}.", prop.ToString() ) );
            }

            return retVal;
        }

        /// <summary>
        ///     Gets the property description.
        /// </summary>
        /// <param name="prop"> The prop.</param>
        /// <returns> descirption text for the passed Entity Type Property.</returns>
        public static string GetPropertyDescription( EntityTypeProperty prop )
        {
            string retVal = string.Empty;

            // Without a Description attribute, the display name is used as the description.
            DescriptionAttribute[] attributes = (DescriptionAttribute[]) prop.GetType().GetField( prop.ToString() ).GetCustomAttributes( typeof( DescriptionAttribute ), false );
            if( attributes.Length > 0)
            {
                DescriptionAttribute att = attributes[0];

                if( att != null )
                {
                    retVal = ResourceHelper.GetString( att.Description );
                }
            }
            else
            {
                // Default description setting.
                retVal = GetPropertyDisplayName( prop );
            }

            return retVal;
        }

        /// <summary>
        /// Determines whether or not the passed Field Is marked with an ObsoleteAttribute.
        /// </summary>
        /// <param name="objectToTest">Object to check for obsolete status.</param>
        public static bool IsObjectObsolete( object objectToTest )
        {
          // Default is false if the passed parameter is null.
          if( objectToTest == null )
            return false;

          // Default is false if the passed parameter doesn't resolve as a field or enumeration object.
          FieldInfo prop = objectToTest.GetType().GetField( objectToTest.ToString() );
          if( prop == null )
            return false;

          object[] attributes = prop.GetCustomAttributes( typeof( ObsoleteAttribute ), false );

          // do we even have the attribute..if not this is an easy case.
          if( attributes != null && attributes.Length > 0 )
          {
            return true;
          }

          return false;
        }
        #endregion

        #endregion
    }
}
