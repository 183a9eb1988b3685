/*
 * Links framing templates to roofscapes and creates or rebuilds auto-frames from them. It finds
 * the nearest truss lines on either side of a clicked roof line and fills a roofscape image
 * container for the property display. It also maps stored roof lines onto current plane geometry,
 * builds or rebuilds auto-frames, and writes trace output. Each build path fills the static
 * ExpressionParser in the same order: set Helper, clear Items, add runtime items, plane and line
 * entities, variables, then roof lines. Template entities are evaluated only after that. The
 * fields defaultVariableCollection, currentLineCollection, currentEntityCount, selectedRecognizer
 * and selectedProps carry state between these calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using LormeNix.DisplayProperties;
using Daldaren.Autoframe;
using Daldaren.EntityManager.AutoFrame;
using Daldaren.Entity;
using Daldaren.Entity.AutoFrame;
using Daldaren.ExpressionParsing;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.PlanEntity;
using Daldaren.RecognizerUtility;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.AddIn_Interfaces.SchemedCommands;
using Daldaren.ServiceInterfaces.DependencyTracking;
using Daldaren.ServiceInterfaces.SettingsUpdate;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.User_Interface.Dialogs;
using Daldaren.Utilities;

namespace Daldaren.EntityManager
{
	public partial class AutoFrameManager : EntityManagerBase, IAutoFrameManager, IManageSimpleModify, ICanOverrideCommandState, IManageLabels, IManageDependOnOthers, IManageSmartMove, IManageModify, IManageAdjustRoofMember, IManagePropertyActions, IManageCustomSelectionFilters, IManageSelectionFilters, IManageRecognizeRoofscapes, IManageEntitiesWithReportSorting, IManageSchemedInputCommands, IManagePropertiesChanged, IManagePropertiesUpdate, IOverrideLibraryFavorites
	{
		/// <summary>
		/// Projects the click onto the clicked line, then searches from that point toward each end.
		/// For segment (0,0)-(10,0) and a click at (3,2), the projected point is (3,0), at distance
		/// 3 from the first end and 7 from the second. startSide is then searched along
		/// (3,0)-&gt;(0,0) and endSide along (3,0)-&gt;(10,0). Either output stays null if no truss
		/// line is crossed.
		/// </summary>
		private void FindNearestStructuralObjects(FPoint clickedPoint, TrussSetGeometricLine clickedLine, out EntitySegment startSide, out EntitySegment endSide)
		{
			startSide = null;
			endSide = null;
			Point3D point = null;
			Point3D point2 = null;
			EntityCollection allEntitiesOfType = EntityEnumerableUtilities.GetAllEntitiesOfType(base.JobPortal.Job.CurrentLevel, typeof(ITruss), true);
			LineEq3D lineEq3D = new LineEq3D(clickedLine.Segment[0], clickedLine.Segment[1]);
			// The click takes the first endpoint's Z, so the 3D projection onto the line is not
			// shifted by a height difference.
			Point3D point3D = new Point3D(clickedPoint.X, clickedPoint.Y, clickedLine.Segment[0].Z);
			point3D = lineEq3D.ClosestPoint(point3D);
			FPoint clickedPoint2 = new FPoint(point3D.X, point3D.Y);
			float num = clickedLine.Segment[0].Distance(point3D);
			float num2 = clickedLine.Segment[1].Distance(point3D);
			// On a tie the else branch runs, so Segment[1] is treated as the nearer end.
			if (num < num2)
			{
				point = clickedLine.Segment[0];
				point2 = clickedLine.Segment[1];
			}
			else
			{
				point2 = clickedLine.Segment[0];
				point = clickedLine.Segment[1];
			}
			startSide = GetNearestIntersectedEntity(allEntitiesOfType, clickedPoint2, new FPoint(point.X, point.Y));
			endSide = GetNearestIntersectedEntity(allEntitiesOfType, clickedPoint2, new FPoint(point2.X, point2.Y));
		}

		/// <summary>
		/// Checks both tLineA and tLineB of every truss and keeps the crossing point on the segment
		/// that is closest to startPoint. Crossings 9999 or more units away are never picked, and
		/// null is returned when nothing qualifies.
		/// </summary>
		private EntitySegment GetNearestIntersectedEntity(EntityCollection trusses, FPoint startPoint, FPoint endPoint)
		{
			LineSeg lineSeg = new LineSeg(startPoint, endPoint);
			float num = 9999f;
			ITruss truss = null;
			TrussLineID trussLineID = TrussLineID.TLineA;
			foreach (ITruss truss2 in trusses)
			{
				// The intersection is computed even when the lines do not meet within the segment,
				// so PointOn filters those out. Because the test is strict, a tie keeps the
				// earlier truss, and within one truss it keeps tLineA.
				lineSeg.Intersect(truss2.tLineA, out var intersect);
				float num2 = intersect.Distance(startPoint);
				if (lineSeg.PointOn(intersect) && num2 < num)
				{
					num = num2;
					truss = truss2;
					trussLineID = TrussLineID.TLineA;
				}
				lineSeg.Intersect(truss2.tLineB, out intersect);
				num2 = intersect.Distance(startPoint);
				if (lineSeg.PointOn(intersect) && num2 < num)
				{
					num = num2;
					truss = truss2;
					trussLineID = TrussLineID.TLineB;
				}
			}
			if (truss != null)
			{
				return new EntitySegment(truss, trussLineID);
			}
			return null;
		}

		/// <summary>
		/// Fills the parser for this roofscape and its lines, then rebuilds the container's image
		/// data from the entities that resolve. That data is the depth point, perspective line,
		/// view rectangle, bare roof-line copies, and wall, structural, line and plane objects.
		/// Finally it refreshes the dynamic image on whichever roofscape property panel is
		/// selected.
		/// </summary>
		private void CreateAssociation(Roofscape rfs, RoofscapeRecognizer rr, ArrayList lines, IContainRoofscapeImages container)
		{
			Roofscape target = rfs;
			RoofscapeRecognizer recognizer = rr;
			ExpressionParser.Helper = new FramingTemplateParserHelper();
			TrussSetGeometricLineCollection trussSetGeometricLineCollection = new TrussSetGeometricLineCollection();
			foreach (TrussSetGeometricLine line in lines)
			{
				trussSetGeometricLineCollection.Add(line);
			}
			ExpressionParser.Items.Clear();
			ExpressionParserPopulator.PopulateRuntimeItems(base.JobPortal.Job.CurrentLevel, trussSetGeometricLineCollection);
			ExpressionParserPopulator.PopulatePlaneAndLineEntities(rfs.Entities, rr);
			ExpressionParserPopulator.PopulateVariables(defaultVariableCollection, rfs.Variables, null, rr);
			ExpressionParserPopulator.PopulateRoofLines(trussSetGeometricLineCollection);
			container.ImageObjects.Clear();
			try
			{
				// Any exception thrown while reading or casting the DepthPoint or PerspectiveLine
				// variables ends the method here. At that point ImageObjects has already been
				// cleared, and the rest of the image data is left unchanged.
				LineEndPoint lineEndPoint = (LineEndPoint)target.Variables.Find("DepthPoint").Properties.Value.Value;
				container.ImageDepthPoint = lineEndPoint;
				RoofLine roofLine = (RoofLine)target.Variables.Find("PerspectiveLine").Properties.Value.Value;
				container.ImagePerspectiveLine = roofLine;
			}
			catch (Exception)
			{
				return;
			}
			// Builds a normalized rectangle from the start and end fields. For start (10,5) and
			// end (2,8) it gives location (2,5) and size (8,3).
			RectangleF imageViewRectangle = new RectangleF(new PointF(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y)), new SizeF(Math.Abs(start.X - end.X), Math.Abs(start.Y - end.Y)));
			container.ImageViewRectangle = imageViewRectangle;
			container.ImageRoofLines.Clear();
			foreach (TrussSetGeometricLine geometricLine in trussSetGeometricLineCollection)
			{
				// The image copies keep only the segment and name, with both plane references set
				// to null.
				TrussSetGeometricLine item = new TrussSetGeometricLine(geometricLine.Segment, null, null)
				{
					Name = geometricLine.Name
				};
				container.ImageRoofLines.Add(item);
			}
			// Maps each resolved plane to its roofscape entity name. Two entities resolving to the
			// same plane would make Dictionary.Add throw.
			Dictionary<IComplexPlane, string> dictionary = new Dictionary<IComplexPlane, string>();
			foreach (RoofscapeEntity entity in target.Entities)
			{
				// Entity names are resolved against the selectedRecognizer field, not the rr
				// argument.
				CommonBaseEntity commonBaseEntity = ExpressionParserPopulator.ResolveRecognizerEntity(entity.Properties.Name, selectedRecognizer);
				if (commonBaseEntity == null)
				{
					continue;
				}
				if (commonBaseEntity.Value is IComplexPlane)
				{
					IComplexPlane plane = commonBaseEntity.Value as IComplexPlane;
					dictionary.Add(plane, entity.Properties.Name);
					// A shared wall keeps its exterior and load-bearing flags in the image. Any
					// other structural entity contributes only its plan polygon.
					if (plane.DefiningItem.SelectedEntity is IStructural)
					{
						if (plane.DefiningItem.SelectedEntity is ISharedWall)
						{
							ISharedWall sharedWall = plane.DefiningItem.SelectedEntity as ISharedWall;
							RoofscapeWallContainer item2 = new RoofscapeWallContainer(sharedWall.PlanPolygon, (sharedWall as ICommonWallStructural).IsExterior, (sharedWall as ICommonWallStructural).IsLoadBearing);
							container.ImageObjects.Add(item2);
						}
						else
						{
							IStructural structural = plane.DefiningItem.SelectedEntity as IStructural;
							RoofscapeStructuralEntityContainer item3 = new RoofscapeStructuralEntityContainer(structural.PlanPolygon);
							container.ImageObjects.Add(item3);
						}
					}
				}
				if (commonBaseEntity.Value is RoofLine)
				{
					RoofLine line2 = commonBaseEntity.Value as RoofLine;
					RoofscapeLineContainer item4 = new RoofscapeLineContainer(line2, entity.Properties.Name);
					container.ImageObjects.Add(item4);
				}
			}
			// Adds one plane container per plane name, and each one receives the whole
			// plane-to-name map.
			foreach (string item5 in dictionary.Values)
			{
				RoofscapePlaneContainer item6 = new RoofscapePlaneContainer(item5, dictionary);
				container.ImageObjects.Add(item6);
			}
			if (selectedProps is DisplayRoofscapeProperties)
			{
				(selectedProps as DisplayRoofscapeProperties).UpdateDynamicImage(target.ImageObjects, target.ImageDepthPoint, target.ImagePerspectiveLine, target.ImageViewRectangle, target.ImageRoofLines);
			}
			else if (selectedProps is DisplayRoofscapeRecognizerProperties)
			{
				(selectedProps as DisplayRoofscapeRecognizerProperties).UpdateDynamicImage(recognizer.ImageObjects, recognizer.ImageDepthPoint, recognizer.ImagePerspectiveLine, recognizer.ImageViewRectangle, recognizer.ImageRoofLines);
			}
		}

		/// <summary>
		/// Takes every entity in the auto-frame that is currently in a truss set out of that set,
		/// using the grouping manager. A null entity does nothing.
		/// </summary>
		private void ClearTrussSet(IAutoFrameEntityBase autoframeEntity)
		{
			ISetGroupingManager setGroupingManager = base.JobPortal.Managers.FindManager(typeof(IGroupingManager)) as ISetGroupingManager;
			if (autoframeEntity == null)
			{
				return;
			}
			foreach (IEntity entity in autoframeEntity.Entities)
			{
				ITrussSetGroupingEntity trussSetGroupingEntity = entity as ITrussSetGroupingEntity;
				if (trussSetGroupingEntity != null && trussSetGroupingEntity.IsInTrussSet)
				{
					setGroupingManager.TrussSetGenerator.RemoveFromSet(trussSetGroupingEntity, base.JobPortal);
				}
			}
		}

		/// <summary>
		/// Rebuilds an existing auto-frame in place. It clears its truss sets and entities and
		/// refills the parser from the frame's stored template, recognizer, variables and clicked
		/// point, plus currentLineCollection. It then fabricates the template entities straight
		/// into the job and repositions the label and handle.
		/// </summary>
		private void RefabricateAutoFrameEntity(IAutoFrame iaf)
		{
			if (iaf != null)
			{
				ClearTrussSet(iaf);
			}
			iaf.Clear();
			FramingTemplate selectedTemplate = iaf.Properties.ChosenTemplate.Properties.SelectedTemplate;
			RoofscapeRecognizer selectedRecognizer = iaf.Properties.ChosenRecognizer.Properties.SelectedRecognizer;
			Roofscape roofscape = iaf.Properties.ChosenRecognizer.Properties.Roofscape;
			ExpressionParser.Helper = new FramingTemplateParserHelper();
			ExpressionParser.Items.Clear();
			// Roof lines come from the currentLineCollection field, not from the frame, so that
			// field must already hold the lines for this frame.
			ExpressionParserPopulator.PopulateRuntimeItems(base.JobPortal.Job.CurrentLevel, currentLineCollection);
			ExpressionParserPopulator.PopulatePlaneAndLineEntities(selectedRecognizer);
			ExpressionParserPopulator.PopulateVariables(null, iaf.Properties.RoofscapeVariables, selectedTemplate, selectedRecognizer);
			ExpressionParserPopulator.PopulateRoofLines(currentLineCollection);
			// Restores the stored click so that expressions using the clicked point evaluate as
			// they did at creation.
			ExpressionParser.ClickedPoint = new PointF(iaf.Properties.ClickedPoint.X, iaf.Properties.ClickedPoint.Y);
			ArrayList arrayList = new ArrayList(selectedTemplate.Entities);
			// Template entities are fabricated in their sorted order, which comes from their own
			// comparison.
			arrayList.Sort();
			TrussAutoProfileProperties properties = base.JobPortal.Job.CreatePropertiesType<DisplayTrussAutoProfileProperties>().Properties;
			Dictionary<IEntity, string> entityConversions = new Dictionary<IEntity, string>();
			FabricateFramingTemplateEntities(arrayList, selectedRecognizer, iaf, selectedTemplate.Properties.IsFillGapTemplate, properties, entityConversions, addToJob: true);
			IAutoFrame autoFrame = iaf;
			if (autoFrame != null)
			{
				autoFrame.Label.MoveLocation();
				base.JobPortal.Job.EntityChanged(autoFrame.Label);
			}
			iaf.CalculateHandlePoint();
			base.JobPortal.Job.EntityChanged(iaf);
			// Clears defaultVariableCollection so the defaults from this rebuild do not carry into
			// the next one.
			defaultVariableCollection.Clear();
		}

		/// <summary>
		/// Rebuilds the saved roof lines against the current plane geometry. Room lines are copied
		/// unchanged. Any other line is looked up again among PlaneRef1's current geometric lines
		/// by its PlaneRef2 partner and keeps its saved name. If no match is found, the stored line
		/// object itself is added.
		/// </summary>
		private TrussSetGeometricLineCollection MapToCurrentGeometricLines(IAutoFrame iaf)
		{
			TrussSetGeometricLineCollection trussSetGeometricLineCollection = new TrussSetGeometricLineCollection();
			foreach (TrussSetGeometricLine roofLine in iaf.Properties.RoofLines)
			{
				if (roofLine.LineType == RoofLineType.RoomLine)
				{
					TrussSetGeometricLine lineG = new TrussSetGeometricLine(roofLine);
					trussSetGeometricLineCollection.Add(lineG);
					continue;
				}
				// Non-room lines must have an IComplexPlane in PlaneRef1, because it is
				// dereferenced without a check.
				IComplexPlane complexPlane = roofLine.PlaneRef1 as IComplexPlane;
				IComplexPlane plane = roofLine.PlaneRef2 as IComplexPlane;
				if (complexPlane.Properties.MasterPlane != null)
				{
					// Child planes get temporary cut data for this line and are recorded in
					// _childPlanesWithTempData.
					complexPlane.SetupTemporaryCutPolyAndLinesForFramingSetInput(roofLine);
					_childPlanesWithTempData.Add(complexPlane);
				}
				TrussSetGeometricLine trussSetGeometricLine = null;
				foreach (TrussSetGeometricLine geometricLine in complexPlane.GeometricLines)
				{
					// A line matches when either of its plane references is the partner plane.
					// With a non-null partner, the first match wins. With a null partner, a match
					// of the same line type wins, otherwise the first match is kept.
					if (geometricLine.PlaneRef1 == plane || geometricLine.PlaneRef2 == plane)
					{
						if (plane != null || geometricLine.LineType == roofLine.LineType)
						{
							trussSetGeometricLine = geometricLine;
							break;
						}
						if (trussSetGeometricLine == null)
						{
							trussSetGeometricLine = geometricLine;
						}
					}
				}
				if (trussSetGeometricLine != null)
				{
					TrussSetGeometricLine trussSetGeometricLine2 = new TrussSetGeometricLine(trussSetGeometricLine)
					{
						Name = roofLine.Name
					};
					trussSetGeometricLineCollection.Add(new TrussSetGeometricLine(trussSetGeometricLine2));
				}
				else
				{
					trussSetGeometricLineCollection.Add(roofLine);
				}
			}
			return trussSetGeometricLineCollection;
		}

		/// <summary>
		/// Creates a new auto-frame from a template. Each input line is copied with the
		/// ReuseInAutoframe flag from the recognizer entity of the same name, and the parser is
		/// filled. The frame is built from copies of the template, recognizer and variables, and it
		/// records the click and roof lines. Its entities are then fabricated. Label, job transfer,
		/// setdowns, trace and handle run only when at least one entity was created.
		/// </summary>
		private IAutoFrame FabricateFramingTemplate(Roofscape rfs, FramingTemplate template, RoofscapeRecognizer recognizer, ArrayList lines, bool addToJob)
		{
			ExpressionParser.Helper = new FramingTemplateParserHelper();
			TrussSetGeometricLineCollection trussSetGeometricLineCollection = new TrussSetGeometricLineCollection();
			foreach (TrussSetGeometricLine line in lines)
			{
				TrussSetGeometricLine item = new TrussSetGeometricLine(line)
				{
					ReuseInAutoframe = recognizer.Entities.Find(line.Name).Properties.ReuseInAutoframe
				};
				trussSetGeometricLineCollection.Add(item);
			}
			ExpressionParser.Items.Clear();
			ExpressionParserPopulator.PopulateRuntimeItems(base.JobPortal.Job.CurrentLevel, trussSetGeometricLineCollection);
			ExpressionParserPopulator.PopulatePlaneAndLineEntities(rfs.Entities, recognizer);
			ExpressionParserPopulator.PopulateVariables(defaultVariableCollection, rfs.Variables, template, recognizer);
			ExpressionParserPopulator.PopulateRoofLines(trussSetGeometricLineCollection);
			ArrayList arrayList = new ArrayList(template.Entities);
			arrayList.Sort();
			IAutoFrame autoFrame = AutoFrameFactory.NewInstance(new FramingTemplate(template)
			{
				Properties = 
				{
					UseReversedPlanes = _useReversePlanes
				}
			}, new RoofscapeRecognizer(recognizer), new CommonVariableCollection(rfs.Variables), new CommonVariableCollection(defaultVariableCollection), rfs.Properties.ID);
			// The frame is held in a scratch pad, and its entities are transferred to the job only
			// when addToJob is true.
			IScratchPad scratchPad = ScratchPadFactory.NewInstance(base.JobPortal.Job.CurrentLevel);
			scratchPad.AddEntity(autoFrame);
			TrussAutoProfileProperties properties = base.JobPortal.Job.CreatePropertiesType<DisplayTrussAutoProfileProperties>().Properties;
			autoFrame.Properties.ClickedPoint = new PointF(ExpressionParser.ClickedPoint.X, ExpressionParser.ClickedPoint.Y);
			foreach (TrussSetGeometricLine item2 in trussSetGeometricLineCollection)
			{
				autoFrame.Properties.RoofLines.Add(item2);
			}
			Dictionary<IEntity, string> entityConversions = new Dictionary<IEntity, string>();
			FabricateFramingTemplateEntities(arrayList, recognizer, autoFrame, template.Properties.IsFillGapTemplate, properties, entityConversions, addToJob);
			if (autoFrame.InternalEntities.Count > 0)
			{
				AutoFrameHelper.CreateLabel(autoFrame, base.JobPortal);
				if (addToJob)
				{
					scratchPad.TransferAllEntities();
					foreach (HipInfill item3 in autoFrame.InternalEntities.Filter<HipInfill>(false))
					{
						// Only hip infills using the generic setdown method lower the trusses
						// beneath them, using their own setdown properties.
						if (item3.Properties.InfillMethod == InfillMethods.GenericSetdown)
						{
							TrussMgr.PerformSetdownOnTrussesUnderHipInfill(item3, item3.Properties.SetdownProps);
						}
					}
				}
				// Lists the created trusses by label beside the template name they came from, but
				// only when system tracing is licensed and warnings are not suppressed.
				if (LocalCommandHandlerBase.License.IsSystemTrace && !WarningProperties.SuppressAllWarnings)
				{
					ExpressionParser.TraceLog.AppendLine(string.Empty);
					ExpressionParser.TraceLog.AppendLine("Created Entities");
					ExpressionParser.TraceLog.AppendLine("-----------------------------------------------------");
					ExpressionParser.TraceLog.AppendLine(string.Empty);
					foreach (KeyValuePair<IEntity, string> item4 in entityConversions)
					{
						if (item4.Key is ITruss)
						{
							ExpressionParser.TraceLog.AppendLine($"{(item4.Key as ITruss).Label}" + " - " + item4.Value);
						}
					}
				}
				autoFrame.CalculateHandlePoint();
			}
			// Clears the shared line collection and resets currentEntityCount after every build,
			// whether or not any entities were created.
			if (currentLineCollection != null)
			{
				currentLineCollection.Clear();
				currentEntityCount = 0;
			}
			return autoFrame;
		}

		/// <summary>
		/// Writes the name, then the value one indent deeper. A null value makes ToString throw,
		/// and the catch logs "Unable to evaluate" instead.
		/// </summary>
		private static void TRACE_LogExpression(string name, object value, int indent)
		{
			if (LocalCommandHandlerBase.License.IsSystemTrace && !WarningProperties.SuppressAllWarnings)
			{
				ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indent) + name + " : ");
				try
				{
					ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indent + 1) + "<< " + value.ToString() + " >>");
				}
				catch (Exception)
				{
					ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indent + 1) + "<< Unable to evaluate >>");
				}
				ExpressionParser.TraceLog.AppendLine(string.Empty);
			}
		}

		/// <summary>
		/// Unlike the other overload, this one checks only the trace license, not warning
		/// suppression. It writes the name at indent, the text at indent+1, and notes at indent+2
		/// for parse failures or IF parameters. The result goes back at indent+1.
		/// </summary>
		private static void TRACE_LogExpression(string name, string expressionText, SimpleExpression expression, int indent)
		{
			if (!LocalCommandHandlerBase.License.IsSystemTrace)
			{
				return;
			}
			ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indent) + name + " : ");
			try
			{
				if (expressionText == null || expressionText.Length == 0)
				{
					ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indent + 1) + "<< Expression text is NULL or Empty >>");
				}
				else
				{
					ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indent + 1) + expressionText);
					if (expression == null)
					{
						ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indent + 2) + "<< Expression is NULL, could not be parsed >>");
						// This early return skips the closing blank line that the other paths
						// write.
						return;
					}
					TRACE_LogIfExpressionValue(indent + 2, expression);
					object obj = expression.Value;
					if (obj == null)
					{
						ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indent + 1) + "<< NULL expression evaluation >>");
					}
					else if (obj is EntitySegment)
					{
						// Entity segments are logged through their 3D segment instead of their own
						// string form.
						ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indent + 1) + "<< " + (obj as EntitySegment).Seg3D.ToString() + " >>");
					}
					else
					{
						ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indent + 1) + "<< " + obj.ToString() + " >>");
					}
				}
			}
			catch (Exception)
			{
				ExpressionParser.TraceLog.AppendLine(FileWriter.Indent(indent + 1) + "<< Unable to evaluate >>");
			}
			ExpressionParser.TraceLog.AppendLine(string.Empty);
		}

		/// <summary>
		/// Logs evaluated parameters only for IF expressions. Any exception is swallowed so tracing
		/// never interrupts the caller.
		/// </summary>
		private static void TRACE_LogIfExpressionValue(int indentCount, SimpleExpression se)
		{
			if (!LocalCommandHandlerBase.License.IsSystemTrace)
			{
				return;
			}
			try
			{
				if (se != null && se.IsOfType(typeof(IFExpression)))
				{
					se.TraceLogEvaluatedParameter(indentCount);
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
