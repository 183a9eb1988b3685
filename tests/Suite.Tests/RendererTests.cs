using LormeNix.Utilities.Renderer;
using Xunit;

namespace Suite.Tests
{
    public class RendererTests
    {
        static Model TriangleModel()
        {
            var mesh = new MeshData(PrimitiveType.Triangle, 3, MeshDataFlags.None);
            mesh.Vertices[0] = new Vector3(0, 0, 0);
            mesh.Vertices[1] = new Vector3(2, 0, 0);
            mesh.Vertices[2] = new Vector3(0, 2, 0);
            var model = new Model("triangle");
            model.Meshes.Add(mesh);
            return model;
        }

        static readonly Vector3 Down = new Vector3(0, 0, -1);

        [Fact]
        public void SceneWithOneTrianglePicksItAndBoundsIt()
        {
            var scene = new Scene();
            var model = TriangleModel();
            scene.Add(model);

            var hits = scene.Pick(new Vector3(0.5f, 0.5f, 5), Down).AllHitTests;
            Assert.Single(hits);
            Assert.Same(model, hits[0].HitModel);
            Assert.Equal(5f, hits[0].Distance, 4);
            Assert.True(hits[0].WorldTransform.IsIdentity);

            // Beside the triangle (past its long edge) and pointing away from it: no hit.
            Assert.Empty(scene.Pick(new Vector3(1.5f, 1.5f, 5), Down).AllHitTests);
            Assert.Empty(scene.Pick(new Vector3(0.5f, 0.5f, 5), new Vector3(0, 0, 1)).AllHitTests);

            Assert.Equal(new BoundingBox(0, 0, 0, 2, 2, 0), scene.GetBounds());
        }

        [Fact]
        public void ParentAndChildTransformsMovePickingAndBounds()
        {
            var scene = new Scene();
            var parent = new Model("parent") { Transform = Matrix.Translation(10, 0, 0) };
            var child = TriangleModel();
            child.Transform = Matrix.Translation(0, 10, 0);
            parent.Add(child);
            scene.Add(parent);

            var hits = scene.Pick(new Vector3(10.5f, 10.5f, 5), Down).AllHitTests;
            Assert.Single(hits);
            Assert.Same(child, hits[0].HitModel);
            Assert.Equal(10f, hits[0].WorldTransform.M41, 4);
            Assert.Equal(10f, hits[0].WorldTransform.M42, 4);
            Assert.Empty(scene.Pick(new Vector3(0.5f, 0.5f, 5), Down).AllHitTests);

            Assert.Equal(new BoundingBox(10, 10, 0, 12, 12, 0), scene.GetBounds());
        }

        [Fact]
        public void HiddenOrUnpickableModelsAndTheirChildrenAreNotHit()
        {
            var parent = TriangleModel();
            parent.Add(TriangleModel());
            var scene = new Scene();
            scene.Add(parent);
            Assert.Equal(2, scene.Pick(new Vector3(0.5f, 0.5f, 5), Down).AllHitTests.Count);

            parent.IsPickable = false;
            Assert.Empty(scene.Pick(new Vector3(0.5f, 0.5f, 5), Down).AllHitTests);

            parent.IsPickable = true;
            parent.IsVisible = false;
            Assert.Empty(scene.Pick(new Vector3(0.5f, 0.5f, 5), Down).AllHitTests);
        }

        [Fact]
        public void EmptySceneHasUndefinedBounds()
        {
            var scene = new Scene();
            scene.Add(new Model());
            Assert.True(scene.GetBounds().IsUndefined);
        }
    }
}
