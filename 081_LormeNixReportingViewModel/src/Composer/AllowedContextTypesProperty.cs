/*
 * Presents a composed report's allowed data context types as a composer property. The list and the
 * selectable types are read straight from the parent report. A changed list is written through the
 * base Value, and the displayed Value is the list converted to text with the invariant culture.
 */
using LormeNix.Reporting.ComposerModel;
using LormeNix.Reporting.ComposerModel.Document;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.View.Converters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;

namespace LormeNix.Reporting.ViewModel.Composer
{
	internal class AllowedContextTypesProperty : ReflectedComposerProperty
	{
		private ComposedReport _parent;

		public List<DataContextType> AllowedContextTypes
		{
			get
			{
				return _parent.AllowedContextTypes;
			}

			set
			{
				// The comparison is by reference, so an edited list that is the same instance is
				// never written to base.Value.
				if ( _parent.AllowedContextTypes != value )
				{
					base.Value = value;
				}
			}
		}

		public ReadOnlyCollection<DataContextType> SelectableContextTypes
		{
			get
			{
				return _parent.BlocksContextTypes;
			}
		}

		public override object Value
		{
			get
			{
				return new DataContextTypeListToTextConverter().Convert( _parent.AllowedContextTypes, null, null, CultureInfo.InvariantCulture );
			}
		}

		public AllowedContextTypesProperty( ComposerItem source, PropertyDescriptor propertyInfo )
			: base( source, propertyInfo )
		{
			// _parent is null when source is not a ComposedReport, and all three properties read
			// through it.
			_parent = source as ComposedReport;
		}
    }
}
