namespace LormeNix.ProjectManagement.Resources
{
    using System;

    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resource {
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity.
        /// </summary>
        public static string Item_QuantityFormulaPropertyName
        {
            get
            {
                return ResourceManager.GetString("Item_QuantityFormulaPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh.
        /// </summary>
        public static string Item_RefreshFormulaPropertyName
        {
            get
            {
                return ResourceManager.GetString("Item_RefreshFormulaPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string Item_ResetFormulaPropertyName
        {
            get
            {
                return ResourceManager.GetString("Item_ResetFormulaPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Service Hours.
        /// </summary>
        public static string Item_ServiceHoursPropertyName
        {
            get
            {
                return ResourceManager.GetString("Item_ServiceHoursPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup.
        /// </summary>
        public static string Item_SetupQuantityPropertyName
        {
            get
            {
                return ResourceManager.GetString("Item_SetupQuantityPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total.
        /// </summary>
        public static string Item_TotalQuantityPropertyName
        {
            get
            {
                return ResourceManager.GetString("Item_TotalQuantityPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Selling Price:.
        /// </summary>
        public static string Item_TotalSellingPriceLabel
        {
            get
            {
                return ResourceManager.GetString("Item_TotalSellingPriceLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item.
        /// </summary>
        public static string Item_TypeName
        {
            get
            {
                return ResourceManager.GetString("Item_TypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User.
        /// </summary>
        public static string Item_UserQuantityPropertyName
        {
            get
            {
                return ResourceManager.GetString("Item_UserQuantityPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wastage.
        /// </summary>
        public static string Item_WastageQuantityPropertyName
        {
            get
            {
                return ResourceManager.GetString("Item_WastageQuantityPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lumber (RST:{0}).
        /// </summary>
        public static string ItemList_LumberTotalCostColumnTitleFormat
        {
            get
            {
                return ResourceManager.GetString("ItemList_LumberTotalCostColumnTitleFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Metal Web (RST:{0}).
        /// </summary>
        public static string ItemList_MetalWebTotalCostColumnTitleFormat
        {
            get
            {
                return ResourceManager.GetString("ItemList_MetalWebTotalCostColumnTitleFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plate (RST:{0}).
        /// </summary>
        public static string ItemList_PlateTotalCostColumnTitleFormat
        {
            get
            {
                return ResourceManager.GetString("ItemList_PlateTotalCostColumnTitleFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic workstations can not be changed..
        /// </summary>
        public static string Items_AssemblyWorkstations_CannotChange
        {
            get
            {
                return ResourceManager.GetString("Items_AssemblyWorkstations_CannotChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OT.
        /// </summary>
        public static string JobCreator_OTTitle
        {
            get
            {
                return ResourceManager.GetString("JobCreator_OTTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job OT.
        /// </summary>
        public static string JobCreator_OTToolTip
        {
            get
            {
                return ResourceManager.GetString("JobCreator_OTToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        public static string JobCreator_ProjectTitle
        {
            get
            {
                return ResourceManager.GetString("JobCreator_ProjectTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job Project.
        /// </summary>
        public static string JobCreator_ProjectToolTip
        {
            get
            {
                return ResourceManager.GetString("JobCreator_ProjectToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Structure Creation Error.
        /// </summary>
        public static string JobCreator_StructureErrorHeading
        {
            get
            {
                return ResourceManager.GetString("JobCreator_StructureErrorHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Structure.
        /// </summary>
        public static string JobCreator_StructureTitle
        {
            get
            {
                return ResourceManager.GetString("JobCreator_StructureTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job Structure.
        /// </summary>
        public static string JobCreator_StructureToolTip
        {
            get
            {
                return ResourceManager.GetString("JobCreator_StructureToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tract Master.
        /// </summary>
        public static string JobCreator_TractMasterTitle
        {
            get
            {
                return ResourceManager.GetString("JobCreator_TractMasterTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Name.
        /// </summary>
        public static string JobSiteInfo_SiteName
        {
            get
            {
                return ResourceManager.GetString("JobSiteInfo_SiteName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Level.
        /// </summary>
        public static string Level_TypeName
        {
            get
            {
                return ResourceManager.GetString("Level_TypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rate.
        /// </summary>
        public static string ListPiece_Rate
        {
            get
            {
                return ResourceManager.GetString("ListPiece_Rate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rate \ Box.
        /// </summary>
        public static string ListPiece_RateBox
        {
            get
            {
                return ResourceManager.GetString("ListPiece_RateBox", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rate \ Piece.
        /// </summary>
        public static string ListPiece_RatePiece
        {
            get
            {
                return ResourceManager.GetString("ListPiece_RatePiece", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading Transactions.
        /// </summary>
        public static string LoadingTransactions_ProgressTitle
        {
            get
            {
                return ResourceManager.GetString("LoadingTransactions_ProgressTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading transactions into current project.
        /// </summary>
        public static string LoadingTransactions_ProgressWindow
        {
            get
            {
                return ResourceManager.GetString("LoadingTransactions_ProgressWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Locked job OTs cannot create new job OT, modify existing job OTs or delete job OTs..
        /// </summary>
        public static string LockedOT_CannotCreateNewEntry
        {
            get
            {
                return ResourceManager.GetString("LockedOT_CannotCreateNewEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This project is locked. Changes cannot be saved..
        /// </summary>
        public static string LockedProjectWarning
        {
            get
            {
                return ResourceManager.GetString("LockedProjectWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This OT is locked. Changes cannot be saved..
        /// </summary>
        public static string LockedTransactionWarning
        {
            get
            {
                return ResourceManager.GetString("LockedTransactionWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manual.
        /// </summary>
        public static string Manual_Category_Name
        {
            get
            {
                return ResourceManager.GetString("Manual_Category_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change the Manual Labor cost if a more appropriate value is known..
        /// </summary>
        public static string Manual_Labor_Cost_Change
        {
            get
            {
                return ResourceManager.GetString("Manual_Labor_Cost_Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change the Manual Material cost if a more appropriate value is known..
        /// </summary>
        public static string Manual_Material_Cost_Change
        {
            get
            {
                return ResourceManager.GetString("Manual_Material_Cost_Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Packs.
        /// </summary>
        public static string ManualProductionTracker_ProductionPacks
        {
            get
            {
                return ResourceManager.GetString("ManualProductionTracker_ProductionPacks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shifts.
        /// </summary>
        public static string ManualProductionTracker_Shifts
        {
            get
            {
                return ResourceManager.GetString("ManualProductionTracker_Shifts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove the selected truss(es)?.
        /// </summary>
        public static string ManualTrusses_RemoveConfirmation
        {
            get
            {
                return ResourceManager.GetString("ManualTrusses_RemoveConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This will change the production facility settings for this project. Press Continue to change the settings..
        /// </summary>
        public static string ManufacturingFacilityChange_Warning
        {
            get
            {
                return ResourceManager.GetString("ManufacturingFacilityChange_Warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entered address cannot be found.
        /// </summary>
        public static string MapsService_AddressNotFound
        {
            get
            {
                return ResourceManager.GetString("MapsService_AddressNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More than one structure is created. The new structures will be merged..
        /// </summary>
        public static string MergeStructures_Information
        {
            get
            {
                return ResourceManager.GetString("MergeStructures_Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Merge Structures.
        /// </summary>
        public static string MergeStructures_Title
        {
            get
            {
                return ResourceManager.GetString("MergeStructures_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to move this job OT?.
        /// </summary>
        public static string MessageBox_OT_Move_Confirm
        {
            get
            {
                return ResourceManager.GetString("MessageBox_OT_Move_Confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to transfer the selected items to another job OT?.
        /// </summary>
        public static string MessageBox_OT_Transfer_Confirm
        {
            get
            {
                return ResourceManager.GetString("MessageBox_OT_Transfer_Confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Miscellaneous).
        /// </summary>
        public static string Miscellaneous
        {
            get
            {
                return ResourceManager.GetString("Miscellaneous", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Model Import Failed) Failed to copy example files from &quot;{0}&quot; to &quot;{1}&quot;.
        /// </summary>
        public static string ModelImport_CopyFilesError
        {
            get
            {
                return ResourceManager.GetString("ModelImport_CopyFilesError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model dropped the following members:
        ///.
        /// </summary>
        public static string ModelImport_DroppedMembers
        {
            get
            {
                return ResourceManager.GetString("ModelImport_DroppedMembers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to map &quot;{0}&quot; using the Linked Template. Using &quot;{1}&quot; as a template.
        ///.
        /// </summary>
        public static string ModelImport_TemplateByLevel
        {
            get
            {
                return ResourceManager.GetString("ModelImport_TemplateByLevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Using &quot;{0}&quot; as the template for this import..
        /// </summary>
        public static string ModelImport_TemplateByProduct
        {
            get
            {
                return ResourceManager.GetString("ModelImport_TemplateByProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to determine template by product or linked template. Using &quot;{0}&quot; as a template. .
        /// </summary>
        public static string ModelImport_TemplateDefault
        {
            get
            {
                return ResourceManager.GetString("ModelImport_TemplateDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Model Error.
        /// </summary>
        public static string ModelMove_Error
        {
            get
            {
                return ResourceManager.GetString("ModelMove_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to move model &apos;{0}&apos; because it is in-use..
        /// </summary>
        public static string ModelMove_FileInUse
        {
            get
            {
                return ResourceManager.GetString("ModelMove_FileInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not delete the model file &quot;{0}&quot;..
        /// </summary>
        public static string ModelRemove_CannotDeleteModelFile
        {
            get
            {
                return ResourceManager.GetString("ModelRemove_CannotDeleteModelFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to remove model &quot;{0}&quot;?.
        /// </summary>
        public static string ModelRemove_Confirmation
        {
            get
            {
                return ResourceManager.GetString("ModelRemove_Confirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to remove model &quot;{0}&quot;..
        /// </summary>
        public static string ModelRemove_Error
        {
            get
            {
                return ResourceManager.GetString("ModelRemove_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Model Error.
        /// </summary>
        public static string ModelRemove_ErrorHeading
        {
            get
            {
                return ResourceManager.GetString("ModelRemove_ErrorHeading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to remove &quot;{0}&quot; because it is in-use..
        /// </summary>
        public static string ModelRemove_FileInUse
        {
            get
            {
                return ResourceManager.GetString("ModelRemove_FileInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Use Structure.
        /// </summary>
        public static string ModelSourceType_UseStructure
        {
            get
            {
                return ResourceManager.GetString("ModelSourceType_UseStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Model locked by user &quot;{0}&quot; since {1}.
        /// </summary>
        public static string ModelStatus_ModelLocked
        {
            get
            {
                return ResourceManager.GetString("ModelStatus_ModelLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to update model &quot;{0}&quot; because it is locked.
        /// </summary>
        public static string ModelStatus_ModelLocked_CannotRenameModelFile
        {
            get
            {
                return ResourceManager.GetString("ModelStatus_ModelLocked_CannotRenameModelFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unable to move &quot;{0}&quot; to &quot;{1}&quot;. .
        /// </summary>
        public static string ModelStatus_MoveFailedMessage
        {
            get
            {
                return ResourceManager.GetString("ModelStatus_MoveFailedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you wish to transfer all associated quote/order items to the new customer?.
        /// </summary>
        public static string MoveAssociatedItems_PromptMessage
        {
            get
            {
                return ResourceManager.GetString("MoveAssociatedItems_PromptMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Associate Customer does not exist in destination job.
        /// </summary>
        public static string MoveOT_AssociateCustomerDoesNotExisted
        {
            get
            {
                return ResourceManager.GetString("MoveOT_AssociateCustomerDoesNotExisted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot be moved, OT is linked to an invoiced OT..
        /// </summary>
        public static string MoveOT_InvoicedTransaction
        {
            get
            {
                return ResourceManager.GetString("MoveOT_InvoicedTransaction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The job OT has been successfully moved..
        /// </summary>
        public static string MoveOT_MoveComplete
        {
            get
            {
                return ResourceManager.GetString("MoveOT_MoveComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job OT cannot be copied..
        /// </summary>
        public static string MultiFamily_CannotCopyOT
        {
            get
            {
                return ResourceManager.GetString("MultiFamily_CannotCopyOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Structure cannot be copied..
        /// </summary>
        public static string MultiFamily_CannotCopyStructure
        {
            get
            {
                return ResourceManager.GetString("MultiFamily_CannotCopyStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Level.
        /// </summary>
        public static string MultiFamily_Level_DisplayName
        {
            get
            {
                return ResourceManager.GetString("MultiFamily_Level_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phase.
        /// </summary>
        public static string MultiFamily_Phase_DisplayName
        {
            get
            {
                return ResourceManager.GetString("MultiFamily_Phase_DisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job creation with structures in this project.
        /// </summary>
        public static string MultiFamilyJobCreation_ProgressDialogWindow
        {
            get
            {
                return ResourceManager.GetString("MultiFamilyJobCreation_ProgressDialogWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Jobs.
        /// </summary>
        public static string MultiFamilyJobCreation_ProgressDialogWindowTitle
        {
            get
            {
                return ResourceManager.GetString("MultiFamilyJobCreation_ProgressDialogWindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Child has no source model to copy. You can&apos;t apply parent.
        /// </summary>
        public static string MultilinkModelDialogError_NoSourceModelExists
        {
            get
            {
                return ResourceManager.GetString("MultilinkModelDialogError_NoSourceModelExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parent has no model to copy. You can&apos;t select this link combination.
        /// </summary>
        public static string MultilinkModelDialogError_ParentHasNoModelToCopy
        {
            get
            {
                return ResourceManager.GetString("MultilinkModelDialogError_ParentHasNoModelToCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double click the structure from the list on the left to select. .
        /// </summary>
        public static string MultilinkModelDialogTipInformation_ClickColorBoxSelectChild
        {
            get
            {
                return ResourceManager.GetString("MultilinkModelDialogTipInformation_ClickColorBoxSelectChild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Double click the structure from the list on the right to select..
        /// </summary>
        public static string MultilinkModelDialogTipInformation_DoubleClickSelectParent
        {
            get
            {
                return ResourceManager.GetString("MultilinkModelDialogTipInformation_DoubleClickSelectParent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected parent model is out of the current project..
        /// </summary>
        public static string MultilinkModelDialogTipInformation_ParentIsOutOfCurrentProject
        {
            get
            {
                return ResourceManager.GetString("MultilinkModelDialogTipInformation_ParentIsOutOfCurrentProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Multi Quote.
        /// </summary>
        public static string MultiQuote_TypeName
        {
            get
            {
                return ResourceManager.GetString("MultiQuote_TypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you wish to close this dialog? Any changes performed by this dialog will be discarded..
        /// </summary>
        public static string MultiStructureMaterials_MaterialsSelected_CancelConfirmation
        {
            get
            {
                return ResourceManager.GetString("MultiStructureMaterials_MaterialsSelected_CancelConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No material(s) have been selected. Are you sure you wish to close this dialog?.
        /// </summary>
        public static string MultiStructureMaterials_NothingSelected_OKConfirmation
        {
            get
            {
                return ResourceManager.GetString("MultiStructureMaterials_NothingSelected_OKConfirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot &lt;name&gt; {0} because the banding pack has been taken by {1}..
        /// </summary>
        public static string MultiUser_BandingPack_Taken
        {
            get
            {
                return ResourceManager.GetString("MultiUser_BandingPack_Taken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Group was added to the Project Calendar..
        /// </summary>
        public static string MultiUser_ProjectDeliveryGroup_CalendarAdded
        {
            get
            {
                return ResourceManager.GetString("MultiUser_ProjectDeliveryGroup_CalendarAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Group was deleted from the Project Calendar..
        /// </summary>
        public static string MultiUser_ProjectDeliveryGroup_CalendarDeleted
        {
            get
            {
                return ResourceManager.GetString("MultiUser_ProjectDeliveryGroup_CalendarDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Group cannot be added because Structures number is different. Try refreshing the project units to see if this problem goes away..
        /// </summary>
        public static string MultiUser_StructureDeliveryGroup_CannotBeAdded
        {
            get
            {
                return ResourceManager.GetString("MultiUser_StructureDeliveryGroup_CannotBeAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery Group cannot be removed because Structures number is different. Try refreshing the project units to see if this problem goes away..
        /// </summary>
        public static string MultiUser_StructureDeliveryGroup_CannotBeRemoved
        {
            get
            {
                return ResourceManager.GetString("MultiUser_StructureDeliveryGroup_CannotBeRemoved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery group was deleted for structure(s) {0}. Cancelling command..
        /// </summary>
        public static string MultiUser_StructureDeliveryGroup_Deleted
        {
            get
            {
                return ResourceManager.GetString("MultiUser_StructureDeliveryGroup_Deleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot &lt;name&gt; {0} because the delivery group has been taken by {1}..
        /// </summary>
        public static string MultiUser_StructureDeliveryGroup_Taken
        {
            get
            {
                return ResourceManager.GetString("MultiUser_StructureDeliveryGroup_Taken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot &lt;name&gt; {0} because the delivery group Units is not current. Try refreshing the project units to see if this problem goes away..
        /// </summary>
        public static string MultiUser_StructureDeliveryGroup_UnitsNotCurrent
        {
            get
            {
                return ResourceManager.GetString("MultiUser_StructureDeliveryGroup_UnitsNotCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string NamePropertyName
        {
            get
            {
                return ResourceManager.GetString("NamePropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This new date {0} cause conflict in another trip/confirmed trip..
        /// </summary>
        public static string NewDateCausesConflictInTrip
        {
            get
            {
                return ResourceManager.GetString("NewDateCausesConflictInTrip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Folder.
        /// </summary>
        public static string NewFolderName
        {
            get
            {
                return ResourceManager.GetString("NewFolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No More Warnings.
        /// </summary>
        public static string NewStructures_DoNotShowReferenceWarningAgain
        {
            get
            {
                return ResourceManager.GetString("NewStructures_DoNotShowReferenceWarningAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Problems importing:.
        /// </summary>
        public static string NewStructures_ReferenceErrors
        {
            get
            {
                return ResourceManager.GetString("NewStructures_ReferenceErrors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        public static string No
        {
            get
            {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot edit note in structure.
        /// </summary>
        public static string Notes_CannotEditNoteInArchivedOrPurgedStructure
        {
            get
            {
                return ResourceManager.GetString("Notes_CannotEditNoteInArchivedOrPurgedStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot edit note in structure because the job OT is archived or purged..
        /// </summary>
        public static string Notes_CannotEditNoteInArchivedOrPurgedTransaction
        {
            get
            {
                return ResourceManager.GetString("Notes_CannotEditNoteInArchivedOrPurgedTransaction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some notes have failed to save due to errors. Notes are saved when you save the structure. If you wish to cancel this process and edit the failed notes, click the &apos;Cancel&apos; button. Otherwise saving will continue..
        /// </summary>
        public static string Notes_ErrorsSaving
        {
            get
            {
                return ResourceManager.GetString("Notes_ErrorsSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Constant.
        /// </summary>
        public static string ObjectType_Constant
        {
            get
            {
                return ResourceManager.GetString("ObjectType_Constant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable.
        /// </summary>
        public static string ObjectType_Variable
        {
            get
            {
                return ResourceManager.GetString("ObjectType_Variable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address 1.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionAddress1
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionAddress1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address 2.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionAddress2
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionAddress2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionCategory
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to City.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionCity
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Customer Contact.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionContact
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionContact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lot Number.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionLotNumber
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionLotNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionName
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Orientation.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionOrientation
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionOrientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plan.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionPlanName
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionPlanName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Postal Code.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionPostalCode
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionPostalCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Name.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionSiteName
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionSiteName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to State.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_OrderTransactionState
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_OrderTransactionState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address 1.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_ProjectAddress1
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_ProjectAddress1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address 2.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_ProjectAddress2
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_ProjectAddress2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_ProjectCategory
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_ProjectCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to City.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_ProjectCity
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_ProjectCity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_ProjectName
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_ProjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Postal Code.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_ProjectPostalCode
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_ProjectPostalCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Site Name.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_ProjectSiteName
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_ProjectSiteName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to State.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_ProjectState
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_ProjectState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subdivision.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_ProjectSubdivision
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_ProjectSubdivision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_StructureCategory
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_StructureCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Elevation.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_StructureElevation
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_StructureElevation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Pattern.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_StructureImportPattern
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_StructureImportPattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string OptionallyMandatoryFieldsEnum_StructureName
        {
            get
            {
                return ResourceManager.GetString("OptionallyMandatoryFieldsEnum_StructureName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no valid or enabled structure categories available to select.
        ///You can either select &quot;&lt;None Selected&gt;&quot; as the category.
        ///  -OR-
        ///Contact your support representative..
        /// </summary>
        public static string OptionManager_NoStructureCategories_ErrorMessage
        {
            get
            {
                return ResourceManager.GetString("OptionManager_NoStructureCategories_ErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Closing.
        /// </summary>
        public static string OptionManagerDialog_Closing
        {
            get
            {
                return ResourceManager.GetString("OptionManagerDialog_Closing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating New Model....
        /// </summary>
        public static string OptionManagerDialog_CreatingNewModel
        {
            get
            {
                return ResourceManager.GetString("OptionManagerDialog_CreatingNewModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job file locked.
        /// </summary>
        public static string OptionManagerDialog_JobFileLocked
        {
            get
            {
                return ResourceManager.GetString("OptionManagerDialog_JobFileLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading Existing Model....
        /// </summary>
        public static string OptionManagerDialog_LoadingExistingModel
        {
            get
            {
                return ResourceManager.GetString("OptionManagerDialog_LoadingExistingModel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save your changes before closing..
        /// </summary>
        public static string OptionManagerDialog_SaveMessage
        {
            get
            {
                return ResourceManager.GetString("OptionManagerDialog_SaveMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating Job OT.
        /// </summary>
        public static string OrderTransaction_StatusChangeProgressDialogText
        {
            get
            {
                return ResourceManager.GetString("OrderTransaction_StatusChangeProgressDialogText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status Change.
        /// </summary>
        public static string OrderTransaction_StatusChangeProgressDialogTitle
        {
            get
            {
                return ResourceManager.GetString("OrderTransaction_StatusChangeProgressDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OT status changed to {0} due to status setting in Order Manager..
        /// </summary>
        public static string OrderTransaction_StatusChangeWarning
        {
            get
            {
                return ResourceManager.GetString("OrderTransaction_StatusChangeWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string OrderTransaction_TransactionStatusPropertyName
        {
            get
            {
                return ResourceManager.GetString("OrderTransaction_TransactionStatusPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job OT.
        /// </summary>
        public static string OrderTransaction_TypeName
        {
            get
            {
                return ResourceManager.GetString("OrderTransaction_TypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job OT.
        /// </summary>
        public static string OrderTransactionDetails_BaseName
        {
            get
            {
                return ResourceManager.GetString("OrderTransactionDetails_BaseName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Master.
        /// </summary>
        public static string OrderTransactionOrStructureDetails_MasterName
        {
            get
            {
                return ResourceManager.GetString("OrderTransactionOrStructureDetails_MasterName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: {1}.
        /// </summary>
        public static string OrderTransactionView_StatusAndName
        {
            get
            {
                return ResourceManager.GetString("OrderTransactionView_StatusAndName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: {1}.
        /// </summary>
        public static string OrderTransactionView_StatusAndReference
        {
            get
            {
                return ResourceManager.GetString("OrderTransactionView_StatusAndReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category Settings.
        /// </summary>
        public static string OrderTransactionViewSetting_CategorySetting
        {
            get
            {
                return ResourceManager.GetString("OrderTransactionViewSetting_CategorySetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference.
        /// </summary>
        public static string OrderTransactionViewSetting_Reference
        {
            get
            {
                return ResourceManager.GetString("OrderTransactionViewSetting_Reference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job OT locked by you.
        /// </summary>
        public static string OT_IsLocked_ByCurrentUser_Message
        {
            get
            {
                return ResourceManager.GetString("OT_IsLocked_ByCurrentUser_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job OT locked by user {0} since {1:dd/MM/yyyy}..
        /// </summary>
        public static string OT_IsLocked_Message
        {
            get
            {
                return ResourceManager.GetString("OT_IsLocked_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Job OT Ref locked by user {0} since {1:dd/MM/yyyy}..
        /// </summary>
        public static string OTRef_IsLocked_Message
        {
            get
            {
                return ResourceManager.GetString("OTRef_IsLocked_Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Phase.
        /// </summary>
        public static string Phase_TypeName
        {
            get
            {
                return ResourceManager.GetString("Phase_TypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Before proceeding, check with your Production Scheduler that this production facility is able to run this job..
        /// </summary>
        public static string PleaseContactProductionFacilityMessage
        {
            get
            {
                return ResourceManager.GetString("PleaseContactProductionFacilityMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Populate Calendar.
        /// </summary>
        public static string PopulateCalendar_Title
        {
            get
            {
                return ResourceManager.GetString("PopulateCalendar_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current.
        /// </summary>
        public static string PriceSettingsSelection_Current
        {
            get
            {
                return ResourceManager.GetString("PriceSettingsSelection_Current", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;None&gt;.
        /// </summary>
        public static string PriceSettingsSelection_None
        {
            get
            {
                return ResourceManager.GetString("PriceSettingsSelection_None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back Charge Amount.
        /// </summary>
        public static string Pricing_BackChargeAmountPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_BackChargeAmountPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Category Name.
        /// </summary>
        public static string Pricing_CategoryNamePropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_CategoryNamePropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cost Wastage Scheme.
        /// </summary>
        public static string Pricing_CostWastageSchemePropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_CostWastageSchemePropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Cost Calculation.
        /// </summary>
        public static string Pricing_DeleteCostCalculationPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_DeleteCostCalculationPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deposit Amount.
        /// </summary>
        public static string Pricing_DepositAmountPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_DepositAmountPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discount Percent.
        /// </summary>
        public static string Pricing_DiscountPercentPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_DiscountPercentPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Discount Rate Group.
        /// </summary>
        public static string Pricing_DiscountRateGroupPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_DiscountRateGroupPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Cost Calculation.
        /// </summary>
        public static string Pricing_EditCostCalculationPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_EditCostCalculationPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Facility Id.
        /// </summary>
        public static string Pricing_FacilityIdPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_FacilityIdPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Discount Buried.
        /// </summary>
        public static string Pricing_IsDiscountBuriedPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_IsDiscountBuriedPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is Price Locked.
        /// </summary>
        public static string Pricing_IsPriceLockedPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_IsPriceLockedPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Labor Cost.
        /// </summary>
        public static string Pricing_LaborCostPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_LaborCostPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Labor Cost Scheme.
        /// </summary>
        public static string Pricing_LaborCostSchemePropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_LaborCostSchemePropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length Rounding Wastage Scheme.
        /// </summary>
        public static string Pricing_LengthRoundingWastageSchemePropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_LengthRoundingWastageSchemePropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Margin Percent.
        /// </summary>
        public static string Pricing_MarginPercentPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_MarginPercentPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Markup Amount Per Work Unit.
        /// </summary>
        public static string Pricing_MarkupAmountPerWorkUnitPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_MarkupAmountPerWorkUnitPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Markup Percent.
        /// </summary>
        public static string Pricing_MarkupPercentPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_MarkupPercentPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Markup Rate Group.
        /// </summary>
        public static string Pricing_MarkupRateGroupPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_MarkupRateGroupPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Material Cost Category.
        /// </summary>
        public static string Pricing_MaterialCostCategoryPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_MaterialCostCategoryPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Material Cost.
        /// </summary>
        public static string Pricing_MaterialCostPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_MaterialCostPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Owner Type.
        /// </summary>
        public static string Pricing_OwnerTypePropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_OwnerTypePropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Paid Amount.
        /// </summary>
        public static string Pricing_PaidAmountPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_PaidAmountPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pricing Multiplier.
        /// </summary>
        public static string Pricing_PricingMultiplierPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_PricingMultiplierPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Quantity Rounding Wastage Scheme.
        /// </summary>
        public static string Pricing_QuantityRoundingWastageSchemePropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_QuantityRoundingWastageSchemePropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tax Rate Group.
        /// </summary>
        public static string Pricing_TaxRateGroupPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_TaxRateGroupPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Contract Price.
        /// </summary>
        public static string Pricing_TotalContractPricePropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_TotalContractPricePropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Price Adjustment.
        /// </summary>
        public static string Pricing_TotalPriceAdjustmentPropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_TotalPriceAdjustmentPropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pricing.
        /// </summary>
        public static string Pricing_TypeName
        {
            get
            {
                return ResourceManager.GetString("Pricing_TypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unit Selling Price.
        /// </summary>
        public static string Pricing_UnitSellingPricePropertyName
        {
            get
            {
                return ResourceManager.GetString("Pricing_UnitSellingPricePropertyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Production Group.
        /// </summary>
        public static string ProductionGroup_TypeName
        {
            get
            {
                return ResourceManager.GetString("ProductionGroup_TypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Various).
        /// </summary>
        public static string ProductionGroup_VariousWorkStations
        {
            get
            {
                return ResourceManager.GetString("ProductionGroup_VariousWorkStations", resourceCulture);
            }
        }
    }
}
