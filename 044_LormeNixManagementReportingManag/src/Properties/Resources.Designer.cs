//------------------------------------------------------------------------------
// Properties.Resources of this part: the keys its result sets name in their field, parameter and
// category attributes (src/Properties/Resources.resx). Written in the form the resource generator
// gives, because the WPF markup pass compiles the part before the build would generate it.
//------------------------------------------------------------------------------

namespace LormeNix.Management.Reporting.ManagementOutputDataProvider.Properties {
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LormeNix.Management.Reporting.ManagementOutputDataProvider.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string Command_Category_Admin {
            get {
                return ResourceManager.GetString("Command_Category_Admin", resourceCulture);
            }
        }

        internal static string Command_Category_Project {
            get {
                return ResourceManager.GetString("Command_Category_Project", resourceCulture);
            }
        }

        internal static string ContactsField_ContactsId {
            get {
                return ResourceManager.GetString("ContactsField_ContactsId", resourceCulture);
            }
        }

        internal static string ContactsField_MainFlag {
            get {
                return ResourceManager.GetString("ContactsField_MainFlag", resourceCulture);
            }
        }

        internal static string ContactsField_OwnerId {
            get {
                return ResourceManager.GetString("ContactsField_OwnerId", resourceCulture);
            }
        }

        internal static string ContactsField_OwnerType {
            get {
                return ResourceManager.GetString("ContactsField_OwnerType", resourceCulture);
            }
        }

        internal static string ContactsField_Role {
            get {
                return ResourceManager.GetString("ContactsField_Role", resourceCulture);
            }
        }

        internal static string GroupField_DeliveryDetailsGroupType {
            get {
                return ResourceManager.GetString("GroupField_DeliveryDetailsGroupType", resourceCulture);
            }
        }

        internal static string GroupField_MaximumAlternateShippingHeight {
            get {
                return ResourceManager.GetString("GroupField_MaximumAlternateShippingHeight", resourceCulture);
            }
        }

        internal static string GroupField_MaximumAlternateShippingLength {
            get {
                return ResourceManager.GetString("GroupField_MaximumAlternateShippingLength", resourceCulture);
            }
        }

        internal static string GroupField_MaximumShippingHeight {
            get {
                return ResourceManager.GetString("GroupField_MaximumShippingHeight", resourceCulture);
            }
        }

        internal static string GroupField_MaximumShippingLength {
            get {
                return ResourceManager.GetString("GroupField_MaximumShippingLength", resourceCulture);
            }
        }

        internal static string GroupField_PurchaseOrderNumber {
            get {
                return ResourceManager.GetString("GroupField_PurchaseOrderNumber", resourceCulture);
            }
        }

        internal static string GroupField_TotalComponentNominalVolume {
            get {
                return ResourceManager.GetString("GroupField_TotalComponentNominalVolume", resourceCulture);
            }
        }

        internal static string GroupField_TotalComponentQuantity {
            get {
                return ResourceManager.GetString("GroupField_TotalComponentQuantity", resourceCulture);
            }
        }

        internal static string GroupField_TotalSpecialOrderItemQuantity {
            get {
                return ResourceManager.GetString("GroupField_TotalSpecialOrderItemQuantity", resourceCulture);
            }
        }

        internal static string GroupField_TotalUniqueDesigns {
            get {
                return ResourceManager.GetString("GroupField_TotalUniqueDesigns", resourceCulture);
            }
        }

        internal static string GroupField_TotalWeight {
            get {
                return ResourceManager.GetString("GroupField_TotalWeight", resourceCulture);
            }
        }

        internal static string QueryParameter_Description_AdditionalBillingAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AdditionalBillingAddresses", resourceCulture);
            }
        }

        internal static string QueryParameter_Description_AdditionalEmailAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AdditionalEmailAddresses", resourceCulture);
            }
        }

        internal static string QueryParameter_Description_AdditionalPhoneNumbers {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AdditionalPhoneNumbers", resourceCulture);
            }
        }

        internal static string QueryParameter_Description_AdditionalPostalAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AdditionalPostalAddresses", resourceCulture);
            }
        }

        internal static string QueryParameter_Description_AssignedEntitiesByCalendarName {
            get {
                return ResourceManager.GetString("QueryParameter_Description_AssignedEntitiesByCalendarName", resourceCulture);
            }
        }

        internal static string QueryParameter_Description_TrackingPoints {
            get {
                return ResourceManager.GetString("QueryParameter_Description_TrackingPoints", resourceCulture);
            }
        }

        internal static string QueryParameter_Description_UserDefinedFields {
            get {
                return ResourceManager.GetString("QueryParameter_Description_UserDefinedFields", resourceCulture);
            }
        }

        internal static string QueryParameter_Name_AdditionalBillingAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AdditionalBillingAddresses", resourceCulture);
            }
        }

        internal static string QueryParameter_Name_AdditionalEmailAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AdditionalEmailAddresses", resourceCulture);
            }
        }

        internal static string QueryParameter_Name_AdditionalPhoneNumbers {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AdditionalPhoneNumbers", resourceCulture);
            }
        }

        internal static string QueryParameter_Name_AdditionalPostalAddresses {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AdditionalPostalAddresses", resourceCulture);
            }
        }

        internal static string QueryParameter_Name_AssignedEntitiesByCalendarName {
            get {
                return ResourceManager.GetString("QueryParameter_Name_AssignedEntitiesByCalendarName", resourceCulture);
            }
        }

        internal static string QueryParameter_Name_TrackingPoints {
            get {
                return ResourceManager.GetString("QueryParameter_Name_TrackingPoints", resourceCulture);
            }
        }

        internal static string QueryParameter_Name_UserDefinedFields {
            get {
                return ResourceManager.GetString("QueryParameter_Name_UserDefinedFields", resourceCulture);
            }
        }

        internal static string ResultField_CustomerId {
            get {
                return ResourceManager.GetString("ResultField_CustomerId", resourceCulture);
            }
        }

        internal static string ResultField_ParentProjectId {
            get {
                return ResourceManager.GetString("ResultField_ParentProjectId", resourceCulture);
            }
        }

        internal static string ResultField_ParentStructureId {
            get {
                return ResourceManager.GetString("ResultField_ParentStructureId", resourceCulture);
            }
        }

        internal static string ResultField_ValidDeliveryDays {
            get {
                return ResourceManager.GetString("ResultField_ValidDeliveryDays", resourceCulture);
            }
        }
    }
}
