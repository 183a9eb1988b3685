/*
 * Maps material category ids to lists of application category keys. A Builder resolves raw ids
 * into AppCatKey entries through a shared factory, then hands its dictionary to this read-only
 * lookup.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Materials.ModelProvider
{
	class AppCatDictionary
	{
		public AppCatList.Factory KeyListFactory
		{
			get
			{
				return _keyListFactory;
			}
		}

		private AppCatDictionary( AppCatList.Factory keyListFactory, Dictionary< Guid, AppCatList > appCatLists )
		{
			_keyListFactory = keyListFactory;
			_appCatLists = appCatLists;
		}

		public AppCatList this[ Guid id ]
		{
			get
			{
				AppCatList currentAppCatList;
				if( _appCatLists.TryGetValue( id, out currentAppCatList ) )
				{
					return currentAppCatList;
				}
				else
				{
					// Unknown ids get the factory's Empty list instead of an exception or null.
					return _keyListFactory.Empty;
				}
			}
		}

		public class Builder
		{
			public Builder( AppCatList.Factory keyListFactory )
			{
				_keyListFactory = keyListFactory;
				_appCatLists = new Dictionary< Guid, AppCatList >( );
			}

			public void Add( Guid matCatId, IEnumerable< Guid > appCatIds )
			{
				List< AppCatKey > _appCatKeys = new List<AppCatKey>();
				foreach( Guid appCatId in appCatIds )
				{
					AppCatKey appCat = _keyListFactory.GetKey( appCatId );

					// Ids the factory cannot resolve are dropped, so a list can be shorter than
					// its input.
					if( appCat != null )
					{
						_appCatKeys.Add( appCat );
					}
				}

				AppCatList appCatList = _keyListFactory.Create( _appCatKeys );
				_appCatLists.Add( matCatId, appCatList );
			}

			public AppCatDictionary Create( )
			{
				// The dictionary is handed over, not copied, so Add calls made after Create still
				// show up in the result.
				return new AppCatDictionary( _keyListFactory, _appCatLists );
			}

			AppCatList.Factory _keyListFactory;
			Dictionary< Guid, AppCatList > _appCatLists;
		}

		readonly Dictionary<Guid, AppCatList> _appCatLists;
		readonly AppCatList.Factory _keyListFactory;
	}
}
