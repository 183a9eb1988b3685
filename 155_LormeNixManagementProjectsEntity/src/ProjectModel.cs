namespace LormeNix.Management.Projects.EntityFramework.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Common.BusinessEntities;
    using LormeNix.Foundation.Utilities;
    using LormeNix.Infrastructure.Entity;
    using LormeNix.Management.Projects.EntityFramework.Models.Facility;
    using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
    using LormeNix.Management.Projects.EntityFramework.Models.ProjectEmails;
    using LormeNix.ProjectManagement.BusinessEntities;
    using LormeNix.ProjectManagement.BusinessEntities.SecurityLogic;

    using Projects;

    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    using DirectoryPath = Common.BusinessEntities.DirectoryPath;

    /// <summary>
    ///     Entity Framework model of a project, stored in the projects table.
    /// </summary>
    [Table("BusinessMgmt.Projects")]
    public class ProjectModel : ObservableObject, IProjectNavigationNode, IProjectContactsModel
    {
        /// <summary>
        /// Backing field for Note so that assignments go through Set and change notification.
        /// </summary>
        private string _note;

        #region Properties (ICacheable)

        /// <summary>
        ///     Gets or sets the entity fw model's instance database primary key tag.
        ///     This value is guaranteed to uniquely identify between all <see cref="ProjectModel" />'s stored in a single
        ///     database if more then one instance has been installed on the same computer.
        /// </summary>
        /// <value>The instance database identifier.</value>
        [Column("Projects_Id")]
        [Key]
        public long DatabaseId { get; set; }

        /// <summary>
        ///     Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        [Column("ProjectsId")]
        public Guid Id { get; set; }

        /// <summary>
        ///     Modification tracking values are stored here
        /// </summary>
        [Timestamp]
        [Column("RecordVersion")]
        public byte[] RecordVersion { get; set; }

        #endregion

        #region Properties (INavigationNode)

        /// <summary>
        ///     Note
        /// </summary>
        [Column("Note")]
        public string Note
        {
            // Note is the only property here that raises change notifications; the other
            // properties do not notify bound views when they change.
            get => this._note;
            set
            {
                // Set assigns the backing field. The explicit notification on the next line is
                // raised on every assignment, including when the value did not change.
                this.Set(ref this._note, value);
                this.OnPropertyChanged(nameof(this.Note));
            }
        }

        /// <summary>
        ///     The project Category. This is a "Selection List" in the Selection Manager.
        /// </summary>
        [Column("SelectionListsId")]
        public Guid CategoryId { get; set; }

        /// <summary>
        ///     Gets or sets the Facility this <see cref="ProjectModel" /> belongs to.
        /// </summary>
        [Column("FacilitiesId")]
        [ForeignKey("Facility")]
        public Guid FacilityId { get; set; }

        /// <summary>
        ///     IsActive
        /// </summary>
        [Column("IsActive")]
        public bool IsActive { get; set; }

        /// <summary>
        ///     Reference field that can be used as an alternate way to sort the list or simply to display an extra field in the
        ///     list
        /// </summary>
        [Column("Reference")]
        public string Reference { get; set; }

        /// <summary>
        ///     The relative attachment path with respect to <see cref="RootPath" />
        /// </summary>
        [Column("AttachmentPath")]
        public string RelativeAttachmentPath { get; set; }

        /// <summary>
        ///     The root attachment path.
        /// </summary>
        [Column("RootPath")]
        public string RootPath { get; set; }

        /// <summary>
        ///     This is the enumerated value used to indicate how to sort children of this
        ///     <see cref="INavigationNode" />.
        /// </summary>
        /// <remarks>This should never be exposed.</remarks>
        [Column("TreeSortType")]
        public byte SortTypeByte { get; private set; }

        /// <summary>
        ///     Gets the type of how children will be sorted for this <see cref="INavigationNode" />.
        /// </summary>
        /// <value>The type of the sort for this <see cref="INavigationNode" />'s children</value>
        [NotMapped]
        public SortType SortType => (SortType)this.SortTypeByte;

        /// <summary>
        ///     This is the valid <see cref="BusinessObjectType" /> of a given <see cref="INavigationNode" />.
        /// </summary>
        /// <value>
        /// The type of the business object.
        /// </value>
        [NotMapped]
        public BusinessObjectType BusinessObjectType => BusinessObjectType.Project;

        /// <summary>
        ///     This is the <see cref="TreeBusinessObjectType" /> identifier of an <see cref="INavigationNode" />.
        /// </summary>
        [NotMapped]
        public TreeBusinessObjectType TreeBusinessObjectType => TreeBusinessObjectType.Project;

        /// <summary>
        ///     <see cref="DirectoryPath" /> build from  <see cref="RootPath" /> and <see cref="RelativeAttachmentPath" />
        /// </summary>
        [NotMapped]
        public DirectoryPath AttachmentPath
        {
            // A new DirectoryPath is built on every read from the two stored columns, so changes
            // to RootPath or RelativeAttachmentPath show up on the next read. The path can only be
            // changed through those columns, which is why the setter always throws.
            get => new DirectoryPath(this.RootPath, this.RelativeAttachmentPath, null, false);
            set => throw new NotSupportedException();
        }

        #endregion

        #region Properties (IGenericSourceFileAttachable)

        /// <summary>
        ///     The Facility's project attachment folder. <see cref="Facility.ProjectAttachmentFolder" />
        /// </summary>
        [NotMapped]
        public string FacilityAttachmentFolder => this.Facility.ProjectAttachmentFolder;

        #endregion

        #region Properties (IProjectModel)

        /// <summary>
        ///     Computed <see cref="OrderTransactionModel" /> for this project that are not a historical Project.
        /// </summary>
        [NotMapped]
        public IEnumerable<OrderTransactionModel> FilteredChildren => this.Children.Where(x => !x.IsHistory).ToList();

        /// <summary>
        ///     Gets the designer identifier when the project has exactly one order.
        /// </summary>
        /// <value>The designer identifier.</value>
        [NotMapped]
        public Guid? DesignerId => this.Children.Count() == 1 ? this.Children.First().DesignerId : null;

        /// <summary>
        ///     Gets the estimator identifier when the project has exactly one order.
        /// </summary>
        /// <value>The estimator identifier.</value>
        [NotMapped]
        public Guid? EstimatorId => this.Children.Count() == 1 ? this.Children.First().EstimatorId : null;

        /// <summary>
        ///     Gets the sales person identifier when the project has exactly one order.
        /// </summary>
        /// <value>The sales person identifier.</value>
        [NotMapped]
        public Guid? SalesPersonId => this.Children.Count() == 1 ? this.Children.First().SalesPersonId : null;

        #endregion

        #region Properties (IParentNavigationNode)

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <remarks>This returns the same thing as OrderTransactions</remarks>
        [NotMapped]
        public IEnumerable<OrderTransactionModel> Children => this.OrderTransactions;

        /// <summary>
        /// Gets the collection of attachment paths   for this <see cref="IParentNavigationNode" />s
        /// children that satisfy the <paramref name="isValidAttachmentPath" /> predicate.
        /// </summary>
        /// <param name="isValidAttachmentPath">
        ///     The is valid attachment path.
        /// </param>
        /// <param name="privileges">The privileges of the current user.</param>
        /// <returns>
        /// a <see cref="IEnumerable{T}" /> of type <see langword="string"/> that represent all the valid attachment paths.
        /// </returns>
        public IEnumerable<string> GetChildrenAttachmentPaths(
            Func<string, bool> isValidAttachmentPath,
            Dictionary<ProjectManagementPermission, Privilege> privileges)
        {
            // Collects paths in visit order; an order's own folder comes before the folders its
            // children return, and nothing is removed, so a path met twice appears twice. An empty
            // Children collection yields an empty list.
            var ValidPaths = new List<string>();

            // TryGetValue leaves the out value at default(Privilege) when a permission is missing
            // from the dictionary, so an absent entry behaves like having no privilege bits set
            // and every check below fails.
            privileges.TryGetValue(ProjectManagementPermission.OrderTransactionAttachments, out Privilege OrderView);
            privileges.TryGetValue(ProjectManagementPermission.StructureAttachments, out Privilege OrderFileEdit);

            // Get Request files and sub files directly
            foreach (OrderTransactionModel childOrder in this.Children)
            {
                // Both conditions must hold: the path must pass the caller's predicate and
                // ViewOrders must carry the Read bit. The predicate is evaluated first, so it runs
                // for every order even when the user lacks ViewOrders.
                if ((isValidAttachmentPath.Invoke(childOrder.AttachmentPath.FullPath))
                    && Privilege.Read == (OrderView & Privilege.Read))
                {
                    ValidPaths.Add(childOrder.AttachmentPath.FullPath);
                }

                // Descending into an order's nested attachment folders depends on the Read bit of
                // ModifyOrders, not ViewOrders, and does not depend on whether the order's own
                // folder was accepted above. A user with only ModifyOrders Read therefore gets
                // nested paths without the order folder itself.
                if (Privilege.Read == (OrderFileEdit & Privilege.Read))
                {
                    // The same predicate and privilege dictionary are passed down, so each order
                    // applies its own rules to its children with the caller's permissions.
                    ValidPaths.AddRange(childOrder.GetChildrenAttachmentPaths(isValidAttachmentPath, privileges));
                }
            }

            // Returned as a fully built list, so the caller sees a snapshot taken at call time
            // rather than a lazy query over Children.
            return ValidPaths;
        }

        #endregion

        #region Navigation Properties

        /// <summary>
        ///     The <see cref="ProjectModel" />'s owning Order Transactions
        /// </summary>
        [InverseProperty("Project")]
        public ICollection<OrderTransactionModel> OrderTransactions { get; } = new List<OrderTransactionModel>();

        /// <summary>
        ///     The <see cref="ProjectModel" />'s owning Facility.
        ///     <remarks>
        ///         <para><see cref="FacilityId"/> defines this relationship.</para>
        ///     </remarks>
        /// </summary>
        public FacilityModel Facility { get; internal set; }
        #endregion
    }
}
