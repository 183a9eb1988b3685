/*
 * Acts as a licensed plug-in entry point that, when triggered on a job, opens a modal status
 * dialog. DoMirror checks the license and configuration and sets the process working directory. It
 * then records whether the job contains bundles or beams and passes itself, the data paths and the
 * job to StatusForm. Progress goes out through Fire, which raises Changed.
 */
using System;
using System.Windows.Forms;
using Daldaren.Configuration;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.Localization;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Utilities;

namespace LormeNix.PlugIn.ShopNetEhxGenerator
{
  [OCMAccessComponentID(@"2196901e-4ace-4e84-b43a-24e199f451ac")]
  public class ShopNetGenerator : IRenreRioEx, IRenreRio
  {
    /// <summary>
    /// Set on every DoMirror call, before the license check.
    /// </summary>
    private IJobPortal _jobPortal;
    public delegate void ChangedEventHandler(object sender, StatusEventArgs e);

    public ShopNetGenerator()
    {
      DefaultUnits = UnitsFactory.DefaultInstance;
    }

    public Units DefaultUnits { get; private set; }

    public event ChangedEventHandler Changed;

    /// <summary>
    /// Changed must have a subscriber, or raising it throws; the return is always 0.
    /// </summary>
    public int Fire(int count, int totalCount, string status)
    {
      StatusEventArgs e = new StatusEventArgs(count, totalCount, status);
      Changed(this, e);
      return 0; //Zero means OK, Non-Zero means Abort
    }

    private bool IsLicenced()
    {
      return SecurityChecker.IsOptionSelected(LicenseCategory.RenreRio);
    }

    #region IMyRenreRio Members

    public string GetDisplayName
    {
      get { return (Strings.Text(Strings.ID.ELEVATIONEXPORT_SHOPNET)); }
    }

    public System.Drawing.Icon GetIcon
    {
      get { return (null); }
    }

    /// <summary>
    /// The menu entries are placed only when the RenreRio license option is selected; otherwise
    /// the mirror shows nowhere.
    /// </summary>
    public RenreRioPlacement GetLocation
    {
      get
      {
        return (IsLicenced()) ? RenreRioPlacement.TrusAssemblyMenu | RenreRioPlacement.TrusPlanMenu : RenreRioPlacement.None;
      }
    }

    private bool _hasBundles = false;
    public bool HasBundles
    {
      get { return _hasBundles; }
      set { _hasBundles = value; }
    }

    private bool _hasBeams = false;
    public bool HasBeams
    {
      get { return _hasBeams; }
      set { _hasBeams = value; }
    }

    public void DoMirror(IJobPortal jobPortal)
    {
      try
      {
        var configInfo = ConfigurationInfoFactory.NewInstance();

        // Any exception inside, including a portal that is not IJobPortalEx, ends up in the
        // message box below.
        _jobPortal = jobPortal;

        if (!IsLicenced())
        {
          return;
        }

        if (configInfo == null)
        {
          return;
        }

        var lormenixInfo = configInfo.Lormenix;
        if (lormenixInfo == null)
        {
          return;
        }

        // Changes the working directory for the whole process, not just this plug-in.
        Environment.CurrentDirectory = lormenixInfo.DataPath;

        IJobPortalEx f = _jobPortal as IJobPortalEx;

        EntityCollection bundles = EntityEnumerableUtilities.GetAllEntitiesOfType(f.Job,
          typeof(IBundle), true);
        // HasBundles and HasBeams are refreshed on each run before the dialog opens.
        _hasBundles = bundles != null && bundles.Count > 0;

        EntityCollection beams = EntityEnumerableUtilities.GetAllEntitiesOfType(f.Job, typeof(IBeam), true);
        _hasBeams = beams != null && beams.Count > 0;

        var statusForm =
          new StatusForm(this)
          {
            DataPath = lormenixInfo.DataPath,
            NetworkPath = lormenixInfo.NetworkDataPath,
            DialogJob = f.Job
          };

        // The dialog blocks until closed, and the form is disposed right after.
        statusForm.ShowDialog();
        statusForm.Dispose();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message, @"LormeNix ShopNet Output failure");
      }
    }

    public RenreRioType SupportedTriggerTypes
    {
      get
      {
        return (RenreRioType.BeforeAutoDesign);
      }
    }

    #endregion

    #region IRenreRioEx

    public string Description
    {
      get
      {
        return "LormeNix ShopNet";
      }
    }
    public string Name
    {
      get
      {
        return "LormeNix ShopNet";
      }
    }

    #endregion
  }

}
