/*
 * Holds the option set for answer-file and engineering-calculation output: eight on/off flags, a
 * page selection number, and three loadcase selections for forces, stress and deflection. The
 * constructor and InitializeDefaultValues both go through Initialize, so a new object and a reset
 * object get the same defaults. Clone returns a separate shallow copy, while Copy overwrites an
 * existing instance in place, so anyone holding that instance sees the new values.
 */
using System;
using LormeNix.DisplayProperties;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Defaults
{
	[Serializable]
	[PersistentlySerializable]
	public class AnswerFileSettings : PropertiesBase, ICloneable
	{
		private bool _createAnswerFile;
		private bool _engineeringCalculations;
		private bool _plateSummary;
		private bool _createAnswerFileForInfill;
		private bool _createAnswerFileForInfillGirder;
		private bool _separateEachLoadcase;
		private bool _showLiveLoadDeflections;
		private bool _showTotalLoadDeflections;
		/// <summary>
		/// The int is stored and copied as given, with no range check here; Initialize sets it to
		/// 127.
		/// </summary>
		private int _pagesSelected;
		private LoadcaseSelectionOptions _forces;
		private LoadcaseSelectionOptions _stress;
		private LoadcaseSelectionOptions _deflection;

		public bool CreateAnswerFile
		{
			get { return _createAnswerFile; }
			set { _createAnswerFile = value; }
		}

		public bool EngineeringCalculations
		{
			get { return _engineeringCalculations; }
			set { _engineeringCalculations = value; }
		}

		public bool PlateSummary
		{
			get { return _plateSummary; }
			set { _plateSummary = value; }
		}

		public bool CreateAnswerFileForInfill
		{
			get { return _createAnswerFileForInfill; }
			set { _createAnswerFileForInfill = value; }
		}

		public bool CreateAnswerFileForInfillGirder
		{
			get { return _createAnswerFileForInfillGirder; }
			set { _createAnswerFileForInfillGirder = value; }
		}

		public bool SeparateEachLoadcase
		{
			get { return _separateEachLoadcase; }
			set { _separateEachLoadcase = value; }
		}

		public bool ShowLiveLoadDeflections
		{
			get { return _showLiveLoadDeflections; }
			set { _showLiveLoadDeflections = value; }
		}

		public bool ShowTotalLoadDeflections
		{
			get { return _showTotalLoadDeflections; }
			set { _showTotalLoadDeflections = value; }
		}

		public int PagesSelected
		{
			get { return _pagesSelected; }
			set { _pagesSelected = value; }
		}

		public LoadcaseSelectionOptions Forces
		{
			get { return _forces; }
			set { _forces = value; }
		}

		public LoadcaseSelectionOptions Stress
		{
			get { return _stress; }
			set { _stress = value; }
		}

		public LoadcaseSelectionOptions Deflection
		{
			get { return _deflection; }
			set { _deflection = value; }
		}

		public AnswerFileSettings()
		{
			Initialize();
		}

		/// <summary>
		/// Answer file and plate summary start off, every other flag starts on, and all three
		/// loadcase selections start at AllLoadcases. The method is public, so a caller can reset
		/// an instance without creating a new one.
		/// </summary>
		public void Initialize()
		{
			CreateAnswerFile = false;
			EngineeringCalculations = true;
			PlateSummary = false;
			CreateAnswerFileForInfill = true;
			CreateAnswerFileForInfillGirder = true;
			SeparateEachLoadcase = true;
			ShowLiveLoadDeflections = true;
			ShowTotalLoadDeflections = true;
			PagesSelected = 127;
			Forces = LoadcaseSelectionOptions.AllLoadcases;
			Stress = LoadcaseSelectionOptions.AllLoadcases;
			Deflection = LoadcaseSelectionOptions.AllLoadcases;
		}

		/// <summary>
		/// MemberwiseClone copies each field as it stands, giving a separate object with the same
		/// values, which is returned as object to match the base override.
		/// </summary>
		public override object Clone()
		{
			return (AnswerFileSettings)this.MemberwiseClone();
		}

		/// <summary>
		/// A null or same-instance source returns at once, so Copy(null) leaves every current value
		/// in place. The two infill flags are read from the backing fields rather than the
		/// properties, which gives the same values because those properties are plain accessors.
		/// </summary>
		public virtual void Copy(AnswerFileSettings from)
		{
			if (from == null || this == from)
			{
				return;
			}

			CreateAnswerFile = from.CreateAnswerFile;
			EngineeringCalculations = from.EngineeringCalculations;
			PlateSummary = from.PlateSummary;
			CreateAnswerFileForInfill = from._createAnswerFileForInfill;
			CreateAnswerFileForInfillGirder = from._createAnswerFileForInfillGirder;
			SeparateEachLoadcase = from.SeparateEachLoadcase;
			ShowLiveLoadDeflections = from.ShowLiveLoadDeflections;
			ShowTotalLoadDeflections = from.ShowTotalLoadDeflections;
			PagesSelected = from.PagesSelected;
			Forces = from.Forces;
			Stress = from.Stress;
			Deflection = from.Deflection;
		}

		public override void InitializeDefaultValues()
		{
			Initialize();
		}
	}
}
