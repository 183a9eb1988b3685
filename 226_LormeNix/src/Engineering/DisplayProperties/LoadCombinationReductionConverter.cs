/*
 * Converts load combination reduction settings between the integer stored on building code
 * properties and the description text shown to the user, and offers the available reductions as an
 * exclusive drop-down. Both conversion directions fill the _choices cache on first use from
 * LoadingIniUtilsNA.GetAvailableLoadCombinationReductionsEx, using a BuildingCodePropertiesIBC
 * found through the context's Instance. That instance can be the properties object itself, a
 * CompositeDisplayProperties tree or an array from a multi-selection, so GetBCSFromContext,
 * GetBCSfromDisplay, GetTrussBCS and GetTrussProperty walk those shapes. The cache is kept for the
 * life of the converter instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.BuildingCode.NorthAmerica;
using LormeNix.DisplayProperties;
using LormeNix.TrussBase;
using LormeNix.Infrastructure.UI.DisplaySettings;

namespace LormeNix.Engineering.DisplayProperties
{
	internal class LoadCombinationReductionConverter : TypeConverter
	{
		public override bool CanConvertFrom( ITypeDescriptorContext context, Type sourceType )
		{
			if( sourceType == typeof( string ) )
				return true;
			
			return base.CanConvertFrom( context, sourceType );
		}
		
		public override bool CanConvertTo( ITypeDescriptorContext context, Type destinationType )
		{
			// Only int is declared here. A request for string falls through to the base
			// TypeConverter, which accepts string as a destination, and ConvertTo handles that
			// case.
			if( destinationType == typeof( int ) )
				return true;
			
			return base.CanConvertTo( context, destinationType );
		}
		
		public override object ConvertFrom( ITypeDescriptorContext context, CultureInfo culture, object value )
		{
			if( value is string )
			{
				string s = (string)value;
				
				return this.ConvertToLoadCombInt( context, s );
			}
			
			return base.ConvertFrom( context, culture, value );
		}

		public override object ConvertTo( ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType )
		{
			// An int asked for as an int passes through unchanged. An int asked for as any other
			// type, such as string, gets the description text.
			if( value is int && destinationType == typeof( int ) )
				return value;

			if( value is int )
			{
				int i = (int)value;

				return this.ConvertToLoadCombString( context, i );
			}
			
			return base.ConvertTo( context, culture, value, destinationType );
		}
		
		public override bool GetStandardValuesSupported( ITypeDescriptorContext context )
		{
			return true;
		}
		
		public override bool GetStandardValuesExclusive( ITypeDescriptorContext context )
		{
			return true;
		}
		
		/// <summary>
		/// Standard values are the positions 0 to Length-1 of _choices. Nothing here fills
		/// _choices, so before any conversion has run the list is empty.
		/// </summary>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			if (_choices != null)
			{
				//-- Create an array containing the values for each choice.

				Int32[] arr = new Int32[_choices.Length];

				for (Int32 i = 0; i < _choices.Length; ++i)
				{
					arr[i] = i;
				}
					
				return new StandardValuesCollection(arr);
			}
			else
			{
				return new StandardValuesCollection(new Int32[0]);
			}
		}

		/// <summary>
		/// Maps a description back to its stored integer using the case-sensitive,
		/// culture-sensitive string.Compare. Text that matches no choice yields 0. This includes
		/// any text at all when no building code properties were found and the cache is empty.
		/// </summary>
		private Int32 ConvertToLoadCombInt( ITypeDescriptorContext context, string s )
		{
			// The cache is filled only once. A later call with a different context reuses whatever
			// list the first call found, and an empty list is cached as well when no properties
			// are found.
			if (_choices == null)
			{
				BuildingCodePropertiesIBC bcs = GetBCSFromContext(context);

				if (bcs != null)
				{
					_choices = LoadingIniUtilsNA.GetAvailableLoadCombinationReductionsEx(bcs);
				}
				else
				{
					_choices = new LoadingItem<Int32>[0];
				}
			}

			for( int i=0; i<_choices.Length; ++i )
			{
				if( string.Compare( s, _choices[i].Description ) == 0 )
				{
					return _choices[i].Value;
				}
			}

			return 0;
		}

		/// <summary>
		/// Finds the building code properties behind the selection. A direct
		/// BuildingCodePropertiesIBC instance is returned as is. A composite is searched through
		/// its display tree and then through truss settings, and an array is handled below. A null
		/// context, or an instance of any other type, gives null.
		/// </summary>
		private BuildingCodePropertiesIBC GetBCSFromContext( ITypeDescriptorContext context )
		{
			if( context == null )
				return null;
			
			BuildingCodePropertiesIBC bcs = context.Instance as BuildingCodePropertiesIBC;

			if( bcs == null )
			{
				CompositeDisplayProperties cdp = context.Instance as CompositeDisplayProperties;

				if( cdp == null )
				{
					// For a multi-selection, properties found through truss settings are returned
					// at once. Otherwise each composite element is searched, and its reduction
					// list is compared with that of the first properties found. The result stands
					// only if every list matches in length and in description order.
					if( context.Instance is Array )
					{
						BuildingCodePropertiesIBC prop = null;
						// diffBuildingDesign starts true and is only ever cleared. After the first
						// mismatch, every later element also ends with bcs set to null, so the
						// method returns null. Example: one element offering three reductions and
						// another offering two differ in length, so nothing is returned and the
						// converter caches an empty list.
						bool diffBuildingDesign = true;
						bcs = this.GetTrussBCS(context);
						if(bcs != null )
							return bcs;
						
						foreach( DisplayPropertiesBase element in (Array)context.Instance)
						{
							cdp = element as CompositeDisplayProperties;
							if (cdp == null)
								continue;
							// When the element has display children (Count > 0), a non-null bcs
							// passed in is returned unchanged. Only elements with no children
							// search their CompositeProperties afresh.
							bcs = GetBCSfromDisplay(cdp, bcs);
							if(prop == null)
							{
								prop = bcs;
							}
							
							if (prop != null)
							{
								// Use building codes settings loadings
								LoadingItem<int>[] itemLoads = LoadingIniUtilsNA.GetAvailableLoadCombinationReductionsEx(bcs);
								LoadingItem<int>[] propLoads = LoadingIniUtilsNA.GetAvailableLoadCombinationReductionsEx(prop);
								if (itemLoads != null && propLoads != null && itemLoads.Length != propLoads.Length)
								{
									diffBuildingDesign = false;
								}
								else if (itemLoads != null && propLoads != null)
								{
									for (int i = 0; i < itemLoads.Length; ++i)
									{
										if (string.Compare(propLoads[i].Description, itemLoads[i].Description) != 0)
										{
											diffBuildingDesign = false;
											break;
										}
									}
								}
							}
							if(!diffBuildingDesign)
							{
								bcs = null;
							}
						}
					}
				}
				else
				{
					cdp = context.Instance as CompositeDisplayProperties;
					bcs = this.GetBCSfromDisplay(cdp, bcs);
					if(bcs == null)
					{
						//-- then its potentially a truss
						bcs = this.GetTrussBCS(context);
					}

				}
				}

			return bcs;
		}

		/// <summary>
		/// Depth-first search for building code properties. With display children, each child
		/// composite is searched recursively and the first hit stops the loop. Otherwise the
		/// CompositeProperties list is scanned for one of three things: a direct
		/// BuildingCodePropertiesIBC, one nested a level down (directly or as the Entity of a
		/// DisplayBuildingCodeSettingsUS), or the Component of an IDisplaySettingProxy.
		/// </summary>
		private BuildingCodePropertiesIBC GetBCSfromDisplay(CompositeDisplayProperties displayProp, BuildingCodePropertiesIBC bcs)
		{
			if (displayProp.Count > 0)
			{
				foreach (IDisplayProperties props in displayProp)
				{
					if (props is CompositeDisplayProperties)
					{
						bcs = GetBCSfromDisplay((CompositeDisplayProperties)props, bcs);
					}
					if (bcs != null)
					{
						break;
					}
				}
			}
			else
			{
				IList compos = displayProp.CompositeProperties;
				if (compos != null)
				{
					foreach (object component in compos)
					{
						bcs = component as BuildingCodePropertiesIBC;
						if (bcs != null)
						{
							break;
						}

						CompositeDisplayProperties cDP = component as CompositeDisplayProperties;
						if (cDP != null)
						{
							foreach (object cDPComponent in cDP.CompositeProperties)
							{
								bcs = cDPComponent as BuildingCodePropertiesIBC;
								if (bcs != null)
								{
									break;
								}

								DisplayBuildingCodeSettingsUS bcUSSetting = cDPComponent as DisplayBuildingCodeSettingsUS;
								if (bcUSSetting != null)
								{
									bcs = bcUSSetting.Entity as BuildingCodePropertiesIBC;
									if (bcs != null)
									{
										break;
									}
								}
							}
							if (bcs != null)
							{
								break;
							}
						}

						IDisplaySettingProxy proxy = component as IDisplaySettingProxy;
						if (proxy != null)
						{
							bcs = proxy.Component as BuildingCodePropertiesIBC;
							if (bcs != null)
							{
								break;
							}
						}
					}
				}
			}
			
			return bcs;
		}

		/// <summary>
		/// Maps a stored integer to its description. A value with no matching entry falls back to
		/// the first entry's description; for example, choices valued 0, 1 and 2 with i = 5 give
		/// the first entry's text. An empty list, or any exception during the lookup, gives null.
		/// </summary>
		private string ConvertToLoadCombString(ITypeDescriptorContext context, int i)
		{
			try
			{

				if (_choices == null)
				{
					//-- try to get it from the context
					//
					BuildingCodePropertiesIBC bcs = GetBCSFromContext(context);

					if (bcs != null)
					{
						_choices = LoadingIniUtilsNA.GetAvailableLoadCombinationReductionsEx(bcs);
					}
					else
					{
						_choices = new LoadingItem<Int32>[0];
					}
				}

				for (int j = 0; j < _choices.Length; ++j)
				{
					if (_choices[j].Value == i)
					{
						return _choices[j].Description;
					}
				}

				if (_choices.Length == 0)
				{
					return null;
				}
				return _choices[0].Description;

			}
			catch (Exception)
			{
				return null;
			}

		}

		/// <summary>
		/// Looks for building code settings held under truss settings. For a composite instance, it
		/// follows only the first composite property and the first entry of the truss settings'
		/// list. For an array, every element's truss settings are walked. Null is returned as soon
		/// as a DisplayBuildingCodeSettingsUS refers to a different ATruss than the first one seen,
		/// compared by reference. So a selection whose settings point at more than one truss yields
		/// null.
		/// </summary>
		private BuildingCodePropertiesIBC GetTrussBCS(ITypeDescriptorContext context)
		{
			if (context == null) 
				return null;
			
			BuildingCodePropertiesIBC bcs = context.Instance as BuildingCodePropertiesIBC;

			if (bcs == null)
			{
				CompositeDisplayProperties cdp = context.Instance as CompositeDisplayProperties;

				if (cdp == null)
				{
					if (context.Instance is Array)
					{
						ITruss model = null;
						foreach (DisplayPropertiesBase element in (Array)context.Instance)
						{
							cdp = element as CompositeDisplayProperties;

							DisplayBuildingCodeTrussSettings truss = this.GetTrussProperty(cdp);
							if (truss != null)
							{
								CompositeDisplayProperties cdptruss = truss as CompositeDisplayProperties;
								if (cdptruss != null)
								{
									foreach (object component in cdptruss.CompositeProperties)
									{
										DisplayBuildingCodeSettingsUS bcUSSetting = component as DisplayBuildingCodeSettingsUS;
										if (bcUSSetting != null)
										{
											if (model != null)
											{
												if (model != bcUSSetting.ATruss)
												return null;
											}
											else//fist entity
											{
												model = bcUSSetting.ATruss;
											}
											bcs = bcUSSetting.Entity as BuildingCodePropertiesIBC;
											if (bcs != null)
											{
												// This leaves only the component loop. The element
												// loop goes on, so later elements are still checked
												// against model and may replace bcs.
												break;
											}
										}
									}
								}
							}

							IDisplaySettingProxy proxy = element as IDisplaySettingProxy;
							if (proxy != null)
							{
								bcs = proxy.Component as BuildingCodePropertiesIBC;
								if (bcs != null)
								{
									// A proxy hit ends the whole element scan.
									break;
								}
							}
						}
					 }
				}
				else
				{
					IList composites = cdp.CompositeProperties;
					if (composites != null && composites.Count > 0)
					{
						CompositeDisplayProperties cdptruss = composites[0] as CompositeDisplayProperties;
						if (cdptruss != null)
						{
							DisplayBuildingCodeTrussSettings trussSettings = GetTrussProperty(cdptruss);
							IList tComposites = trussSettings != null ? ((CompositeDisplayProperties)trussSettings).CompositeProperties : null;
							if (tComposites != null)
							{
								DisplayBuildingCodeSettingsUS bc = tComposites[0] as DisplayBuildingCodeSettingsUS;
								if (bc != null)
								{
									bcs = bc.Entity as BuildingCodePropertiesIBC;
								}
							}
						}
					}
				}
			}

			return bcs;
		}

		/// <summary>
		/// The loop returns on its first pass, so only the first component at each level is looked
		/// at. It is returned if it is truss settings; otherwise the search descends into it. A
		/// first component that is not a composite ends the search with null.
		/// </summary>
		private DisplayBuildingCodeTrussSettings GetTrussProperty(CompositeDisplayProperties composites)
		{
			if (composites == null)
				return null;
			foreach (object component in composites.CompositeProperties)
			{
				DisplayBuildingCodeTrussSettings truss = component as DisplayBuildingCodeTrussSettings;
				if (truss != null)
				{
					return truss;
				}
				else
				{
					return this.GetTrussProperty(component as CompositeDisplayProperties);
				}
			}

			return null;
		}

		
		/// <summary>
		/// Cache of available reductions. It is null until the first conversion and is never reset
		/// afterwards.
		/// </summary>
		LoadingItem<Int32>[] _choices;
	}
}
