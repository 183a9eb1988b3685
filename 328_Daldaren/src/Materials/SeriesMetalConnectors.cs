/*
 * Looks up metal connector series by ID in a dictionary supplied at construction. For an ID that
 * isn't in the dictionary, it hands out a placeholder series named "Missing" with the unknown
 * manufacturer, creating each placeholder once and remembering it.
 */
using System;
using System.Collections.Generic;

namespace Daldaren.Materials
{
   [Serializable]
   public class SeriesMetalConnectors
   {
      private Dictionary<Guid, MetalConnectorSeries> _seriesDictionary;
      /// <summary>
      /// Holds the placeholders created by the indexer, so repeated lookups of the same missing ID
      /// return the same instance.
      /// </summary>
      private List<MetalConnectorSeries> _listOfMissing;

      internal SeriesMetalConnectors(Dictionary<Guid, MetalConnectorSeries> seriesDictionary)
      {
         _seriesDictionary = seriesDictionary;
         _listOfMissing = new List<MetalConnectorSeries>();
      }

      internal MetalConnectorSeries this[Guid id]
      {
         get
         {
            if (_seriesDictionary.ContainsKey(id))
            {
               return _seriesDictionary[id];
            }

            foreach (MetalConnectorSeries series in _listOfMissing)
            {
               if (series.ID == id)
               {
                  return series;
               }
            }
            // Placeholders go only into this list, not into _seriesDictionary, so each later
            // lookup of the ID falls through to the list scan.
            MetalConnectorSeries newSeries = new MetalConnectorSeries(id, "Missing", Repository.UnknownManufacturer);
            _listOfMissing.Add(newSeries);
            return newSeries;
         }
      }
   }
}
