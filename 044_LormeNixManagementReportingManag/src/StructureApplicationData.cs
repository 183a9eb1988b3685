namespace LormeNix.Management.Reporting.ManagementOutputDataProvider
{
    using System;

    using LormeNix.Reporting.Interfaces;

    /// <summary>
    /// Implements <see cref="IStructureApplicationData"/>.
    /// </summary>
    internal class StructureApplicationData : IStructureApplicationData
    {
        private string _mmdlPath;
        private Guid _structureId;

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureApplicationData"/> class.
        /// </summary>
        /// <param name="mmdlPath">Path to MMDL (model) files.</param>
        /// <param name="structureId">Database Id of <see cref="ProjectManagement.BusinessEntities.ProductItemStructures.Structure"/>.</param>
        public StructureApplicationData(string mmdlPath, Guid structureId)
        {
            // No check is made here; a null or empty path is passed on unchanged to callers of
            // MMDLPath.
            _mmdlPath = mmdlPath;
            _structureId = structureId;
        }

        /// <summary>
        /// Gets path to MMDL (model) files.
        /// </summary>
        public string MMDLPath
        {
            get
            {
                return _mmdlPath;
            }
        }

        /// <summary>
        /// Gets the database Id of the <see cref="ProjectManagement.BusinessEntities.ProductItemStructures.Structure"/>.
        /// </summary>
        public Nullable<Guid> StructureID
        {
            // The stored Id is a plain Guid, so this always returns a value, never null, even when
            // the structure Id is Guid.Empty.
            get
            {
                return new Nullable<Guid>(_structureId);
            }
        }
    }
}
