/*
 * Returns created job information plus a set of UI sections to hide; Init creates the set, and
 * callers fill it by adding, since there is no setter.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	public sealed class CreateJobInformationResponse : Observable
	{
		private JobInfo _jobInfo;
		private HashSet<HideableUISection> _hiddenSections;

		public JobInfo JobInfo
		{
			get { return _jobInfo; }
			set { _jobInfo = value; }
		}

		public HashSet<HideableUISection> HiddenSections
		{
			get { return _hiddenSections; }
		}

		protected override void Init()
		{
			base.Init();

			_hiddenSections = new HashSet<HideableUISection>();
		}
	}
}
