using System.Collections.Generic;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.ReportEngine.Core;

//  ChartCreationOptions are used to specify how a chart item is populated when it is first created:
namespace LormeNix.Reporting.DesignerModel
   {
   /// <summary>
   /// Settings used to fill in a new chart item. The remarks show how many of each element are
   /// allowed.
   /// </summary>
   public class ChartCreationOptions
      {
      public ChartCreationOptions()
         {
         // Filters always starts as an empty list, never null. It has no setter, so callers add to
         // the list in place.
         _filters = new List<DesignFilter>();
         }

      /// <summary>
      /// Name of chart item.
      /// </summary>
      public string Name
         {
         get { return _name; }
         set { _name = value; }
         }

      /// <summary> 
      /// DataSetName of chart item.
      /// </summary>
      public string DataSetName
         {
         get { return _dataSetName; }
         set { _dataSetName = value; }
         }

      /// <summary>
      /// Filters to include in chart item.
      /// </summary>
      /// <remarks>(0 - N)</remarks>
      public List<DesignFilter> Filters
         {
         get { return _filters; }
         }

      /// <summary>
      /// Caption expression to include in chart item.
      /// </summary>
      /// <remarks>(0 - 1)</remarks>
      public DesignExpression Caption
         {
         get { return _caption; }
         set { _caption = value; }
         }

      /// <summary>
      /// ChartType to include in chart item.
      /// </summary>
      public ChartTypeEnum ChartType
         {
         get { return _chartType; }
         set { _chartType = value; }
         }

      /// <summary>
      /// Subtype expression to include in chart item.
      /// </summary>
      /// <remarks>(0 - 1)</remarks>
      public DesignExpression Subtype
         {
         get { return _subtype; }
         set { _subtype = value; }
         }

      /// <summary>
      /// Palette expression to include in chart item.
      /// </summary>
      /// <remarks>(0 - 1)</remarks>
      public DesignExpression Palette
         {
         get { return _palette; }
         set { _palette = value; }
         }

      /// <summary>
      /// Legend collapse settings to include in chart item.
      /// </summary>
      /// <remarks>(0 - 1)</remarks>
      public DesignLegend Legend
         {
         get { return _legend; }
         set { _legend = value; }
         }

      /// <summary>
      /// Categories chart item details to use.
      /// </summary>
      /// <remarks>If specified, Categories is assumed to be used instead of DataValues</remarks>
      public DesignDynamicCategories Categories
         {
         get { return _categories; }
         set { _categories = value; }
         }

      /// <summary>
      /// Series chart item details to use.
      /// </summary>
      /// <remarks>If specified, Series is assumed to be used instead of DataValues</remarks>
      public DesignDynamicSeries Series
         {
         get { return _series; }
         set { _series = value; }
         }

      /// <summary>
      /// DataValues for the chart item to use.
      /// </summary>
      /// <remarks>If specified, DataValues is assumed to be used instead of Categories/Series</remarks>
      public DesignChartSeries DataValues
         {
         get { return _dataValues; }
         set { _dataValues = value; }
         }

      private string _name;
      private string _dataSetName;
      private DesignExpression _caption;
      private DesignLegend _legend;
      /// <summary>
      /// ChartType has no explicit default, so it starts at the enum's zero value.
      /// </summary>
      private ChartTypeEnum _chartType;
      private DesignExpression _subtype;
      private DesignExpression _palette;
      private List<DesignFilter> _filters;
      private DesignDynamicCategories _categories;
      private DesignDynamicSeries _series;
      private DesignChartSeries _dataValues;
      }
   }
