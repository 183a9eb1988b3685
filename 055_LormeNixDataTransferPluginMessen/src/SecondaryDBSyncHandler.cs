/*
 * Handles a secondary database sync query by turning site templates changed since the request's
 * LastSyncTimeUtc into transfer options. Each set of options is run through one shared
 * DataReplicator. Every run that proceeds adds a ReplicaData to the result. A non-empty SyncUserId
 * adds one more run limited to that user's data. Errors from template creation and option loading
 * are gathered and returned on the result rather than thrown.
 */
using LormeNix.Common.DataTransferLib;
using LormeNix.DataTransfer.Plugin.MessengerService.DTO;
using LormeNix.Infrastructure.Entity;
using LormeNix.MessengerService.Client;
using LormeNix.MessengerService.DataTransferObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using SystemConfiguration = LormeNix.Common.BusinessManagers.SystemConfiguration;

namespace LormeNix.DataTransfer.Plugin.MessengerService
{
    public sealed class SecondaryDBSyncHandler : BaseMessageHandler<SecondaryDBSyncQuery, SecondaryDBSyncResult>
    {
        protected override SecondaryDBSyncResult ProcessMessage(SecondaryDBSyncQuery message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }


            //-- Site templates.
            TemplateUtilities.CreateTemplatesFromSyncData(message.LastSyncTimeUtc, out List<DataMoverTemplate> templates, out DateTime lastSyncTimeUtc, out IEnumerable<string> errors);

            // The template-creation errors are copied into a list so that per-template option
            // errors can be appended below.
            List<string> allErrors = new List<string>(errors);

            // The returned LastSyncTimeUtc comes from template creation, not from the request.
            SecondaryDBSyncResult result = new SecondaryDBSyncResult()
            {
                LastSyncTimeUtc = lastSyncTimeUtc
            };


            // One replicator is reused for every template run and for the per-user run.
            DataReplicator replicator = new DataReplicator();

            DataTransferOptions options;

            foreach (DataMoverTemplate template in templates)
            {
                // New options for each template keep settings loaded from one template out of the
                // next.
                options = new DataTransferOptions();

                errors = TemplateUtilities.LoadOptionsFromTemplate(options,
                                    template,
                                    out TemplateErrors templateErrors);

                allErrors.AddRange(errors);

                // A template with any load error is skipped, its errors are still reported, and
                // the loop moves on.
                if (!errors.Any())
                {
                    LoadReplica(replicator, options, result);
                }
            }

            //-- Per user data.
            if (message.SyncUserId != Guid.Empty)
            {
                // The per-user export uses PopulateEmpty mode and does not depend on any template.
                DataTransferOptions userOptions = new DataTransferOptions()
                {
                    DoAction = DataTransferOptions.Action.ExportToFile,
                    ImportMode = SystemConfiguration.ImportMode.PopulateEmpty
                };

                //-- HQ context to HQ Context.
                userOptions.SourceContextInfo.SetContext(DataContextBuilder.DefaultContext);
                userOptions.TargetContextInfo.SetContext(null);

                DataFilter filter = userOptions.DataFilter;

                // Select-all is switched off before the user filter is set, so the export is
                // narrowed to SyncUserId.
                filter.SetFilterSelectAll(false);                
                filter.UserFilters = new List<PerUserFilter>()
                {
                    new PerUserFilter()
                    {
                        UserId = message.SyncUserId
                    }
                };

                LoadReplica(replicator, userOptions, result);
            }

            // Because errors travel in the result, replicas from templates that loaded are still
            // returned when others fail.
            result.Errors = allErrors.ToArray();

            return result;
        }

        /// <summary>
        /// Runs one data move with the given options and appends its ReplicaData to SyncData.
        /// SyncData therefore follows template order, with the user replica last.
        /// </summary>
        private void LoadReplica(DataReplicator replicator, DataTransferOptions options, SecondaryDBSyncResult result)
        {
            ReplicaData replica = replicator.MoveData(options, null);

            result.SyncData.Add(replica);
        }
    }
}
