using System;
using System.Collections.Generic;
using System.Diagnostics;
using Daldaren.Persistence.Utilities;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.DisplayProperties.Options.ElevationPricing;

namespace Daldaren.ServiceInterfaces.Options
{
	/// <summary>
	/// This class handles a single option in the system.<br/>
	/// It tracks option name, optionCode, entity, and sub-options.
	/// </summary>
	[DebuggerDisplay("{Name} : {OptionCode}")]
	public class OptionDetail
	{
		//This Option name
		private string name;
		//Code that identifies this option
		private string optionCode;
		//Identifier of this option
		private Guid entityID;
		//A list of OptionDetails that are subdepent to this options
		private List<OptionDetail> subOptions;
		//The parent Option
		private OptionDetail parentOption;
		private OptionType optionType;
		private string _elevation;

		public string Name
		{
			// The name cannot change after construction, while the code, type and elevation can.
			get { return name; }
		}

		public string OptionCode
		{
			get { return optionCode; }
			set { optionCode = value; }
		}

		public Guid EntityID
		{
			get { return entityID; }
		}

		public OptionDetail ParentOption
		{
			get { return parentOption; }
		}

		/// <summary>
		/// Starts empty. Adding a child here does not set that child's ParentOption, which is fixed
		/// at construction.
		/// </summary>
		public List<OptionDetail> SubOptions
		{
			get { return subOptions; }
		}

		public bool IsElevation
		{
			get { return OptionType == OptionType.Elevation; }
		}

		public OptionType OptionType
		{
			get { return optionType; }
			set { optionType = value; }
		}

		public string Elevation
		{
			get { return _elevation; }
			set { _elevation = value; }
		}

		public OptionDetail(string optionName, string optionCode, Guid id, OptionDetail parentOption, OptionType optionType, string elevationName)
		{
			name = optionName;
			this.optionCode = optionCode;
			this.entityID = id;
			subOptions = new List<OptionDetail>();
			this.parentOption = parentOption;
			this.optionType = optionType;
			this._elevation = elevationName;
		}

		public override string ToString()
		{
			// Same "Name : Code" text as the debugger display.
			return String.Format("{0} : {1}", name, optionCode);
		}

		/// <summary>
		/// True if the OptionDetail represents BaseModel
		/// </summary>
		public bool IsBaseModel
		{
			get { return entityID == Guid.Empty; }
		}
	}
}
