using System;
using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.Services.PageProcessingService.Processing;

using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using FileOpenWithType = LormeNix.Reporting.BusinessEntities.Output.FileOpenWithType;
using PrinterSelectionType = LormeNix.Reporting.BusinessEntities.Output.PrinterSelectionType;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
	/// <summary>
	/// Implements an <see cref="IComparer{T}"/> instance that compares <see cref="DeliveryDefinition"/> instances.
	/// </summary>
	public class DeliveryDefinitionComparer : IComparer<DeliveryDefinition>
	{
		/// <summary>
		/// Set once in the constructor, so one comparer instance always sorts with the same rules.
		/// </summary>
		private readonly bool _compareTopLevel;
		private readonly bool _mergePrintSettings;

		/// <summary>
		/// Creates an instance of the <see cref="DeliveryDefinitionComparer"/> instance for the given comparison type.
		/// </summary>
		/// <param name="compareTopLevel">
		/// The parameter that indicates the type of comparison to take.
		/// 
		/// If true, the normal top level property comparison will take place. If false then the comparison
		/// will be for properties belonging to attachments only.
		/// </param>
		/// <param name="mergePrintSettings">
		/// The parameter that indicates if the <see cref="DeliveryDefinition.PrinterSettings"/> bolt should be merged in such a way that it runs
		/// if the other relevant parameters are important.
		/// </param>
		public DeliveryDefinitionComparer(bool compareTopLevel, bool mergePrintSettings)
		{
			_compareTopLevel = compareTopLevel;
			_mergePrintSettings = mergePrintSettings;
		}

		/// <summary>
		/// Performs the comparison of the two supplied instances according to the current class configuration.
		/// </summary>
		/// <param name="lhs">The left hand operand of the comparison.</param>
		/// <param name="rhs">The right hand operand of the comparison.</param>
		/// <param name="compareTopLevel">
		/// The parameter that indicates the type of comparison to take.
		/// 
		/// If true, the normal top level property comparison will take place. If false then the comparison
		/// will be for properties belonging to attachments only.
		/// </param>
		/// <param name="mergePrintSettings">
		/// The parameter that indicates if the <see cref="DeliveryDefinition.PrinterSettings"/> bolt should be merged in such a way that it runs
		/// if the other relevant parameters are important.
		/// </param>
		/// <returns>
		/// Less than zero if the left hand operand is less than the right hand operand, greater than zero if the left
		/// hand operand is greater than the right, about zero if the two operands are equal.
		/// </returns>
		public static int CompareTo(DeliveryDefinition lhs, DeliveryDefinition rhs, bool compareTopLevel, bool mergePrintSettings)
		{
			// First compare the output target type. This fundamentally influences the named attachment so if these are different we need not
			// look any further.
			int result = lhs.TargetType.CompareTo(rhs.TargetType);
			// Type-specific settings are compared only when the target types are equal. A target
			// type not listed below leaves the result at 0.
			if (result == 0)
			{
				switch (lhs.TargetType)
				{
					case TargetType.Printer:
						result = ComparePrinterConfiguration(lhs, rhs, mergePrintSettings);
						break;
					case TargetType.File:
						result = CompareFileConfiguration(lhs, rhs, compareTopLevel);
						break;
					case TargetType.EmailAttach:
						if (compareTopLevel)
						{
							result = CompareEmailConfiguration(lhs, rhs);
						}
						else
						{
							// Attachment comparison for e-mail only looks at the file settings of
							// the attachment, not the mail fields.
							result = CompareFileConfiguration(lhs, rhs, false);
						}
						break;
					case TargetType.EmailBody:
						result = CompareEmailConfiguration(lhs, rhs);
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Performs the comparison of the two supplied instances according to the current class configuration.
		/// </summary>
		/// <param name="lhs">The left hand operand of the comparison.</param>
		/// <param name="rhs">The right hand operand of the comparison.</param>
		/// <returns>
		/// Less than zero if the left hand operand is less than the right hand operand, greater than zero if the left
		/// hand operand is greater than the right, about zero if the two operands are equal.
		/// </returns>
		public int Compare(DeliveryDefinition lhs, DeliveryDefinition rhs)
		{
			return CompareTo(lhs, rhs, _compareTopLevel, _mergePrintSettings);
		}

		/// <summary>
		/// Returns the string that represents the instance configured.
		/// </summary>
		/// <returns>A textual representation of the class instance state.</returns>
		public override string ToString()
		{
			// The text reflects only compareTopLevel; mergePrintSettings does not appear in it.
			return _compareTopLevel ? "Compare By Output Target" : "Compare E-mail Attachments";
		}

		/// <summary>
		/// Compares the printer configuration properties for the two supplied instances.
		/// </summary>
		/// <param name="lhs">The left hand operand to the comparison.</param>
		/// <param name="rhs">The right side operand to the comparison.</param>
		/// <param name="mergePrintSettings">
		/// The parameter that indicates if the <see cref="DeliveryDefinition.PrinterSettings"/> bolt should be merged in such a way that it runs
		/// if the other relevant parameters are important.
		/// </param>
		/// <returns>
		/// Negative if the left hand operand is less than the right hand operand, positive if the left hand operand is greater
		/// than the right hand side operand. Zero if the operands are equivalent.
		/// </returns>
		private static int ComparePrinterConfiguration(DeliveryDefinition lhs, DeliveryDefinition rhs, bool mergePrintSettings)
		{
			int result;
			// CompareNullable returns true only when both values are equal, so a difference in
			// selection type ends the comparison with that difference.
			if(CompareNullable(lhs.PrinterSelectionType, rhs.PrinterSelectionType, out result))
			{
				if (lhs.PrinterSelectionType != null)
				{
					switch (lhs.PrinterSelectionType.Value)
					{
						case PrinterSelectionType.UseTheWindowsDefaultPrinter:
						// For these two selection types, any two definitions compare equal,
						// whatever their printer names are.
						case PrinterSelectionType.PromptUserForPrinter:
							// Require nothing - can print to anything
							result = 0;
							break;
						case PrinterSelectionType.UseASpecificPrinter:
						case PrinterSelectionType.AnyPrinterThatMatches:
							result = CompareStringProperties(lhs.PrinterName, rhs.PrinterName);
							break;
						case PrinterSelectionType.AnyPrinterThatSupports:
						{
							bool reqsCompatible =
								CompareNullable(lhs.PrinterRequireColour, rhs.PrinterRequireColour, out result) &&
							    CompareNullable(lhs.PrinterRequireDoubleSided, rhs.PrinterRequireDoubleSided, out result) &&
							    CompareNullable(lhs.PrinterRequirePageSizeId, rhs.PrinterRequirePageSizeId, out result);
							if(reqsCompatible)
								result = 0;
							break;
						}
						case PrinterSelectionType.UseASpecificLogicalPrinter:
							if (CompareNullable(lhs.OutputLogicalPrinterId, rhs.OutputLogicalPrinterId, out result))
								result = 0;
							break;
					}
				}
				// With merging on, PrinterSettings is ignored, so outputs that differ only in
				// those settings group together.
				if (!mergePrintSettings && result == 0)
					result = CompareStringProperties(lhs.PrinterSettings, rhs.PrinterSettings);
			}
			return result;
		}

		/// <summary>
		/// Compares the file configuration properties for the two supplied instances.
		/// </summary>
		/// <param name="lhs">The left hand operand to the comparison.</param>
		/// <param name="rhs">The right side operand to the comparison.</param>
		/// <param name="compareTopLevel">
		/// The parameter that indicates the type of comparison to take.
		/// 
		/// If true, the normal top level property comparison will take place. If false then the comparison
		/// will be for properties belonging to attachments only.
		/// </param>
		/// <returns>
		/// Negative if the left hand operand is less than the right hand operand, positive if the left hand operand is greater
		/// than the right hand side operand. Zero if the operands are equivalent.
		/// </returns>
		private static int CompareFileConfiguration(DeliveryDefinition lhs, DeliveryDefinition rhs, bool compareTopLevel)
		{
			// The keys are compared in order: name, name type, then file type. The first
			// difference is returned.
			int result = CompareStringProperties(lhs.FileName, rhs.FileName);
			if ((result == 0) &&
				CompareNullable(lhs.FileNameType, rhs.FileNameType, out result) &&
				CompareNullable(lhs.FileType, rhs.FileType, out result))
			{
				// Path and open-with settings count only for top-level comparison. For
				// attachments, two files with different paths can still match.
				if (compareTopLevel)
				{
					result = CompareStringProperties(lhs.FilePath, rhs.FilePath);
					if ((result == 0) && CompareNullable(lhs.FileOpenWithType, rhs.FileOpenWithType, out result))
					{
						if (lhs.FileOpenWithType != null)
						{
							switch (lhs.FileOpenWithType)
							{
								case FileOpenWithType.PhysicalProgram:
									result = CompareStringProperties(lhs.FilePhysicalProgram, rhs.FilePhysicalProgram);
									break;
								case FileOpenWithType.LogicalProgram:
									// The boolean result is not needed here because the difference
									// is written to result.
									CompareNullable(lhs.OutputLogicalProgramId, rhs.OutputLogicalProgramId, out result);
									break;
								case FileOpenWithType.Nothing:
									break;
								case FileOpenWithType.AssociatedProgram:
									break;
								default:
									result = 0;
									// no extra parameters
									break;
							}
							if (result == 0)
							{
								// The command line and run mode are compared for every open-with
								// kind except NoCommandLine.
								if (lhs.FileOpenWithType != FileOpenWithType.Nothing)
								{
									result = CompareStringProperties(lhs.FileCommandLine, rhs.FileCommandLine);
									if (result == 0)
									{
										result = lhs.FileCommandRunMode.CompareTo(rhs.FileCommandRunMode);
									}
								}
							}
						}
					}
				}
				if (result == 0)
				{
					// The extension is compared only for WPF and Xml files. Other file types need
					// no further key.
					switch (lhs.FileType)
					{
						case FileType.Etp:
							result = CompareStringProperties(lhs.FileExtension, rhs.FileExtension);
							break;
						case FileType.Xml:
							result = CompareStringProperties(lhs.XmlFileExtension, rhs.XmlFileExtension);
							break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Compares the E-mail configuration properties for the two supplied instances.
		/// </summary>
		/// <param name="lhs">The left hand operand to the comparison.</param>
		/// <param name="rhs">The right side operand to the comparison.</param>
		/// <returns>
		/// Negative if the left hand operand is less than the right hand operand, positive if the left hand operand is greater
		/// than the right hand side operand. Zero if the operands are equivalent.
		/// </returns>
		private static int CompareEmailConfiguration(DeliveryDefinition lhs, DeliveryDefinition rhs)
		{
			// The fields are compared in a fixed order and the first difference is returned.
			int result = CompareStringProperties(lhs.EmailTo, rhs.EmailTo);
			if (result != 0)
				return result;
			result = CompareStringProperties(lhs.EmailCC, rhs.EmailCC);
			if (result != 0)
				return result;
			result = CompareStringProperties(lhs.EmailSender, rhs.EmailSender);
			if (result != 0)
				return result;
			result = CompareStringProperties(lhs.EmailReplyTo, rhs.EmailReplyTo);
			if (result != 0)
				return result;
			result = CompareStringProperties(lhs.EmailSubject, rhs.EmailSubject);
			if (result != 0)
				return result;
			result = lhs.AttachToPreviousEmail.CompareTo(rhs.AttachToPreviousEmail);
			if (result != 0)
				return result;
			result = lhs.EmailSizeLimit.CompareTo(rhs.EmailSizeLimit);
			if (result != 0)
				return result;
			// The message body counts only for Email, so two Memo definitions that differ only in
			// body compare equal.
			if (lhs.TargetType == TargetType.EmailAttach)
			{
				result = CompareStringProperties(lhs.EmailMessageBody, rhs.EmailMessageBody);
				return result;
			}
			return result;
		}

		/// <summary>
		/// Compares two string properties.
		/// </summary>
		/// <param name="lhs">The left hand operand to compare.</param>
		/// <param name="rhs">The right hand operand to compare.</param>
		/// <returns>
		/// Negative if the left hand operand is less than the right hand operand, positive if the left hand operand is greater
		/// than the right hand side operand. Zero if the operands are equivalent.
		/// </returns>
		private static int CompareStringProperties(string lhs, string rhs)
		{
			// Concept of null and empty are interchangeable when comparing properties
			bool lhsEmpty = ((lhs == null) || String.IsNullOrWhiteSpace(lhs));
			// Whitespace-only is treated as empty. Empty sorts before non-empty, and two non-empty
			// strings compare ordinally, which is case-sensitive. For example, null vs "  " gives
			// 0, "" vs "a" gives -1, and "A" vs "a" gives non-zero.
			bool rhsEmpty = ((rhs == null) || String.IsNullOrWhiteSpace(rhs));
			if (lhsEmpty == rhsEmpty)
			{
				if (lhsEmpty)
					return 0; // Equal since both empty and concepts are interchange
				return String.CompareOrdinal(lhs, rhs);
			}
			else if(!lhsEmpty)
			{
				return 1;
			}
			return -1;
		}

		/// <summary>
		/// Compare two properties which are <see cref="Nullable{T}"/> instances.
		/// </summary>
		/// <param name="lhs">The left hand operand to compare.</param>
		/// <param name="rhs">The right hand operand to compare.</param>
		/// <param name="diff">Receives a negative value if the left hand operand is less than the right, zero if they are equal or a positive value if it's greater than the right side operand.</param>
		/// <typeparam name="T">The type of the object being compared.</typeparam>
		/// <returns>
		/// True if the operands are equal, false if they do not represent the same value.
		/// </returns>
		private static bool CompareNullable<T>(Nullable<T> lhs, Nullable<T> rhs, out int diff) where T:struct, IComparable
		{
			// Null sorts before any value and two nulls are equal. For example, null vs 3 sets
			// diff to -1 and returns false.
			if (lhs != null)
			{
				if (rhs != null)
				{
					diff = lhs.Value.CompareTo(rhs.Value);
				}
				else
				{
					diff = 1;
				}
			}
			else
			{
				diff = rhs != null ? -1 : 0;
			}
			return diff == 0;
		}
	}
}
