using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using LormeNix.Reporting.RawDataAccess;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.MemberImage;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Sql;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace LormeNix.Reporting.DataAccess
{
    public partial class ReportingDACFactory
    {
        /// <summary>The object schema namespace of the raw data access's settings objects.</summary>
        private const string ObjectSchemaNamespace = "Object";

        /// <summary>
        /// The export profile of each packaged type: the frame image diagram styles and viewports and
        /// the member image diagram styles, kept as settings objects. The reporting tables' own
        /// layouts are not in the suite's sources.
        /// </summary>
        public static Dictionary<Type, DacProfile> Profiles
        {
            get
            {
                return new Dictionary<Type, DacProfile>
                {
                    { typeof(DiagramStyleObject), ObjectProfile(FrameImageSettingsDb.DiagramStyleTypeId) },
                    { typeof(ViewportDefinitionObject), ObjectProfile(FrameImageSettingsDb.ViewportDefinitionTypeId) },
                    { typeof(MemberDiagramStyleObject), ObjectProfile(MemberImageSettingsDb.MemberDiagramStyleTypeId) },
                };
            }
        }

        /// <summary>The packaged types in the order they are shown.</summary>
        public static ICollection<Type> SortedDisplayType
        {
            get { return new[] { typeof(DiagramStyleObject), typeof(ViewportDefinitionObject), typeof(MemberDiagramStyleObject) }; }
        }

        /// <summary>A package manager over the database given, or over the suite's database where none is.</summary>
        public static DbPackageManager CreateExportPackageManager(IDatabaseAccessor database)
        {
            return new DbPackageManager(database ?? new ReportingDatabaseAccessor(DatabaseFactoryWrapper.CreateDatabase(DataContextBuilder.DefaultContext)));
        }

        private static DacProfile ObjectProfile(string objectTypeName)
        {
            return DacProfile.Create(new SqlIdentifier(ObjectSchemaNamespace, objectTypeName).Identifer);
        }

        /// <summary>Runs the package manager's SQL on a database of the data block.</summary>
        private sealed class ReportingDatabaseAccessor : IDatabaseAccessor
        {
            private readonly Database _database;

            public ReportingDatabaseAccessor(Database database)
            {
                _database = database;
            }

            public DbCommand CreateCommandFromSql(string sqlQuery) => _database.GetSqlStringCommand(sqlQuery);

            public int ExecuteNonQuery(DbCommand command) => _database.ExecuteNonQuery(command);

            public object ExecuteScalar(DbCommand command) => _database.ExecuteScalar(command);

            public IDataReader ExecuteReader(DbCommand command) => _database.ExecuteReader(command);

            public void Dispose()
            {
            }
        }
    }
}
