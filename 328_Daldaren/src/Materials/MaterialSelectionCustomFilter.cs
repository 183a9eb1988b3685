/*
 * Decides material visibility by calling a predicate supplied at construction.
 */
using System;

namespace Daldaren.Materials
{
    public class MaterialSelectionCustomFilter : MaterialSelectionFilterBase
    {
        private Predicate<IInventoryMaterial> _materialFilterHandler;

        public Predicate<IInventoryMaterial> MaterialFilterHandler { get { return _materialFilterHandler; } }

        public MaterialSelectionCustomFilter(Predicate<IInventoryMaterial> materialFilterHandler)
        {
            // Rejecting null here lets IsMaterialVisible call the handler without checking it.
            if (materialFilterHandler == null)
            {
                throw new ArgumentNullException("materialFilterHandler", "Must specify valid, non null, predicate handler");
            }
            _materialFilterHandler = materialFilterHandler;
        }

        public override bool IsMaterialVisible(IInventoryMaterial material)
        {
            // The predicate's result is the answer, and any exception it throws propagates.
            return MaterialFilterHandler(material);
        }
    }
}
