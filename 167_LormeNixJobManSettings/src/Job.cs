/*
 * Holds one job's identity values (number, description, folder, pricing factor, version) together
 * with a JobDefaults settings tree and a SchemeTemplate, and exposes parts of that tree through
 * the IJob interface. The constructor calls Initialze, which resets every field and gives the two
 * reference members fresh objects that Clone and Copy later expect to be non-null. Clone builds an
 * independent copy, while Copy pours another job's values into the objects this job already owns.
 * The IJob members forward to Defaults, so callers reach the live settings rather than snapshots.
 */
using System;
using LormeNix.Defaults;
using LormeNix.Information;
using LormeNix.Camber;
using LormeNix.Truss;
using LormeNix.Material;
using LormeNix.Parts;
using LormeNix.Persistence.Utilities;
using LormeNix.JobBase;
using LormeNix.EngineeringApp.Interfaces;
using LormeNix.Common;

namespace LormeNix.JobManSettings
{
	[Serializable]
	public class Job : ICloneable, IJob
	{
		#region Fields
		JobDefaults			_jobDefaults;
		int			        _version;			//  Increment for each new version of Job (i.e. Deep Save)
		string				_jobDescription;	//  Job Group Description
		string				_jobNumber;			//  Job Group Number
		float				_jobDiffFactor;		//  Job Diff Factor (For pricing)
		Boolean				_turboWebAuthorized;//	Turbo Web Authorization
		SchemeTemplate      _schemeTemplate;
		string				_jobFolder;			//  Job current working folder 
        /// <summary>
        /// Because it is marked NonSerialized, the structure id is not stored with the job, so a
        /// deserialized job holds Guid.Empty until something sets it again.
        /// </summary>
        [NonSerialized]
        Guid				_structerId;
		#endregion Fields

		#region Properties
		public JobDefaults Defaults
		{
			get { return _jobDefaults; }
			set { _jobDefaults = value; }
		}
		public int Version
		{
			get { return _version; }
			set { _version = value; }
		}
		public string JobFolder
		{
			get { return _jobFolder; }
			set { _jobFolder = value; }
		}
		public string JobDescription
		{
			get { return _jobDescription; }
			set { _jobDescription = value; }
		}
		public string JobNumber
		{
			get { return _jobNumber; }
			set { _jobNumber = value; }
		}
		public float JobDiffFactor
		{
			get { return _jobDiffFactor; }
			set { _jobDiffFactor = value; }
		}
		public bool TurboWebAuthorized
		{
			get	{ return _turboWebAuthorized ;	}
			set	{ _turboWebAuthorized = value ;	}
		}
        public SchemeTemplate SchemeTemplate
        {
            get	{ return _schemeTemplate ; }
            set { _schemeTemplate = value ;	}
        }
        public Guid StructureId
        {
        	get	{ return _structerId ; }
        	set	{ _structerId = value ;	}
        }
		#endregion Properties

		public int MAX_NO_VARINV = 3;

		#region Methods
		#region Constructors
		public Job() : base()
		{
			Initialze();
		}
		#endregion Constructors

		/// <summary>
		/// Sets every field to its empty value and creates new JobDefaults and SchemeTemplate
		/// objects, discarding any earlier ones. Since it is virtual and called from the
		/// constructor, an override in a derived class runs before that class's own constructor
		/// body.
		/// </summary>
		public virtual void Initialze()
		{
			this.Defaults = new JobDefaults();
			Version = 0;
			JobDescription = "";
			JobNumber = "";
            JobFolder = "";						
			JobDiffFactor = 0;					
			TurboWebAuthorized = false;			
            SchemeTemplate = new SchemeTemplate();
            _structerId		= Guid.Empty;
		}

		public virtual object Clone()
		{
			// MemberwiseClone copies the value fields and shares references; the strings are
			// immutable, but Defaults and SchemeTemplate are replaced below so that edits to the
			// clone do not reach this job.
			Job clone = (Job)this.MemberwiseClone();
			clone.Defaults = (JobDefaults)this.Defaults.Clone();
            clone.SchemeTemplate = (SchemeTemplate)this.SchemeTemplate.Clone();
            return clone;
		}

		public virtual void Copy(Job from)
		{
			// A null source or the job itself as source leaves everything unchanged.
			if (from == null) return;
			if (this == from) return;
			Version = from.Version;
			JobDescription = from.JobDescription;
			JobNumber = from.JobNumber;
			JobDiffFactor = from.JobDiffFactor;
			TurboWebAuthorized = from.TurboWebAuthorized;
            this.StructureId = from.StructureId;
            // Copying into the existing SchemeTemplate and Defaults keeps their references stable,
            // so code already holding them sees the new values.
            SchemeTemplate.Copy(from.SchemeTemplate);
			Defaults.Copy(from.Defaults);
		}
		#endregion Methods

		#region IJob implementation

        IJobDefaultsContainer IJob.Defaults
        {
            get { return this.Defaults; }
        }

        IOrganization IJob.Facility
        {
            get { return this.Defaults.Facility; }
        }

        Guid IJob.FacilityId
        {
            get
            {
                // A job without a facility reports Guid.Empty instead of failing.
                if (this.Defaults.Facility != null) return this.Defaults.Facility.Id;

                return Guid.Empty;
            }
        }

        DesignInfo IJob.GetDesignInfoFloor()
        {
            return this.Defaults.DesignInfoFloor;
        }

        DesignInfo IJob.GetDesignInfoRoof()
        {
            return this.Defaults.DesignInfoRoof;
        }

        CAMdeflection IJob.Camber
        {
            get { return this.Defaults.Camber; }
        }

        LevelMaterialSetting IJob.MaterialOptions
        {
            get { return this.Defaults.MaterialOptions; }
        }

        ExternalConnectionOptionsCollection IJob.ExternalConnectionOptionsCollection
        {
            get { return this.Defaults.ExternalConnectionOptionsCollection; }
        }
        #endregion IJob implementation

	}
}
