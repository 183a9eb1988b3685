/*
 * A detail identifier whose display name is whatever string the caller supplies, stored as given,
 * while its polygons go to the base class.
 */
using System.Collections.Generic;
using Daldaren.Geometry;


namespace  Daldaren.Shared.DisplayProperties
{
    public class CustomDetailIdentifier : DetailIdentifier
    {
        string _detailName;


        public CustomDetailIdentifier(string name, List<PolygonN> polygonList) : base(polygonList) {
         
            _detailName = name;
            
        }


        public override string DetailName
        {
            get
            {
                return _detailName;
            }
        }
    }
}
