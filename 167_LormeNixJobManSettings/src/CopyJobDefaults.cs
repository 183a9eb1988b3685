/*
 * Holds copy-job defaults: a string of file types to leave out of copying and two processing
 * flags, which Initialize sets to an empty string and true, true. Copy overwrites these three
 * values from another instance and does nothing for null or for itself.
 */
using System;

namespace LormeNix.JobManSettings
{
	[Serializable]
	public class CopyJobDefaults : ICloneable
	{
		private string _doNotCopyFileTypes;

		public string DoNotCopyFileTypes
		{
			get { return _doNotCopyFileTypes; }
			set { _doNotCopyFileTypes = value; }
		}

		private bool _processBCH;

		public bool ProcessBCH
		{
			get { return _processBCH; }
			set { _processBCH = value; }
		}

		private bool _processPCL;

		public bool ProcessPCL
		{
			get { return _processPCL; }
			set { _processPCL = value; }
		}

		#region Constructors

		public CopyJobDefaults()
		{
			Initialize();
		}
	
		#endregion
		#region public methods
		public void Initialize()
		{
			DoNotCopyFileTypes	= "";
			ProcessBCH			= true;
			ProcessPCL			= true;
		}

		public virtual object Clone()
		{
			// A shallow copy is enough here because every field is a bool or an immutable string.
			return this.MemberwiseClone();
		}
      
		public virtual void Copy(CopyJobDefaults from)
		{
			if(from == null)
				return;
			if(this == from)
				return;

			DoNotCopyFileTypes	= from.DoNotCopyFileTypes;
			ProcessBCH			= from.ProcessBCH;
			ProcessPCL			= from.ProcessPCL;
		}

		#endregion
	}
}
