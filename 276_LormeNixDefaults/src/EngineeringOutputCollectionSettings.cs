/*
 * Groups the engineering output settings into one object: a list of per-output entries keyed by
 * id, plus one instance each of labeling, answer file, reporting, bearing and TPI QC settings. The
 * copy constructor clones each settings object but shares the list entries. Set methods replace a
 * settings object only when given a non-null one. The plate labeling and TPI QC getters create a
 * default instance when their field is null, so readers of those two always get an object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	[PersistentlySerializable]
	public class EngineeringOutputCollectionSettings : PropertiesBase
	{
		/// <summary>
		/// Exposed only as IEnumerable, so new entries arrive through AddEngineeringOutput, which
		/// rejects an id that is already present.
		/// </summary>
		private List<EngineeringOutputSettings> _engineeringOutput;
		
		private MemberJointLabelingSettings _memberJointLabelingSettings;
		private PlateLabelingSettings _plateLabelingSettings;
		private AnswerFileSettings _answerFileSettings;
		private ProgramSettings.ReportingOutputSettings _reportingOutputSettings;
		private EngineeringOutputBearingSettings _bearingToInputBearing;
		private TPIQCReportSettings _tpiqcReportSettings;

		public EngineeringOutputCollectionSettings()
		{
			_engineeringOutput = new List<EngineeringOutputSettings>();
			_memberJointLabelingSettings = new MemberJointLabelingSettings();
			_plateLabelingSettings = new PlateLabelingSettings();
			_answerFileSettings = new AnswerFileSettings();
			_reportingOutputSettings = new ProgramSettings.ReportingOutputSettings();
			_bearingToInputBearing = new EngineeringOutputBearingSettings();
			_tpiqcReportSettings = new TPIQCReportSettings();
		}

		public EngineeringOutputCollectionSettings(EngineeringOutputCollectionSettings engineeringOutputCollection)
		{
			if (null == engineeringOutputCollection)
			{
				throw new ArgumentNullException("engineeringOutputCollection");
			}

			// The list is new but holds the same EngineeringOutputSettings objects, so editing an
			// entry affects both collections, while adding an entry to one list does not change
			// the other.
			_engineeringOutput = new List<EngineeringOutputSettings>(engineeringOutputCollection._engineeringOutput);
			// Each settings object is cloned with MemberwiseClone, so the copies are independent
			// at their top level. Reading through the properties also creates a default plate
			// labeling or TPI QC object on the source if its field was null.
			_memberJointLabelingSettings = (MemberJointLabelingSettings)engineeringOutputCollection.MemberJointLabelingSettings.Clone();
			this._plateLabelingSettings = (PlateLabelingSettings)engineeringOutputCollection.PlateLabelingSettings.Clone();
			this._answerFileSettings = (AnswerFileSettings)engineeringOutputCollection.AnswerFileSettings.Clone();
			this._reportingOutputSettings = (ProgramSettings.ReportingOutputSettings)engineeringOutputCollection.ReportingSettings.Clone(); 
			this._bearingToInputBearing = (EngineeringOutputBearingSettings)engineeringOutputCollection.EngineeringOutputBearingSettings.Clone();
			this._tpiqcReportSettings = (TPIQCReportSettings)engineeringOutputCollection.TPIQCReportSettings.Clone();
		}

		public ProgramSettings.ReportingOutputSettings ReportingSettings
		{
			get { return _reportingOutputSettings; }
		}

		public IEnumerable<EngineeringOutputSettings> EngineeringOutput
		{
			get { return _engineeringOutput; }
		}
		
		public MemberJointLabelingSettings MemberJointLabelingSettings
		{
			get { return _memberJointLabelingSettings; }
		}
		
		public PlateLabelingSettings PlateLabelingSettings
		{
			get
			{
				if (null == _plateLabelingSettings)
				{
					_plateLabelingSettings = new PlateLabelingSettings();
				}
				return _plateLabelingSettings;
			}
		}

		public EngineeringOutputBearingSettings EngineeringOutputBearingSettings
		{
			get { return _bearingToInputBearing; }
		}
		
		public AnswerFileSettings AnswerFileSettings
		{
			get { return _answerFileSettings; }
		}

		public TPIQCReportSettings TPIQCReportSettings
		{
			get 
			{
				if (null == _tpiqcReportSettings)
				{
					_tpiqcReportSettings = new TPIQCReportSettings();
				}
				return _tpiqcReportSettings; 
			}
		}

		/// <summary>
		/// Uses the first entry with the id; an id that has no entry counts as disabled.
		/// </summary>
		public bool IsEngineeringOutputEnabled(Guid id)
		{
			var result = this.EngineeringOutput.FirstOrDefault(f => f.EngineeringOutputId == id);
			return result != null && result.IsEngineeringOutputEnabled;
		}

		public void AddEngineeringOutput(EngineeringOutputSettings addEngineeringOutput)
		{
			// Example: if an entry for id G is already present, adding another for G throws
			// ArgumentException and leaves the list unchanged.
			if (!this._engineeringOutput.Any(engineeringOutput => engineeringOutput.EngineeringOutputId == addEngineeringOutput.EngineeringOutputId))
			{
				this._engineeringOutput.Add(addEngineeringOutput);
			}
			else
			{
				throw new ArgumentException("The EngineeringOutput id '{" + addEngineeringOutput.EngineeringOutputId + "' could not be found in the EngineeringOutput that were used in the constructor");
			}
		}

		/// <summary>
		/// A null argument is ignored and the current object kept. The given instance is stored as
		/// is, not cloned, so later changes to it show here; each Set method below works the same
		/// way.
		/// </summary>
		public void SetMemberJointLabelingSettings(MemberJointLabelingSettings memberJointLabelingSettings)
		{
			if (null != memberJointLabelingSettings)
			{
				this._memberJointLabelingSettings = memberJointLabelingSettings;
			}
		}

		public void SetPlateLabelingSettings(PlateLabelingSettings plateLabelingSettings)
		{
			if (null != plateLabelingSettings)
			{
				this._plateLabelingSettings = plateLabelingSettings;
			}
		}

		public void SetEngineeringOutputBearingSettings(EngineeringOutputBearingSettings engineeringOutputBearingSettings)
		{
			if (null != engineeringOutputBearingSettings)
			{
				this._bearingToInputBearing = engineeringOutputBearingSettings;
			}
		}

		public void SetAnswerFileSettings(AnswerFileSettings answerFileSettings)
		{
			if (null != answerFileSettings)
			{
				this._answerFileSettings = answerFileSettings;
			}
		}

		public void SetReportingSettings(ProgramSettings.ReportingOutputSettings reportSettings)
		{
			if (null != reportSettings)
			{
				this._reportingOutputSettings = reportSettings;
			}
		}

		public void SetTPIQCReportSettings(TPIQCReportSettings tpiqcReportSettings)
		{
			if (null != tpiqcReportSettings)
			{
				_tpiqcReportSettings = tpiqcReportSettings;
			}
		}

		/// <summary>
		/// Only the reporting settings are replaced, with a fresh instance; the output list and the
		/// other settings objects keep their values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			_reportingOutputSettings = new ProgramSettings.ReportingOutputSettings();
		}
	}
}
