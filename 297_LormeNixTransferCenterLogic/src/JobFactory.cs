/*
 * Gathers products into per-suite templates, each holding the suite's products and the schemes
 * fetched for that suite. From these it builds the list of scheme choices that a user picks from,
 * then creates a JobConfiguration for the chosen product and scheme. Selecting a scheme swaps the
 * product list, which in turn reselects a product. A flag keeps that chain from raising
 * ConfigurationChanged more than once. Command-line values from TransferCenterArgs can preselect
 * the product and override the job path while Argsran is false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LormeNix.Foundation.Utilities;
using LormeNix.TransferCenter.Logic.Properties;
using LormeNix.TransferCenter.SharedTypes;
using Product = LormeNix.TransferCenter.SharedTypes.Product;


namespace LormeNix.TransferCenter.Logic;



/// <summary>
/// Manages the state of the the configuration and creation of a new job.
/// </summary>
internal sealed class JobFactory : Observable
{
	private readonly LinkGateway? _linkGateway;
	
	/// <summary>
	/// Raised after a scheme selection finishes, after a product selection made on its own and
	/// after schemes are reloaded.
	/// </summary>
	public event EventHandler? ConfigurationChanged;


	/// <summary>
	/// Keyed by suite id, so products from the same suite share one template and one scheme
	/// request.
	/// </summary>
	private readonly Dictionary<string,SuiteJobTemplate> _suiteJobTemplates = new Dictionary<string, SuiteJobTemplate>();

#pragma warning disable CA1508	// Bug: Avoid calls that are always false -> IEnumerable.FirstOrDefault asserts false when first condition is met.
	private IReadOnlyCollection<SchemeConfiguration> _schemeConfigurations = Array.Empty<SchemeConfiguration>();
#pragma warning restore CA1508


#pragma warning disable CA1508	// Bug: Avoid calls that are always false -> _selectedSchemeConfiguration.SuiteId is not null when if condition reach code.
	private SchemeConfiguration? _selectedSchemeConfiguration;
	private Product? _selectedProduct;
	private ICollection<Product> _products = Array.Empty<Product>();
#pragma warning restore CA1508

	/// <summary>
	/// True only while SelectedSchemeConfiguration swaps Products, so the product change that
	/// follows does not raise its own ConfigurationChanged.
	/// </summary>
	private bool _isSchemeConfigurationChanging;
	private readonly TransferCenterArgs? _tcargs;

	public JobFactory()
	{
	}


	/// <exception cref="ArgumentNullException">
	/// <paramref name="configuration"/> is <see langword="null"/> or
	/// <paramref name="linkGateway"/> is <see langword="null"/> or
	/// <paramref name="tcargs"/> is <see langword="null"/>
	/// </exception>
	public JobFactory(Configuration configuration, LinkGateway linkGateway, TransferCenterArgs tcargs)
	{
		if (configuration == null)
		{
			throw new ArgumentNullException(nameof(configuration));
		}

		_linkGateway = linkGateway ?? throw new ArgumentNullException(nameof(linkGateway));
		_tcargs = tcargs ?? throw new ArgumentNullException(nameof(tcargs));

		// AddProduct fetches schemes the first time a suite id is seen, so each suite is queried
		// once here.
		foreach (Product product in configuration.GetProducts())
		{
			AddProduct(product);
		}

		// With several suites each choice carries its suite id, giving display names such as
		// "Suite: Scheme". With one suite the id is left empty, and CreateJob and the scheme
		// setter then ignore it. Assigning the list also selects its first entry.
		SchemeConfigurations = (_suiteJobTemplates.Count > 1 ?
			_suiteJobTemplates.SelectMany(kvp => kvp.Value.Schemes.Select(s => new SchemeConfiguration(kvp.Key, s.Name))) :
			_suiteJobTemplates.Take(1).SelectMany(kvp => kvp.Value.Schemes.Select(s => new SchemeConfiguration(s.Name)))).ToArray();
	}


	public SchemeConfiguration? SelectedSchemeConfiguration
	{
		get => _selectedSchemeConfiguration;
		set
		{
			// The selection changes only on a different reference. An equal but separate
			// SchemeConfiguration still counts as a change.
			if (!ReferenceEquals(_selectedSchemeConfiguration, value))
			{
				_isSchemeConfigurationChanging  = true;
				_selectedSchemeConfiguration = value;
			
				if (_suiteJobTemplates.Count == 1)
				{
					// A single suite owns every product, so its list is used whatever the selected
					// entry's SuiteId is.
					Products = _suiteJobTemplates.First().Value.Products;
				}
				else
				{
					if (_suiteJobTemplates.TryGetValue(_selectedSchemeConfiguration!.SuiteId!,out SuiteJobTemplate? productListProduct))
					{
						Products  = productListProduct.Products;
					}
					else
					{
						Products = null;
					}
				}	
				
				OnPropertyChanged(nameof(SelectedSchemeConfiguration));
				
				// The flag is cleared before the event so that a later product change made
				// directly raises its own event again.
				_isSchemeConfigurationChanging = false;
				OnConfigurationChanged();
			}
		}
	}


	public IReadOnlyCollection<SchemeConfiguration> SchemeConfigurations
	{
		get => _schemeConfigurations;
		private set
		{
			if (SetObject(ref _schemeConfigurations, value ?? Array.Empty<SchemeConfiguration>()))
			{
				// Selecting the first entry starts the chain: Products is replaced, then a product
				// is chosen. With an empty list this selects null.
				SelectedSchemeConfiguration = _schemeConfigurations.FirstOrDefault();
			}
		}
	}



	public Product? SelectedProduct
	{
		get => _selectedProduct;
		set
		{
			// SetObject returning false means the same product was set again, so no event is
			// raised.
			if (SetObject(ref _selectedProduct, value) && !_isSchemeConfigurationChanging)
			{
				OnConfigurationChanged();
			}
		}
	}

	public ICollection<Product> Products
	{
		get => _products;
		private set
		{
			if (SetObject(ref _products, value ?? Array.Empty<Product>()))
			{
				// Until Argsran is set, the "Product" command-line value picks the first product
				// whose DisplayName contains it. When the parameter is absent, the fixed text
				// "notthere" is searched instead.
				if (TransferCenterArgs.Argsran == false)
				{
					string? paramvalue = _tcargs.CMDParamVal("Product");
					Product? pitem = _products.FirstOrDefault(s => s.DisplayName.Contains(paramvalue ?? "notthere"));
					if (pitem != null)
					{
						SelectedProduct = pitem;
						// Stores the position of the match in the array built from the current
						// product list.
						TransferCenterArgs.Productindex =
							Array.FindIndex(_products.ToArray(),
								x => x.DisplayName.Contains(paramvalue ?? "notthere"));
					}
					else
					{
						SelectedProduct = _products.FirstOrDefault();
					}
				}
				else
				{
					SelectedProduct = _products.FirstOrDefault();
				}
			}
		}
	}

	/// <summary>
	/// Creates a new job with the specified configuration.
	/// return <see langword="null"/> if no product or scheme configuration is selected,
	/// or if no matching scheme is found.
	/// </summary>
	/// <exception cref="ArgumentException">
	/// Path is a zero-length string, contains only white space, or contains one or more invalid characters
	/// </exception>
	/// <exception cref="PathTooLongException">
	/// In the .Net Directory.GetFiles method, the specified path, file name, or both exceed the system-defined maximum length
	/// </exception>
	public JobConfiguration? CreateJob()
	{
		// Both a product and a scheme choice are needed; otherwise the result is null.
		if (_selectedProduct != null && _selectedSchemeConfiguration != null)
		{
			SuiteJobTemplate? productListProduct; 
			switch (_suiteJobTemplates.Count)
			{
				case 0:
					return null;
				case 1:
					productListProduct = _suiteJobTemplates.First().Value;
					break;
				default:
					// With several suites, a SuiteId that matches no template yields null instead
					// of a job.
					if (!_suiteJobTemplates.TryGetValue(_selectedSchemeConfiguration.SuiteId!,
						    out productListProduct))
					{
						return null;
					}

					break;
			}

			// Schemes are matched by exact name within the chosen suite. If there is no match, the
			// method falls through to null.
			Scheme? scheme = productListProduct.Schemes.FirstOrDefault(s => s.Name == _selectedSchemeConfiguration.SchemeName);
			
			if (scheme != null)
			{
				// While Argsran is false, products whose DisplayName contains "Structure" take the
				// first file in the JobPath directory whose path contains ".mmdl". First throws
				// when there is none. Other products use the JobPath value when it is given and
				// keep the scheme's own path when it is null.
				if (_selectedProduct.DisplayName.Contains("Structure") &&
				    TransferCenterArgs.Argsran == false)
				{
					string[] names = Directory.GetFiles(_tcargs.CMDParamVal("JobPath"));
					scheme.DefaultJobPath = names.First(s => s.Contains(".mmdl"));
				}
				else if (_selectedProduct.DisplayName.Contains("Structure") == false &&
				          TransferCenterArgs.Argsran  == false)
				{
					scheme.DefaultJobPath = _tcargs.CMDParamVal("JobPath") ?? scheme.DefaultJobPath;
				}

				// DefaultJobPath was set on the template's Scheme object above, before that scheme
				// is handed to the new JobConfiguration.
				return new JobConfiguration(_selectedProduct, scheme);
			}
		}

		return null;
	}

	/// <exception cref="ArgumentNullException">
	/// SuiteId is <see langword="null"/>
	/// </exception>
	private bool AddProduct(Product product)
	{
		// The null-forgiving operator assumes every product carries a suite id, which is used as
		// the dictionary key.
		string id = product.PluginData.SuiteId!;
		if (!_suiteJobTemplates.TryGetValue(id, out SuiteJobTemplate? productListProduct))
		{
			if (_linkGateway != null)
			{
				SchemesRequest request = new SchemesRequest {SuiteId = id};
				productListProduct = new SuiteJobTemplate
				{
					Schemes = _linkGateway.LinkService.GetSchemes(request).Schemes.ToArray()
				};
			}


			_suiteJobTemplates.Add(id, productListProduct);
		}

		// Returns false when this product is already in the suite's set.
		return productListProduct.Products.Add(product);
	}

	public void ResetSchemes()
	{
		if (_linkGateway != null)
		{
			SchemesRequest request = new SchemesRequest();
			// One request object is reused, with its SuiteId changed before each call. Only the
			// Schemes arrays are replaced; SchemeConfigurations stays as built in the constructor.
			foreach (KeyValuePair<string, SuiteJobTemplate> kvp in _suiteJobTemplates)
			{
				request.SuiteId = kvp.Key;
				kvp.Value.Schemes = _linkGateway.LinkService.GetSchemes(request).Schemes.ToArray();
			}

			OnConfigurationChanged();
		}
	}

	private void OnConfigurationChanged()
	{
		ConfigurationChanged?.Invoke(this, new EventArgs());
	}

	/// <summary>
	/// Identifies one scheme choice by suite id and scheme name. The suite id is empty when only
	/// one suite exists.
	/// </summary>
	public class SchemeConfiguration : ObservableObject
	{
		private readonly string _suiteId;
		private readonly string _schemeName;
		private readonly string _displayName;

		/// <exception cref="ArgumentNullException">
		/// <paramref name="schemeName"/> is <see langword="null"/> or white space</exception>
		internal SchemeConfiguration(string schemeName)
			: this(null, schemeName)
		{
		}

		/// <exception cref="ArgumentNullException">
		/// <paramref name="schemeName"/> is <see langword="null"/> or white space</exception>
		internal SchemeConfiguration(string? suiteId, string schemeName)
		{
			if (string.IsNullOrWhiteSpace(schemeName))
			{
				throw new ArgumentNullException(nameof(schemeName));
			}

			_suiteId = suiteId ?? string.Empty;
			_schemeName = schemeName;
			// Without a suite id the display name is the scheme name alone. Otherwise the resource
			// "DisplayName_{suiteId}" is looked up, falling back to the raw id. For example, suite
			// "A" with no resource and scheme "Std" gives "A: Std".
			_displayName = string.IsNullOrWhiteSpace(suiteId) ?
				schemeName :
				(Resources.ResourceManager.GetString($"DisplayName_{suiteId}", Resources.Culture) ?? suiteId) + ": " + schemeName;
		}

		public string DisplayName => _displayName;

		public string SuiteId => _suiteId;

		public string SchemeName => _schemeName;
	}

	/// <summary>
	/// Manages the relationship between schemes and products within a suite
	/// </summary>
	private class SuiteJobTemplate : Observable
	{
		private readonly HashSet<Product> _products = new HashSet<Product>();
		/// <summary>
		/// Setting null stores an empty array, so Schemes never returns null.
		/// </summary>
		private Scheme[] _schemes = Array.Empty<Scheme>();

		public HashSet<Product> Products => _products;

		public Scheme[] Schemes
		{
			get => _schemes;
			set => SetObject(ref _schemes, value ?? Array.Empty<Scheme>());
		}
	}
}
