/*
 * Takes a read-only snapshot of a delivery job at construction: its output context, its preview
 * session id, the submitting user's id, seat and locale, and a watermark worked out from the job's
 * scheme and output context.
 */
using System;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.OutputContext;
using LormeNix.Reporting.BusinessManagers.OutputContext;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	public class CommonReportOutputContext
	{
		private Context _parameterContext;
		private Guid _textActivePreviewSessionId;
		private Guid _submittedByUserId;
		private string _submittedBySeatId;
		private string _submittedByUserLanguage;
		private string _watermark;

		public Context ParameterContext
		{
			get { return _parameterContext; }
		}

		public Guid TextActivePreviewSessionId
		{
			get { return _textActivePreviewSessionId; }
		}

		public Guid SubmittedByUserId
		{
			get { return _submittedByUserId; }
		}

		public string SubmittedBySeatId
		{
			get { return _submittedBySeatId; }
		}

		public string SubmittedByUserLanguage
		{
			get { return _submittedByUserLanguage; }
		}

		public string Watermark
		{
			get { return _watermark; }
		}

		/// <summary>
		/// job and job.SubmitEnvironment must be non-null. Each value, including the watermark, is
		/// read once here, so reassigning the job's properties later does not change this object.
		/// </summary>
		public CommonReportOutputContext(DeliveryJob job)
		{
			_parameterContext = job.OutputContext;
			_textActivePreviewSessionId = job.TextActivePreviewSessionId;
			_submittedByUserId = job.SubmitEnvironment.UserId;
			_submittedBySeatId = job.SubmitEnvironment.SeatId;
			_submittedByUserLanguage = job.SubmitEnvironment.Locale;
			_watermark = ContextManagerBC.GetWatermarkValue(job.Scheme, job.OutputContext);
		}
	}
}
