/*
 * Creates, tracks and releases reference numbers for the project, its order transactions and its
 * structures during multi-family project planning. Everything except the injected managers lives
 * in static fields, so every instance shares one session state. SetValues must run before any
 * other member, because nearly all of them dereference the stored project, customer, sales person
 * and transaction status detail. _usedReferences records the references handed out in this
 * session, so generated order transaction references skip values not yet persisted. The removal
 * methods return sequence numbers to the numbering system and drop the reference from that set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Administration.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessLogic.SystemConfiguration;
using LormeNix.Administration.BusinessManagers.SystemConfiguration;
using LormeNix.Common;
using LormeNix.Fusion.Model;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Projects.UI.Dialogs.MultiFamily;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.Foundation.UI.Controls;

namespace LormeNix.Projects.UI.Services.MultiFamily
{
   public class MultiFamilyReferenceService : IMultiFamilyReferenceService
   {
      /// <summary>
      /// These static fields outlive any single instance. They keep their values until SetValues or
      /// a removal method changes them, and _usedReferences is never cleared in bulk.
      /// </summary>
      private static Project _project;
      private static HashSet<string> _usedReferences = new HashSet<string>();
      private static string _projectSequenceNumber;
      private static string _structureSequenceNumber;
      private static NumberingSystem _structureNumberingSystem;
      private static NumberingSystem _projectNumberingSystem;
      private static Employee _salesPerson;
      private static CompanyProfile _customer;
      private static TransactionStatusBlockDetail _selectedTransactionStatusBlockDetail;
      private readonly INumberingSystemManagerBC _numberingSystemManagerBC;
      private readonly IInquiriesQuotesOrdersService _inquiriesQuotesOrdersService;
      private readonly NumberingSystemBC _numberingSystemBC;

      public MultiFamilyReferenceService(INumberingSystemManagerBC numberingSystemManagerBC,
         IInquiriesQuotesOrdersService inquiriesQuotesOrdersService)
      {
         _numberingSystemManagerBC = numberingSystemManagerBC;
         _inquiriesQuotesOrdersService = inquiriesQuotesOrdersService;
         // The business component is looked up by the entity type name "NumberingSystem" in the
         // default context. The as cast yields null if the mapper returns a different type.
         _numberingSystemBC = BCMapper.Instance.GetBC(DataContextBuilder.DefaultContext,
            typeof(NumberingSystem).Name) as NumberingSystemBC;
      }

      /// <summary>
      /// Sets the shared session state. The structure numbering system feeds
      /// GenerateStructureReference, and the quote-category system feeds the parameterless
      /// RemoveProjectReference.
      /// </summary>
      public void SetValues(Project project, Employee salesPerson, CompanyProfile customer,
         string projectSequenceNumber, TransactionStatusBlockDetail transactionStatusBlockDetail)
      {
         _project = project;
         _salesPerson = salesPerson;
         _customer = customer;
         _projectSequenceNumber = projectSequenceNumber;
         _selectedTransactionStatusBlockDetail = transactionStatusBlockDetail;
         _structureNumberingSystem = _numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference
            (project.Facility, CategoryType.Structure);
         _projectNumberingSystem = _numberingSystemManagerBC.GetNumberingSystemUsedForGeneratingReference(project.Facility, CategoryType.Quote);
      }

      /// <summary>
      /// If the reference is already recorded, nothing happens.
      /// </summary>
      public void AddReference(string reference)
      {
         if (!_usedReferences.Contains(reference))
         {
            _usedReferences.Add(reference);
         }
      }

      public void AssignOrderTransactionReference(ProjectPlannerNode node, OrderTransaction orderTransaction)
      {
         // A node that already carries a reference keeps it. Otherwise a new one is generated with
         // no database id, and its sequence number is stored on the node so RemoveOTReference can
         // release it later.
         if (node.OTReference != null)
         {
            orderTransaction.Reference = node.OTReference;
         }
         else
         {
            var sequenceNumber = string.Empty;
            // The result is an empty string when the numbering system refuses to generate, and the
            // node's sequence number is then also empty.
            orderTransaction.Reference = GenerateOTReference(orderTransaction.Id, null, out sequenceNumber);
            node.OTSequenceNumber = sequenceNumber;
         }
      }

      public bool CheckReferenceUniqueness(string reference)
      {
         // A reference counts as unique only when the numbering system reports it unused for this
         // project and it has not already been handed out in this session.
         return NumberingSystemManagerBC.IsReferenceUnique(
                   _selectedTransactionStatusBlockDetail.NumberingSystem, reference, 0, _project.Id) &&
                !_usedReferences.Contains(reference);
      }

      public void GenerateProjectReference(Project project, NumberingSystem numberingSystem, out string sequenceNumber)
      {
         var reference = string.Empty;
         // Broken rules are shown to the user, but the project reference is still overwritten with
         // whatever reference came back.
         var brokenRule = _numberingSystemManagerBC.GenerateReferenceNumberForProject(numberingSystem,
            project.Facility, project.Id, project.DatabaseId, out sequenceNumber, out reference);
         if (brokenRule != null)
         {
            NumberingSystemManagerBC.ShowErrorMessages(brokenRule);
         }

         project.Reference = reference;
      }

      public string GenerateOTReference(out string sequenceNumber)
      {
         // The reference is generated without an owner id, and its owner is then recorded against
         // the project and the selected transaction status.
         var reference = GenerateOTReference(System.Guid.Empty, null, out sequenceNumber);
         _numberingSystemManagerBC.SaveUsedReferencesOwner(_selectedTransactionStatusBlockDetail.NumberingSystem,
            reference, 0, _project.Id, Guid.Empty, null,
            _selectedTransactionStatusBlockDetail.TransactionStatusId);
         return reference;
      }

      public string GenerateStructureReference(OrderTransaction orderTransaction, Structure structure)
      {
         // The sequence number is written to the shared static field, so each call replaces the
         // one stored by the previous call.
         return _numberingSystemManagerBC.GenerateReferenceForStructure(_structureNumberingSystem, _project.Facility,
            _customer, _salesPerson, _project.Id, orderTransaction.Id, structure.Id, structure.DatabaseId,
            _project.Reference, orderTransaction.Reference, structure.CategoryAlias, out _structureSequenceNumber);
      }

      public void RemoveProjectReference(Project project, NumberingSystem numberingSystem, string sequenceNumber)
      {
         // With no numbering system nothing changes. With a blank reference no sequence number is
         // released, but the reference is still cleared.
         if (numberingSystem != null)
         {
            if (!string.IsNullOrWhiteSpace(project.Reference))
            {
               _numberingSystemManagerBC.HandleUnusedSequenceNumber(numberingSystem, sequenceNumber, project.Reference,
                  project.Facility.Business.Id, project.Facility.Id, null, null,
                  project.Id, null, null, project.DatabaseId, null);
               sequenceNumber = null;
            }

            project.Reference = null;
         }
      }

      public void RemoveProjectReference()
      {
         // Releases the project reference using the session's quote numbering system and the
         // sequence number stored by SetValues.
         if (_projectNumberingSystem != null)
         {
            if (!string.IsNullOrWhiteSpace(_project.Reference))
            {
               _numberingSystemManagerBC.HandleUnusedSequenceNumber(_projectNumberingSystem, _projectSequenceNumber, _project.Reference,
                  _project.Facility.Business.Id, _project.Facility.Id, null, null,
                  _project.Id, null, null, _project.DatabaseId, null);
            }

            _project.Reference = null;
         }
      }

      public void RemoveOTReference(ProjectPlannerNode node)
      {
         // Returns the node's sequence number to the numbering system. The stored customer and
         // sales person must be non-null here because their ids and aliases are read directly.
         _numberingSystemManagerBC.HandleUnusedSequenceNumberForOT(_selectedTransactionStatusBlockDetail, node.OTReference,
            node.OTSequenceNumber,
            _project.Facility.Business.Id, _project.Facility.Id, _customer.Id, _salesPerson.Id,
            _project.Id, null, null, _project.Facility.Business.BusinessID, _project.Facility.FacilityId,
            _customer.CompanyId, _project.Reference, _salesPerson.Alias);
         // Removing the reference from the session set lets the same value be generated again.
         if (_usedReferences.Contains(node.OTReference))
         {
            _usedReferences.Remove(node.OTReference);
         }
      }

      public void RemoveReference(string reference)
      {
         if (_usedReferences.Contains(reference))
         {
            _usedReferences.Remove(reference);
         }
      }

      public void UpdateReferenceNumberOwnerId(OrderTransaction orderTransaction)
      {
         // DatabaseId.Value throws InvalidOperationException if the order transaction has no
         // database id yet, so it must already be saved.
         _numberingSystemBC.UpdateReferenceOwner(ApplicationModel.NumberingSystems,
            orderTransaction.DatabaseId.Value, CategoryType.OrderTransaction, orderTransaction.Reference, null,
            _project.FacilityId, _project.Id, orderTransaction.Id, Guid.Empty);
      }

      private string GenerateOTReference(Guid id, long? databaseId, out string sequenceNumber)
      {
         var reference = string.Empty;
         sequenceNumber = string.Empty;
         // When the numbering system cannot generate a reference, the user is told and an empty
         // reference is returned, leaving nothing added to the session set.
         if (!NumberingSystemBC.CanGenerateReference(_selectedTransactionStatusBlockDetail.NumberingSystem,
            _project.Facility, _customer, _salesPerson, _project.Reference))
         {
            MessageBoxEx.ShowInformationMessage(Resource.OrderTransaction_GenerateReference);
            return reference;
         }

         // sequenceNumber is passed by ref so the service can advance it between calls. The loop
         // keeps requesting references until one is not already in the session set: if the first
         // result was handed out earlier, a second call is made.
         do
         {
            reference = _inquiriesQuotesOrdersService.GenerateReferenceForOT(_selectedTransactionStatusBlockDetail,
               _project.Facility,
               _customer, _salesPerson, _project.Id, id, databaseId, _project.Reference, ref sequenceNumber,
               DateTime.Today);
         } while (_usedReferences.Contains(reference));

         // Recording the new reference stops any later generation in this session from returning
         // it again.
         _usedReferences.Add(reference);

         return reference;
      }
   }
}
