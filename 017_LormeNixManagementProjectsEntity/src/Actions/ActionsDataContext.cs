/*
 * Maps eight action models onto tables in the BusinessMgmt schema with Entity Framework 6, and
 * ActionsRepository reads all of its queries through these sets. Unlike the auditing and notes
 * contexts, it derives straight from DbContext. OnModelCreating gives every entity its table and
 * key explicitly, and links transactions to multi-quotes many-to-many through a join table.
 */
using System.Data.Entity;
using LormeNix.Management.Projects.EntityFramework.Models.Actions;

namespace LormeNix.Management.Projects.EntityFramework.DataAccess.Actions
{
    public sealed class ActionsDataContext : DbContext
    {
        /// <summary>
        /// The builder is asked once per context instance, and the string it returns is handed to
        /// DbContext's constructor, which takes either a connection string or a configuration name.
        /// </summary>
        public ActionsDataContext(IConnectionBuilder connectionBuilder) : base(connectionBuilder.GetConnectionString())
        {
        }

        public DbSet<ProjectActionsModel> Projects { get; set; }

        public DbSet<TransactionActionsModel> Transactions { get; set; }

        public DbSet<StructureActionsModel> Structures { get; set; }

        public DbSet<SetActionsModel> Sets { get; set; }

        public DbSet<ItemActionsModel> Items { get; set; }

        public DbSet<StructureGroupActionsModel> StructureGroups { get; set; }

        public DbSet<TransactionGroupActionsModel> TransactionGroups { get; set; }

        public DbSet<MultiQuoteActionsModel> MultiQuotes { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            // The keys must be declared because names such as Projects_Id match neither the Id nor
            // the class-name-plus-Id convention that Entity Framework uses to find keys by itself.
            modelBuilder.Entity<ProjectActionsModel>()
                .ToTable("Projects", "BusinessMgmt")
                .HasKey(p => p.Projects_Id);


            modelBuilder.Entity<TransactionActionsModel>()
                .ToTable("Transactions", "BusinessMgmt")
                .HasKey(t => t.Transactions_Id);

            // The left key belongs to the HasMany side (transactions) and the right key to the
            // multi-quote side, so swapping the two column names would join each id against the
            // wrong table.
            modelBuilder.Entity<TransactionActionsModel>()
                .HasMany(transaction => transaction.MultiQuotes)
                .WithMany(multiQuote => multiQuote.Transactions)
                .Map(x =>
                {
                    x.MapLeftKey("Transactions_Id");
                    x.MapRightKey("MultiQuote_Id");
                    x.ToTable("TransactionMultiQuote", "BusinessMgmt");
                });


            modelBuilder.Entity<StructureActionsModel>()
                .ToTable("Structures", "BusinessMgmt")
                .HasKey(s => s.Structures_Id);

            modelBuilder.Entity<SetActionsModel>()
                .ToTable("Sets", "BusinessMgmt")
                .HasKey(s => s.Sets_Id);

            modelBuilder.Entity<ItemActionsModel>()
                .ToTable("Items", "BusinessMgmt")
                .HasKey(i => i.Items_Id);

            modelBuilder.Entity<StructureGroupActionsModel>()
                .ToTable("StructureGroups", "BusinessMgmt")
                .HasKey(sg => sg.StructureGroups_Id);

            modelBuilder.Entity<TransactionGroupActionsModel>()
                .ToTable("TransactionGroups", "BusinessMgmt")
                .HasKey(tg => tg.TransactionGroups_Id);
            
            modelBuilder.Entity<MultiQuoteActionsModel>()
                .ToTable("MultiQuote", "BusinessMgmt")
                .HasKey(m => m.MultiQuote_Id);
        }
    }
}
