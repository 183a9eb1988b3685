/*
 * Models a polygon as an ordered array of points. It offers a tolerance-based point-by-point
 * comparison, an area calculation, a comma-separated text form and enumeration over the points.
 * Point order matters throughout: Same compares by index and Area walks neighbours in sequence.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace LormeNix.Materials.Model
{
   public class Shape : IEnumerable<Shape.Point>
   {
      public class Point
      {
         public float X
         {
            get { return _x; }
         }

         public float Y
         {
            get { return _y; }
         }

         public Point(float x, float y)
         {
            _x = x;
            _y = y;
         }

         /// <summary>
         /// The bound is inclusive on each axis: with tol 0.5, the points (1,1) and (1.5,1) still
         /// match.
         /// </summary>
         public bool Same(Point point, float tol)
         {
            return ((Math.Abs(_x - point._x) <= tol) && (Math.Abs(_y - point._y) <= tol));
         }

         readonly float _x;
         readonly float _y;
      }

      public int Count
      {
         get { return _points.Length; }
      }

      public Shape(Point[] points)
      {
         // The array is kept by reference, so later writes to it by the caller show through this
         // shape.
         _points = points;
      }

      public bool Same(Shape shape, float tol)
      {
         if (ReferenceEquals(this, shape))
            return true;

         if (_points.Length != shape._points.Length)
         {
            return false;
         }

         // The same polygon starting at a different vertex, or listed in reverse, does not match.
         for (int i = 0; i < _points.Length; i++)
         {
            if (!(_points[i].Same(shape._points[i], tol)))
            {
               return false;
            }
         }
         return true;
      }

      public float Area()
      {
         float ret = 0;
         int NumPoints = _points.Length;
         if (NumPoints < 3)
         {
            // Points don't make a polygon; no area.
            return ret;
         }

         int iLast = NumPoints - 1;
         // Shoelace sum with wrap-around neighbours. For the unit square (0,0),(1,0),(1,1),(0,1)
         // the terms are 0, -1, -1 and 0, giving |-2|/2 = 1. Abs makes clockwise and
         // counter-clockwise order give the same area.
         ret = _points[0].X * (_points[iLast].Y - _points[1].Y);
         for (int i = 1; i < iLast; i++)
            ret += _points[i].X * (_points[i - 1].Y - _points[i + 1].Y);
         ret += _points[iLast].X * (_points[iLast - 1].Y - _points[0].Y);
         ret = Math.Abs(ret) / 2.0f;
         return ret;
      }

      public string GetPolygonString()
      {
         StringBuilder sb = new StringBuilder();
         foreach (Point point in _points)
         {
            sb.AppendFormat("{0}, {1},", point.X, point.Y);
         }
         // Points (1,2),(3,4) give "1, 2,3, 4"; an empty shape gives an empty string.
         return sb.ToString().TrimEnd(new[] { ',' });
      }

      public IEnumerator<Point> GetEnumerator()
      {
         foreach (Point point in _points)
         {
            yield return point;
         }
      }

      IEnumerator IEnumerable.GetEnumerator()
      {
         return GetEnumerator();
      }

      readonly Point[] _points;
   }
}
