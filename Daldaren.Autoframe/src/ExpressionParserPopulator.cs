using System;
using System.Collections;
using Daldaren.Entity;
using Daldaren.ExpressionParsing;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Autoframe
{
    /// <summary>
    /// Fills the expression parser for the auto-frame (part 088 clears ExpressionParser.Items, then
    /// calls these in order: runtime items, plane and line entities, variables, roof lines last):
    /// the runtime items are the roof lines in hand and the planes of the level and of those lines
    /// (ExpressionParser.RuntimeItems, one container per kind); the items are the named roof lines,
    /// the roofscape's entities and the variables, by name.
    /// </summary>
    public static class ExpressionParserPopulator
    {
        /// <summary>
        /// The level's planes and the roof lines in hand (null for none) as the runtime items; what
        /// was there of those kinds before is replaced.
        /// </summary>
        public static void PopulateRuntimeItems(BribeLio level, IEnumerable lines)
        {
            RuntimeCollection planes = new RuntimeCollection();
            if (level != null)
            {
                foreach (IEntity plane in EntityEnumerableUtilities.GetAllEntitiesOfType(level, typeof(IPlane), true))
                    planes.Add(plane);
            }
            SetRuntimeItems(typeof(IPlane), planes);
            SetRuntimeItems(typeof(TrussSetGeometricLine), LinesOf(lines));
            AddLinePlanes(lines);
        }

        /// <summary>
        /// The roof lines of one combination as the runtime lines, their planes among the runtime
        /// planes (the level's stay).
        /// </summary>
        public static void PopulateRuntimePlanes(IEnumerable lines)
        {
            SetRuntimeItems(typeof(TrussSetGeometricLine), LinesOf(lines));
            AddLinePlanes(lines);
        }

        /// <summary>
        /// Each recognizer entity whose name a runtime roof line has, as a roof line item of that name.
        /// With the auxiliary lines, the other named runtime lines are items too.
        /// </summary>
        public static void PopulatePlaneAndLineEntities(RoofscapeRecognizer recognizer, bool calcAux = false)
        {
            foreach (TrussSetGeometricLine line in RuntimeLines())
            {
                if (string.IsNullOrEmpty(line.Name) || line.Segment == null)
                    continue;
                bool ofRecognizer = recognizer != null && recognizer.Entities.Find(line.Name) != null;
                if (ofRecognizer || calcAux)
                    ExpressionParser.Items.Add(new RoofscapeLine(line.Name, line));
            }
        }

        /// <summary>
        /// The recognizer's lines (as above), then each roofscape entity under its name, as it resolves
        /// against them.
        /// </summary>
        public static void PopulatePlaneAndLineEntities(RoofscapeEntityCollection entities, RoofscapeRecognizer recognizer)
        {
            PopulatePlaneAndLineEntities(recognizer);
            if (entities == null)
                return;
            foreach (RoofscapeEntity entity in entities)
            {
                string name = entity.Properties.Name;
                if (string.IsNullOrEmpty(name) || ExpressionParser.Items.Find(name) != null)
                    continue;
                CommonBaseEntity resolved = ResolveRecognizerEntity(name, recognizer);
                if (resolved != null)
                    ExpressionParser.Items.Add(resolved);
            }
        }

        /// <summary>
        /// The variables by name: the recognizer's, the roofscape's, the template's, then the defaults
        /// given (values entered for the template), each replacing one of its name before it.
        /// </summary>
        public static void PopulateVariables(CommonVariableCollection defaultVariables, CommonVariableCollection roofscapeVariables, FramingTemplate template, RoofscapeRecognizer recognizer)
        {
            if (recognizer != null)
                AddCommonVariableExpressionParserItems(recognizer.Variables);
            AddCommonVariableExpressionParserItems(roofscapeVariables);
            if (template != null)
                AddCommonVariableExpressionParserItems(template.Variables);
            AddCommonVariableExpressionParserItems(defaultVariables);
        }

        /// <summary>
        /// Each named variable as an item (replacing one of its name).
        /// </summary>
        public static void AddCommonVariableExpressionParserItems(CommonVariableCollection variables)
        {
            if (variables == null)
                return;
            foreach (CommonVariable variable in variables)
            {
                if (!string.IsNullOrEmpty(variable.Properties.Name))
                    ExpressionParser.Items.Add(new CommonVariableEntity(variable));
            }
        }

        /// <summary>
        /// After a template entity is made: its variables are named again by these (a variable reads
        /// its expression when read, so what it names now, such as "ridge.FirstTruss", is taken up).
        /// </summary>
        public static void RefreshVariables(CommonVariableCollection variables)
        {
            AddCommonVariableExpressionParserItems(variables);
        }

        /// <summary>
        /// Each named roof line as an item of its name (the lines the recognizer named, as the
        /// auto-frame keeps them).
        /// </summary>
        public static void PopulateRoofLines(IEnumerable lines)
        {
            if (lines == null)
                return;
            foreach (object o in lines)
            {
                TrussSetGeometricLine line = o as TrussSetGeometricLine;
                if (line != null && !string.IsNullOrEmpty(line.Name) && line.Segment != null)
                    ExpressionParser.Items.Add(new RoofscapeLine(line.Name, line));
            }
        }

        /// <summary>
        /// What a roofscape entity's name stands for now: the item of the name, else the value of the
        /// name as an expression of the current items (as "v1.planeref1"); null when it reads nothing.
        /// </summary>
        public static CommonBaseEntity ResolveRecognizerEntity(string name, RoofscapeRecognizer recognizer)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            CommonBaseEntity item = ExpressionParser.Items.Find(name) as CommonBaseEntity;
            if (item != null)
                return item;
            ParserHelper helper = ExpressionParser.Helper is FramingTemplateParserHelper ? ExpressionParser.Helper : new FramingTemplateParserHelper();
            object value;
            if (!helper.GetPredefinedValue(name, out value) || !(value is SimpleExpression))
                return null;
            object resolved = ((SimpleExpression)value).Value;
            return resolved == null ? null : new ResolvedRoofscapeEntity(name, resolved);
        }

        private static RuntimeCollection LinesOf(IEnumerable lines)
        {
            RuntimeCollection collection = new RuntimeCollection();
            if (lines != null)
            {
                foreach (object o in lines)
                {
                    if (o is TrussSetGeometricLine)
                        collection.Add(o);
                }
            }
            return collection;
        }

        private static IEnumerable RuntimeLines()
        {
            RuntimeCollectionContainer container = ExpressionParser.RuntimeItems.Find(typeof(TrussSetGeometricLine));
            return container == null || container.Collection == null ? (IEnumerable)new object[0] : container.Collection;
        }

        /// <summary>
        /// The planes on either side of the lines, among the runtime planes once each.
        /// </summary>
        private static void AddLinePlanes(IEnumerable lines)
        {
            if (lines == null)
                return;
            RuntimeCollectionContainer container = ExpressionParser.RuntimeItems.Find(typeof(IPlane));
            if (container == null)
            {
                container = new RuntimeCollectionContainer(typeof(IPlane));
                ExpressionParser.RuntimeItems.Add(container);
            }
            foreach (object o in lines)
            {
                TrussSetGeometricLine line = o as TrussSetGeometricLine;
                if (line == null)
                    continue;
                foreach (IPlane plane in new[] { line.PlaneRef1, line.PlaneRef2 })
                {
                    if (plane != null && !ContainsItem(container.Collection, plane))
                        container.Collection.Add(plane);
                }
            }
        }

        private static bool ContainsItem(RuntimeCollection collection, object item)
        {
            foreach (object o in collection)
            {
                if (ReferenceEquals(o, item))
                    return true;
            }
            return false;
        }

        private static void SetRuntimeItems(Type type, RuntimeCollection items)
        {
            RuntimeCollectionContainer existing = ExpressionParser.RuntimeItems.Find(type);
            if (existing != null)
                ExpressionParser.RuntimeItems.Remove(existing);
            ExpressionParser.RuntimeItems.Add(new RuntimeCollectionContainer(type, items));
        }
    }
}
