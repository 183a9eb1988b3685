/*
 * Base type for a named detail: a subclass supplies DetailName, and the constructor keeps the
 * caller's polygon list by reference. PolygonList returns that same list instance rather than a
 * copy.
 */
using Daldaren.Geometry;
using System.Collections.Generic;

namespace Daldaren.Shared
{
   public abstract class DetailIdentifier
   {
      //--------------------------------------
      #region FIELDS
      private List<PolygonN> _polygonList;
      #endregion
      //--------------------------------------
      #region PROPS
      public abstract string DetailName { get; }

      public DetailIdentifier( List<PolygonN> polyList )
      {
         _polygonList = polyList;
      }

      public List<PolygonN> PolygonList
      {
         get { return _polygonList; }
      }
      #endregion
      //--------------------------------------
   }
}
