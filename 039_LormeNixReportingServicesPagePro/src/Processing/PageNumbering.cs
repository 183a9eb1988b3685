using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.Constants;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.ReportEngine.Exceptions;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

using FileType = LormeNix.Reporting.BusinessEntities.Output.FileType;
using FileExistsAction = LormeNix.Reporting.BusinessEntities.Output.FileExistsAction;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
  /// <summary>
  /// Static helpers that turn a flat list of report outputs into delivery groups and then resolve
  /// page numbering on the groups whose output is paged.
  /// </summary>
  public static class PageNumbering<OutputStream, OutputStreamGroup>
      where OutputStream : IOutputStream
      where OutputStreamGroup : IOutputStreamGroup<OutputStream>
  {
    /// <summary>
    /// This method takes a list of OutputStream's and groups those streams that have the same delivery definition
    /// This is done to support collation across streams with the same delivery definition
    /// </summary>
    /// <param name="outputStreams">Streams to be grouped</param>
    /// <param name="mergePrintSettings">Whether to merge streams with the same print settings into one PrintJob</param>
    /// <param name="raisePageChanged">Whether to raise PageChanged event when page number is resolved</param>
    /// <returns>A list of one or more OutputStreamGroup objects that have page numbers resolved</returns>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public static IList<OutputStreamGroup> GroupOutputStreams(IList<OutputStream> outputStreams, bool mergePrintSettings, bool raisePageChanged)
    {
      //Run through output collection 
      //fill in any attachments based on presence of attachment target type
      var outputStreamGroups = new List<OutputStreamGroup>();

      // Streams that ask to be attached to a previous email before any email has been seen; they
      // wait here for the next email or no-delivery stream to claim them.
      var noSpecifiedAttachment = new List<IOutputStream>();
      var deliverableStreams = new List<OutputStream>();
      // Tracks the most recent email or no-delivery stream, which later attach-to-previous streams
      // are added to.
      var lastEmail = default(OutputStream);

      foreach (OutputStream currentStream in outputStreams)
      {
        if (currentStream.OutputConfiguration.TargetType == TargetType.File)
        {
          deliverableStreams.Add(currentStream);
        }
        else if (currentStream.OutputConfiguration.TargetType == TargetType.Printer)
        {
          deliverableStreams.Add(currentStream);
        }
        else if (currentStream.OutputConfiguration.TargetType == TargetType.EmailAttach
            && currentStream.OutputConfiguration.AttachToPreviousEmail)
        {
          // With no earlier email, the attachment is held back so that the next email or
          // no-delivery stream picks it up instead of it being lost.
          if (lastEmail != null)
          {
            // Attached streams are not added to deliverableStreams, so they travel only inside
            // their email and never form a group of their own.
            lastEmail.AttachedStreams.Add(currentStream);
          }
          else
          {
            noSpecifiedAttachment.Add(currentStream);
          }
        }
        else if (currentStream.OutputConfiguration.TargetType == TargetType.Inherit
            || currentStream.OutputConfiguration.TargetType == TargetType.EmailAttach
            || currentStream.OutputConfiguration.TargetType == TargetType.EmailBody)
        {
          // A no-delivery stream also becomes the attachment target, so a later attach-to-previous
          // email can hang off it.
          lastEmail = currentStream;
          // Pending attachments that appeared before this stream are handed over as a copy, so the
          // Clear on the next line does not empty the stream's own list.
          currentStream.AttachedStreams = new List<IOutputStream>(noSpecifiedAttachment);
          noSpecifiedAttachment.Clear();
          deliverableStreams.Add(currentStream);
        }
      }

      // Any attachment still unclaimed at the end had no email before or after it, so the whole
      // grouping is aborted rather than dropping that output.
      if (noSpecifiedAttachment.Count > 0)
      {
        throw new ProcessingAbortException(ReportingResourceHelper.GetResourceString(
            "CollationProcessor_NoEmailTargetDefined"));
      }

      // mergePrintSettings is passed through to the delivery definition comparer, so it decides
      // whether print streams that differ only in print settings land in the same group.
      var comparer = new CompareOutputStreamsByDeliveryType(mergePrintSettings);

      //group the individual streams by delivery definition into a group for collation
      foreach (OutputStream[] streams in CollectionHelper.GroupBy(deliverableStreams, comparer))
      {
        // GroupBy can yield an empty bucket; skipping it keeps the [0] index below from throwing.
        if (streams.Length == 0)
        {
          continue;
        }

        // Sorting puts immediate-output streams first and otherwise follows execution sequence, so
        // collation and page numbers follow run order.
        IList<OutputStream> orderedOutputStreams = CollectionHelper.EnsureSorted(streams,
            CompareByExecutionSequence);
        OutputStream firstOutputStream = orderedOutputStreams[0];

        // Every stream in a bucket compared equal on its delivery definition, so the first
        // stream's target type stands for the whole bucket.
        switch (firstOutputStream.OutputConfiguration.TargetType)
        {
          case TargetType.File:
            // For files, need to split output streams further into different output groups depending
            // on the process instruction's StartNewOutputStream property.
            // For files, file output mode might break the stream into 2 or more. Reconstitue into a list
            outputStreamGroups.AddRange(GroupByFileOutput(orderedOutputStreams));
            break;

          case TargetType.EmailAttach:

          case TargetType.EmailBody:
            //For email, need to create a single email structure
            OutputStreamGroup outputStreamGroup = CreateOutputStreamGroup(orderedOutputStreams, false);
            outputStreamGroups.Add(outputStreamGroup);
            break;

          case TargetType.Printer:
            // Print buckets are split into cycles on StartNewOutputStream and immediate output,
            // like files but without the append rule.
            outputStreamGroups.AddRange(BreakUpOutputStreams(orderedOutputStreams));
            break;

          // No-delivery streams are never collated; each one becomes its own group.
          case TargetType.Inherit:
            // Each stream gets its own output group.
            var sUsingStreams = new List<OutputStream>(1);
            foreach (OutputStream output in orderedOutputStreams)
            {
              sUsingStreams.Add(output);
              // The single list is reused; CreateOutputStreamGroup is handed the same instance
              // each pass before Clear, so this only holds if the group keeps its own copy of the
              // streams.
              outputStreamGroup = CreateOutputStreamGroup(sUsingStreams, false);
              outputStreamGroups.Add(outputStreamGroup);
              sUsingStreams.Clear();
            }
            break;

          // Target types not listed here, such as No_Output, produce no group and are left out of
          // the result.
          default:
            break;
        }
      }

      //For each output stream group that has an output that is paged (file or print), resolve the stream's pagenumbering
      foreach (OutputStreamGroup outputgrp in outputStreamGroups)
      {
        // Only PDF or TIFF files and emails and print jobs carry page numbers; grouping has to be
        // complete first so numbering runs across every stream in a group.
        if (IsPagedOutput(outputgrp.KeyDeliveryDefinition))
        {
          outputgrp.ResolvePageNumbering(raisePageChanged);
        }
      }

      return outputStreamGroups;
    }

    /// <summary>
    /// Splits the OutputStream's into groups based on StartNewOutputStream of instructions.
    /// </summary>
    /// <param name="streams"></param>
    /// <returns></returns>
    public static IList<OutputStreamGroup> GroupByFileOutput(IList<OutputStream> streams)
    {
      // An empty input returns an empty array instead of an empty list.
      if (streams.Count > 0)
      {
        var firstOutputStream = streams[0];
        var outputConfiguration = firstOutputStream.OutputConfiguration;

        // The streams are already grouped by the outputconfig.
        // We don't really need to check if all streams have the same outputconfig since that was
        // how we group them together.

        var streamsInGroup = new List<OutputStream>();
        var streamGroups = new List<OutputStreamGroup>();
        var fileGroupStarted = false;
        foreach (OutputStream outputStream in streams)
        {
          var outputConfig = outputStream.OutputConfiguration;
          var fileExists = outputConfig.FileExistsAction.GetValueOrDefault();
          // Inherited delivery definitions write to the same file: the first one opens it and
          // every later one is forced to append, so they stay in one group.
          if (outputStream.IsDeliveryDefinitionInherited)
          {
            if (!fileGroupStarted)
            {
              fileGroupStarted = true;
            }
            else
            {
              fileExists = FileExistsAction.AppendTheNewData;
            }
          }

          // Check that it doesn't start a new group (either defined in the instruction, or a new file) and if we are appending.
          // If all must be true. Otherwise, we create a group
          if (!(outputStream.Instruction != null && !outputStream.Instruction.StartNewOutputStream
              && fileExists == FileExistsAction.AppendTheNewData))
          {
            // save then create new
            if (streamsInGroup.Count > 0)
            {
              streamGroups.Add(CreateOutputStreamGroup(streamsInGroup, true));
              streamsInGroup.Clear();
            }
          }

          streamsInGroup.Add(outputStream);

          // An immediate-output stream closes its group straight after being added, so it is
          // delivered on its own and nothing after it joins.
          if (outputStream.Instruction != null && outputStream.Instruction.IncludeInImmediateOutput
              && outputStream.Instruction.ImmediateOutputStream)
          {
            streamGroups.Add(CreateOutputStreamGroup(streamsInGroup, true));
            streamsInGroup.Clear();
          }
        }

        //close everything up
        if (streamsInGroup.Count > 0)
        {
          // Flushes the last open group; without this the trailing streams would be dropped.
          streamGroups.Add(CreateOutputStreamGroup(streamsInGroup, true));
        }

        return streamGroups;
      }

      return new OutputStreamGroup[0];
    }

    /// <summary>
    /// Is output such that page numbers are applicable?
    /// </summary>
    /// <param name="deliveryDefinition">Delivery definition of the output</param>
    /// <returns>True if page numbering is applicable; false otherwise</returns>
    public static bool IsPagedOutput(DeliveryDefinition deliveryDefinition)
    {
      bool pagedOutput;
      if (deliveryDefinition == null)
      {
        pagedOutput = false;
      }
      else
      {
        switch (deliveryDefinition.TargetType)
        {
          case TargetType.Inherit:
            pagedOutput = false;
            break;

          case TargetType.Printer:
            pagedOutput = true;
            break;

          case TargetType.File:

          case TargetType.EmailAttach:

          case TargetType.EmailBody:
            // A missing file type falls back to CSV, which counts as unpaged.
            switch ((deliveryDefinition.FileType.HasValue) ? deliveryDefinition.FileType.Value : FileType.Csv)
            {
              case FileType.Pdf:
                pagedOutput = true;
                break;

              default:
                pagedOutput = false;
                break;
            }
            break;

          default:
            pagedOutput = false;
            break;
        }
      }

      return pagedOutput;
    }

    #region Private Methods

    /// <summary>
    /// Builds the group by reflection through a constructor that takes the stream list;
    /// isSingleFileAttachment is not passed on. Throws if OutputStreamGroup has no such
    /// constructor.
    /// </summary>
    private static OutputStreamGroup CreateOutputStreamGroup(IList<OutputStream> streams, bool isSingleFileAttachment)
    {
      Type outputStreamGroupType = typeof(OutputStreamGroup);
      var outputStreamGroup = (OutputStreamGroup)outputStreamGroupType.Assembly.CreateInstance(outputStreamGroupType.FullName,
          false,
          System.Reflection.BindingFlags.CreateInstance,
          null,
          new object[] { streams },
          null,
          null);

      return outputStreamGroup;
    }

    /// <summary>
    /// Splits already-ordered print streams into cycles: a new group begins at
    /// StartNewOutputStream, and an immediate-output stream ends its group at once.
    /// </summary>
    public static IList<OutputStreamGroup> BreakUpOutputStreams(IList<OutputStream> streams)
    {
      if (streams.Count > 0)
      {
        // Split everything up into cycles.
        // each cycle is gets grouped together into an output group.
        var streamsInGroup = new List<OutputStream>();
        var streamGroups = new List<OutputStreamGroup>();

        foreach (OutputStream outputStream in streams)
        {

          if (outputStream.Instruction != null && outputStream.Instruction.StartNewOutputStream)
          {

            // save then create new
            if (streamsInGroup.Count > 0)
            {
              streamGroups.Add(CreateOutputStreamGroup(streamsInGroup, true));
              streamsInGroup.Clear();
            }
          }

          streamsInGroup.Add(outputStream);

          if (outputStream.Instruction != null && outputStream.Instruction.IncludeInImmediateOutput
              && outputStream.Instruction.ImmediateOutputStream)
          {
            streamGroups.Add(CreateOutputStreamGroup(streamsInGroup, true));
            streamsInGroup.Clear();
          }
        }

        //close everything up
        if (streamsInGroup.Count > 0)
        {
          streamGroups.Add(CreateOutputStreamGroup(streamsInGroup, true));
        }

        return streamGroups;
      }

      return new OutputStreamGroup[0];
    }

    private static bool IsFileOutput(DeliveryDefinition deliveryDefinition)
    {
      if (deliveryDefinition == null)
      {
        return false;
      }

      if (deliveryDefinition.TargetType == TargetType.File)
      {
        return true;
      }

      if (deliveryDefinition.TargetType == TargetType.EmailAttach)
      {
        return true;
      }

      return false;
    }
    #endregion Private Methods

    #region Comparison Methods
    /// <summary>
    /// Comparer that compares streams by their delivery definitions.
    /// </summary>
    private class CompareOutputStreamsByDeliveryType : IComparer<OutputStream>
    {
      private readonly IComparer<DeliveryDefinition> _compareDeliveryDefs;

      public CompareOutputStreamsByDeliveryType(bool mergePrintSettings)
      {
        _compareDeliveryDefs = new DeliveryDefinitionComparer(true, mergePrintSettings);
      }

      public int Compare(OutputStream lhs, OutputStream rhs)
      {
        return _compareDeliveryDefs.Compare(lhs.OutputConfiguration, rhs.OutputConfiguration);
      }
    }

    /// <summary>
    /// Comparer that sorts ascending by the order of attachment.
    /// </summary>
    /// <remarks>Keep this internal, if external then need to FxCop again.</remarks>
    internal static readonly IComparer<OutputStream> CompareByEmailAttachment = new CompareEmailAttachmentStreams();

    /// <summary>
    /// Compares delivery definitions only, with both comparer flags set to false, for ordering
    /// email attachments.
    /// </summary>
    private class CompareEmailAttachmentStreams : IComparer<OutputStream>
    {
      public int Compare(OutputStream lhs, OutputStream rhs)
      {
        return DeliveryDefinitionComparer.CompareTo(lhs.OutputConfiguration, rhs.OutputConfiguration,
            false, false);
      }
    }

    /// <summary>
    /// Comparer that sorts ascending by execution sequence.
    /// Streams that are marked for immediate output are given precedence over the others.
    /// </summary>
    public static readonly IComparer<OutputStream> CompareByExecutionSequence = new CompareByDeliverySequence();

    private class CompareByDeliverySequence : IComparer<OutputStream>
    {
      /// <summary>
      /// Non-immediate streams are pushed up by a million so every immediate stream sorts ahead of
      /// them. Example: immediate seq 5 stays 5, other seq 2 becomes 1000002. Sequences of 1000000
      /// or more would mix the two bands.
      /// </summary>
      private const int _offset = 1000000;

      public int Compare(OutputStream lhs, OutputStream rhs)
      {
        // Instruction is read without a null check, so every stream sorted this way must have an
        // instruction.
        int lseq = lhs.Instruction.IncludeInImmediateOutput ? lhs.ExecutionSequence : lhs.ExecutionSequence + _offset;
        int rseq = rhs.Instruction.IncludeInImmediateOutput ? rhs.ExecutionSequence : rhs.ExecutionSequence + _offset;

        return lseq.CompareTo(rseq);
      }
    }

    #endregion Comparison Methods
  }
}
