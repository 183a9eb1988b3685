/*
 * Collects revision details as two required text fields, a previous job number and a description
 * of the changes, and reads them back. CreateProperties builds a label and two
 * TextProperty<string> fields keyed by PropertyIds. UpdateProperties finds those fields in
 * jobInfo.Properties and flags any that are empty, and the static getters return their current
 * text.
 */
using System.Collections.Generic;
using System.Windows.Controls;

using LormeNix.TransferCenter.SharedTypes;
using LormeNix.TransferCenter.SharedTypes.MetaData;

using LormeNix.Aegis.TransferCenterPlugin.Properties;


namespace LormeNix.Aegis.TransferCenterPlugin.PropertyManagers
{
	internal sealed class TheWorksRevisionPropertyManager : PropertyManager
	{
		public enum PropertyIds
		{
			PreviousWorksJobLNumber,
			WhatAreTheChanges
		}

		/// <summary>
		/// Returns null when the id is not found or the item is not a TextProperty&lt;string&gt;,
		/// and returns the empty string when the field is present but unfilled.
		/// </summary>
		public static string GetPreviousWorksJobLNumber( PropertyCollection properties )
		{
			var prop = properties.Find( (int)PropertyIds.PreviousWorksJobLNumber ) as TextProperty<string>;
			return prop?.Value;
		}

		public static string GetWhatAreTheChanges( PropertyCollection properties )
		{
			var prop = properties.Find( (int)PropertyIds.WhatAreTheChanges ) as TextProperty<string>;
			return prop?.Value;
		}

		public override List<IProperty> CreateProperties( Scheme scheme, SchemeFactors schemeFactors )
		{
			var properties = new List<IProperty>();

			properties.Add( new LabelProperty()
			{
				Name = Resources.TheWorksRevision_AttachmentReminder
			}
			);

			// Both fields start as the empty string, so UpdateProperties flags them as required
			// until the user enters text.
			properties.Add( new TextProperty<string>( (int)PropertyIds.PreviousWorksJobLNumber )
			{
				Name = Resources.TheWorksRevision_PreviousWorksJobLNumber,
				Value = string.Empty,
				Orientation = Orientation.Vertical
			}
			);

			properties.Add( new TextProperty<string>( (int)PropertyIds.WhatAreTheChanges )
			{
				Name = Resources.Changes,
				Value = string.Empty,
				Orientation = Orientation.Vertical,
				MaxLines = 5
			}
			);

			return properties;
		}

		/// <summary>
		/// The direct casts require both fields to be in jobInfo.Properties as
		/// TextProperty&lt;string&gt;: a wrong type throws InvalidCastException, and a missing one
		/// makes the Value access throw. ValidationError is assigned only when a value is null or
		/// empty; a filled field is left as it is.
		/// </summary>
		public override void UpdateProperties( JobInfo jobInfo, Scheme scheme, SchemeFactors schemeFactors, bool refresh )
		{
			var previousWorksJobLNumberProp = (TextProperty<string>)jobInfo.Properties.Find( (int)PropertyIds.PreviousWorksJobLNumber );
			if ( string.IsNullOrEmpty( previousWorksJobLNumberProp.Value ) )
			{
				previousWorksJobLNumberProp.ValidationError = Resources.ValidationError_Required;
			}

			var whatAreTheChangesProp = (TextProperty<string>)jobInfo.Properties.Find( (int)PropertyIds.WhatAreTheChanges );
			if ( string.IsNullOrEmpty( whatAreTheChangesProp.Value ) )
			{
				whatAreTheChangesProp.ValidationError = Resources.ValidationError_Required;
			}
		}
	}
}
