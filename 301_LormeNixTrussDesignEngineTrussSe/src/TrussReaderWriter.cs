/*
 * Reads and writes truss lists with a formatter, by default one from BinaryFormatterFactory. Write
 * attaches any user-defined materials to the list as extra data and serializes the list as one
 * object. Read has two paths. With no formatter given, it creates one and reads Truss objects one
 * after another until the stream ends. With a formatter given, it reads one list, registers its
 * user materials as temporary materials outside the viewer application, and cleans each truss.
 * Every truss Read returns passes through CleanUpTrussNonSerializedFields, which also serves the
 * engine interface through an explicit cast.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Truss;
using LormeNix.TrussBase;
using LormeNix.Settings;
using System.Linq;
using LormeNix.Utilities;

namespace LormeNix.TrussDesignEngine.TrussSerialization
{
    public class TrussReaderWriter : ITrussDesignEngineReaderWriter, LormeNix.TrussDesignEngine.ITrussDesignEngineReaderWriter
    {
        public IAdditionalWriteContext GetIAdditionalWriteContext
        {
            get
            {
                // No extra write context is offered; callers get null.
                return null;
            }
        }

        public virtual Boolean TryToDeserializeFromStream(IFormatter formatter, Stream stream, out Truss.Truss deserializedTruss)
        {
            deserializedTruss = null;
            // Nothing is read when no formatter is given or the stream is already at its end; the
            // method then returns false with a null truss.
            if (formatter != null && stream.Position < stream.Length)
            {
                try
                {
                    // An object that is not a Truss still consumes its bytes but yields null, so
                    // the method returns false and the caller moves on.
                    deserializedTruss = formatter.Deserialize(stream) as Truss.Truss;
                }
                catch (System.Exception)
                {
                    // On a formatter error the out value stays null and the exception is rethrown
                    // unchanged to the caller.
                    deserializedTruss = null;
                    throw;
                }
            }
            if (deserializedTruss != null)
            {
                CleanUpTrussNonSerializedFields(deserializedTruss);
            }
            return deserializedTruss != null;
        }

        /// <summary>
        /// Reads data from the stream.
        /// </summary>
        /// <remarks>
        /// When using the default formatter, the stream can have multiple checksums and can create multiple trusses.
        /// The reader handles these cases by reading in the data until the stream returns to the end.
        /// </remarks>
        /// <param name="stream"></param>
        /// <returns></returns>
        public virtual ITrussList Read(Stream stream, IFormatter formatter = null)
        {
            var createdFormatter = false;
            if (formatter == null)
            {
                createdFormatter = true;
                formatter = BinaryFormatterFactory.Instance.CreateFormatter();
            }
            ITrussList list;
            // Only a formatter created here switches to the one-truss-at-a-time reading loop; a
            // caller's formatter is expected to yield a whole ITrussList.
            if (createdFormatter)
            {
                list = new MDSMTrussList();
                // Each pass consumes one object; a deserialization error leaves the loop through
                // the exception.
                while (stream.Position < stream.Length)
                {
                    Truss.Truss truss;
                    if (TryToDeserializeFromStream(formatter, stream, out truss))
                    {
                        list.Add(truss);
                    }
                }
            }
            else
            {
                list = formatter.Deserialize(stream) as ITrussList;

                // Materials are registered only outside the viewer application; in either case the
                // trusses are cleaned below.
                if (!ApplicationSettings.IsViewerApplication)
                {
                    var allData = list.GetExtraData();
                    // Only the first UserDefinedMaterialData in the extra data is used; Write adds
                    // this data only when there are materials.
                    UserDefinedMaterialData userMaterialsdata = allData.OfType<UserDefinedMaterialData>().FirstOrDefault();
                    if (userMaterialsdata != null)
                    {
                        foreach (var userMaterialDataItem in userMaterialsdata.UserDefinedMaterials)
                        {
                            var material = userMaterialDataItem.CreateUserDefinedMaterial();
                            if (material != null)
                            {
                                MaterialDeserializeUtils.AddTemporaryUserDefinedMaterial(material);
                            }
                        }
                    }
                }

                foreach (var truss in list)
                {
                    // Direct cast: an entry of any other ITruss type throws InvalidCastException
                    // here.
                    CleanUpTrussNonSerializedFields((LormeNix.Truss.Truss)truss);
                }
            }

            return list;
        }

        public virtual void CleanUpTrussNonSerializedFields(Truss.Truss trussRequiringCleanup, Truss.Truss clonedTruss = null)
        {
            if (trussRequiringCleanup != null)
            {
                // The truss's own post-deserialization step runs before the retain flags are
                // cleared; null input does nothing.
                trussRequiringCleanup.CleanUpAfterDeserialization();
                
                //Set retain to false after deserialization since we are reading these from other trusses
                trussRequiringCleanup.Defaults.DesignInfo.RetainAnalysisPlates = false;
                trussRequiringCleanup.Defaults.DesignInfo.RetainAnalysisLumber = false;
                trussRequiringCleanup.Pieces.Plates.PlatePartsSetAsRetained(false);
            }
        }

        void LormeNix.TrussDesignEngine.ITrussDesignEngineReaderWriter.CleanUpTrussNonSerializedFields(ITruss trussRequiringCleanup, ITruss clonedTruss)
        {
            // Both arguments are cast. Null passes the cast and is handled by the null check, but
            // other ITruss types throw.
            CleanUpTrussNonSerializedFields((Truss.Truss)trussRequiringCleanup, (Truss.Truss)clonedTruss);
        }

        // The continuous (JSON) form is the design engine's own; this reader-writer keeps the binary
        // form only, and the job file reads and writes the JSON form through the engine alone.
        ITrussList LormeNix.TrussDesignEngine.ITrussDesignEngineReaderWriter.ReadCompatibleData(string jsonData, string dataVersion)
        {
            throw new NotSupportedException();
        }

        string LormeNix.TrussDesignEngine.ITrussDesignEngineReaderWriter.WriteCompatibleData(ITrussList trussData, string targetVersion)
        {
            throw new NotSupportedException();
        }

        public virtual void Write(ITrussList trussList, Stream stream, IFormatter formatter = null)
        {
            if (formatter == null)
            {
                formatter = BinaryFormatterFactory.Instance.CreateFormatter();
            }

            //Add User Materials to truss list if there are any in the list
            var userDefinedMaterials = UserDefinedMaterialData.CreateData(trussList);

            // Extra data is added only when materials exist. It is added to the caller's own list,
            // so writing changes that list.
            if (userDefinedMaterials.UserDefinedMaterials.Any())
            {
                trussList.AddExtraData(userDefinedMaterials);
            }

            formatter.Serialize(stream, trussList);
        }
    }
}
