/*
 * Declares the contract for completing structure tracking points during job creation. An
 * implementation takes structures and order data and returns a Result together with the order's
 * structure data, keyed by structure database id.
 */
using System.Collections.Generic;
using LormeNix.Infrastructure.SecurityFramework.Entity;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.JobCreation;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Reporting.UI.SelectionAPI;

namespace LormeNix.Management.Integration.JobCreation.DataSetters
{
    public interface ITrackingPointSetter
    {
       (Result, Dictionary<long, StructureData>) SetStructureTrackingPoints(IEnumerable<Structure> structures, OrderTransactionData orderTransactionData, User currentlyLoggedInUser, IReportingHeadlessProcessingApi reportingHeadlessApi);
    } 
}
