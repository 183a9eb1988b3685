using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;

using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Converters
{
	/// <summary>
	/// Converts between the selected <see cref="DataContextType"/>
	/// and its displayed String value.
	/// </summary>
	/// <remarks>
	/// We use a custom converter, instead of implementing the standard
	/// ToString and FromString methods on the enumeration so that we can
	/// easily localize the string.
	/// </remarks>
	public class ContextTypeConverter : BaseNamedValueConverter
	{
		/// <summary>
		/// Built lazily by PopulateStandardValues rather than at type initialization. Nothing here
		/// locks, so two threads arriving first can both build it, and the later assignment wins.
		/// </summary>
		private static StandardValuesCollection _standardValues;
		/// <summary>
		/// The same items as _standardValues, copied into an array for enumeration. It stays null
		/// until LocalizedValues is first read.
		/// </summary>
		private static NamedSelectFromValue[] _localizedValues;

		/// <summary>
		/// Gets a localized list of standard names and associated values.
		/// </summary>
		public static IEnumerable<NamedSelectFromValue> LocalizedValues
		{
			get
			{
				// Only the first read pays for building the array. Later reads return the cached
				// one, so new entries added to the table after that read would not show up.
				if (_localizedValues == null)
				{
					//
					//	Populate the list of standard values collection
					//
					PopulateStandardValues();

					//
					// Build an array of the localized names, so that
					// we can do a reverse lookup in method
					// "LookupLocalizedName()".
					//
					_localizedValues = new NamedSelectFromValue[_standardValues.Count];
					// The array length is taken from _standardValues.Count, so the loop fills
					// every slot exactly once and leaves no nulls.
					int i = 0;
					foreach (NamedSelectFromValue localizedName in _standardValues)
					{
						_localizedValues[i] = localizedName;
						i++;
					}
				}
				// This is the cached array itself, not a copy. A caller that casts it back to an
				// array and writes to it changes the names every later lookup sees.
				return _localizedValues;
			}
		}

		/// <summary>
		/// Get the localized string that corresponds to the
		/// <see cref="DataContextType"/>.
		/// </summary>
		/// <param name="contextType">The Context Type that the localized
		/// name is required for.</param>
		/// <returns>A string for the display of information to the user.</returns>
		public static string LookupLocalizedName(DataContextType contextType)
		{
			//
			//	Look through all of the known standard values. If we find one that, 
			//	matches the context type value, then return that string.
			//
			foreach (NamedSelectFromValue i in LocalizedValues)
			{
				// A direct cast, so every item in the table must hold a DataContextType value or
				// this throws. With duplicate values in the table, the first match in table order
				// wins.
				if ((DataContextType)i.Value == contextType)
				{
					return i.Name;
				}
			}

			//
			//	We have no idea what this value is. we can not convert it to
			//  a localized string. At this point just return whatever
			//	the Designer thinks it is.
			//
			return contextType.ToString();
		}

		/// <summary>
		///	Private method to populate the localized standard values.
		/// </summary>
		private static void PopulateStandardValues()
		{
			// This guard makes repeated calls from GetStandardValues and LocalizedValues cheap,
			// because the table is built at most once per assignment.
			if (_standardValues == null)
			{
				// Each row pairs an enum value with a resource key, and the order of the rows is
				// the order shown in the property editor. A value left out of this table still
				// displays through the ToString fallback in LookupLocalizedName, but it never
				// appears in the drop-down.
				_standardValues = CreateLocalizedObjectStandardValues(new object[,]
					{
						{DataContextType.None, "DesignerModel_DataContextType_None"},
						{DataContextType.Project, "DesignerModel_DataContextType_Project"},
						{DataContextType.Transaction, "DesignerModel_DataContextType_Transaction"
						    },
						{DataContextType.Structure, "DesignerModel_DataContextType_Structure"},
						{DataContextType.Item, "DesignerModel_DataContextType_Item"},
						{DataContextType.FrameItem, "DesignerModel_DataContextType_FrameItem"},
						{DataContextType.CallOff, "DesignerModel_DataContextType_CallOff"},
						{DataContextType.Invoice, "DesignerModel_DataContextType_Invoice"},
						{DataContextType.Batch, "DesignerModel_DataContextType_Batch"},
						{DataContextType.Customer, "DesignerModel_DataContextType_Customer"},
						{DataContextType.Supplier, "DesignerModel_DataContextType_Supplier"},
						{DataContextType.Contact, "DesignerModel_DataContextType_Contact"},
						{DataContextType.Bundle, "DesignerModel_DataContextType_Bundle"},
						{DataContextType.Facility, "DesignerModel_DataContextType_Facility"},
						{DataContextType.Organization, "DesignerModel_DataContextType_Organization"},
						{DataContextType.MaterialCategory, "DesignerModel_DataContextType_MaterialCategory"},
						{DataContextType.MaterialCostCategory,
						 "DesignerModel_DataContextType_MaterialCostCategory"
						    },
						{DataContextType.MultiFamilyUnit, "DesignerModel_DataContextType_MultiFamilyUnit"},
						{DataContextType.Level, "DesignerModel_DataContextType_Level"},
						{DataContextType.Set, "DesignerModel_DataContextType_Set"},
						{DataContextType.Member, "DesignerModel_DataContextType_Member"},
						{DataContextType.FloorPanel, "DesignerModel_DataContextType_FloorPanel"},
						{DataContextType.Wall, "DesignerModel_DataContextType_Wall"},
						{DataContextType.WoodWall, "DesignerModel_DataContextType_WoodWall"},
						{DataContextType.Truss, "DesignerModel_DataContextType_Truss"},
						{DataContextType.PlanViewMaterialsList,
						 "DesignerModel_DataContextType_PlanViewMaterialsList"
						    },
						{DataContextType.FloorContainer, "DesignerModel_DataContextType_FloorContainer"},
						{DataContextType.Plane, "DesignerModel_DataContextType_Plane"},
						{DataContextType.OperatingCompany, "DesignerModel_DataContextType_OperatingCompany"},
						{DataContextType.Employee, "DesignerModel_DataContextType_Employee"},
						{DataContextType.SupplierGroup, "DesignerModel_DataContextType_SupplierGroup"},
						{DataContextType.Trip, "DesignerModel_DataContextType_Trip"},
						});
			}
		}

		/// <summary>
		/// Returns a collection of standard values for the data context.
		/// </summary>
		/// <param name="context">A formatter context. This object can be used
		/// to extract additional information about the environment this converter
		/// is being invoked from. This can be null, so you should always check.
		/// Also, properties on the context object may also return null.</param>
		/// <returns>Returns a <see cref="StandardValuesCollection"/> that holds a
		/// list of <see cref="NamedSelectFromValue"/> items.</returns>
		public override StandardValuesCollection GetStandardValues(
												ITypeDescriptorContext context)
		{
			// make sure the standard values have been created before returning them.
			PopulateStandardValues();

			// Every caller gets the same shared static collection.
			return _standardValues;
		}
	}
}
