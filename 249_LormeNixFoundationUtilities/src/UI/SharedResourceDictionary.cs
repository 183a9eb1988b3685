/*
 * Loads each resource dictionary URI once per process; later instances with the same Source merge
 * the first loaded instance instead of parsing it again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace LormeNix.Foundation.Utilities.UI
{
	public sealed class SharedResourceDictionary : ResourceDictionary
	{
		private static readonly Dictionary<Uri, ResourceDictionary> _sharedDictionaries = new Dictionary<Uri, ResourceDictionary>();
		private static readonly bool _isInDesignerMode;

		static SharedResourceDictionary()
		{
			// Design mode is read from the property's default metadata, and the cache is bypassed
			// when it is true.
			_isInDesignerMode = (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue;
		}

		public static Dictionary<Uri, ResourceDictionary> SharedDictionaries => _sharedDictionaries;

		private Uri _sourceUri;
		public new Uri Source
		{
			get => _sourceUri;
			set
			{
				_sourceUri = value;

				// On a cache hit, this instance holds nothing of its own and only merges the
				// shared dictionary.
				if (_isInDesignerMode == false && _sharedDictionaries.TryGetValue(_sourceUri, out var resourceDictionary))
				{
					MergedDictionaries.Add(resourceDictionary);
				}
				else
				{
					base.Source = _sourceUri;
					// The cache entry is added only after base.Source has loaded, and the lookup
					// just above keeps Dictionary.Add from meeting a duplicate URI.
					if (_isInDesignerMode == false) _sharedDictionaries.Add(_sourceUri, this);
				}
			}
		}
	}
}
