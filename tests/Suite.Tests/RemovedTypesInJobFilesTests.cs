using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Daldaren.Entity;
using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;
using Xunit;

namespace Suite.Tests
{
    // A job read through part 328's job serializer and its UnknownAssemblyBinder: an object of a
    // type the program no longer has is read as part 323's proxies, its data dropped; a saved
    // IDimensionEntity list (part 196) reads back under its old assembly names.
    public sealed class RemovedTypesInJobFilesTests
    {
        [Serializable]
        private sealed class RemovedThing
        {
            public string Name = "gone";
            public double[] Values = { 1, 2 };
        }

        // Writes the graph as the program writes a job, each type of ours under the names given.
        private sealed class OldNames : SerializationBinder
        {
            private readonly Dictionary<Type, string[]> names;

            public OldNames(Dictionary<Type, string[]> names)
            {
                this.names = names;
            }

            public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = null;
                typeName = null;
                foreach (KeyValuePair<Type, string[]> name in names)
                {
                    string fullName = serializedType.AssemblyQualifiedName;
                    if (serializedType == name.Key)
                    {
                        assemblyName = name.Value[0];
                        typeName = name.Value[1];
                    }
                    else if (serializedType.IsGenericType && fullName.Contains(name.Key.AssemblyQualifiedName))
                    {
                        assemblyName = serializedType.Assembly.FullName;
                        typeName = serializedType.FullName.Replace(name.Key.AssemblyQualifiedName, name.Value[1] + ", " + name.Value[0]);
                    }
                }
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                return null;
            }
        }

        private static object WriteAndRead(object job, Dictionary<Type, string[]> oldNames)
        {
            var stream = new MemoryStream();
            new MMDLFormatter(null) { Binder = new OldNames(oldNames) }.Serialize(stream, job);
            stream.Position = 0;
            return SerializeHelper.JobSerializer.Deserialize(stream, SerializeHelper.PersistType.CurrentFormat);
        }

        [Fact]
        public void AJobHoldingAnObjectOfARemovedTypeReadsWithThatObjectDropped()
        {
            var job = new ArrayList { "wall 1", new RemovedThing(), 12.5 };

            var read = (ArrayList)WriteAndRead(job, new Dictionary<Type, string[]>
            {
                { typeof(RemovedThing), new[] { "Entity, Version=10.0.0.0", "Daldaren.Entity.OldCornerEntity" } }
            });

            Assert.Equal("wall 1", read[0]);
            Assert.IsType<UnknownEntityProxy>(read[1]);
            Assert.Equal(12.5, read[2]);
        }

        [Fact]
        public void ASavedDimensionListReadsBackUnderTheInterfacesOldAssemblies()
        {
            // (A dimension itself does not serialize whole here: its base's drawn buffers are no
            // serializable type; the list's own type and its array of the interface are bound.)
            var saved = new List<IDimensionEntity>();

            foreach (string oldAssembly in new[] { "Entity", "ServiceInterfaces" })
            {
                var read = (List<IDimensionEntity>)WriteAndRead(saved, new Dictionary<Type, string[]>
                {
                    { typeof(IDimensionEntity), new[] { oldAssembly + ", Version=1.0.0.0, Culture=neutral, PublicKeyToken=null", typeof(IDimensionEntity).FullName } }
                });

                Assert.Empty(read);
            }
        }

        [Fact]
        public void RemovedSettingsReadAsTheSettingsProxyAndOtherUnknownsAsTheEntityProxy()
        {
            var binder = new UnknownAssemblyBinder();
            // Named in part 328's table of removed settings, and unknown names with "Settings".
            Assert.Equal(typeof(UnknownPropertiesProxy), binder.BindToType("Shared", "Daldaren.Shared.DisplayProperties.AlternateJunctionFramingTooSmall"));
            Assert.Equal(typeof(UnknownPropertiesProxy), binder.BindToType("Shared", "Daldaren.Shared.DisplayProperties.OldRoofSettings"));
            Assert.Equal(typeof(UnknownEntityProxy), binder.BindToType("Entity", "Daldaren.Entity.OldCornerEntity"));

            // Without implicit substitution (a viewer dumping the data) an unknown type stays unbound.
            Assert.Null(new UnknownAssemblyBinder(false).BindToType("Entity", "Daldaren.Entity.OldCornerEntity"));
        }
    }
}
