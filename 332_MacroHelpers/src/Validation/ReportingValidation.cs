/*
 * Checks a report's generated data against a baseline file. Validate reads the baseline's
 * ReportFieldData entries and groups them through ReadReportData into datasets of DataSetField
 * records. It then runs the named report through GetReportingInfo and passes both sides to
 * CompareData. CompareData finds each baseline dataset and field by internal name, compares their
 * values as multisets (within a tolerance for Single and Double types) and checks description,
 * display name and type. It appends one message per problem to a shared StringBuilder and collects
 * missing-value and changed-field tuples. When any message was written, the generated data is
 * saved to the result file and the collected differences to the difference file; Validate returns
 * true only when no message was written.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MacroHelpers.Validation.Handlers.ValidationHandlers;
using MacroHelpers.Validation.Helpers;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.Reporting;
using Daldaren.ServiceManager.ToolPortal;
using Daldaren.ServiceManager.Utility;

namespace MacroHelpers.Validation
{
	public class ReportingValidation : BaseValidation
	{
		private const string _badSelectionMessage = @"This is supposed to be validating against selected items, but no items are selected in the job. Something has gone wrong.";
		private const string _badFileRead = @"File on disk was not appropriately read out.";
		/// <summary>
		/// Composite format strings filled by string.Format; the placeholders are, in order, the
		/// field, the dataset, the scheme (the ReportingResource) and, for the missing-value
		/// message, the missing values joined with ", ".
		/// </summary>
		private const string _badGeneratedData = @"No data was generated from running the '{0}' scheme.";
		private const string _noFoundGeneratedDataSet = @"No data was generated for the '{0}' in the '{1}' scheme";
		private const string _noFieldFoundInDataSet = @"The field '{0}' was not generated in the '{1}' for the '{2}' scheme";
		private const string _missingFieldInDataSet = @"The following value(s) were not found for the '{0}' field in the '{1}' for the '{2}' scheme: {3}";
		private const string _changedDescription = @"The field '{0}' in dataset '{1}' has a different description. Old = '{2}' New = '{3}'";
		private const string _changedDisplayName = @"The field '{0}' in dataset '{1}' has a different display name. Old = '{2}' New = '{3}'";
		private const string _changedType = @"The field '{0}' in dataset '{1}' has a different type. Old = '{2}' New = '{3}'";

		/// <summary>
		/// When true, the report runs against the job's current selection and an empty selection
		/// fails validation; when false, GetReportingInfo clears the selection before running.
		/// </summary>
		public bool SelectedOnly { get; set; }
		public string ReportingResource { get; set; }
		public ReportingValidation(string baselineFile, string reportName, bool selectedOnly)
			: base($"Validate {reportName} Report Data")
		{
			BaselineFilePath = baselineFile;
			ReportingResource = reportName;
			SelectedOnly = selectedOnly;
		}

		/// <summary>
		/// Leaves every property unset; being private, code outside the class must supply a
		/// baseline file, report name and selection flag.
		/// </summary>
		private ReportingValidation() { }

		public override bool Validate(IJobPortalEx jobPortal, out string error)
		{
			StringBuilder errorBuilder = new StringBuilder();

			// An empty selection ends validation here, before the baseline file is read or the
			// report is run.
			if (SelectedOnly && jobPortal.Job.SelectedItems.Count == 0)
			{
				errorBuilder.AppendLine(_badSelectionMessage);
			}
			else
			{
				// Only rows that hold a Type key become fields; rows holding a Value key become
				// their values, so a file without definition rows gives an empty list and the read
				// error.
				var readData = ReadReportData.CreateData(ReadFile<ReportingValidationItems>(@"ReportFieldData", BaselineFilePath));
				if (!readData.Any())
				{
					errorBuilder.AppendLine(_badFileRead);
				}
				else
				{
					var generatedData = GetReportingInfo(ReportingResource, SelectedOnly, jobPortal);

					// Created empty here so the difference check below sees no entries when the
					// generated data is null or empty and CompareData is skipped.
					List<Tuple<string, DataSetField, DataSetField>> missingData = new List<Tuple<string, DataSetField, DataSetField>>();
					List<Tuple<string, DataSetField, IMacroReportingFieldInfo>> changedFields = new List<Tuple<string, DataSetField, IMacroReportingFieldInfo>>();
					if (generatedData == null || generatedData.Keys.Count == 0)
					{
						errorBuilder.AppendLine(string.Format(_badGeneratedData, ReportingResource));
					}
					else
					{
						CompareData(readData, generatedData, errorBuilder, out missingData, out changedFields);
					}

					// Output files are written only on failure and are opened with append set to
					// false, so each failing run replaces the previous files.
					if (errorBuilder.Length > 0)
					{
						if (generatedData != null)
						{
							using (StreamWriter fileWriter = new StreamWriter(ResultFilePath, false))
							{
								WriteResults(fileWriter, generatedData);
							}
						}
						if (missingData.Any() || changedFields.Any())
						{
							using (StreamWriter differenceStream = new StreamWriter(DifferenceFilePath, false))
							{
								WriteDifferences(changedFields, missingData, differenceStream);
							}
						}
					}
				}
			}
			error = errorBuilder.ToString();
			return string.IsNullOrEmpty(error);
		}

		/// <summary>
		/// Fills both out lists and appends one line per problem to errorBuilder. A missing field
		/// stops the checks on the rest of its dataset, and a missing dataset stops the loop over
		/// all later datasets. Only the first differing attribute of a field is reported, in the
		/// order description, display name, type.
		/// </summary>
		private void CompareData(List<ReadReportData> readData, Dictionary<string, List<IMacroReportingFieldInfo>> generatedData, StringBuilder errorBuilder, out List<Tuple<string, DataSetField, DataSetField>> missingData, out List<Tuple<string, DataSetField, IMacroReportingFieldInfo>> changedFields)
		{
			missingData = new List<Tuple<string, DataSetField, DataSetField>>();
			changedFields = new List<Tuple<string, DataSetField, IMacroReportingFieldInfo>>();
			foreach (var singleDataset in readData)
			{
				if (generatedData.ContainsKey(singleDataset.DataSet))
				{
					var fieldGeneratedData = generatedData[singleDataset.DataSet];
					foreach (var readField in singleDataset.Fields)
					{
						var generatedField = fieldGeneratedData.FirstOrDefault(a => a.InternalName == readField.InternalName);
						if (generatedField == null)
						{
							errorBuilder.AppendLine(string.Format(_noFieldFoundInDataSet, readField.InternalName, singleDataset.DataSet, ReportingResource));
							break;
						}
						// A copy is passed because DataSetField.CompareData removes each matched
						// value from the list it receives, which would otherwise empty the
						// generated field's own Values.
						var allGeneratedValues = new List<string>(generatedField.Values);
						List<string> valuesNotFound, additionalValues;
						if (!readField.CompareData(allGeneratedValues, out valuesNotFound, out additionalValues))
						{
							// The first DataSetField carries the baseline values that were not
							// generated and the second the surplus generated values; a null
							// surplus list becomes an empty list in the constructor.
							missingData.Add(new Tuple<string, DataSetField, DataSetField>(singleDataset.DataSet, new DataSetField(readField.InternalName, readField.DisplayName, readField.Description, readField.Type, valuesNotFound), new DataSetField(readField.InternalName, readField.DisplayName, readField.Description, readField.Type, additionalValues)));
							errorBuilder.AppendLine(string.Format(_missingFieldInDataSet, readField.InternalName, singleDataset.DataSet, ReportingResource, string.Join(@", ", valuesNotFound)));
						}

						bool hasChanged = false;
						if (readField.Description != generatedField.Description)
						{
							errorBuilder.AppendLine(string.Format(_changedDescription, readField.InternalName, singleDataset.DataSet, readField.Description, generatedField.Description));
							hasChanged = true;
						}
						else if (readField.DisplayName != generatedField.DisplayName)
						{
							errorBuilder.AppendLine(string.Format(_changedDisplayName, readField.InternalName, singleDataset.DataSet, readField.DisplayName, generatedField.DisplayName));
							hasChanged = true;
						}
						else if (readField.Type != generatedField.Type.ToString())
						{
							errorBuilder.AppendLine(string.Format(_changedType, readField.InternalName, singleDataset.DataSet, readField.Type, generatedField.Type.ToString()));
							hasChanged = true;
						}

						if (hasChanged)
						{
							changedFields.Add(new Tuple<string, DataSetField, IMacroReportingFieldInfo>(singleDataset.DataSet, readField, generatedField));
						}
					}
				}
				else
				{
					errorBuilder.AppendLine(string.Format(_noFoundGeneratedDataSet, singleDataset.DataSet, ReportingResource));
					break;
				}
			}
		}

		/// <summary>
		/// Writes a Changed Fields section with baseline and result attributes side by side, then a
		/// Missing data section. The missing-data section emits one [ReportFieldData] block per
		/// value using the enum names as keys, which matches the section and key names Validate
		/// reads from the baseline. Either section is omitted when its list is empty.
		/// </summary>
		private void WriteDifferences(List<Tuple<string, DataSetField, IMacroReportingFieldInfo>> changedFields, List<Tuple<string, DataSetField, DataSetField>> missingData, TextWriter differenceStream)
		{
			if (changedFields.Any())
			{
				differenceStream.WriteLine(@"Changed Fields");
				differenceStream.WriteLine(@"***************");
				differenceStream.WriteLine();
				foreach (var changedField in changedFields)
				{
					differenceStream.WriteLine(@"Baseline Data");
					// Interpolating an enum member writes its name, so this line reads
					// "FieldName=" followed by the internal name.
					differenceStream.WriteLine($@"{ReportingValidationItems.FieldName}={changedField.Item2.InternalName}");
					differenceStream.WriteLine($@"{ReportingValidationItems.DisplayName}={changedField.Item2.DisplayName}");
					differenceStream.WriteLine($@"{ReportingValidationItems.Description}={changedField.Item2.Description}");
					differenceStream.WriteLine($@"{ReportingValidationItems.Type}={changedField.Item2.Type}");
					differenceStream.WriteLine($@"{ReportingValidationItems.DataSet}={changedField.Item1}");
					differenceStream.WriteLine();

					differenceStream.WriteLine(@"Result Data");
					differenceStream.WriteLine($@"{ReportingValidationItems.FieldName}={changedField.Item3.InternalName}");
					differenceStream.WriteLine($@"{ReportingValidationItems.DisplayName}={changedField.Item3.DisplayName}");
					differenceStream.WriteLine($@"{ReportingValidationItems.Description}={changedField.Item3.Description}");
					differenceStream.WriteLine($@"{ReportingValidationItems.Type}={changedField.Item3.Type}");
					differenceStream.WriteLine($@"{ReportingValidationItems.DataSet}={changedField.Item1}");
					differenceStream.WriteLine();
				}

				differenceStream.WriteLine();
			}
			if (missingData.Any())
			{
				differenceStream.WriteLine(@"Missing data");
				differenceStream.WriteLine(@"***************");
				differenceStream.WriteLine();
				foreach (var missingDataOne in missingData)
				{
					differenceStream.WriteLine(@"***Baseline Data***");

					foreach (var missingValue in missingDataOne.Item2.Values)
					{
						differenceStream.WriteLine(@"[ReportFieldData]");
						differenceStream.WriteLine($@"{ReportingValidationItems.FieldName}={missingDataOne.Item2.InternalName}");
						differenceStream.WriteLine($@"{ReportingValidationItems.Value}={missingValue}");
						differenceStream.WriteLine($@"{ReportingValidationItems.DataSet}={missingDataOne.Item1}");
						differenceStream.WriteLine();

					}
					differenceStream.WriteLine();
					differenceStream.WriteLine(@"***Result Data***");
					foreach (var missingValue in missingDataOne.Item3.Values)
					{
						differenceStream.WriteLine(@"[ReportFieldData]");
						// Item2 is used for the name in the result block as well; both
						// DataSetFields of a tuple are built from the same baseline internal name.
						differenceStream.WriteLine($@"{ReportingValidationItems.FieldName}={missingDataOne.Item2.InternalName}");
						differenceStream.WriteLine($@"{ReportingValidationItems.Value}={missingValue}");
						differenceStream.WriteLine($@"{ReportingValidationItems.DataSet}={missingDataOne.Item1}");
						differenceStream.WriteLine();

					}
				}
			}
		}

		private void WriteResults(StreamWriter streamToWrite, Dictionary<string, List<IMacroReportingFieldInfo>> generatedData)
		{
			// The report text is built by ReportDataValidationHandler from the generated data, the
			// report name and the selection flag; this method only writes it out.
			var data = ReportDataValidationHandler.GenerateReportingFileData(generatedData, ReportingResource, SelectedOnly);
			streamToWrite.Write(data);
		}

		/// <summary>
		/// Runs the report and polls every 500 ms, pumping Windows messages through
		/// Application.DoEvents so the UI thread keeps processing while the report runs. It returns
		/// once ReportingRunning turns false. The result is read from a static property through
		/// reflection, which is why GetValue receives null as its instance; a null result is
		/// handled by the caller.
		/// </summary>
		internal static Dictionary<string, List<IMacroReportingFieldInfo>> GetReportingInfo(string resource, bool selection, IJobPortalEx portal)
		{
			if (!selection)
			{
				portal.Job.SelectedItems.ClearWithEntityDeselected(portal);
			}

			ReportDisplayUtility.TestRuntimeReport(portal, resource);

			while (portal.ReportingRunning)
			{
				Thread.Sleep(500);
				Application.DoEvents();
			}

			return (Dictionary<string, List<IMacroReportingFieldInfo>>)ReflectionHelper.Reporting_LastUsedReportingFlattenedProperty.GetValue(null);
		}

		private class ReadReportData
		{
			public string DataSet { get; private set; }
			public List<DataSetField> Fields { get; private set; }

			private ReadReportData()
			{
				Fields = new List<DataSetField>();
			}

			/// <summary>
			/// Groups raw rows by dataset, then by field name. Each row must have DataSet and
			/// FieldName keys, since the value filter indexes them on every row. A repeated
			/// definition row for a field that is already grouped is ignored. Example: rows
			/// {FieldName=Len, Type=System.Double, DataSet=Parts, ...}, {FieldName=Len, Value=2.5,
			/// DataSet=Parts} and {FieldName=Len, Value=3, DataSet=Parts} give one dataset "Parts"
			/// with one field Len whose Values are [2.5, 3].
			/// </summary>
			public static List<ReadReportData> CreateData(List<Dictionary<ReportingValidationItems, string>> readRawData)
			{
				var dataToReturn = new List<ReadReportData>();
				foreach (var fieldItem in readRawData.Where(a => a.ContainsKey(ReportingValidationItems.Type)))
				{
					var dataToUse = dataToReturn.FirstOrDefault(a => a.DataSet == fieldItem[ReportingValidationItems.DataSet]);
					if (dataToUse == null)
					{
						dataToUse = new ReadReportData
						{
							DataSet = fieldItem[ReportingValidationItems.DataSet]
						};
						dataToReturn.Add(dataToUse);
					}
					var fieldData = dataToUse.Fields.FirstOrDefault(a => a.InternalName == fieldItem[ReportingValidationItems.FieldName]);
					if (fieldData == null)
					{
						fieldData = new DataSetField(fieldItem);
						dataToUse.Fields.Add(fieldData);
						foreach (var specificField in readRawData.Where(a => a[ReportingValidationItems.DataSet] == dataToUse.DataSet && a[ReportingValidationItems.FieldName] == fieldData.InternalName && a.ContainsKey(ReportingValidationItems.Value)))
						{
							fieldData.AddValueData(specificField);
						}
					}

				}
				return dataToReturn;
			}

			public override string ToString()
			{
				return $"Dataset {DataSet} - {Fields.Count} Fields";
			}
		}
		internal class DataSetField
		{
			public string InternalName { get; private set; }
			public string DisplayName { get; private set; }
			public string Description { get; private set; }
			public string Type { get; private set; }
			public List<string> Values { get; private set; }

			/// <summary>
			/// Definition rows must also contain DisplayName and Description keys; the dictionary
			/// indexer throws on any of the four that is absent.
			/// </summary>
			public DataSetField(Dictionary<ReportingValidationItems, string> fieldInfo)
			{
				InternalName = fieldInfo[ReportingValidationItems.FieldName];
				DisplayName = fieldInfo[ReportingValidationItems.DisplayName];
				Description = fieldInfo[ReportingValidationItems.Description];
				Type = fieldInfo[ReportingValidationItems.Type];
				Values = new List<string>();
			}

			public DataSetField(string fieldName, string displayName, string description, string type, List<string> values)
			{
				InternalName = fieldName;
				DisplayName = displayName;
				Description = description;
				Type = type;
				Values = values == null ? new List<string>() : new List<string>(values);
			}

			/// <summary>
			/// Matches values as a multiset: each baseline value removes one equal entry from
			/// allGeneratedValues, and whatever is left becomes additionalValues (null when nothing
			/// is left). Surplus generated values do not fail the check. Example: baseline [A, A,
			/// B] against generated [A, B, C] removes A and B, leaves valuesNotFound [A] and
			/// additionalValues [C], and returns false.
			/// </summary>
			public bool CompareData(List<string> allGeneratedValues, out List<string> valuesNotFound, out List<string> additionalValues)
			{
				if (Type.Contains(@"System.Single") || Type.Contains(@"System.Double"))
				{
					return CompareFloats(allGeneratedValues, out valuesNotFound, out additionalValues);
				}
				valuesNotFound = new List<string>();
				foreach (var value in Values)
				{
					if (!allGeneratedValues.Contains(value))
					{
						valuesNotFound.Add(value);
					}
					else
					{
						allGeneratedValues.Remove(value);
					}
				}

				additionalValues = null;
				if (allGeneratedValues.Count > 0)
				{
					additionalValues = new List<string>(allGeneratedValues);
				}
				return valuesNotFound.Count == 0;
			}
			/// <summary>
			/// Returns false with both out lists null for a non-float type. Otherwise the unmatched
			/// numbers are written back as text in invariant culture, with the unparseable entries
			/// counted separately through CompareNulls.
			/// </summary>
			internal bool CompareFloats(List<string> allGeneratedValues, out List<string> valuesNotFound, out List<string> additionalValues)
			{
				valuesNotFound = null;
				additionalValues = null;

				if (Type.Contains("System.Single") || Type.Contains("System.Double"))
				{
					int readNulls;
					var readFloats = GenerateFloats(Values, out readNulls);
					int generatedNulls;
					var generatedFloats = GenerateFloats(allGeneratedValues, out generatedNulls);

					CompareFloatWithTolerance(readFloats, generatedFloats);

					valuesNotFound = new List<string>(readFloats.Select(a => a.ToString(CultureInfo.InvariantCulture)));
					additionalValues = new List<string>(generatedFloats.Select(a => a.ToString(CultureInfo.InvariantCulture)));

					List<string> valueFromNumber;
					List<string> additionalNumber;
					// The non-short-circuit & makes CompareNulls run every time, so
					// valueFromNumber and additionalNumber are always assigned before the AddRange
					// calls.
					bool dataFound = !valuesNotFound.Any() & CompareNulls(readNulls, generatedNulls, out valueFromNumber, out additionalNumber);
					valuesNotFound.AddRange(valueFromNumber);
					additionalValues.AddRange(additionalNumber);

					return dataFound;
				}

				return false;
			}
			/// <summary>
			/// Compares counts of unparseable entries. Extra baseline nulls add one "Null" per
			/// difference to notFoundNulls and return false; extra generated nulls go to
			/// additionalNulls and still return true. Example: readNulls 1 and generatedNulls 3
			/// give two "Null" entries in additionalNulls and true.
			/// </summary>
			internal bool CompareNulls(int readNulls, int generatedNulls, out List<string> notFoundNulls, out List<string> additionalNulls)
			{
				notFoundNulls = new List<string>();
				additionalNulls = new List<string>();
				if (readNulls != generatedNulls)
				{
					if (readNulls > generatedNulls)
					{
						for (int ii = Math.Abs(generatedNulls - readNulls); ii > 0; ii--)
						{
							notFoundNulls.Add(@"Null");
						}
						return false;
					}
					else
					{
						for (int ii = Math.Abs(readNulls - generatedNulls); ii > 0; ii--)
						{
							additionalNulls.Add(@"Null");
						}
					}
				}
				return true;
			}
			/// <summary>
			/// Removes matched pairs from both lists in place and leaves only unmatched numbers.
			/// The first list is walked backwards so RemoveAt never shifts an index still to be
			/// visited. The break after removing from secondSet leaves the foreach before its
			/// collection changes under it. NaN is paired with NaN explicitly because NaN never
			/// compares equal to itself.
			/// </summary>
			private void CompareFloatWithTolerance(List<double> firstSet, List<double> secondSet)
			{
				for (int tolerance = firstSet.Count - 1; tolerance >= 0; tolerance--)
				{
					var floatOne = firstSet[tolerance];
					foreach (var floatTwo in secondSet)
					{
						if (double.IsNaN(floatOne) && double.IsNaN(floatTwo))
						{
							firstSet.RemoveAt(tolerance);
							secondSet.Remove(floatTwo);
							break;
						}
						else if (floatOne.IsEqual(floatTwo, Daldaren.Shared.Units.ToleranceDistance))
						{
							firstSet.RemoveAt(tolerance);
							secondSet.Remove(floatTwo);
							break;
						}
					}
				}
			}

			/// <summary>
			/// Parses with the current culture's number format. Each string that fails to parse,
			/// such as an empty value, is counted in numberOfNulls rather than returned. Example:
			/// ["1.5", "", "2"] gives [1.5, 2] with one null.
			/// </summary>
			private List<double> GenerateFloats(IEnumerable<string> valuesToConvert, out int numberOfNulls)
			{
				List<double> convertedFloats = new List<double>();
				numberOfNulls = 0;

				foreach (var value in valuesToConvert)
				{
					double valueOut;
					if (double.TryParse(value, out valueOut))
					{
						convertedFloats.Add(valueOut);
					}
					else
					{
						numberOfNulls++;
					}
				}
				return convertedFloats;
			}

			public void AddValueData(Dictionary<ReportingValidationItems, string> specificField)
			{
				Values.Add(specificField[ReportingValidationItems.Value]);
			}
			public override string ToString()
			{
				return $"Field Data - {(string.IsNullOrWhiteSpace(DisplayName) ? InternalName : DisplayName)} - {Values.Count} items";
			}
		}

		/// <summary>
		/// Member names double as the keys in the baseline file and in the difference file text.
		/// </summary>
		internal enum ReportingValidationItems
		{
			FieldName = 0,
			DisplayName = 1,
			Description = 2,
			Type = 3,
			Value = 4,
			DataSet = 5,
		}
	}
}
