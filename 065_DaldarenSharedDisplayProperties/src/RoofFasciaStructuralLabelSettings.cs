using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Daldaren.Shared.DisplayProperties
{
	#region Serializable object
	/// <summary>
	/// Holds all common information for this label
	/// </summary>
	[Serializable]
	public sealed class RoofFasciaStructuralLabelSettings : LabelSettingsBase
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public RoofFasciaStructuralLabelSettings()
			: base()
		{
			// The default template is the "SFB" prefix followed by the consolidated sequence
			// token.
			this.Template = "SFB" + InternalLabelingConstants.ConsolidatedSequence;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="settings">Settings to be copied</param>
		public RoofFasciaStructuralLabelSettings(RoofFasciaStructuralLabelSettings settings)
			: base(settings)
		{
		}

		/// <summary>
		/// This label has a design tag
		/// </summary>
		public override bool HasDesignTag
		{
			get
			{
				return true;
			}
		}

		#region Serialization
		/// <summary>
		/// Constructor for serialization
		/// </summary>
		/// <param name="info">Serialization data</param>
		/// <param name="context">Serialization context</param>
		private RoofFasciaStructuralLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context) { }
		
		public override void  GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// This class holds no extra state, so the base class writes all the serialized data.
			base.GetObjectData(info, context);
		}
		#endregion
	}
	#endregion

	#region NonSerializable object
	/// <summary>
	/// Holds display routines for this labelsetting object
	/// </summary>
	[Serializable]
	[Browsable(false)]
	public class DisplayRoofFasciaStructuralLabelSettings : DisplayLabelSettingsBase
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public DisplayRoofFasciaStructuralLabelSettings()
			: base()
		{	
			this.ContainedProps = new RoofFasciaStructuralLabelSettings();
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="settings">Settings to be copied</param>
		public DisplayRoofFasciaStructuralLabelSettings(RoofFasciaStructuralLabelSettings settings)
		{
			this.ContainedProps = new RoofFasciaStructuralLabelSettings(settings);
		}

		///<summary>
		/// Used to determine wether this is a plate, mesher, panel, or generic label.
		/// </summary>
		[Browsable(false)]
		public override LabelSettingCategory LabelCategory
		{
			get
			{
				return LabelSettingCategory.Generic;
			}
		}

		/// <summary>
		/// External external tokenmap
		/// </summary>
		[Browsable(false)]
		public override System.Collections.Generic.Dictionary<LabelTemplateToken, string> ExternalTokenMap
		{
			get
			{
				// Tokens are added to the map returned by base.ExternalTokenMap. If that getter
				// returns a shared dictionary instead of a new one, a second read would add the
				// same keys again, and Dictionary.Add would throw on the duplicates.
				System.Collections.Generic.Dictionary<LabelTemplateToken, string> tokenMap = base.ExternalTokenMap;

				// Plies
				tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Ply, Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.Token_Ply)), InternalLabelingConstants.Ply);

				// Material
				tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Material, Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.TOKEN_Material)), InternalLabelingConstants.Material);

				// Set Number (BRCommercial only)
				if (Daldaren.Utilities.ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.BRCommercial))
				{
					tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.SetNumber, Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.Token_Set_Number)), InternalLabelingConstants.SetNumber);
				}

				tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ReleaseGroupLabel, Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.EQRelease_Release_Group_Label)), InternalLabelingConstants.ReleaseGroupLabel);

				return tokenMap;
			}
		}

		/// <summary>
		/// Returns Underlying Data Properties
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				// The type name here is the runtime type's full name, not a localized string.
				return this.GetType().ToString();
			}
		}

		/// <summary>
		/// Returns Name of the Display Properties
		/// </summary>
		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.DEF_RoofFascia_Structural_Label_Settings);
			}
		}
		
		public override System.Drawing.Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("fascia.inputFascia.ico");
		}	
	}
	#endregion

	#region Serializable object
	/// <summary>
	/// Holds all common information for this generic label
	/// </summary>
	[Serializable]
	public sealed class GenericRoofFasciaStructuralLabelSettings : LabelSettingsBase
	{
		/// <summary>
		/// Default constructor
		/// </summary>
		public GenericRoofFasciaStructuralLabelSettings()
			: base()
		{
			// The generic label uses the "SFBBO" prefix with an incremental sequence, unlike the
			// consolidated sequence used by the non-generic label.
			this.Template = "SFBBO" + InternalLabelingConstants.IncrementalSequence;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="settings">Settings to be copied</param>
		public GenericRoofFasciaStructuralLabelSettings(GenericRoofFasciaStructuralLabelSettings settings) 
			: base(settings)
		{
		}

		/// <summary>
		/// This label has a design tag
		/// </summary>
		public override bool HasDesignTag
		{
			get
			{
				return true;
			}
		}

		#region Serialization
		/// <summary>
		/// Constructor for serialization
		/// </summary>
		/// <param name="info">Serialization data</param>
		/// <param name="context">Serialization context</param>
		private GenericRoofFasciaStructuralLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context) { }
		
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
		#endregion
		
	}
	#endregion
}
