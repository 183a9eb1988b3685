/*
 * Carries the details of an external job: the portal object, model file path, model and structure
 * ids, and the alternate-path flag. All are set once by the constructor and are read-only
 * afterwards.
 */
using System;

namespace LormeNix.Projects.UI.Services
{
	public sealed class ExternalJobInformation
	{
		public ExternalJobInformation(object jobPortal, string modelFilePath, Guid modelId, Guid structureId, bool useAlternatePath)
		{
			JobPortal = jobPortal;
			ModelFilePath = modelFilePath;
			ModelId = modelId;
			StructureId = structureId;
			UseAlternateJobPath = useAlternatePath;
		}

		public object JobPortal { get; }

		public string ModelFilePath { get; }

		public Guid ModelId { get; }

		public Guid StructureId { get; }

		public bool UseAlternateJobPath { get; }
	}
}
