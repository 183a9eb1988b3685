using System;

namespace Daldaren.Shared.DisplayProperties
{
    // The contact details of the job's TalmeRa location, dealer, builder and project, and its
    // design service ticket's, as the job report (part 186) lists them: kept as the service gave
    // them (its transfer objects' fields, an address as its lines, city, state and postal code).
    public partial class BCCJobInformationProperties
    {
        // The location (organization) the job belongs to: its type, parent, address, phone and store number.
        public string LocationType { get; set; }

        public string LocationParent { get; set; }

        public string LocationAddressLineOne { get; set; }

        public string LocationAddressLineTwo { get; set; }

        public string LocationCity { get; set; }

        public string LocationState { get; set; }

        public string LocationZipPostal { get; set; }

        public string LocationPhone { get; set; }

        public string LocationStoreNumber { get; set; }

        /// <summary>The dealer's organization id; -1 when the job has no dealer.</summary>
        public int DealerOrganizationID { get; set; }

        // The dealer's address and phone.
        public string DealerAddressDTOLineOne { get; set; }

        public string DealerAddressDTOLineTwo { get; set; }

        public string DealerAddressDTOCity { get; set; }

        public string DealerAddressDTOState { get; set; }

        public string DealerAddressDTOZipPostal { get; set; }

        public string DealerPhoneNumber { get; set; }

        // The builder's customer number, status, projects a year, address and phone.
        public string BuilderCustomerNumber { get; set; }

        public string BuilderStatus { get; set; }

        public string BuilderProjectsPerYear { get; set; }

        public string BuilderAddressOne { get; set; }

        public string BuilderAddressTwo { get; set; }

        public string BuilderCity { get; set; }

        public string BuilderState { get; set; }

        public string BuilderPostalCode { get; set; }

        public string BuilderPhoneNumber { get; set; }

        // The project's number, kind, status, purchase order, specifier's plan, plan, building option and address.
        public string ProjectNumber { get; set; }

        public string ProjectType { get; set; }

        public string ProjectStatus { get; set; }

        public string PurchaseOrderNumber { get; set; }

        public string SpecifierPlanNumber { get; set; }

        public string PlanName { get; set; }

        public string BuildingOption { get; set; }

        public string ProjectAddressOne { get; set; }

        public string ProjectAddressTwo { get; set; }

        public string ProjectCity { get; set; }

        public string ProjectState { get; set; }

        public string ProjectPostalCode { get; set; }

        // The design service ticket's designer and actual finish (the ticket data holds neither).
        public string DesignServiceTicketDesigner { get; set; }

        public string ActualFinish { get; set; }

        /// <summary>The design service ticket's number users see; null without a ticket.</summary>
        public string DesignServiceTicketDisplayId => DesignServiceTicket?.DisplayId;

        /// <summary>The design service ticket's design status; null without a ticket.</summary>
        public string DesignServiceTicketStatus => DesignServiceTicket?.DesignStatus;

        /// <summary>The design service the ticket requests; null without a ticket.</summary>
        public string DesignService => DesignServiceTicket?.ServiceRequest;

        /// <summary>When the ticket's design is requested to be finished; null without a ticket.</summary>
        public string RequestedFinish => DesignServiceTicket?.RequestedFinish;

        private void CopyContactDetails(BCCJobInformationProperties src)
        {
            DealerOrganizationID = src.DealerOrganizationID;
            LocationType = src.LocationType;
            LocationParent = src.LocationParent;
            LocationAddressLineOne = src.LocationAddressLineOne;
            LocationAddressLineTwo = src.LocationAddressLineTwo;
            LocationCity = src.LocationCity;
            LocationState = src.LocationState;
            LocationZipPostal = src.LocationZipPostal;
            LocationPhone = src.LocationPhone;
            LocationStoreNumber = src.LocationStoreNumber;
            DealerAddressDTOLineOne = src.DealerAddressDTOLineOne;
            DealerAddressDTOLineTwo = src.DealerAddressDTOLineTwo;
            DealerAddressDTOCity = src.DealerAddressDTOCity;
            DealerAddressDTOState = src.DealerAddressDTOState;
            DealerAddressDTOZipPostal = src.DealerAddressDTOZipPostal;
            DealerPhoneNumber = src.DealerPhoneNumber;
            BuilderCustomerNumber = src.BuilderCustomerNumber;
            BuilderStatus = src.BuilderStatus;
            BuilderProjectsPerYear = src.BuilderProjectsPerYear;
            BuilderAddressOne = src.BuilderAddressOne;
            BuilderAddressTwo = src.BuilderAddressTwo;
            BuilderCity = src.BuilderCity;
            BuilderState = src.BuilderState;
            BuilderPostalCode = src.BuilderPostalCode;
            BuilderPhoneNumber = src.BuilderPhoneNumber;
            ProjectNumber = src.ProjectNumber;
            ProjectType = src.ProjectType;
            ProjectStatus = src.ProjectStatus;
            PurchaseOrderNumber = src.PurchaseOrderNumber;
            SpecifierPlanNumber = src.SpecifierPlanNumber;
            PlanName = src.PlanName;
            BuildingOption = src.BuildingOption;
            ProjectAddressOne = src.ProjectAddressOne;
            ProjectAddressTwo = src.ProjectAddressTwo;
            ProjectCity = src.ProjectCity;
            ProjectState = src.ProjectState;
            ProjectPostalCode = src.ProjectPostalCode;
            DesignServiceTicketDesigner = src.DesignServiceTicketDesigner;
            ActualFinish = src.ActualFinish;
        }

        /// <summary>No dealer, and every detail empty.</summary>
        private void ClearContactDetails()
        {
            DealerOrganizationID = -1;
            LocationType = string.Empty;
            LocationParent = string.Empty;
            LocationAddressLineOne = string.Empty;
            LocationAddressLineTwo = string.Empty;
            LocationCity = string.Empty;
            LocationState = string.Empty;
            LocationZipPostal = string.Empty;
            LocationPhone = string.Empty;
            LocationStoreNumber = string.Empty;
            DealerAddressDTOLineOne = string.Empty;
            DealerAddressDTOLineTwo = string.Empty;
            DealerAddressDTOCity = string.Empty;
            DealerAddressDTOState = string.Empty;
            DealerAddressDTOZipPostal = string.Empty;
            DealerPhoneNumber = string.Empty;
            BuilderCustomerNumber = string.Empty;
            BuilderStatus = string.Empty;
            BuilderProjectsPerYear = string.Empty;
            BuilderAddressOne = string.Empty;
            BuilderAddressTwo = string.Empty;
            BuilderCity = string.Empty;
            BuilderState = string.Empty;
            BuilderPostalCode = string.Empty;
            BuilderPhoneNumber = string.Empty;
            ProjectNumber = string.Empty;
            ProjectType = string.Empty;
            ProjectStatus = string.Empty;
            PurchaseOrderNumber = string.Empty;
            SpecifierPlanNumber = string.Empty;
            PlanName = string.Empty;
            BuildingOption = string.Empty;
            ProjectAddressOne = string.Empty;
            ProjectAddressTwo = string.Empty;
            ProjectCity = string.Empty;
            ProjectState = string.Empty;
            ProjectPostalCode = string.Empty;
            DesignServiceTicketDesigner = string.Empty;
            ActualFinish = string.Empty;
        }
    }
}
