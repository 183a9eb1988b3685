/*
 * Turns jobs and arbitrary data objects into bytes and back, using shared static state to choose
 * how the stream is read or written. JobSerializer sets CurrentPersistType for the length of a
 * call. AddLegacySurrogates reads that value to ask each discovered
 * ILegacyFormatSerializationSurrogate whether it is needed, and installs the needed ones in a
 * surrogate selector before the formatter runs. FinishLegacySurrogates then notifies the
 * surrogates and clears the selector. DataSerializer handles byte blobs kept under a bucket of a
 * setting saver, while DataIn and DataOut copy an object's serializable fields to and from
 * SerializationInfo by field name. The conditional helpers at the end gather counts and type
 * warnings only in builds that define their symbols.
 */
namespace Daldaren.Serialization
{
	using System;
	using System.IO;
	using System.Reflection;
    using System.Collections;
    using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Runtime.Serialization;
	using System.Runtime.Serialization.Formatters.Binary;
	using LormeNix.Foundation.Utilities.Serialization;
	using LormeNix.Common.BusinessEntities;
	using LormeNix.Utilities;
	using Daldaren.Interfaces;
	using Daldaren.Reflection;


    /// <summary>
    /// This is the Main class used for Serialization and Deserialization of IPersist objects.
    /// It has help with Serializing Jobs and arbitriary objects, via the Data Serializer.
    /// </summary>
    public static class SerializeHelper
	{
        #region Class Data

        /// <summary>
		/// locker object for threaded save, prevents sanity issues
		/// </summary>
        static private object loadingSurrogatesLock = new object();
        
        /// <summary>
        /// Version members run upward from 0 to 5, so an ordered comparison such as "&lt;= V725"
        /// picks out the older formats. CurrentFormat is the same value as V735. The later members
        /// use separate bits (0x10 and up), so they all compare greater than every version member.
        /// </summary>
        public enum PersistType
		{
			CurrentFormat = V735,
			V735 = 0x00005,
            V725 = 0x00004,
            V724 = 0x00003,
			V420 = 0x00002,
			V410 = 0x00001,
			LegacyFormat = 0,
			/// <summary>
			/// Written to a file for other readers: categories and states are saved in the forms
			/// older readers accept.
			/// </summary>
			File = 0x00010,
			// The job file writer's names (part 296): a job written with its full history is the
			// current format; a template kept in a database record (a set project).
			SetProject = 0x00020,
			// Part 294's truss file: written as JSON.
			Json = 0x00040,
			// Part 185's names: a job saved as a file (save as) is a file; the job settings of a
			// whole structure saved on their own take a bit of their own.
			AllStructureJobSettings = 0x00080
		}

		/// <summary>
		/// This is process-wide state rather than per-call state. JobSerializer sets it for the
		/// length of a call and restores it afterwards, and AddLegacySurrogates passes it to each
		/// surrogate's CheckSurrogateRequired. A change made by one caller therefore affects which
		/// surrogates any concurrent call installs.
		/// </summary>
		static PersistType currentPersistType = PersistType.CurrentFormat;
		public static PersistType CurrentPersistType
		{
			get{ return currentPersistType; }
			set{ currentPersistType = value; }
		}

        /// <summary>
        /// Stays null until LegacySerializationSurrogates first builds it, and is then reused for
        /// the rest of the process.
        /// </summary>
        private static ILegacyFormatSerializationSurrogate[] legacySurrogates;

        // local types
        private static readonly Type tPropBase = Type.GetType("Daldaren.Shared.PropertiesBase, Shared", false);
        /// <summary>
        /// These lookups and the one above pass throwOnError false. Each field is therefore null
        /// when its assembly-qualified type name cannot be resolved, instead of throwing.
        /// </summary>
        private static readonly Type tDispPropBase = Type.GetType("Daldaren.Shared.DisplayProperties.DisplayPropertiesBase, Shared", false);
        private static readonly Type tEntityBase = Type.GetType("Daldaren.ServiceInterfaces.EntityBase, ServiceInterfaces", false);
        #endregion // Class Data

        [System.Diagnostics.Conditional("DEBUG")]
        public static void DEBUG_ValidateLastKnownSerializedMemberCount(Type t, SerializationInfo currentInfo, int knownDifference)
        {
            MemberInfo[] objMembers = FormatterServices.GetSerializableMembers(t);
            int serializedMemberCount = currentInfo.MemberCount;
            int currentMemberCount = objMembers.Length;
        }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void DEBUG_ValidateLastKnownSerializedMemberCount(Type t, int knownMemberCount, string reminderMessage)
        {
            int currentMemberCount = FormatterServices.GetSerializableMembers(t).Length;
        }

        /// <summary>
        /// Each read builds a new formatter from the factory with an UnknownAssemblyBinder, so
        /// callers never share one formatter instance.
        /// </summary>
        public static BinaryFormatter StandardFormatter
        {
            get { return BinaryFormatterFactory.Instance.CreateFormatter(new UnknownAssemblyBinder()); }
        }

        #region JobSerialization helper class
        public class JobSerializer
        {
            #region Serialization Methods

            /// <summary>
            /// Swaps in the requested persist type, optionally asks the user whether to continue,
            /// then writes the job through an MMDLFormatter with any job surrogates that the
            /// requested type needs. The write mode cm is passed to the formatter inside an
            /// AdditionalContext.
            /// </summary>
            public static void Serialize(Stream stream, object job, PersistType persistType, WriteContextMode cm = WriteContextMode.Full)
            {
                PersistType oldPersistType;

                // Every Serialize call takes serializeLock, so two saves never change
                // CurrentPersistType at the same moment. Deserialize sets and restores that value
                // without taking this lock.
                lock (serializeLock)
                {
                    // The new type must be in place before AddLegacySurrogates runs, because the
                    // surrogates decide whether they are required from CurrentPersistType.
                    oldPersistType = CurrentPersistType;
                    CurrentPersistType = (persistType);

                    // Print this warning if the Job can't be opened yet (i.e. the template for the job isn't present)
                    IConditionalSave iJobCanBeSaved = job as IConditionalSave;
                    if ((iJobCanBeSaved != null) && (iJobCanBeSaved.CanSave == false))
                    {
                        // Answering No restores the earlier persist type and returns before
                        // anything has been written to the stream. Answering Yes saves the job
                        // anyway.
                        if (MessageBox.Show(Daldaren.LocalizedStrings.Strings.Text(Daldaren.LocalizedStrings.Strings.ID.SerializationHelper_JobShouldNotBeOpened),
                            "Required AddIn components missing for this Job",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Hand) == DialogResult.No)
                        {
                            CurrentPersistType = (oldPersistType);
                            return;
                        }
                    }

                    // The surrogates are added to this formatter before the write and removed
                    // straight after it.
                    MMDLFormatter formatter = new MMDLFormatter(null, new AdditionalContext(cm));
                    AddLegacySurrogates(formatter, SurrogateType.Job, SurrogateDirection.Serialization);
                    formatter.Serialize(stream, job);
                    FinishLegacySurrogates(formatter, SurrogateType.Job, SurrogateDirection.Serialization);

                    CurrentPersistType = (oldPersistType);
                }
            }
            #endregion // Serialization Methods

            #region Deserialization Methods
            /// <summary>
            /// Same as the overload below, with no progress reporting.
            /// </summary>
            public static object Deserialize(Stream stream, PersistType fileHeaderVersion)
            {
                return Deserialize(stream, fileHeaderVersion, null);
            }
            public static object Deserialize(Stream stream, PersistType fileHeaderVersion, LormeNix.Persistence.Utilities.PersistenceProgressCallback progressCallBack)
            {
                // The header version becomes the current persist type before AddLegacySurrogates
                // runs, so the surrogates are chosen for the format found in the file. The finally
                // block puts the old value back on every path, including when the read throws.
                PersistType oldPersistType = CurrentPersistType;
                CurrentPersistType = (fileHeaderVersion);

                IFormatter formatter = new MMDLFormatter(progressCallBack);
                // Example: a header of V724 (3) or V725 (4) replaces the MMDLFormatter with a
                // plain BinaryFormatter, which is given no progress callback. V735 (5), and any of
                // the larger bit values such as File (16), keep the MMDLFormatter.
                if (fileHeaderVersion <= PersistType.V725) // always use the binary formatter for handling legacy commands.
                {
                    formatter = GetFormatter(null);

                    if (progressCallBack != null)
                        progressCallBack.Invoke(99, ""); // Force the progress bar to complete, weird but necessary
                }

                // Add the Unknown Assemblies binder
                formatter.Binder = (SerializationBinder)BinaryFormatterFactory.Instance.CreateCompositeBinder(new UnknownAssemblyBinder());

                // Both formatter choices reach this point, so the composite binder assigned just
                // above applies to legacy reads and current reads alike.
                object objectRead = null;
                try
                {
                    AddLegacySurrogates(formatter, SurrogateType.Job, SurrogateDirection.Deserialization);

                    objectRead = formatter.Deserialize(stream);

                    FinishLegacySurrogates(formatter, SurrogateType.Job, SurrogateDirection.Deserialization);
                }
                catch (FileProtectionException fpe)
                {
                    // FileProtectionException has its own handler, so it leaves unchanged instead
                    // of being reworded or inspected by the broader handlers below.
                    throw fpe;
                }
                catch (SerializationException exc)
                {
                    string extraInfo = "";
                    // ".NET" starts its message this way when a type lacks the (SerializationInfo,
                    // StreamingContext) constructor. A hint about IPersist types is added to the
                    // message before it is rethrown.
                    if (exc.Message.StartsWith("The constructor to deserialize"))
                    {
                        extraInfo = "\n\nThis is likely because the Type implements IPersist but has no private Constructor. This will also occur when a type inherits from a base which implements IPersist";
                    }
                    throw new SerializationException(exc.Message + extraInfo);
                }
                catch (Exception exc)
                {
                    // When another exception wraps a FileProtectionException, the inner exception
                    // is thrown by itself, so callers only ever see the protection error. Any
                    // other exception is rethrown as it is.
                    if (exc.InnerException is FileProtectionException)
                    {
                        throw exc.InnerException;
                    }
                    else
                    {
                        throw;
                    }
                }
                finally
                {
                    // Clears the selector even when the read failed, so surrogates never stay
                    // attached to the formatter.
                    formatter.SurrogateSelector = null;
                    CurrentPersistType = (oldPersistType);
                }
                // An entry written under its root entry (the job file's objects) gives back its root.
                GraphRootEntry rootEntry = objectRead as GraphRootEntry;
                // A stream whose top object is a GraphRootEntry yields that entry's Root. Any
                // other object is returned as read.
                return rootEntry != null ? rootEntry.Root : objectRead;
            }
            #endregion // Deserialization Methods

            #region private formatter functions
            /// <summary>
            /// One static lock shared by every JobSerializer.Serialize call.
            /// </summary>
            static object serializeLock = new object();
            /// <summary>
            /// Builds a plain BinaryFormatter with a Persistence streaming context and no selector
            /// or binder. Deserialize adds the binder and surrogates afterwards.
            /// </summary>
            static IFormatter GetFormatter(object contextData)
            {
                StreamingContext streamingContext = new StreamingContext(StreamingContextStates.Persistence);
                return new BinaryFormatter(null, streamingContext);
            }
            #endregion // private formatter functions
        }
        #endregion // Job Serialization Helper class

        #region DataSerialization helper class
        /// <summary>
        /// Saves and loads standalone objects as BinaryFormatter bytes, either directly or under
        /// the "DataStorage" key of a numbered bucket in an ISettingSaver.
        /// </summary>
        public class DataSerializer
        {
            #region Serialization related methods
            /// <summary>
            /// The saver overloads of Serialize and Deserialize both use the key "DataStorage". A
            /// bucket written here is therefore read back by Deserialize(saver, bucketNumber,
            /// type).
            /// </summary>
            public static void Serialize(Daldaren.Interfaces.ISettingSaver saver, int bucketNumber, object objToSerialize)
            {
                byte[] dataBytes = Serialize(objToSerialize);
                saver.Write(bucketNumber, "DataStorage", dataBytes);
            }

            /// <summary>
            /// Writes with a plain BinaryFormatter and adds neither a binder nor legacy surrogates.
            /// The Type overload of Deserialize adds both when reading.
            /// </summary>
            public static byte[] Serialize(object objToSerialize)
            {
                StreamingContext streamingContext = new StreamingContext(StreamingContextStates.Persistence);
                BinaryFormatter formatter = new BinaryFormatter(null, streamingContext);

                // Serialize the object
                MemoryStream stream = new MemoryStream();
                formatter.Serialize(stream, objToSerialize);

                // Get the stream contents and put them in a new properly sized byte[]
                byte[] dataBytes = stream.GetBuffer();
                // GetBuffer returns the stream's whole internal buffer, which is usually longer
                // than the data. Example: 300 bytes written into a 512-byte buffer are trimmed to
                // a 300-byte array here.
                Array.Resize(ref dataBytes, (int)stream.Length);
                stream.Close();

                return dataBytes;
            }
            #endregion // Serialization related methods

            #region Deserialization related methods
            /// <summary>
            /// Reads the bytes from the same "DataStorage" key that the saver overload of Serialize
            /// writes to, then hands them to the Type overload.
            /// </summary>
            public static object Deserialize(ISettingSaver saver, int bucketNumber, Type typeToDeserialize)
            {
                return Deserialize(saver.Read(bucketNumber, "DataStorage"), typeToDeserialize);
            }

            /// <summary>
            /// Uses the caller's formatter exactly as given, with no binder or surrogates added.
            /// The result is null when dataBytes is null or when reading throws any exception.
            /// </summary>
            public static object Deserialize(byte[] dataBytes, IFormatter formatter)
            {
                object objDeserialized = null;
                try
                {
                    // Check we have data to deserialize
                    if (dataBytes != null)
                    {
                        // read in the obect from the stream
                        Stream stream = new MemoryStream(dataBytes);
                        objDeserialized = formatter.Deserialize(stream);
                        stream.Close();
                    }
                }
                catch (SerializationException)
                {
                }
                catch
                {
                    // an unknown error occurred
                }

                return objDeserialized;
            }

            /// <summary>
            /// Reads with a Persistence-context BinaryFormatter, the unknown-assembly binder and
            /// any Data surrogates that the current persist type needs. If there is nothing to
            /// read, a new default object of the requested type is returned instead.
            /// </summary>
            public static object Deserialize(byte[] dataBytes, Type typeToDeserialize)
            {
                StreamingContext streamingContext = new StreamingContext(StreamingContextStates.Persistence);
                IFormatter formatter = new BinaryFormatter(null, streamingContext);

                // Add the Unknown Assemblies binder
                formatter.Binder = (SerializationBinder)BinaryFormatterFactory.Instance.CreateCompositeBinder(new UnknownAssemblyBinder());

                object objDeserialized = null;
                try
                {
                    // Check we have data to deserialize
                    if (dataBytes != null)
                    {
                        // read in the obect from the stream
                        Stream stream = new MemoryStream(dataBytes);

                        // The surrogates are chosen from the current CurrentPersistType. This
                        // method never changes that value, so it inherits whatever a JobSerializer
                        // call may have set.
                        AddLegacySurrogates(formatter, SurrogateType.Data, SurrogateDirection.Deserialization);

                        objDeserialized = formatter.Deserialize(stream);

                        FinishLegacySurrogates(formatter, SurrogateType.Data, SurrogateDirection.Deserialization);

                        stream.Close();
                    }

                    // If the data is blank or null
                    if (objDeserialized == null)
                    {
                        // A null byte array, or a stream that yields null, produces a new instance
                        // through a public parameterless constructor (the false argument excludes
                        // non-public ones).
                        objDeserialized = Activator.CreateInstance(typeToDeserialize,false);
                    }
                }
                catch (FileNotFoundException)
                {
                    // A FileNotFoundException while reading also falls back to a fresh instance
                    // rather than failing.
                    objDeserialized = Activator.CreateInstance(typeToDeserialize, false);
                }
                catch (SerializationException)
                {
                }
                // After a SerializationException the result is whatever had been assigned before
                // the throw. That is null when formatter.Deserialize itself failed.
                return objDeserialized;
            }
            #endregion // Deserialization related methods
        }
        #endregion // Data Serialization helper class

        #region Surrogate mapping related methods

		/// <summary>
		/// Only a deserialization that has a selector attached sends DeserializationGraphComplete.
		/// It goes to every discovered surrogate, not just the ones installed for this read. The
		/// selector is cleared in both directions.
		/// </summary>
		internal static void FinishLegacySurrogates(IFormatter formatter, SurrogateType type, SurrogateDirection direction)
		{
			if (direction == SurrogateDirection.Deserialization && formatter.SurrogateSelector != null)
				foreach (ILegacyFormatSerializationSurrogate surrogate in LegacySerializationSurrogates)
					surrogate.DeserializationGraphComplete();

			formatter.SurrogateSelector = null;
		}

		/// <summary>
		/// Asks each discovered surrogate whether it applies to the current persist type, the
		/// surrogate kind and the direction. The formatter's selector is replaced only when at
		/// least one applies, so with no matching surrogate the formatter keeps its existing
		/// selector.
		/// </summary>
		internal static void AddLegacySurrogates(IFormatter formatter, SurrogateType type, SurrogateDirection direction)
		{
			bool isSurrogateRequired = false;
			SurrogateSelector selector = new SurrogateSelector();
			foreach (ILegacyFormatSerializationSurrogate surrogate in LegacySerializationSurrogates)
			{
				if (surrogate.CheckSurrogateRequired(CurrentPersistType, type, direction))
				{
					isSurrogateRequired = true;
					// Each surrogate registers for its own TypeNeedingSurrogate type with a
					// context of all streaming states.
					selector.AddSurrogate(surrogate.TypeNeedingSurrogate, new StreamingContext(StreamingContextStates.All), surrogate);
				}
			}

			if (isSurrogateRequired)
				formatter.SurrogateSelector = selector;
		}
		
		/// <summary>
		/// Builds the surrogate list on first use by scanning the entity, properties and shared
		/// components, plus every like-named ServiceInterfaces.dll. It creates one instance of each
		/// type found that implements ILegacyFormatSerializationSurrogate.
		/// </summary>
		private static ILegacyFormatSerializationSurrogate[] LegacySerializationSurrogates
        {
			get
			{
				if (legacySurrogates == null)
				{
					lock(loadingSurrogatesLock)
					{
						// The null check is repeated inside the lock so that two threads arriving
						// together do not both run the component scan.
						if (legacySurrogates == null)
						{
							InstalledComponents oCmp = ReflectionHelper.EntityComponents;
							oCmp.AddComponents(ReflectionHelper.PropertiesComponents);
							oCmp.AddComponents(ReflectionHelper.SharedComponents);
							oCmp.AddComponents(ReflectionHelper.GetAllLikeNamedComponents("ServiceInterfaces.dll"));
							
							// If no implementing types are found, the result is an empty array
							// rather than null, so later reads of this property do not scan again.
							Type[] surrogates = oCmp.DiscoverAll(typeof(ILegacyFormatSerializationSurrogate));
							legacySurrogates = new ILegacyFormatSerializationSurrogate[surrogates.Length];
							for (int i = 0; i < surrogates.Length; i++)
								legacySurrogates[i] = (ILegacyFormatSerializationSurrogate)Activator.CreateInstance(surrogates[i]);
						}
					}
				}
				return legacySurrogates;
            }
        }
		#endregion // Surrogate mapping related methods

		/// <summary>
		/// Walks from the given type up through each base type until BaseType is null, adding the
		/// public and non-public instance fields each level declares. DeclaredOnly stops an
		/// inherited field from being listed twice. The walk is also what reaches private fields of
		/// base classes. A null argument throws ArgumentNullException.
		/// </summary>
		public static IEnumerable<FieldInfo> GetAllFields(Type objectType)
		{
			if (objectType == null) throw new ArgumentNullException("objectType");
			var st = new List<FieldInfo>();
			while (objectType != null)
			{
				st.AddRange(objectType.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic));
				objectType = objectType.BaseType;
			}
			return st;
		}

		/// <summary>
		/// Fills obj's serializable fields from info, matching each field by its name as DataOut
		/// stores it. A field without a saved entry keeps the value it already has. An info holding
		/// no entries returns before ObjectDeserializing is raised.
		/// </summary>
		public static void DataIn(Object obj, SerializationInfo info, StreamingContext context)
		{
			if (info.MemberCount == 0)
				return;

			Type t = obj.GetType();
			IPersistDeserializationEvents iEvents = obj as IPersistDeserializationEvents;
			if (iEvents != null) iEvents.ObjectDeserializing();

			MemberInfo[] objMembers = FormatterServices.GetSerializableMembers(t, context);

			for (int i = 0, iC = objMembers.Length; i < iC; i++)
			{
				FieldInfo field = (FieldInfo)objMembers[i];	// cast to field info for serialization stuff

				try
				{
					// A SerializationException for one field leaves that field as it is and moves
					// on to the next field.
					if (info.Contains(field.Name))
						field.SetValue(obj, info.GetValue(field.Name, field.FieldType));
				}
				catch (SerializationException)
				{
				}
				catch (InvalidCastException exc)
				{
					// special case for enums, as this is a crappy exception 'you cannot assign a enum with a 
					// enum' at should be able to.
					if (field.FieldType.IsEnum)
						continue;
					// Two kinds of cast failure skip the field: enum fields, and the named field
					// whose type is IEntityLabel. Both are left with their current value.
					if (field.Name == "_associatedEntity" &&
						field.FieldType.ToString() == "Daldaren.ServiceInterfaces.IEntityLabel")
					{
						// This is another special case - see PatternLinePropBundlePropertyEntity.
						continue;
					}
					// Reads the saved entry as a plain object so that its real type can be named
					// in the error. If that read fails or gives null, the original cast exception
					// is thrown instead.
					object fieldValue = null;
					try
					{
						fieldValue = info.GetValue(field.Name, typeof(object));
					}
					catch (Exception) { }

					if (fieldValue == null)
						throw exc;

					string savedFieldTypeToString = fieldValue.GetType().ToString(); // currently saved type of field

					string serializeExceptionMessage = "Error Deserializing the type: '" + t.ToString() + "' (member name: '" + field.Name + "')\n\n";
					// Takes the assembly's short name from the text before the first comma of its
					// full name. Example: "Shared, Version=…" becomes "Shared.DLL".
					string serializeExceptionCommanMessage = field.FieldType.Assembly.FullName.Substring(0, field.FieldType.Assembly.FullName.IndexOf(",")) + ".DLL";
					serializeExceptionMessage += "Current type of variable:\t" + field.FieldType.ToString() + ", " + serializeExceptionCommanMessage;
					serializeExceptionMessage += "\nType of variable on disk:\t" + savedFieldTypeToString;
					serializeExceptionMessage += "\n\nThese two types are not implicity convertable from one to the other.";
					serializeExceptionMessage += "\nThis breaks the rules of Auto-Serializion -> If the underlying type of a field on an IPersist class changes, then so too must the field name.\n\n";

					throw new SerializationException(serializeExceptionMessage);
				}
			}
		}

		/// <summary>
		/// Writes every serializable field of obj's runtime type into info under the field's own
		/// name. ObjectSerializing is raised before the writes and ObjectSerialized after them.
		/// Since entries are keyed by name, renaming a field means DataIn no longer finds its saved
		/// value.
		/// </summary>
		public static void DataOut(Object obj, SerializationInfo info, StreamingContext context)
        {
			Type t = obj.GetType();
			IPersistSerializationEvents iEvents = obj as IPersistSerializationEvents;
			if (iEvents != null) iEvents.ObjectSerializing();

			MemberInfo[] objMembers = FormatterServices.GetSerializableMembers(t, context);
			for (int i = 0, iC = objMembers.Length; i < iC; i++)
			{
				FieldInfo field = (FieldInfo)objMembers[i];
				info.AddValue(field.Name, field.GetValue(obj));
			}
			if (iEvents != null) iEvents.ObjectSerialized();
		}

		#region validate Types helpers
		#region DEBUG TYPE NAMES and NUMBER OF OBJECTS
		/// <summary>
		/// Calls to this and the two methods below compile away unless DEBUG_SERIALIZATION is
		/// defined where they are called. When enabled, Initialize must run first, because Build
		/// does nothing while the lists are null.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG_SERIALIZATION")]
		private static void InitializeTypesAndInstanceCounts()
		{
             typesPersisted = new Hashtable();
             objectsPersistedAlready = new ArrayList();
             objectsPersistedAlreadyCount = new ArrayList();
		}
        
		[System.Diagnostics.Conditional("DEBUG_SERIALIZATION")]
		private static void BuildTypesAndInstanceCounts(Type t, object obj)
		{
			if (typesPersisted == null
				||  objectsPersistedAlready == null
				||  objectsPersistedAlreadyCount == null
				)
			{
				return;
			}

			bool currentObjectAlreadyExists = false;
			int i = 0;
			for (; i < objectsPersistedAlready.Count; i++)
			{
				// Instances are matched by reference, because the ArrayList elements are typed
				// object. Each call scans the whole list, so the cost grows with the number of
				// distinct instances seen.
				if (obj == objectsPersistedAlready[i])
				{
					currentObjectAlreadyExists = true;
					break;
				}
			}
			
			if (currentObjectAlreadyExists)
			{
				objectsPersistedAlreadyCount[i] = (int) (objectsPersistedAlreadyCount[i]) + 1;
			}
			else
			{
				// this is a new instance, add it to the list
				objectsPersistedAlready.Add(obj);
				objectsPersistedAlreadyCount.Add(1);
			}

			// Each type keeps a running count in the Hashtable: it starts at 1 on first sight and
			// is incremented on every later call.
			if ( ((Hashtable)typesPersisted).ContainsKey(t))
			{
				int iNumberOfPeristones = (int) ((Hashtable)typesPersisted)[t];
				iNumberOfPeristones++;
				((Hashtable)typesPersisted)[t] = iNumberOfPeristones;
				return;
			}
			typesPersisted.Add(t, 1);
		}

		/// <summary>
		/// Clears and releases all three tallies. Later Build calls then return early until
		/// Initialize runs again.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG_SERIALIZATION")]
		private static void OutputTypesAndInstanceCounts()
		{
			if (typesPersisted == null
				||  objectsPersistedAlready == null
				||  objectsPersistedAlreadyCount == null
				)
			{
				return;
			}

			typesPersisted.Clear();
			objectsPersistedAlready.Clear();
			objectsPersistedAlreadyCount.Clear();
			typesPersisted = null;
			objectsPersistedAlready = null;
			objectsPersistedAlreadyCount = null;
		}
        private static Hashtable typesPersisted;
		private static ArrayList objectsPersistedAlready;
		private static ArrayList objectsPersistedAlreadyCount;
		#endregion // #region DEBUG TYPE NAMES and NUMBER OF OBJECTS

		#region WARNING FOR NON-IPERSIST Types
		private static ArrayList nonIPersistTypes;
		private static ArrayList typeContainingNonIPersistTypes;

        /// <summary>
        /// Enabled only with VALIDATE_TYPES_DURINGSERIALIZATION. These lists stay null otherwise,
        /// so BuildCollectionOfNonPersistTypes returns at once.
        /// </summary>
        [System.Diagnostics.Conditional("VALIDATE_TYPES_DURINGSERIALIZATION")]
		private static void InitializeNonPersistableTypesReport()
		{
			nonIPersistTypes = new ArrayList();
			typeContainingNonIPersistTypes = new ArrayList();
		}

        /// <summary>
		/// Once all of the objects have been serialized, this reports on it.
        /// </summary>
        /// 
        [System.Diagnostics.Conditional("VALIDATE_TYPES_DURINGSERIALIZATION")]
		private static void OutputNonPersistableTypesReport()
		{
			// The warning appears only if at least one non-IPersist type was recorded. In every
			// case both lists are set to null afterwards, ending collection until Initialize runs
			// again.
			if (nonIPersistTypes != null && nonIPersistTypes.Count > 0)
			{
				// show warning about non IPersist types being serialized
				string message = "The following Types are saved in a Job and contain non-IPersist types inside them:\n";
				foreach (Type t in typeContainingNonIPersistTypes)
				{
					message += (t.ToString() + "\n");
				}
				message += "\n\nThe non-IPersist types are:\n";
				foreach (Type t in nonIPersistTypes)
				{
					message += (t.ToString() + "\n");
				}
				message += "\nThis is dangerous as this Job will fail to load if any of the types listed above have fields added or removed from them.";
				message += "\n\nSuggestion, the types listed above should do one of the following:";
				message += "\n * Implement the interface 'Daldaren.Interfaces.IPersist' if there is any in chance that the fields in the type will change over time.";
				message += "\n * If the type will never, EVER change, then use [Daldaren.Serialization.GuaranteedImmutable] to indicate this to the Daldaren Serializer.";
				message += "\n * If the type is a UI-type (in the same ilk as 'Distance', or 'StringPicker'), then create a new type which is designed for Persistance and save that instead.";
				message += "\n\nThis message is a warning only - the Job was successfuly Saved.";
				MessageBox.Show(message, "Dangerous Types being serialized in a Job", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			nonIPersistTypes = null;
			typeContainingNonIPersistTypes = null;
		}

        /// <summary>
		/// Records the type names of all of the non-persist types saved in the job
        /// </summary>
        /// <param name="t"></param>
        /// 
        [System.Diagnostics.Conditional("VALIDATE_TYPES_DURINGSERIALIZATION")]
		private static void BuildCollectionOfNonPersistTypes(Type t)
		{
			// Records the field types of t that are neither IPersist, marked GuaranteedImmutable
			// nor otherwise known to be safe. It then filters out further cases by their names.
			if (nonIPersistTypes == null || typeContainingNonIPersistTypes == null)
				return;

			bool foundNonPersistTypes = false;
			ArrayList types = ReportOnNonIPersistMembers(t);
			if (types.Count > 0)
			{
                foreach (Type tcheck in types)
                {
                    string typename = tcheck.ToString();
                    // Skips types named under "System.", abstract types, enums and arrays (names
                    // ending in "[]"). It also skips any name ending with an entry of
                    // SafeTypes.SafeThoughNotImmutableTypes; bFail is set when such a suffix
                    // matches.
                    if (!typename.StartsWith("System.") && !tcheck.IsAbstract && !tcheck.IsEnum && !typename.EndsWith("[]"))
                    {
                        bool bFail = false;  
                        foreach (string s in SafeTypes.SafeThoughNotImmutableTypes)
						{
                            if (typename.EndsWith(s))
                            {
                                bFail = true;
                                break;
                            }
                        }
                        if (!bFail)
                        {
                            // Each offending type is recorded once. The containing type t is
                            // listed only if it added at least one new entry, so a container whose
                            // offending types were all recorded earlier is not listed.
                            if (!nonIPersistTypes.Contains(tcheck))
                            {
                                foundNonPersistTypes = true;
                                nonIPersistTypes.Add(tcheck);
                            }
                        }
                    }
				}
			}

			if (foundNonPersistTypes)
				typeContainingNonIPersistTypes.Add(t);
		}

        /// <summary>
        /// Returns the serializable field types of t that fail the IPersist, GuaranteedImmutable
        /// and known-safe checks. If reflection throws part-way, the types gathered so far are
        /// returned.
        /// </summary>
        private static ArrayList ReportOnNonIPersistMembers(Type t)
        {
			ArrayList foundTypes = new ArrayList();

			try
			{
				MemberInfo[] objMembers = FormatterServices.GetSerializableMembers(t);
				foreach (MemberInfo member in objMembers)
				{
					FieldInfo field = member as FieldInfo;
					if (field != null)
					{
						Type fieldType = field.FieldType;

						// GetInterface finds an implemented interface by the simple name
						// "IPersist". Comparing the result with typeof(IPersist) accepts only this
						// particular IPersist.
						bool iPersist = (fieldType.GetInterface("IPersist") == typeof(IPersist));

						// The attribute is looked up on the field's type itself, with inherit
						// false, so a base class's marking does not count.
						object[] immutableObjects =	fieldType.GetCustomAttributes(typeof(GuaranteedImmutableAttribute), false);
						bool hasGIAttr = (immutableObjects != null && immutableObjects.Length > 0);
						
						if (!iPersist && !hasGIAttr && !IsKnownSafeNonIPersistType(fieldType))
						{
							foundTypes.Add(fieldType);
						}
					}
				}
			}
			catch (Exception)
			{
			}
			
			return foundTypes;
        }

	    /// <summary>
	    /// Matches by substring of the full type name, so any type whose name contains the category
	    /// name also counts as safe. Example: an array of MaterialApplicationCategory passes this
	    /// check.
	    /// </summary>
	    private static bool IsKnownSafeNonIPersistType(Type t)
	    {
            if (t.ToString().IndexOf("Daldaren.Materials.MaterialApplicationCategory") > -1)
                return true;
            
            return false;
	    }

        #endregion // WARNING FOR NON-IPERSIST Types
		#endregion // validate Types helpers

	}
}
