using System;
using System.Data.SqlTypes;
using LormeNix.Administration.BusinessLogic.CommonFunctions;
using LormeNix.Administration.BusinessLogic.TrackingPoints;
using LormeNix.Common.BusinessEntities.ContactInformation;
using LormeNix.Infrastructure.Entity;
using Xunit;

namespace Suite.Tests
{
    // The administration business controllers (part 137), the e-mail list of a contact,
    // employee or facility.
    public sealed class AdministrationBusinessLogicTests
    {
        private static EmailAddress Email(string address, bool isDefault = false)
        {
            return new EmailAddress(Guid.Empty, Guid.NewGuid(), address, null, isDefault, Guid.Empty, SqlBinary.Null);
        }

        [Fact]
        public void AnAddressAlreadyListedInAnotherCaseIsRefused()
        {
            var emails = new EntityCollection<EmailAddress> { Email("A@x.com") };
            var other = Email("a@X.com");

            var rule = EmailAddressBC.AddEmailAddress(emails, other);

            Assert.Equal("EmailAddress_Email_NotUnique", rule.MessageOrMessageID);
            Assert.Equal("Email", rule.PropertyName);
            Assert.Same(other, rule.Entity);
            Assert.Single(emails);
        }

        [Fact]
        public void TheDefaultOfTwoAddressesCannotBeDeleted()
        {
            var main = Email("a@x.com", isDefault: true);
            var emails = new EntityCollection<EmailAddress> { main, Email("b@x.com") };

            var rule = EmailAddressBC.CanDeleteEmail(emails, main);

            Assert.Equal("EmailAddress_Delete_Default", rule.MessageOrMessageID);
            Assert.Same(main, rule.Entity);
        }

        [Fact]
        public void AnOtherAddressOrALoneDefaultCanBeDeleted()
        {
            var main = Email("a@x.com", isDefault: true);
            var other = Email("b@x.com");

            Assert.Null(EmailAddressBC.CanDeleteEmail(new EntityCollection<EmailAddress> { main, other }, other));
            Assert.Null(EmailAddressBC.CanDeleteEmail(new EntityCollection<EmailAddress> { main }, main));
        }

        [Fact]
        public void ANewAddressIsAddedAndAListedOneMatchesItself()
        {
            var listed = Email("A@x.com");
            var emails = new EntityCollection<EmailAddress> { listed };
            var added = Email("b@x.com");

            Assert.Null(EmailAddressBC.AddEmailAddress(emails, added));
            Assert.Equal(new[] { listed, added }, emails);
            Assert.Null(EmailAddressBC.CheckUniqueEmail(emails, listed));
        }

        [Fact]
        public void ABadFormatIsReportedBeforeADuplicate()
        {
            var bad = Email("not an address");
            var emails = new EntityCollection<EmailAddress> { Email("a@x.com"), Email("A@x.com"), bad };

            var rule = EmailAddressBC.CheckValidate(emails);

            Assert.Same(bad, rule.Entity);
            Assert.Equal("Email", rule.PropertyName);
        }

        [Fact]
        public void ABlankAddressInTheListDoesNotStopAnotherBeingAdded()
        {
            var emails = new EntityCollection<EmailAddress> { Email(null) };
            var added = Email("a@x.com");

            Assert.Null(EmailAddressBC.AddEmailAddress(emails, added));
            Assert.Same(added, emails[1]);
        }

        // Tracking points ---------------------------------------------------------------------------

        [Fact]
        public void TheDeliveryRequiredAndInvoiceDatePointsTakeACheckboxAndADate()
        {
            foreach (Guid id in new[]
            {
                TrackingPointFacilityBC.ProductionTrackingPoint_DateDeliveryRequired,
                TrackingPointFacilityBC.ProductionTrackingPoint_DateInvoiceCreated,
                TrackingPointFacilityBC.ProductionTrackingPoint_DateInvoiceSent,
                TrackingPointFacilityBC.ProductionTrackingPoint_DateInvoicePaid,
            })
            {
                TrackingPointFacilityBC.GetValidOptionsForProductionTrackingPointId(id, out bool checkbox, out bool date, out bool list, out bool text);

                Assert.True(checkbox);
                Assert.True(date);
                Assert.False(list);
                Assert.False(text);
            }
        }
    }
}
