/*
 * Creates block detail entities under a parent relation and sets their selection-list ratings,
 * keeping each object reference and its Id in step.
 */
namespace LormeNix.Administration.BusinessLogic.InquiriesQuotesOrders
{
    using LormeNix.Administration.BusinessEntities;
    using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
    using LormeNix.Common.BusinessEntities.SystemConfiguration;
    using LormeNix.Infrastructure.BC;
    using LormeNix.Infrastructure.Entity;

    /// <summary>
    /// This class manages Company Profile Block Details items.
    /// </summary>
    public class CompanyProfileBlockDetailsBC :
        RootEntityBC<CompanyProfileBlockDetails>
    {

        public override BaseEntity CreateEntityByParent(BaseEntity parent)
        {
            // The new entity is linked to its parent only by the parent's Id; parent must not be
            // null, or reading Id throws.
            return new CompanyProfileBlockDetails() { CompanyProfileBlockRelationId = parent.Id };
        }

        public static void SetCreditRating(CompanyProfileBlockDetails companyProfileBlockDetails,
            ApplicationSelectionListItem creditRating)
        {
            // Reference and Id are set together so the two cannot disagree. A null entity or null
            // item changes nothing, so this setter cannot clear a rating.
            if (companyProfileBlockDetails != null && creditRating != null)
            {
                companyProfileBlockDetails.CreditRating = creditRating;
                companyProfileBlockDetails.CreditRatingId = creditRating.Id;
            }
        }

        public static void SetRelationshipRating(CompanyProfileBlockDetails companyProfileBlockDetails,
            ApplicationSelectionListItem relationshipRating)
        {
            // Same paired assignment and null rule as SetCreditRating, for the relationship
            // rating.
            if (companyProfileBlockDetails != null && relationshipRating != null)
            {
                companyProfileBlockDetails.RelationshipRating = relationshipRating;
                companyProfileBlockDetails.RelationshipRatingId = relationshipRating.Id;
            }
        }

        public static void SetCreditStatus(CompanyProfileBlockDetails companyProfileBlockDetails,
            ApplicationSelectionListItem creditStatus)
        {
            // Same paired assignment and null rule as SetCreditRating, for the credit status.
            if (companyProfileBlockDetails != null && creditStatus != null)
            {
                companyProfileBlockDetails.CreditStatus = creditStatus;
                companyProfileBlockDetails.CreditStatusId = creditStatus.Id;
            }
        }

        public static void SetIssueMethod(CompanyProfileBlockDetails companyProfileBlockDetails,
            ApplicationSelectionListItem issueMethod)
        {
            // Same paired assignment and null rule as SetCreditRating, for the issue method.
            if (companyProfileBlockDetails != null && issueMethod != null)
            {
                companyProfileBlockDetails.IssueMethod = issueMethod;
                companyProfileBlockDetails.IssueMethodId = issueMethod.Id;
            }
        }
    }
}
