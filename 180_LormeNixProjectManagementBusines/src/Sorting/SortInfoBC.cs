/*
 * Reads, saves and deletes SortInfo records through a SortInfoDAC for callers that pass a
 * CustomFunction value and an object array to ExecuteNonEntityBCMethod. Each case checks the array
 * with ParameterVerifier, casts its elements and hands them to a private method that forwards to
 * the DAC. Reads return the DAC's results as they are, while saves and deletes catch exceptions
 * and return them as BrokenRule lists. The DAC is recreated whenever DataContext is set, so calls
 * follow the latest context.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Sorting;
using LormeNix.ProjectManagement.DataAccess.Sorting;

namespace LormeNix.ProjectManagement.BusinessLogic.Sorting
	{
	[NonEntityBC]
	public class SortInfoBC : BaseNonEntityBC
		{
		/// <summary>
		/// Rebuilt by ResetDAC from the constructor and from the DataContext setter; every custom
		/// function goes through it.
		/// </summary>
		private SortInfoDAC _dac;

		public SortInfoBC()
			{
			ResetDAC();
			}

		public override IDataContext DataContext
			{
			set
				{
				base.DataContext = value;
				// Must follow the base assignment so the new DAC is built with the context just
				// set; called first, it would keep the old context.
				ResetDAC();
				}
			}

		public enum CustomFunction
			{
			GetSortInfoForProject,
			GetSortInfoForChildrenOfEntity,
			SaveSortInfo,
			DeleteSortInfo,
			}

		public override object ExecuteNonEntityBCMethod( Enum customFunction, params object[] parameters )
			{
			ParameterVerifier.VerifyEnumType<CustomFunction>( customFunction );
			var function = ( CustomFunction )customFunction;

			object result = null;
			switch ( function )
				{
				case CustomFunction.GetSortInfoForProject:
					// The array must hold exactly a long project id and then a bool, in that
					// order, for the casts below to hold.
					ParameterVerifier.VerifyParametersEnum<CustomFunction, long, /* Project Dbid */ bool /* includeItemsAndSets */>( function, parameters );
					result = GetSortInfoForProject( ( long )parameters[0], ( bool )parameters[1] );
					break;

				case CustomFunction.GetSortInfoForChildrenOfEntity:
					// Expected order is entityId, entityType, childType, includeItemsAndSets; the
					// casts in the call below index the array in this same order.
					var types = new Type[] { typeof( long ), /* entityId */
												typeof( Type ), /* entityType */
												typeof( Type ), /* childType */
												typeof( bool ) }; /* includeItemsAndSets */

					ParameterVerifier.VerifyParametersEnum<CustomFunction>( function, parameters, types );
					result = GetSortInfoForChildrenOfEntity( ( long )parameters[0], ( Type )parameters[1], ( Type )parameters[2], ( bool )parameters[3] );
					break;

				case CustomFunction.SaveSortInfo:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IEnumerable<SortInfo>>( function, parameters );
					result = SaveSortInfo( ( IEnumerable<SortInfo> )parameters[0] );
					break;

				case CustomFunction.DeleteSortInfo:
					ParameterVerifier.VerifyParametersEnum<CustomFunction, IEnumerable<SortInfo>>( function, parameters );
					result = DeleteSortInfo( ( IEnumerable<SortInfo> )parameters[0] );
					break;

				default:
					// Unknown enum values land here; if this call returns, the method returns
					// null.
					ParameterVerifier.VerifyNotImplementedFunction( function, this );
					break;
				}
			return result;
			}

		private IEnumerable<SortInfo> GetSortInfoForProject( long projectDbId, bool includeItemsAndSets )
			{
			return _dac.GetSortInfoForProject( projectDbId, includeItemsAndSets );
			}

		private IEnumerable<SortInfo> GetSortInfoForChildrenOfEntity( long entityId, Type entityType, Type childType, bool includeItemsAndSets )
			{
			return _dac.GetSortInfoForChildrenOfEntity( entityId, entityType, childType, includeItemsAndSets );
			}

		private IList<BrokenRule> SaveSortInfo( IEnumerable<SortInfo> sortInfo )
			{
			var brokenRules = new List<BrokenRule>();
			try
				{
				_dac.SaveSortInfo( sortInfo );
				}
			catch ( Exception ex )
				{
				// A failing save becomes a single BrokenRule from HandleException; an empty list
				// means the DAC call completed.
				brokenRules.Add( HandleException( ex ) );
				}
			return brokenRules;
			}

		private IList<BrokenRule> DeleteSortInfo( IEnumerable<SortInfo> sortInfo )
			{
			var brokenRules = new List<BrokenRule>();
			try
				{
				_dac.DeleteSortInfo( sortInfo );
				}
			catch ( Exception ex )
				{
				brokenRules.Add( HandleException( ex ) );
				}
			return brokenRules;
			}

		private void ResetDAC()
			{
			_dac = new SortInfoDAC( DataContext );
			}
		}
	}
