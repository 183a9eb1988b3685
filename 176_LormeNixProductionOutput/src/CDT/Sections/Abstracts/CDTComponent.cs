/*
 * Holds the common shape of a CDT output component: an axis-aligned box given by its minimum
 * corner and its extents, a name, and two member lists. Subclasses fill these fields in their
 * constructors and render them through Write, which takes a caller-supplied index alongside the
 * writer.
 */
using LormeNix.Production.Output.CDT.Helpers;
using LormeNix.Production.Output.Helpers;
using LormeNix.ProductionShared.DriverControlInterfaces.AssemblyData;
using LormeNix.ProductionShared.DriverControlInterfaces.MemberData;
using System.Collections.Generic;

namespace LormeNix.Production.Output.CDT.Sections.Abstracts
{
   public abstract class CDTComponent
   {

      protected  double _length;
      protected  double _width;
      protected  double _thickness;

      protected  double _minX;
      protected  double _minY;
      protected  double _minZ;

      protected string _name;

      /// <summary>
      /// Neither list is created here. Both stay null until a subclass or caller assigns them.
      /// </summary>
      protected List<CDTMember> _members;
      protected List<CDTMember> _excludedMembers;


      public CDTComponent()
      {
      }

      public double Length
      {
         get { return _length; }
         set { _length = value; }
      }
      public double Width
      {
         get { return _width; }
         set { _width = value; }
      }
      public double Thickness
      {
         get { return _thickness; }
         set { _thickness = value; }
      }


      public double MinX
      {
         get { return _minX; }
         set { _minX = value; }
      }
      /// <summary>
      /// The maximum is derived rather than stored, as MaxY and MaxZ are from Width and Thickness.
      /// MinX 10 with Length 96 gives MaxX 106, and changing either value moves it.
      /// </summary>
      public double MaxX
      {
         get { return _minX + _length; }
      }
      public double MinY
      {
         get { return _minY; }
         set { _minY = value; }
      }
      public double MaxY
      {
         get { return _minY + _width; }
      }
      public double MinZ
      {
         get { return _minZ; }
         set { _minZ = value; }
      }
      public double MaxZ
      {
         get { return _minZ + _thickness; }
      }

      public string Name
      {
         get { return _name; }
         set { _name = value; }
      }

      public List<CDTMember> Members
      {
         get { return _members; }
         set { _members = value; }
      }

      public List<CDTMember> ExcludedMembers
      {
         get { return _excludedMembers; }
         set { _excludedMembers = value; }
      }

      /// <summary>
      /// Each subclass emits its own record format. The index comes from the caller for each
      /// component written.
      /// </summary>
      public abstract void Write(int index, CDTWriter writer);
   }
}
