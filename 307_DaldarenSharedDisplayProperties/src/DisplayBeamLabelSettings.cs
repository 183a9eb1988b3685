/*
 * Presents a BeamLabelSettings in a property grid. Each Display property builds a new editor
 * object from the wrapped settings when read and writes its value back when set. Template text
 * passes through a token collection from LabelTemplateTokenCollectionFactory, whose
 * ConvertToInternal turns the edited template into the stored form. Hidden helper properties named
 * in DynamicBrowsable and DynamicDisplayName attributes decide which editors appear and what the
 * frame editor is called, and the two yes/no toggles carry RefreshProperties.All so the grid
 * rereads those helpers. ExternalTokenMap extends the base token map through the virtual
 * TokenMapBuilder, which subclasses override to change the beam tokens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

using LormeNix.DisplayProperties;

using Daldaren.Interfaces;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces.AddIn_Interfaces;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplayBeamLabelSettings : DisplayLabelSettingsBase
	{
		#region Construction

		public DisplayBeamLabelSettings()
		{
			// Wraps a fresh BeamLabelSettings carrying its default templates.
			this.ContainedProps							= new BeamLabelSettings();
		}

		public DisplayBeamLabelSettings( BeamLabelSettings settings )
		{
			// The grid edits a new instance built by the copy constructor, not the passed object
			// itself.
			this.ContainedProps							= new BeamLabelSettings(settings);
		}

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("beam.inputBeam.ico");
		}

		[Browsable(false)]
		public override string DisplayPropertyTypeName
		{
			get
			{
				return this.GetType().ToString();
			}
		}

		[Browsable(false)]
		public override string DisplayPropertyName
		{
			get
			{
				return Strings.Text(Strings.ID.IPC_BeamLabeling);
			}
		}

		public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
		{
			return ContainedProps;
		}

		[Browsable(false)]
		public BeamLabelSettings BeamLabelSettings
		{
			// Every constructor in this class and its subclasses stores a BeamLabelSettings or a
			// subclass, so this cast is expected to succeed; a null result would make the
			// properties below throw.
			get { return (ContainedProps as BeamLabelSettings); }
		}

		[Browsable(false)]
		public override bool LocationLeftRight
		{
			// True for every location value except Center.
			get { return BeamLabelSettings.LabelLocationAlongMember != LabelLocationAlongMember.Center; }
		}

		[Browsable(false)]
		public override bool DisplayLabelLocation
		{
			get { return true; }
		}

		[Browsable(false)]
		public bool ShowDropAndFlushProperties	
		{
			get { return BeamLabelSettings.UseMultipleTemplates; }
		}

		[Browsable(false)]
		public bool ShowLocationTemplateProperties
		{
			get { return BeamLabelSettings.UseLocationTemplates; }
		}

		[Browsable(false)]
		public string FrameTemplateDisplayName
		{
			get
			{
				// Under Optimize the frame editor is labeled as a wall template, matching the "WB"
				// default prefix BeamLabelSettings uses there.
				if(ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Optimize))
				{
					return Strings.Text(Strings.ID.IPC_Template_Wall);
				}

				return Strings.Text(Strings.ID.IPC_Template_Frame);
			}
		}

		[Browsable(false)]
		public bool ShowPlyLabelIndicator
		{
			// The ply indicator editor is hidden only in the Floor_Stair configuration.
			get { return !ProgramConfiguration.IsCurrentConfiguration(LormeNix.Settings.Configuration.Floor_Stair); }
		}

		#endregion

		/// <summary>
		/// Changing this toggle refreshes the whole grid, so ShowDropAndFlushProperties is
		/// re-evaluated and the flush and drop editors appear or disappear.
		/// </summary>
		[SortHint(1)]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.IPC_TemplateConfiguration, (ushort)CategoryOrder.Templates )]
		[LocDisplayName(Strings.ID.IPC_BeamTemplateToUse)]
		[LocDescription(Strings.ID.IPC_BeamTemplateToUseDesc)]
		public LormeNix.DisplayProperties.YesNo DisplayBeamTemplateToUse
		{
			get
			{
				return new LormeNix.DisplayProperties.YesNo(this.BeamLabelSettings.UseMultipleTemplates);
			}
			set
			{
				this.BeamLabelSettings.UseMultipleTemplates = value.Value;
			}
		}

		[SortHint(2)]
		[CategorySortHint(Strings.ID.IPC_TemplateConfiguration, (ushort)CategoryOrder.Templates)]
		[LocDisplayName(Strings.ID.IPC_BeamTemplate)]
		[LocDescription(Strings.ID.IPC_BeamTemplateDesc)]
		public override DisplayLabelTemplateBuilder DisplayTemplate
		{
			get
			{
				return new DisplayLabelTemplateBuilder(ContainedProps.Template, LabelTemplateTokenCollectionFactory.NewInstance(this));
			}
			set
			{
				// The edited template is converted to internal tokens before storing, so the
				// stored template is kept in internal token form.
				ContainedProps.Template						= LabelTemplateTokenCollectionFactory.NewInstance(this).ConvertToInternal(value.Template);
			}
		}

		/// <summary>
		/// Visible only while UseMultipleTemplates is true; hiding the editor leaves the stored
		/// flush template unchanged.
		/// </summary>
		[SortHint(3)]
		[DynamicBrowsable("ShowDropAndFlushProperties")]
		[CategorySortHint(Strings.ID.IPC_TemplateConfiguration, (ushort)CategoryOrder.Templates)]
		[LocDisplayName(Strings.ID.IPC_BeamFlushTemplate)]
		[LocDescription(Strings.ID.IPC_BeamFlushTemplateDesc)]
		public DisplayLabelTemplateBuilder DisplayFlushTemplate
		{
			get
			{
				return new DisplayLabelTemplateBuilder(this.BeamLabelSettings.FlushBeamTemplate, LabelTemplateTokenCollectionFactory.NewInstance(this));
			}
			set
			{
				this.BeamLabelSettings.FlushBeamTemplate	= LabelTemplateTokenCollectionFactory.NewInstance(this).ConvertToInternal(value.Template);
			}
		}

		[SortHint(4)]
		[DynamicBrowsable("ShowDropAndFlushProperties")]
		[CategorySortHint(Strings.ID.IPC_TemplateConfiguration, (ushort)CategoryOrder.Templates)]
		[LocDisplayName(Strings.ID.IPC_BeamDropTemplate)]
		[LocDescription(Strings.ID.IPC_BeamDropTemplateDesc)]
		public DisplayLabelTemplateBuilder DisplayDropTemplate
		{
			get
			{
				return new DisplayLabelTemplateBuilder(this.BeamLabelSettings.DropBeamTemplate, LabelTemplateTokenCollectionFactory.NewInstance(this));
			}
			set
			{
				this.BeamLabelSettings.DropBeamTemplate		= LabelTemplateTokenCollectionFactory.NewInstance(this).ConvertToInternal(value.Template);
			}
		}

		[SortHint(5)]
		[RefreshProperties(RefreshProperties.All)]
		[CategorySortHint(Strings.ID.IPC_TemplateConfiguration, (ushort)CategoryOrder.Templates)]
		[LocDisplayName(Strings.ID.IPC_BeamLocationTemplateToUse)]
		[LocDescription(Strings.ID.IPC_BeamLocationTemplateToUseDesc)]
		public LormeNix.DisplayProperties.YesNo DisplayBeamLocationTemplateToUse
		{
			get
			{
				return new LormeNix.DisplayProperties.YesNo(this.BeamLabelSettings.UseLocationTemplates);
			}
			set
			{
				this.BeamLabelSettings.UseLocationTemplates = value.Value;
			}
		}

		/// <summary>
		/// Shown only while UseLocationTemplates is true, as is the frame editor below.
		/// </summary>
		[SortHint(6)]
		[DynamicBrowsable("ShowLocationTemplateProperties")]
		[CategorySortHint(Strings.ID.IPC_TemplateConfiguration, (ushort)CategoryOrder.Templates)]
		[LocDisplayName(Strings.ID.IPC_BeamFloorTemplate)]
		[LocDescription(Strings.ID.IPC_BeamFloorTemplateDesc)]
		public DisplayLabelTemplateBuilder DisplayFloorTemplate
		{
			get
			{
				return new DisplayLabelTemplateBuilder(this.BeamLabelSettings.FloorBeamTemplate, LabelTemplateTokenCollectionFactory.NewInstance(this));
			}
			set
			{
				this.BeamLabelSettings.FloorBeamTemplate	= LabelTemplateTokenCollectionFactory.NewInstance(this).ConvertToInternal(value.Template);
			}
		}

		[SortHint(7)]
		[DynamicBrowsable("ShowLocationTemplateProperties")]
		[CategorySortHint(Strings.ID.IPC_TemplateConfiguration, (ushort)CategoryOrder.Templates)]
		[DynamicDisplayName("FrameTemplateDisplayName")]
		[LocDescription(Strings.ID.IPC_BeamFloorTemplateDesc)]
		public DisplayLabelTemplateBuilder DisplayFrameTemplate
		{
			get
			{
				return new DisplayLabelTemplateBuilder(this.BeamLabelSettings.FrameBeamTemplate, LabelTemplateTokenCollectionFactory.NewInstance(this));
			}
			set
			{
				this.BeamLabelSettings.FrameBeamTemplate	= LabelTemplateTokenCollectionFactory.NewInstance(this).ConvertToInternal(value.Template);
			}
		}

		[SortHint(10)]
		[DynamicBrowsable("ShowPlyLabelIndicator")]
		[CategorySortHint(Strings.ID.IPC_TemplateConfiguration, (ushort)CategoryOrder.Templates)]
		[LocDisplayName(Strings.ID.IPC_ShowMultiPlyLabel)]
		[LocDescription(Strings.ID.IPC_ShowMultiPlyLabelDesc)]
		public LormeNix.DisplayProperties.EnumPicker DisplayPlyLabelIndicator
		{
			get { return new LormeNix.DisplayProperties.EnumPicker(this.BeamLabelSettings.PlyLabelIndicator); }
			// The picker's CurrentData is cast back to ShowMultiplePlyLabels.
			set { this.BeamLabelSettings.PlyLabelIndicator = (ShowMultiplePlyLabels)value.CurrentData; }
		}

		#region ExternalTokenMap

		[Browsable(false)]
		public override Dictionary<LabelTemplateToken, String> ExternalTokenMap
		{
			get
			{
				// The base map comes first and the beam tokens are added to it. Dictionary.Add
				// throws if an equal token key is already present, so overrides must not add
				// tokens the base map holds.
				Dictionary<LabelTemplateToken, string> externalTokenMap = base.ExternalTokenMap;
				return TokenMapBuilder(externalTokenMap);
			}
		}

		/// <summary>
		/// Adds five beam tokens (ply, rounded length, exact length, material and release group
		/// label), each keyed by its external token and localized text and mapped to its internal
		/// token. Subclasses override this to offer a different set.
		/// </summary>
		public virtual Dictionary<LabelTemplateToken, String> TokenMapBuilder(Dictionary<LabelTemplateToken, string> externalTokenMap)
		{
			externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Ply, Strings.Text(Strings.ID.IPC_Template_Ply)), InternalLabelingConstants.Ply);
			externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.RoundedLength, Strings.Text(Strings.ID.IPC_Template_RoundLength)), InternalLabelingConstants.RoundedLength);
			externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ExactLength, Strings.Text(Strings.ID.IPC_Template_ExactLength)), InternalLabelingConstants.ExactLength);
			externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Material, Strings.Text(Strings.ID.IPC_Template_Material)), InternalLabelingConstants.Material);
			externalTokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ReleaseGroupLabel, Strings.Text(Strings.ID.IPC_ReleaseGroupLabel)), InternalLabelingConstants.ReleaseGroupLabel);

			return externalTokenMap;
		}

		#endregion
	}
}
