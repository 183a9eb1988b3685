using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.TransferCenter.SharedTypes;


namespace LormeNix.TransferCenter.Logic;



internal sealed class ProductManager
{
	private readonly XmlSerializer _serializer = new XmlSerializer(typeof(PluginMetadata));
	/// <summary>
	/// Keys ignore case, so paths differing only in letter case share one cache entry.
	/// </summary>
	private readonly Dictionary<string,IReadOnlyList<Product>> _products = new Dictionary<string, IReadOnlyList<Product>>(System.StringComparer.OrdinalIgnoreCase);


	public IEnumerable<Product> Products
	{
		get
		{
			List<Product> products = new List<Product>();

			// Products from all scanned locations with the same display name are merged. Only the
			// highest plug-in assembly version is kept.
			foreach (IGrouping<string, Product> productGrouping in _products.SelectMany(kvp => kvp.Value).GroupBy(p => p.PluginData.DisplayName))
			{
				products.Add(productGrouping.OrderByDescending(p => p.PluginAssemblyName.Version).First());
			}

			return products;
		}
	}


	/// <exception cref="ArgumentNullException">
	/// <paramref name="location"/> is <see langword="null"/></exception>
	/// <exception cref="ArgumentException">
	/// <paramref name="location"/> is empty or white space.</exception>
	/// <exception cref="FormatException">
	/// <paramref name="location"/> is not in the correct format for local directory paths.</exception>
	/// <exception cref="NotSupportedException"><paramref name="location"/> refers to a non-file device, such as
	/// "con:", "com1:", "lpt1:", etc. in an NTFS environment.</exception>
	/// <exception cref="PathTooLongException">
	/// <paramref name="location"/> references a path that exceeds the system-defined maximum length.</exception>
	/// <exception cref="DirectoryNotFoundException"><paramref name="location"/> references a path that doesn't exist.</exception>
	/// <exception cref="IOException">
	/// An error occurred while reading the file.		
	/// </exception>
	/// <exception cref="FileNotFoundException">
	/// <paramref name="location"/> points to a file that doesn't exist.
	/// </exception>
	/// <exception cref="InvalidOperationException">Failed to deserialize an IPluginMetadata, or validate its resulting Plug-In DLL.</exception>
	/// <exception cref="UnauthorizedAccessException">When access to an xml file is denied.</exception>	
	public IReadOnlyCollection<Product> GetProducts(string location)
	{
		// "SearchOnly" bypasses normalization failure and is scanned as its own key. Any other
		// path that fails to normalize yields an empty list.
		if (!Utilities.NormalizePath(ref location) && location != "SearchOnly")
		{
			return System.Array.Empty<Product>();
		}
		else
		{
			// Each location is scanned once; later calls return the cached list even if files
			// change.
			if (!_products.TryGetValue(location, out IReadOnlyList<Product>? products))
			{
				products = DiscoverProducts(location);
				_products.Add(location, products);
			}

			return products;
		}
	}


	private IReadOnlyList<Product> DiscoverProducts(string normalizedPath)
	{
		List<Product> newProducts = new List<Product>();

		// Files are sorted by name, so discovery order is stable.
		foreach (string file in LormeNix.Foundation.Utilities.Files.IOHelper.EnumerateFiles(normalizedPath, "TransferCenterPlugin.*.xml",
			         SearchOption.TopDirectoryOnly).OrderBy(fileName => fileName))
		{
			PluginMetadata metadata = (PluginMetadata)_serializer.DeXmlSerializeObject(file);

			// Metadata with a schema version above 1 is skipped.
			if (metadata.SchemaVersion <= 1)
			{
				Product product = new Product
				{
					PluginData = metadata,
					PluginsPathRoot = normalizedPath,
				};

				product.Resolve();
				// Products that fail to resolve are dropped without error.
				if (product.IsValid)
				{
					newProducts.Add(product);
				}
			}
		}
		// For "SearchOnly", one fixed built-in product is added. Its root replaces the keyword
		// with the programs folder path.
		if (normalizedPath == "SearchOnly")
		{
			PluginMetadata plugindata = new PluginMetadata
				{AssemblyFileName = "LormeNix.TransferCenter.Logic.DLL", ClassName = "1SearchOnly",
					DisplayName = "1SearchOnlytName", SchemaVersion = 1, SuiteId = "1SearchOnlyID", SubLocations = new []{"x"}};
			
			Product product = new Product
			{
				PluginData = plugindata,
				PluginsPathRoot = (normalizedPath.Replace("SearchOnly","C:\\Program Files\\LormeNix\\Transfer Center\\Programs")),
			};

			product.Resolve();
			if (product.IsValid)
			{
				newProducts.Add(product);
			}
		}
		return newProducts;
	}
}
