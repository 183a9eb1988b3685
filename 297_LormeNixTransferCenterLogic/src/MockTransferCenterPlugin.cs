/*
 * Implements a plug-in that needs no outside service. It creates empty job information and returns
 * the request's job information unchanged on update. When asked for a submittal package, it
 * returns its own assembly file, or a failure once IsCancel is set.
 */
using System.IO;
using System.Reflection;
using LormeNix.TransferCenter.SharedTypes;
using MetaData = LormeNix.TransferCenter.SharedTypes.MetaData;


namespace LormeNix.TransferCenter.Logic;



/// <summary>
/// Defines a mock <see cref="ITransferCenterPlugin"/> implementation.
/// </summary>
internal class MockTransferCenterPlugin : BaseTransferCenterPlugin
{
	private static readonly string _dllFullPath;
	private bool _isCancel;


	static MockTransferCenterPlugin()
	{
		// The assembly location is read once per process. The static path properties below are
		// derived from it, so a path ending in "Plugin.dll" gives DllName "Plugin.dll" and
		// XmlDocName "Plugin.xml".
		_dllFullPath = Assembly.GetExecutingAssembly().Location;
	}


	public static string DllLocation => Path.GetDirectoryName(_dllFullPath);


	public static string DllName => Path.GetFileName(_dllFullPath);


	public static string XmlDocName => Path.ChangeExtension(DllName, "xml");


	public void Reset()
	{
		_isCancel = false;
	}


	public bool IsCancel
	{
		get => _isCancel;
		set => _isCancel = value;
	}


	public override CreateJobInformationResponse CreateJobInformation(CreateJobInformationRequest request)
	{
		return new CreateJobInformationResponse
		{
			JobInfo = new JobInfo(new MetaData.PropertyCollection())
		};
	}


	protected override JobInfo UpdateAndValidateJobInformation(UpdateJobInformationRequest request)
	{
		return request.JobInfo;
	}


	protected override SubmittalPackageResponse CreateSubmittalPackage(SubmittalPackageRequest request)
	{
		// IsCancel stays set until Reset or the setter clears it, so every later package request
		// fails until then.
		if (_isCancel)
		{
			return SubmittalPackageResponse.Failure(request.JobInfo);
		}

		return SubmittalPackageResponse.Success(new SubmittalPackage(_dllFullPath, false));
	}
}
