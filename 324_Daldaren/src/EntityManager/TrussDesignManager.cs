using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Truss;
using Daldaren.Utilities;
using LormeNix.Integration.Utilities;
using LormeNix.ModeledTruss;
using LormeNix.TrussBase;
using LormeNix.TrussDesignEngine;
using LormeNix.TrussDesignEngine.Commands;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// The job's manager of truss designs, one for each job portal (the job portal finds it in
    /// ServiceManager.dll, beside its commands): what the program, its importers and macros ask of ITrussDesignManager
    /// (part 020's seals run and reviewing engineer's open, part 295's truss importer, part 332's
    /// truss file step), handed on to the loaded truss design engine (TrussDesignEngineUtility).
    /// </summary>
    public partial class TrussDesignManager : EntityManagerBase, ITrussDesignManager
    {
        private string[] treFileNames;

        public TrussDesignManager(IJobPortalEx jobPortal)
            : base(jobPortal)
        {
        }

        public Guid TrussLibraryGuid { get; set; }

        /// <summary>
        /// The PNumber the job's trusses are sealed under (from the PNumber file; null before one
        /// is read).
        /// </summary>
        public string PNumber { get; private set; }

        public void SetTreFileNames(string[] fileNames)
        {
            treFileNames = fileNames;
        }

        public void ClearTreFileNames()
        {
            treFileNames = null;
        }

        /// <summary>
        /// The job's designed trusses (the truss profiles on its levels).
        /// </summary>
        private List<ITrussProfile> Trusses(IJobPortalEx jobPortal)
        {
            return jobPortal.Job.GetAllEntitiesOfType(typeof(ITrussProfile), true).OfType<ITrussProfile>().ToList();
        }

        /// <summary>
        /// The unpacked trusses are part of the job: each is held, designed on its own, in the job's
        /// descriptive container (made when the job has none; a truss of the same id takes the new
        /// design); the job has changed and its views are drawn anew.
        /// </summary>
        public void LoadTrussesIntoModel(ITrussList trusses)
        {
            if (trusses == null || trusses.Count == 0)
            {
                return;
            }
            DescriptiveContainer container = TrussDesignEngineUtility.GetDescriptiveContainer(JobPortal.Job);
            if (container == null)
            {
                container = new DescriptiveContainer();
                JobPortal.Job.AddEntity(container);
            }
            foreach (IDesignTruss design in trusses.OfType<IDesignTruss>())
            {
                TrussDesignITruss held = container.EngineeredTrusses.FirstOrDefault(truss => truss.ID == design.ID);
                if (held != null)
                {
                    held.TrussDesign = design;
                }
                else
                {
                    container.EngineeredTrusses.Add(new TrussDesignITruss(design) { ID = design.ID, Parent = container });
                }
            }
            JobPortal.Job.SetJobChanged();
            JobPortal.UpdateAllViewRouters();
        }

        /// <summary>
        /// Unpacks the library's truss into the view's job through the loaded engine (as a truss
        /// library job) and shows it; false without a truss, an engine or a job that holds modeled
        /// trusses, or when it does not unpack.
        /// </summary>
        public bool LoadTrussFromITruss(IViewRouterEx view, TLPersist truss)
        {
            ITrussDesignEngine engine = TrussDesignEngineUtility.Engine;
            if (truss?.Truss == null || engine == null || !(view?.JobPortal?.Job is IModeledTrussContainer job))
            {
                return false;
            }
            var list = new TrussList { truss.Truss };
            var unpacked = engine.UnpackTrusses(list, job, true, true, out List<(ITruss Truss, Exception Exception)> errors);
            if (errors.Any() || unpacked == null || unpacked.Count == 0)
            {
                return false;
            }
            LoadTrussesIntoModel(list);
            view.Activate();
            return true;
        }

        /// <summary>
        /// Reads the PNumber of the file (its PNumber element when it is XML, else its first line)
        /// and has each truss's design entities made afresh, so the reviewer sees the sealed designs.
        /// Nothing happens when the file is missing or is XML that can't be read.
        /// </summary>
        public void UpdatesForReviewingEngineer(IJobPortalEx jobPortal, string pnumberFile)
        {
            if (string.IsNullOrEmpty(pnumberFile) || !File.Exists(pnumberFile))
            {
                return;
            }
            try
            {
                PNumber = Path.GetExtension(pnumberFile).ToLower() == ".xml"
                    ? XDocument.Load(pnumberFile).Descendants().Where(e => e.Name == "PNumber").Select(e => e.Value).FirstOrDefault()
                    : File.ReadLines(pnumberFile).FirstOrDefault();
            }
            catch (System.Xml.XmlException)
            {
                // An unreadable XML file is taken as a missing one.
                return;
            }
            foreach (ITrussProfile truss in Trusses(jobPortal))
            {
                TrussDesignManager.AlterPlateLabelStringsForReporting(truss);
            }
        }

        /// <summary>
        /// Gives the trusses their PNumber from the seal mapping file, then validates each truss's
        /// design through the engine's validation command, writing each step to the log file. True
        /// only when every truss was analysed; a truss without a modeled frame, or with no engine
        /// loaded, is not.
        /// </summary>
        public bool RunSeals(IJobPortalEx jobPortal, string sealMappingFile, string logFileName)
        {
            UpdatesForReviewingEngineer(jobPortal, sealMappingFile);
            List<ITrussProfile> trusses = Trusses(jobPortal);
            FileWriter.Append(FileWriter.ContentType.Log, logFileName, $"Sealing {trusses.Count} trusses under PNumber {PNumber}.");
            ValidateModeledLoadingDesignCommand validate = TrussDesignEngineUtility.Commands.IntegratedValidationCommand;
            bool allAnalyzed = true;
            foreach (ITrussProfile truss in trusses)
            {
                IModeledTrussFrame frame = (truss as IExposesMemberProblemTruss)?.MemberProblem as IModeledTrussFrame;
                bool analyzed = frame != null && validate != null && validate.CanExecute() && validate.Execute(frame);
                if (analyzed)
                {
                    truss.DesignDataCache?.AddResetDesignEntityNotification(truss);
                }
                FileWriter.Append(FileWriter.ContentType.Log, logFileName, (analyzed ? "Truss analyzed: " : "Error - Truss not analyzed: ") + truss.EntityName);
                allAnalyzed &= analyzed;
            }
            return allAnalyzed;
        }
    }
}
