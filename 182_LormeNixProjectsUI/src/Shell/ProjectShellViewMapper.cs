/*
 * Maps an entity or view model type, keyed by its full type name, to the ordered views the project
 * shell shows for it: an overview view built without a header, often followed by headed tabs. The
 * constructor builds one dictionary per mapper instance. It then appends an email tab to the
 * Project, OrderTransaction and Structure lists when the current user may read emails, and an
 * option models tab to the Project list when that configuration value is non-empty. GetViewTypes
 * hands out copies of these lists. RefreshEmailHeader later rewrites the header of the shared
 * email tab object in place, so callers already holding that object see the new header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.SecurityLogic;
using LormeNix.Configuration;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Management.Common.UI.Services;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
using LormeNix.ProjectManagement.BusinessEntities.Groups;
using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;
using LormeNix.Projects.UI.BillOfMaterials;
using LormeNix.Projects.UI.Shared.Attachments;
using LormeNix.Projects.UI.Shared.Emails;
using LormeNix.Projects.UI.Groups;
using LormeNix.Projects.UI.Items;
using LormeNix.Projects.UI.Items.Service;
using LormeNix.Projects.UI.MultiQuote;
using LormeNix.Projects.UI.Orders;
using LormeNix.Projects.UI.Packages;
using LormeNix.Projects.UI.Projects;
using LormeNix.Projects.UI.Sets;
using LormeNix.Projects.UI.Shared;
using LormeNix.Projects.UI.Shared.ItemList;
using LormeNix.Projects.UI.Shared.Tracking;
using LormeNix.Projects.UI.Structures;
using LormeNix.Projects.UI.GroupLists;
using LormeNix.Projects.UI.Shell.TreeView.TreeViewModels;
using LormeNix.Projects.UI.MultiFamily;

namespace LormeNix.Projects.UI.Shell
{
    /// <summary>
    /// The view lists are per instance and mutable, and the privilege and configuration checks run
    /// once in the constructor, so a mapper reflects the user's rights and settings at the time it
    /// was built.
    /// </summary>
    public class ProjectShellViewMapper
    {
        // This is a set of data that can be used to populate the various view modules
        // It can also be used as a map to be able to retrieve the view for a given model type.
        private readonly Dictionary<string, ICollection<WorkingAreaView>> _viewMapper;
        /// <summary>
        /// Used only by RefreshEmailHeader, to ask whether email is configured and to get the
        /// owner-specific tab header.
        /// </summary>
        private readonly IEmailService _emailService;

        /// <summary>
        /// Static initializers run once per type in textual order, so this section name is read
        /// before the next field uses it; placing the next line above this one would make that read
        /// see null instead.
        /// </summary>
        private static readonly string _currentConfiguration = ConfigLibrary.ReadLormenixINIConfigData("Configuration", "Current");
        /// <summary>
        /// Read from the section named by the current configuration, so each configuration carries
        /// its own setting.
        /// </summary>
        private static readonly string _showOptionModelsTab = ConfigLibrary.ReadLormenixINIConfigData(_currentConfiguration, "Show Option Models");
        /// <summary>
        /// Only emptiness is tested: any returned text other than the empty string enables the tab,
        /// whatever it says. Instance field initializers run before the constructor body, so this
        /// flag is already set when the constructor checks it.
        /// </summary>
        private readonly bool _isOptionModelsShown = _showOptionModelsTab != string.Empty;

        /// <summary>
        /// Builds the map in three ordered steps: the fixed lists, then the email tabs, then the
        /// option models tab. For a Project with both extras, the email tab therefore comes before
        /// the option models tab.
        /// </summary>
        public ProjectShellViewMapper(IEmailService emailService)
        {
            // Only stored here; the constructor never calls the service, so whether email tabs are
            // added depends on the user privilege alone.
            _emailService = emailService;

            // Keys are Type.FullName strings, so lookups must use the namespace-qualified name,
            // such as typeof(Structure).FullName, not the short class name. The collection
            // initializer calls Add, so a repeated key would throw ArgumentException when the
            // mapper is built. Each list gets its own WorkingAreaView objects even where several
            // types show the same view type, such as StructureGroupView for both structure groups
            // and banding packs, so changing one entry's header never touches another type's tabs.
            _viewMapper = new Dictionary<string, ICollection<WorkingAreaView>>
                {
                    { typeof(Project).FullName, new List<WorkingAreaView>
                                                    {
                                                        new WorkingAreaView(typeof(ProjectsOverview)),
                                                        new WorkingAreaView(typeof(ItemListTab), Resource.TabHeader_ItemList),
                                                        new WorkingAreaView(typeof(AttachmentsView), Resource.TabHeader_Attachments),
                                                        
                                                        new WorkingAreaView(typeof(TractQuotesView), Resource.TabHeader_TractQuotes),
                                                        new WorkingAreaView(typeof(TractReleasesView), Resource.TabHeader_TractReleases),
                                                        new WorkingAreaView(typeof(AuditHistoryTab),Resource.TabHeader_AuditHistory)
                                                    }
                    },                    
                    {
                        typeof(OrderTransaction).FullName, new List<WorkingAreaView>
                                                        {
                                                            new WorkingAreaView(typeof(OrderTransactionOverview)),
                                                            new WorkingAreaView(typeof(OrderTransactionPricingTab), Resource.TabHeader_Pricing),
                                                            new WorkingAreaView(typeof(ItemListTab), Resource.TabHeader_ItemList),
                                                            new WorkingAreaView(typeof(DeliveryTab),Resource.TabHeader_Delivery),
                                                            new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking),
                                                            new WorkingAreaView(typeof(AttachmentsView), Resource.TabHeader_Attachments),
                                                            new WorkingAreaView(typeof(ManageDefaultsTab), Resource.TabHeader_Defaults),
                                                            new WorkingAreaView(typeof(AuditHistoryTab), Resource.TabHeader_AuditHistory),
                                                            new WorkingAreaView(typeof(SystemManagedInvoice), Resource.TabHeader_Invoicing)
                                                        }
                    },          
                    {
                        typeof(TransactionMultiQuote).FullName, new List<WorkingAreaView>
                                                                {
                                                                    new WorkingAreaView(typeof(MultiQuoteOverview))                                                                    
                                                                }
                    },

                    {
                        typeof(Structure).FullName, new List<WorkingAreaView>
                                                                            {
                                                                                new WorkingAreaView(typeof(StructuresOverview)),
                                                                                new WorkingAreaView(typeof(StructuresPricingTab), Resource.TabHeader_Pricing),
                                                                                new WorkingAreaView(typeof(ItemListTab), Resource.TabHeader_ItemList),
                                                                                new WorkingAreaView(typeof(DeliveryTab),Resource.TabHeader_Delivery),
                                                                                new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking),
                                                                                new WorkingAreaView(typeof(StructuresDesignTab), Resource.TabHeader_Design),
                                                                                new WorkingAreaView(typeof(AttachmentsView), Resource.TabHeader_Attachments),
                                                                                new WorkingAreaView(typeof(ManageDefaultsTab), Resource.TabHeader_Defaults),
                                                                                new WorkingAreaView(typeof(AuditHistoryTab), Resource.TabHeader_AuditHistory),
                                                                                new WorkingAreaView(typeof(SystemManagedInvoice), Resource.TabHeader_Invoicing)
                                                                            }
                    },
                    {

                        typeof(ComponentItem).FullName, new List<WorkingAreaView>
                                                                        {
                                                                            new WorkingAreaView(typeof(ComponentItemOverview)),
                                                                            new WorkingAreaView(typeof(ItemPricingTab), Resource.TabHeader_Costing),
                                                                            new WorkingAreaView(typeof(MemberListTab), Resource.TabHeader_ItemList),
                                                                            new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking)
                                                                        }
                    },
                    {

                        typeof(IndividualItem).FullName, new List<WorkingAreaView>
                                                                            {
                                                                                new WorkingAreaView(typeof(IndividualAndCompositeItemOverview)),
                                                                                new WorkingAreaView(typeof(ItemPricingTab), Resource.TabHeader_Costing),
                                                                                new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking)
                                                                            }
                    },
                    {

                        typeof(CompositeItem).FullName, new List<WorkingAreaView>
                                                                            {
                                                                                new WorkingAreaView(typeof(IndividualAndCompositeItemOverview)),
                                                                                new WorkingAreaView(typeof(ItemPricingTab), Resource.TabHeader_Costing),
                                                                                new WorkingAreaView(typeof(MemberListTab), Resource.TabHeader_ItemList),
                                                                                new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking)
                                                                            }
                    },
                    {

                        typeof(AggregateItem).FullName, new List<WorkingAreaView>
                                                                            {
                                                                                new WorkingAreaView(typeof(IndividualAndCompositeItemOverview))

                                                                            }
                    },
                    {
                        typeof(TransactionService).FullName, new List<WorkingAreaView>
                                                                {
                                                                    new WorkingAreaView(typeof(TransactionServiceOverview))
                                                                }
                    },
                    {

                        typeof(Set).FullName, new List<WorkingAreaView>
                                                                    {
                                                                        new WorkingAreaView(typeof(SetsOverview)),
                                                                        new WorkingAreaView(typeof(SetPricingTab), Resource.TabHeader_Pricing),
                                                                        new WorkingAreaView(typeof(ItemListTab), Resource.TabHeader_ItemList)
                                                                    }
                    },
                    {

                        typeof(AggregateSet).FullName, new List<WorkingAreaView>
                                                                            {
                                                                                new WorkingAreaView(typeof(AggregateSetsOverview)),
                                                                                new WorkingAreaView(typeof(SetPricingTab), Resource.TabHeader_Pricing),
                                                                                new WorkingAreaView(typeof(ItemListTab), Resource.TabHeader_ItemList)

                                                                            }
                    },                    
                    {
                        typeof(Package).FullName, new List<WorkingAreaView>
                                                        {
                                                            new WorkingAreaView(typeof(PackagesOverview)),
                                                            new WorkingAreaView(typeof(PackagesPricingTab), Resource.TabHeader_Pricing),
                                                            new WorkingAreaView(typeof(ItemListTab), Resource.TabHeader_ItemList),
                                                        }
                    },
                    {
                        typeof(BOMShoppingCart).FullName, new List<WorkingAreaView>
                                                            {
                                                                new WorkingAreaView(typeof(BOMShoppingCartOverview)),
                                                                new WorkingAreaView(typeof(BOMShoppingCartPricingTab), Resource.TabHeader_Pricing),
                                                                new WorkingAreaView(typeof(ItemListTab), Resource.TabHeader_ItemList)
                                                            }
                    },
                    {
                        typeof(BOMShoppingCartGroup).FullName, new List<WorkingAreaView>
                                                                {
                                                                    new WorkingAreaView(typeof(BOMShoppingCartGroupOverview)),
                                                                    new WorkingAreaView(typeof(BOMShoppingCartGroupPricingTab), Resource.TabHeader_Pricing),
                                                                    new WorkingAreaView(typeof(ItemListTab), Resource.TabHeader_ItemList)
                                                                }
                    },
                    {
                        typeof(BOMMaterialGroup).FullName, new List<WorkingAreaView>
                                                                {
                                                                    new WorkingAreaView(typeof(BOMMaterialGroupOverview)),
                                                                    new WorkingAreaView(typeof(BOMMaterialGroupPricingTab), Resource.TabHeader_Pricing),
                                                                    new WorkingAreaView(typeof(ItemListTab), Resource.TabHeader_ItemList)
                                                                }
                    },


                    {
                        typeof(ProjectDeliveryGroup).FullName, new List<WorkingAreaView>
                        {
                            new WorkingAreaView(typeof(ProjectDeliveryGroupView)),
                            
                            new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking)
                        }
                    },
                    {
                        typeof(ProjectProductionGroup).FullName, new List<WorkingAreaView>
                        {
                            new WorkingAreaView(typeof(ProjectProductionGroupView)),
                            new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking)
                        }
                    },                    
                    {
                        typeof(StructureDeliveryGroup).FullName, new List<WorkingAreaView>
                        {
                            new WorkingAreaView(typeof(StructureGroupView)),
                            new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking),
                            new WorkingAreaView(typeof(ItemListTab), Resource.TabHeader_ItemList)
                        }
                    },
                    {
                        typeof(StructureProductionGroup).FullName, new List<WorkingAreaView>
                        {
                            new WorkingAreaView(typeof(StructureGroupView)),
                            new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking),
                            new WorkingAreaView(typeof(ItemListTab), Resource.TabHeader_ItemList)
                        }
                    },
                    {
                        typeof(BandingPack).FullName, new List<WorkingAreaView>
                        {
                            new WorkingAreaView(typeof(StructureGroupView)),
                            new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking)
                        }
                    },
                    {
                        typeof(InvoiceGroup).FullName, new List<WorkingAreaView>
                        {
                            new WorkingAreaView(typeof(InvoiceGroupView)),
                            new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking)
                        }
                    },
                    {
                        typeof(SupplierGroup).FullName, new List<WorkingAreaView>
                        {
                            new WorkingAreaView(typeof(SupplierGroupView)),
                            new WorkingAreaView(typeof(TrackingTab), Resource.TabHeader_Tracking)
                        }
                    },
                    {
                        typeof(HistoryViewModel).FullName, new List<WorkingAreaView>
                                                                {
                                                                    new WorkingAreaView(typeof (OrderTransactionHistoryView))
                                                                }
                    },
                    {
                        typeof(GroupingViewModel).FullName, new List<WorkingAreaView>
                                                                {
                                                                    new WorkingAreaView(typeof (GroupList))
                                                                }
                    },
                    {
                        typeof(SelectionListGroupingViewModel).FullName, new List<WorkingAreaView>
                                                                {
                                                                    new WorkingAreaView(typeof (GroupList))
                                                                }
                    },
                    {
                        typeof(PackagesGroupingViewModel).FullName,  new List<WorkingAreaView>
                                                                {
                                                                    new WorkingAreaView(typeof (PackagesSummary))
                                                                }
                    },

                    {
                        typeof(MultiFamilyPhase).FullName, new List<WorkingAreaView>
                                                                {
                                                                    new WorkingAreaView(typeof (PhaseSummary))
                                                                }
                    },

                    {
                        typeof(MultiFamilyLevel).FullName, new List<WorkingAreaView>
                                                                {
                                                                    new WorkingAreaView(typeof (LevelSummary))
                                                                }
                    }
                };

            // HasFlag passes for any privilege value that includes the Read bit, whatever other
            // bits are set. Without Read, no EmailTab entries exist, and RefreshEmailHeader then
            // finds nothing to update.
            if (SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.Emails).HasFlag(Privilege.Read))
            {
                // TryGetValue guards each append although all three keys were added just above;
                // the email tab lands at the end of the list, after the fixed tabs.
                if (_viewMapper.TryGetValue(typeof(OrderTransaction).FullName, out var viewsForOrderTransaction))
                    viewsForOrderTransaction.Add(new WorkingAreaView(typeof(EmailTab), Resource.TabHeader_ProjectEmails));
                // Structure gets its own EmailTab object with the same default header, so
                // RefreshEmailHeader can change its header separately from the OrderTransaction
                // one.
                if (_viewMapper.TryGetValue(typeof(Structure).FullName, out var viewsForStructure))
                    viewsForStructure.Add(new WorkingAreaView(typeof(EmailTab), Resource.TabHeader_ProjectEmails));
                // For Project this runs before the option models step below, which sets the
                // relative order of those two tabs.
                if (_viewMapper.TryGetValue(typeof(Project).FullName, out var viewsForProject))
                    viewsForProject.Add(new WorkingAreaView(typeof(EmailTab), Resource.TabHeader_ProjectEmails));
            }

            // Both the Project entry and a non-empty option models value are needed; the out
            // variable views is used only inside this block.
            if (_viewMapper.TryGetValue(typeof(Project).FullName, out var views) && _isOptionModelsShown)
            {
                // Only the Project list ever receives this tab; no other entity type shows it.
                views.Add(new WorkingAreaView(typeof(TractMasterView), Resource.TabHeader_TractOptionModels));
            }
        }

        /// <summary>
        /// Returns a fresh List on each call, so callers may add, remove or reorder entries without
        /// changing the map. The WorkingAreaView objects inside are the same instances the map
        /// holds, so a property change on one, as RefreshEmailHeader makes to Header, is visible
        /// through every list handed out.
        /// </summary>
        public IList<WorkingAreaView> GetViewTypes(string typeName)
        {
            // Starting from an empty list means an unknown type name yields an empty result rather
            // than null.
            var list = new List<WorkingAreaView>();

            // A null typeName makes the dictionary throw ArgumentNullException here, not return an
            // empty list.
            if (_viewMapper.ContainsKey(typeName))
            {
                // AddRange keeps the stored order; for typeof(Set).FullName the result is
                // SetsOverview, then SetPricingTab, then ItemListTab.
                list.AddRange(_viewMapper[typeName]);
            }

            // Headers and view types reflect the privilege and configuration read when this mapper
            // was constructed.
            return list;
        }

        /// <summary>
        /// Changes the header of the existing email tab object for a Project, OrderTransaction or
        /// Structure owner. The object is one per owner type, not per ownerId, so refreshing for a
        /// second owner overwrites the header set for the first. The string passed to
        /// CheckIfConfigured is this method's qualified name.
        /// </summary>
        internal void RefreshEmailHeader(long ownerId, BusinessObjectType ownerType)
        {
            // The privilege is read again at call time rather than taken from construction; &&
            // skips the service call when Read is missing.
            if (SecurityLogicAPI.GetCurrentUserPrivilege(ProjectManagementPermission.Emails).HasFlag(Privilege.Read)
                && _emailService.CheckIfConfigured("ProjectShellViewMapper.RefreshEmailHeader"))
            {
                // Stays null for any ownerType without a case below, so the method then changes
                // nothing.
                WorkingAreaView emailTabView = null;
                // Only the three owner types that may have an email tab are handled.
                switch (ownerType)
                {
                    case BusinessObjectType.OrderTransaction:
                        // The indexer cannot miss because the constructor always adds this key;
                        // FirstOrDefault gives null when no EmailTab was appended, as happens when
                        // the user lacked Read at construction.
                        emailTabView = _viewMapper[typeof(OrderTransaction).FullName].FirstOrDefault(x => x.Type == typeof(EmailTab));
                        break;
                    case BusinessObjectType.Structure:
                        // Same lookup against the Structure list, which holds its own EmailTab
                        // object.
                        emailTabView = _viewMapper[typeof(Structure).FullName].FirstOrDefault(x => x.Type == typeof(EmailTab));
                        break;
                    case BusinessObjectType.Project:
                        // With the option models tab present, the email tab is not the last
                        // Project entry, so it is found by its view type rather than by position.
                        emailTabView = _viewMapper[typeof(Project).FullName].FirstOrDefault(x => x.Type == typeof(EmailTab));
                        break;
                }

                // Null when the owner type is unhandled or no EmailTab was added at construction.
                if (emailTabView != null)
                {
                    // A null header from the service falls back to the default emails header, so
                    // text set earlier for another owner of the same type is replaced rather than
                    // left in place.
                    emailTabView.Header = _emailService.GetEmailTabHeader(ownerId, ownerType) ?? Resource.TabHeader_ProjectEmails;
                }
            }
        }
    }
}
