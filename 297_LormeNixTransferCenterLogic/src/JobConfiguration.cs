/*
 * Bundles the product, a scheme owned by this object and optional job information needed to create
 * a job. It also exposes a Name that prefers the job information's name and otherwise uses
 * DefaultName.
 */
using System;

using LormeNix.Foundation.Core;
using LormeNix.Foundation.Utilities;
using LormeNix.TransferCenter.SharedTypes;


namespace LormeNix.TransferCenter.Logic;



/// <summary>
/// Encloses the required parameters to create a new job.
/// </summary>
internal sealed class JobConfiguration : ObservableObject
{
	private string _defaultName = string.Empty;
	private JobInfo? _jobInformation;
	private readonly Product _product;
	private readonly Scheme _scheme = new Scheme();


	/// <exception cref="ArgumentNullException">
	/// <paramref name="product"/> is <see langword="null"/> or
	/// <paramref name="scheme"/> is <see langword="null"/>
	/// </exception>
	public JobConfiguration(Product product, Scheme scheme)
	{
		_product = product ?? throw new ArgumentNullException(nameof(product));
		_scheme.CopyFrom(scheme ?? throw new ArgumentNullException(nameof(scheme)));
	}


	public string Name => !string.IsNullOrEmpty(_jobInformation?.Name) ? _jobInformation.Name : _defaultName;


	public string DefaultName
	{
		get => _defaultName;

		set
		{
			// Name is derived from DefaultName, so its change is announced as well; nothing is
			// raised when Set reports an unchanged value.
			if (Set(ref _defaultName, value ?? string.Empty))
			{
				OnPropertyChanged(nameof(Name));
			}
		}
	}


	public Product Product => _product;


	public Scheme Scheme => _scheme;


	public JobInfo? JobInformation
	{
		get => _jobInformation;
		set
		{
			// A first assignment or a null replaces the reference. Later non-null values go
			// through CopyFrom on the existing instance, so the same object is kept. Both
			// notifications are raised on every assignment, even an unchanged one.
			if ((_jobInformation == null) || (value == null))
			{
				_jobInformation = value;
			}
			else
			{
				_jobInformation.CopyFrom(value);
			}

			OnPropertyChanged(nameof(JobInformation));
			OnPropertyChanged(nameof(Name));
		}
	}
}
