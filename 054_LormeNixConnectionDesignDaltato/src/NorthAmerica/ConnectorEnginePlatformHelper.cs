/*
 * Turns the application's connector search input into objects of an engine assembly loaded at run
 * time, asks that engine for hanger solutions and copies the results back. All of this works
 * through reflection, by type and property name. Init picks the design method, which chooses the
 * assembly file, so it must run before the assembly is first read; the assembly is then loaded
 * once and cached. GetSolutions builds one engine input object and reruns its Select for each
 * requested style type, converting every engine result into an OutputDataValues. Engine enum
 * values are resolved by member name through EnumPlatformHelper, so local enum member names must
 * match the engine's.
 */
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
	internal static class ConnectorEnginePlatformHelper
	{
		private static bool attemptedDllLoad;

		private static ConnectorDesignMethod designMethod;

		private static Assembly daltatoHangerAssembly;

		public static Assembly DaltatoHangerAssembly
		{
			get
			{
				// The flag is set before the load is tried, so a failed load is remembered too and
				// is not retried until Init switches to another design method.
				if (!attemptedDllLoad)
				{
					attemptedDllLoad = true;
					// Any load exception is swallowed and the cached assembly stays null, for
					// example when AssemblyName is empty because the method is neither LsdUs nor
					// LsdCan; the CreateInstance calls below then fail with a null reference.
					try
					{
                        daltatoHangerAssembly = Assembly.LoadFile(AssemblyFullPath);
                    }
					catch (Exception)
					{
                        daltatoHangerAssembly = null;
					}
				}
				return daltatoHangerAssembly;
			}
		}

		internal static void Init(ConnectorDesignMethod designMethodology)
		{
			// Only a change of method clears the cache, so repeated Init calls with the same
			// method keep the loaded assembly; before any Init the field holds the enum's default
			// value.
			if (designMethod != designMethodology)
			{
				attemptedDllLoad = false;
				daltatoHangerAssembly = null;
				designMethod = designMethodology;
			}
		}

		internal static bool IsUsRegion => designMethod == ConnectorDesignMethod.LsdUs;

		internal static bool IsCanadianRegion => designMethod == ConnectorDesignMethod.LsdCan;

		internal static ConnectorDesignMethod DesignMethod => designMethod;

		public static string AssemblyName
		{
			get
			{
				string empty = string.Empty;
				// The file is chosen by the operating system's bitness and the region; any other
				// design method leaves the name empty.
				if (Environment.Is64BitOperatingSystem)
				{
					if (IsUsRegion)
					{
						empty = "daltatoHangerNet64.DLL";
					}
					else if (IsCanadianRegion)
					{
						empty = "daltatoHangerNet64Can.DLL";
					}
				}
				else if (IsUsRegion)
				{
					empty = "daltatoHangerNet32.DLL";
				}
				else if (IsCanadianRegion)
				{
					empty = "daltatoHangerNet32Can.DLL";
				}
				return empty;
			}
		}

		private static string AssemblyFullPath
		{
			get
			{
				string result = string.Empty;
				string assemblyName = AssemblyName;
				// An empty name gives an empty path rather than the bare base directory.
				if (!string.IsNullOrEmpty(assemblyName))
				{
					result = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyName);
				}
				return result;
			}
		}

		public static IEnumerable<OutputDataValues> GetSolutions(InputDataValues inputDataValues, ConnectorSolutionType solutionTypes)
		{
			// The input is built once, eagerly, and shared by every style type; each pass
			// overwrites its StyleType before selecting.
			object daltatoInputData = CreateDaltatoInputData(inputDataValues);
			IEnumerable<OutputDataValues> specifiedSolutions = Enumerable.Empty<OutputDataValues>();
			// Concat and the iterator below are lazy, so the engine's Select runs only when the
			// caller enumerates, one style after another in TopFlange, FaceMount, Concealed order,
			// and enumerating twice calls the engine again. Example: TopFlange | Reversed yields
			// the top-flange results, then the concealed ones.
			foreach (string solutionTypeValue in GetSolutionTypeValues(solutionTypes))
			{
				IEnumerable<OutputDataValues> collection = GetSpecifiedSolutions(daltatoInputData, solutionTypeValue);
				specifiedSolutions = specifiedSolutions.Concat(collection);
			}
			return specifiedSolutions;
		}

		private static IEnumerable<string> GetSolutionTypeValues(ConnectorSolutionType solutionTypes)
		{
			if (solutionTypes.HasFlag(ConnectorSolutionType.TopFlange))
			{
				yield return "TopFlange";
			}
			if (solutionTypes.HasFlag(ConnectorSolutionType.FaceMount))
			{
				yield return "FaceMount";
			}
			// The Reversed flag is sent to the engine as the style Concealed.
			if (solutionTypes.HasFlag(ConnectorSolutionType.Reversed))
			{
				yield return "Concealed";
			}
		}

		private static IEnumerable<OutputDataValues> GetSpecifiedSolutions(object inputData, string connectorTypeString)
		{
			// StyleType is written on the shared input just before Select, so each pass selects
			// for its own style.
			SetEnumPropertyValue(inputData, "StyleType", "StyleType", connectorTypeString);
			MethodInfo selectMethod = inputData.GetType().GetMethod("Select");
			// Select is found by name with no parameters, and its result must implement IList or
			// the cast throws.
			System.Collections.IEnumerable daltatoOutputList = (System.Collections.IList)selectMethod.Invoke(inputData, null);
			// Only TopFlange maps to TopMount; FaceMount and Concealed both produce FaceMount
			// outputs.
			ConnectorType connectorType = ((connectorTypeString == "TopFlange") ? ConnectorType.TopMount : ConnectorType.FaceMount);
			foreach (object outputData in daltatoOutputList)
			{
				yield return CreateOutputDataValues(outputData, connectorType);
			}
		}

		private static OutputDataValues CreateOutputDataValues(object outputData, ConnectorType connectorType)
		{
			OutputDataValues ouputDataValues = new OutputDataValues(connectorType);
			// Each read unboxes to exactly the type asked for, so these types must match the
			// engine's property types; enum properties are read as System.Enum and keep their
			// engine enum values.
			ouputDataValues.BSize = GetPropertyValue<double>(outputData, "BSize");
			ouputDataValues.CatalogPage = GetPropertyValue<string>(outputData, "CatalogPage");
			ouputDataValues.CostIndex = GetPropertyValue<int>(outputData, "CostIndex");
			ouputDataValues.HSize = GetPropertyValue<double>(outputData, "HSize");
			ouputDataValues.LoadCapacity = GetPropertyValue<int>(outputData, "LoadCapacity");
			ouputDataValues.ModelName = GetPropertyValue<string>(outputData, "ModelName");
			ouputDataValues.NoteType = GetPropertyValue<Enum>(outputData, "NoteType");
			ouputDataValues.BackerBlock = GetPropertyValue<Enum>(outputData, "BackBlock");
			ouputDataValues.SpecialInfo = GetPropertyValue<string>(outputData, "SpecialInfo");
			ouputDataValues.TFSize = GetPropertyValue<double>(outputData, "TFSize");
			ouputDataValues.UpliftCapacity = GetPropertyValue<int>(outputData, "UpliftCapacity");
			ouputDataValues.WSize = GetPropertyValue<double>(outputData, "WSize");
			// Every engine nail becomes a new NailValues appended to the output's NailList.
			System.Collections.IList nails = GetPropertyValue<System.Collections.IList>(outputData, "NailList");
			foreach (object nailObj in nails)
			{
				NailValues nailValues = new NailValues();
				nailValues.Name = GetPropertyValue<string>(nailObj, "Name");
				nailValues.Qty = GetPropertyValue<int>(nailObj, "Qty");
				nailValues.Type = GetPropertyValue<Enum>(nailObj, "Type");
				nailValues.Use = GetPropertyValue<Enum>(nailObj, "Use");
				ouputDataValues.NailList.Add(nailValues);
			}
			return ouputDataValues;
		}

		public static object CreateDaltatoInputData(InputDataValues inputDataValues)
		{
			object inputData = DaltatoHangerAssembly.CreateInstance(DaltatoStrings.DaltatoEngineNameSpace + "InputData");
			// The engine is asked to sort its results by CostIndex.
			SetEnumPropertyValue(inputData, "SortType", "SortType", "CostIndex");
			object daltatoHeader = CreateDaltatoHeader(inputDataValues.Header);
			SetPropertyValue(inputData, "Header", daltatoHeader);
			IEnumerable<object> daltatoJoistList = CreateDaltatoJoists(inputDataValues.JoistList);
			Type daltatoJoistType = DaltatoHangerAssembly.GetType(DaltatoStrings.DaltatoEngineNameSpace + "Joist");
			// The engine object's own JoistList is fetched and filled in place, so that list must
			// already exist; the joists themselves are built lazily as this loop runs.
			System.Collections.IList joistList = (System.Collections.IList)inputData.GetType().GetProperty("JoistList").GetValue(inputData, null);
			foreach (object joist in daltatoJoistList)
			{
				joistList.Add(joist);
			}
			// These are the integer durations produced by the input factory, for example 100 for a
			// factor of 1.0.
			SetPropertyValue(inputData, "LoadDuration", inputDataValues.LoadDuration);
			SetPropertyValue(inputData, "UpliftDuration", inputDataValues.UpliftDuration);
			return inputData;
		}

		private static object CreateDaltatoHeader(HeaderValues headerValues)
		{
			object daltatoHeader = DaltatoHangerAssembly.CreateInstance(DaltatoStrings.DaltatoEngineNameSpace + "Header");
			SetPropertyValue(daltatoHeader, "Height", headerValues.Height);
			SetPropertyValue(daltatoHeader, "Width", headerValues.Width);
			SetPropertyValue(daltatoHeader, "Ply", headerValues.Ply);
			// The local enum member name is looked up in the engine's HeaderType enum, so
			// HeaderTypeNA.Masonry needs an engine member named Masonry.
			SetEnumPropertyValue(daltatoHeader, "Type", "HeaderType", headerValues.Type.ToString());
			return daltatoHeader;
		}

		private static IEnumerable<object> CreateDaltatoJoists(IList<JoistValues> joistValuesList)
		{
			foreach (JoistValues record in joistValuesList)
			{
				object daltatoJoist = DaltatoHangerAssembly.CreateInstance(DaltatoStrings.DaltatoEngineNameSpace + "Joist");
				SetPropertyValue(daltatoJoist, "Height", record.Height);
				SetPropertyValue(daltatoJoist, "Width", record.Width);
				SetPropertyValue(daltatoJoist, "Ply", record.Ply);
				object daltatoSkew = CreateDaltatoSkew(record.Skew);
				SetPropertyValue(daltatoJoist, "Skew", daltatoSkew);
				object daltatoSlope = CreateDaltatoSlope(record.Slope);
				SetPropertyValue(daltatoJoist, "Slope", daltatoSlope);
				SetEnumPropertyValue(daltatoJoist, "Type", "JoistType", record.Type.ToString());
				SetPropertyValue(daltatoJoist, "Load", record.Load);
				SetPropertyValue(daltatoJoist, "Uplift", record.Uplift);
				yield return daltatoJoist;
			}
		}

		private static object CreateDaltatoSkew(SkewValues skewValues)
		{
			object daltatoSkew = DaltatoHangerAssembly.CreateInstance(DaltatoStrings.DaltatoEngineNameSpace + "Skew");
			SetEnumPropertyValue(daltatoSkew, "Type", "SkewType", skewValues.Type.ToString());
			SetPropertyValue(daltatoSkew, "Angle", skewValues.Angle);
			return daltatoSkew;
		}

		private static object CreateDaltatoSlope(SlopeValues slopeValues)
		{
			object daltatoSlope = DaltatoHangerAssembly.CreateInstance(DaltatoStrings.DaltatoEngineNameSpace + "Slope");
			SetEnumPropertyValue(daltatoSlope, "Type", "SlopeType", slopeValues.Type.ToString());
			SetPropertyValue(daltatoSlope, "Angle", slopeValues.Angle);
			return daltatoSlope;
		}

		private static void SetPropertyValue<T>(object inputData, string propName, T value)
		{
			// A missing property leaves the PropertyInfo null and the SetValue call then throws
			// NullReferenceException; the value must be assignable to the property type.
			PropertyInfo headerProp = inputData.GetType().GetProperty(propName);
			headerProp.SetValue(inputData, value, null);
		}

		private static void SetEnumPropertyValue(object inputData, string propName, string enumTypeName, string enumValueName)
		{
			PropertyInfo headerProp = inputData.GetType().GetProperty(propName);
			// A missing engine enum type or member surfaces here as InvalidOperationException from
			// EnumPlatformHelper.
			object enumValue = EnumPlatformHelper.GetEnumValue(enumTypeName, enumValueName);
			headerProp.SetValue(inputData, enumValue, null);
		}

		private static T GetPropertyValue<T>(object outputData, string propName)
		{
			PropertyInfo touInfoProp = outputData.GetType().GetProperty(propName);
			// This is an unboxing cast, so reading an int property as double throws
			// InvalidCastException, and a null value read as a value type throws
			// NullReferenceException.
			return (T)touInfoProp.GetValue(outputData, null);
		}
	}
}
