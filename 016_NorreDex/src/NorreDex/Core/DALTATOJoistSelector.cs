/*
 * Returns copies of the joist products from DataServer.GetJoists that match optional manufacturer,
 * series and product-name filters, and DALTATOManufacturerProduct is the plain record each match
 * is copied into. Each filter is an exact, case-sensitive comparison that is skipped when its
 * argument is an empty string, so a call with no arguments returns every product.
 */
using System.Collections.Generic;
using NorreDex.Core.Algorithm;
using NorreDex.Core.Data;

namespace NorreDex.Core
{
    public class DALTATOJoistSelector
    {
        public List<DALTATOManufacturerProduct> GetManufacturerProducts(
            string manufacturer = "",
            string serie = "",
            string name = "")
        {
            List<DALTATOManufacturerProduct> products = DataServer.GetJoists();
            List<DALTATOManufacturerProduct> outProducts = new List<DALTATOManufacturerProduct>();

            // A product is kept only if it passes all three filters. A null argument does not
            // count as empty: it keeps only products whose matching field is also null.
            foreach (DALTATOManufacturerProduct product in products)
            {
                if ((manufacturer != "") && (product.Manufacturer != manufacturer))
                    continue;

                if ((serie != "") && (product.Series != serie))
                    continue;

                if ((name != "") && (product.Product != name))
                    continue;

                if (product != null)
                {
                    // Each match is copied field by field, so callers can change the returned
                    // objects without touching the objects in the list GetJoists returned.
                    DALTATOManufacturerProduct tmp_p = new DALTATOManufacturerProduct();

                    tmp_p.Manufacturer = product.Manufacturer;
                    tmp_p.Series = product.Series;
                    tmp_p.Product = product.Product;
                    tmp_p.Width = product.Width;
                    tmp_p.Depth = product.Depth;
                    tmp_p.FlangeThickness = product.FlangeThickness;
                    tmp_p.Material = product.Material;

                    outProducts.Add(tmp_p);
                }
            }

            return outProducts;
        }
    }

    public class DALTATOManufacturerProduct
    {
        public double Width { get; set; }
        public double Depth { get; set; }
        public JoistSelectorSpecies Material { get; set; }
        public double FlangeThickness { get; set; }
        public string Manufacturer { get; set; }
        public string Series { get; set; }
        public string Product { get; set; }
    }
}
