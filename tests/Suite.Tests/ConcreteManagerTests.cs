extern alias concrete;

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using concrete::Daldaren.EntityManager.Concrete;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// Parts 195 and 210 (Daldaren.EntityManager.Concrete.dll, the concrete add-in): found in
    /// Addins/ by its [Entity] manager, and the concrete pad's solid. The add-in is referenced under an
    /// alias: its manager's namespace EntityManagers would hide the ServiceInterfaces class of that name.
    /// </summary>
    public class ConcreteManagerTests
    {
        [Fact]
        public void TheAddinsConcreteManagerNamesItsKind()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Addins", "Daldaren.EntityManager.Concrete.dll");
            Type manager = Assembly.LoadFrom(file).GetTypes().Single(type => type.GetCustomAttribute<EntityAttribute>() != null);
            EntityAttribute kind = manager.GetCustomAttribute<EntityAttribute>();

            Assert.Equal("EntityManagers.ConcreteManager", manager.FullName);
            Assert.Equal("Concrete", kind.Name);
            Assert.Equal(typeof(ConcreteEntity).FullName, kind.EntityType.FullName);
            Assert.Equal(700, kind.Order);
            Assert.Equal(1, kind.Version);
        }

        [Fact]
        public void TheInputCommandIsTheManagersAndRunsOnceRouted()
        {
            var manager = new concrete::EntityManagers.ConcreteManager(null);
            manager.AddCommands();
            Daldaren.Shared.Command input = manager.AllValidCommands[0];

            Assert.True(manager.IsMyCommand(input.CommandID));
            Assert.False(manager.IsMyCommand(input.CommandID + 1));
            Assert.False(manager.HasActiveCommand());
            Assert.False(manager.RouteCommand(new Daldaren.Shared.Command(), Daldaren.Shared.ViewType.Plan));

            Assert.True(manager.RouteCommand(input, Daldaren.Shared.ViewType.Plan));
            Assert.True(manager.HasActiveCommand());
            Assert.Equal(input.CommandID, manager.GetCurrentCommandID());
        }

        [Fact]
        public void APadIsASolidFromItsElevationUpByItsDepth()
        {
            var pad = new ConcreteEntity
            {
                PlanPolygon = new PolygonN(new FPoint(0, 0), new FPoint(10, 0), new FPoint(10, 10), new FPoint(5, 10), new FPoint(0, 10)),
                Properties = new ConcreteProperties { Depth = 4f, Elevation = -12f }
            };

            ContactSurfaceCollection surfaces = pad.ContactSurfaces;

            // The point on the straight top side drops out: four sides, then the top and the bottom.
            Assert.Equal(6, surfaces.Count);
            ContactSurface top = surfaces.GetTopSurfaceFace();
            Assert.Equal(-8f, top.MaxHeight);
            Assert.Equal(-8, top.Weight);
            ContactSurface bottom = surfaces.Single(surface => surface.Face == ContactFaceType.Bottom);
            Assert.Equal(-12f, bottom.MaxHeight);
            Assert.Equal(7, bottom.Weight);
            Assert.Equal(4, bottom.Length);
        }

        [Fact]
        public void ATooThinOutlineHasNoSolid()
        {
            var pad = new ConcreteEntity { PlanPolygon = new PolygonN(new FPoint(0, 0), new FPoint(5, 0), new FPoint(10, 0)) };

            Assert.Null(pad.ContactSurfaces);
        }
    }
}
