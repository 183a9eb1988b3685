/*
 * Builds master rows for framing-wall AP design reports. Each entity exposing a wall member
 * problem supplies its level, stud spacing, wall height and IDs. Each design grouping of its
 * problem then fills member details from the grouping's members, draws those members with the
 * analysis start and end joints, and hands the row and the grouping solution tag to a plugin
 * reporting helper. One row object serves all groupings of a panel, so each grouping overwrites
 * its fields before the helper sees it. The helper is found among plugin DLLs and kept in a static
 * field, and without it nothing is queried.
 */
using Daldaren.Member;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.QueryTest;
using LormeNix.Structure.Reporting.DataSets.DataSet;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.Panel.Utils;
using LormeNix.Structure.Reporting.Utils;
using Daldaren.Engineering;
using Daldaren.Entity;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceManager.Reporting;
using Daldaren.Shared;
using Daldaren.Woodwall.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media.Media3D;

namespace LormeNix.Structure.Reporting.DataSets.Master_Queries
{
	internal class APWallDesignEngineQuery : BaseQuery
	{
		/// <summary>
		/// Static cache for this class, filled on the first successful search for a FramingWall
		/// helper; a null result is searched for again on the next call.
		/// </summary>
		private static LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper _reportingHelper;

		public override string ReportingEngineKey
		{
			get
			{
				return "APWallDesignEngine_Master";
			}
		}

		protected override IEnumerable<DataContextType> PreferredReportingType
		{
			get
			{
				yield return DataContextType.AdvancedMemberGraphXML;
				yield return DataContextType.PanelGraph;
			}
		}



		public override Structure.Reporting.OfsDataProvider.IReportingTable CreateTable()
		{
			return new APWallDesignEngineMasterTable();
		}


		protected override void DoQuery(Structure.Reporting.OfsDataProvider.IReportingTable dataTable, IEnumerable<LormeNix.Reporting.ReportEngine.DataContext.DataContextPart> allParts)
		{
			LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper helper = GetReportingHelper();

			if (helper != null)
			{
				IJob job;
				string jobFilePath;
				IJobPortalEx portal;
				JobUtils.GetJobInfo(out portal, out job, out jobFilePath);

				EntityCollection panelMemberProblemEntites = new EntityCollection(JobUtils.GetEntitiesFromParent(allParts, new Type[] { typeof(IExposesMemberProblemWall) }).Select(e => e.Item1));

				foreach (IExposesMemberProblemWall panelMemberProblemEntityType in panelMemberProblemEntites)
				{
					IMemberProblemWall memberProblemPanel = panelMemberProblemEntityType.MemberProblem as IMemberProblemWall;

					var newDr = new APWallDesignEngineMasterRow();
					newDr.JobLevelName = panelMemberProblemEntityType.ContainingLevel.ToString();
					newDr.MemberSpacing = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, panelMemberProblemEntityType.WallStudSpacing);

					newDr.PanelID = panelMemberProblemEntityType.EntityName;
					// Wall height goes into the depth column, converted to report units.
					newDr.MemberDepth = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, panelMemberProblemEntityType.WallHeight);
					newDr.PanelModelEntityId = panelMemberProblemEntityType.ID.ToString();

					// create image here becasue it may use a drawing from a different member
					MemberReportArgs args = new MemberReportArgs(portal.Job, portal.Managers.ManagerEngineeringProcess.DebugDumpOn());

					// The drawing arguments are built once per panel and reused; each grouping
					// replaces the members and joints to draw.
					foreach (IWallDesignGroupingWithSolution grouping in memberProblemPanel.DesignGroupings)
					{
						// Reset per grouping so the comma-separated list holds only this
						// grouping's tags, e.g. members tagged T1, T2 and T3 give "T1,T2,T3".
						newDr.DesignTag = "";
						bool firstmember = true;
						foreach (LormeNix.ModeledWall.IModeledWallMember wallmember in grouping.Members)
						{
							// firstmember turns false only when a tag is appended after a
							// non-empty tag. The detail fields below therefore come from the first
							// member, unless its tag is empty, in which case the next member
							// writes them too.
							if (newDr.DesignTag != "")
							{
								newDr.DesignTag += ",";
								firstmember = false;
							}
							newDr.DesignTag += wallmember.DesignTag;
							if (firstmember)
							{
								newDr.MemberMaterial = wallmember.Material.Name;
								newDr.TimberSubComponentLabel = wallmember.SubComponentLabel;
								newDr.CalcID = wallmember.ID.ToString();
								IWoodWallMember bob = wallmember as IWoodWallMember;
								// For loose or non-wood members, member type, part type and stud
								// height are not written here, so they keep whatever the shared
								// row already holds.
								if (bob != null && !bob.IsLooseMember)
								{
									newDr.MemberType = WoodWallUtilities.MemberTypeDisplayName(bob.Type, MemberReduction.None);
									newDr.PartTypeName = bob.MaterialListEntry.type.ToString();
									newDr.StudHeight = LormeNix.Structure.Reporting.Panel.Utils.ConvertUtils.ConvertDistanceToReportInternal(this.units, bob.MaterialListEntry.length).ToString();
								}
								if (wallmember.EntityMemberType == EntityTypes.EntityTypeMember.Header)
								{
									// For a header member, lintel label and ply come from its
									// parent header, using the first label returned for the
									// elevation view.
									var lintelParent = ((Daldaren.ServiceInterfaces.IEntity)wallmember).Parent as IHeader;
									if (lintelParent != null)
									{
										var labels = lintelParent.GetLabelsForView(ViewType.Elevation);
										newDr.LintelLabel = labels[0].EntityName;
										newDr.LintelPly = lintelParent.Ply;
									}
								}
							}
						}

						args.WallMembersToDraw = grouping.Members;
						// A grouping without a solution is neither drawn nor passed to the helper,
						// though its tag and member fields remain on the shared row.
						if (grouping.DesignGroupingSolution != null)
						{
							args.JointsToDraw = CreateJointDrawingData(helper.StartAndEndAnalysisJoints(grouping.DesignGroupingSolution.Tag));
							newDr.ImageData = ReportGenerator.CreateMemberDrawingBuffer(panelMemberProblemEntityType, args);
							helper.FillAPDesignTable(dataTable, newDr, grouping.DesignGroupingSolution.Tag);
						}

					}
				}

			}
		}
		/// <summary>
		/// Copies each joint key and its 2D coordinates into a new dictionary of drawing points;
		/// the input is a dictionary keyed by int, so Add meets no duplicate keys.
		/// </summary>
		private Dictionary<int, Daldaren.Geometry.FPoint> CreateJointDrawingData(IDictionary<int, LormeNix.Geometry.Point2D> toAndFromJointdata)
		{
			Dictionary<int, Daldaren.Geometry.FPoint> pointCollection = new Dictionary<int, Daldaren.Geometry.FPoint>();
			foreach (var point in toAndFromJointdata)
			{
				Daldaren.Geometry.FPoint testPoint = new Daldaren.Geometry.FPoint(point.Value.X, point.Value.Y);
				pointCollection.Add(point.Key, testPoint);
			}
			return pointCollection;
		}

		private static LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper GetReportingHelper()
		{
			if (_reportingHelper == null)
			{
				string[] fileNames = new[] { "LormeNix.Reporting.ReportingHelperAP*.dll" };
				List<Type> types = new List<Type>() { typeof(LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper) };
				IEnumerable<LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper> holders = LormeNix.Foundation.PluginsAPI.TypeSearcher.GetInstancesFromRootFolder<LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper>(fileNames, types);
				if (holders != null)
				{
					foreach (var holder in holders)
					{
						// Only an instance with the FramingWall design type is taken, and the
						// first match ends the search.
						if (holder.DesignType == LormeNix.MemberDesignInterfaces.DesignInterface.APDesignType.FramingWall)
						{
							_reportingHelper = holder as LormeNix.MemberDesignInterfaces.DesignInterface.IExposeReportingHelper;
							break;
						}
					}
				}
			}
			return _reportingHelper;
		}

		/// <summary>
		/// Default units used for every distance conversion in this class.
		/// </summary>
		Daldaren.Shared.Units units = Daldaren.Shared.UnitsFactory.DefaultInstance;
	}
}
