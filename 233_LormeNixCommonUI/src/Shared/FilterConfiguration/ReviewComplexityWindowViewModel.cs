/*
 * Computes a complexity breakdown for a query once, in the constructor. SetGadgetComplexity runs
 * GetComplexity separately over the packet's selected properties and its filter properties, stores
 * each count in its backing field and sums the two scores. It then builds a text summary of usage
 * per refresh rate from QueryManagerBC. Nothing recalculates afterwards and the properties have no
 * setters, so the view reads fixed values. The close command calls OnRequestClose, and the SQL
 * command opens a dialog through the injected service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;

using Prism.Commands;

using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.Resources;
using LormeNix.Common.UI.Services;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;

namespace LormeNix.Common.UI.Shared.FilterConfiguration
{
    public class ReviewComplexityWindowViewModel : EmptyViewModel
    {
        #region Private Members

        private readonly DelegateCommand _closeCommand;
        private readonly DelegateCommand _viewSQLCommand;
        private readonly QueryModel _queryModel;
        private readonly QueryPacket _queryPacket;

        private readonly ICommonDialogService _commonDialogService;

        /// <summary>
        /// These counts come from the packet's QueryProperties; the _condition fields below hold
        /// the same counts for QueryFilters.
        /// </summary>
        private int _queryOptimizedTrackingPoints;
        private int _queryUnoptimizedTrackingPoints;
        private int _queryUserDefinedFields;
        private int _queryMethods;
        private int _queryCalculatedValues;
        private int _conditionOptimizedTrackingPoints;
        private int _conditionUnoptimizedTrackingPoints;
        private int _conditionUserDefinedFields;
        private int _conditionMethods;
        private int _conditionCalculatedValues;
        /// <summary>
        /// Sum of the query and condition scores; each score counts tracking-point,
        /// user-defined-field, method and calculated-value entries.
        /// </summary>
        private int _totalScore;
        /// <summary>
        /// One line per refresh rate, filled from resource format strings.
        /// </summary>
        private string _userInfo;

        #endregion


        #region Constructors
        public ReviewComplexityWindowViewModel (QueryModel queryModel, QueryPacket queryPacket, ICommonDialogService commonDialogService)
        {
            _closeCommand = new DelegateCommand(() => {
                                                      OnRequestClose();
            });
            _viewSQLCommand = new DelegateCommand(() =>
                                                  {
                                                      ViewSQL();
                                                  });
            // These assignments must come before SetGadgetComplexity, which reads the model and
            // packet; calling it earlier would dereference null fields.
            _queryModel = queryModel;
            _queryPacket = queryPacket;
            _commonDialogService = commonDialogService;
            SetGadgetComplexity();
        }
        #endregion

        #region Public Properties

        public int QueryOptimizedTrackingPoints
        {
            get { return _queryOptimizedTrackingPoints; }
        }

        public int QueryUnoptimizedTrackingPoints
        {
            get { return _queryUnoptimizedTrackingPoints; }
        }

        public int QueryUserDefinedFields
        {
            get { return _queryUserDefinedFields; }
        }

        public int QueryMethods
        {
            get { return _queryMethods; }
        }

        public int QueryCalculatedValues
        {
            get { return _queryCalculatedValues; }
        }

        public int ConditionOptimizedTrackingPoints
        {
            get { return _conditionOptimizedTrackingPoints; }
        }

        public int ConditionUnoptimizedTrackingPoints
        {
            get { return _conditionUnoptimizedTrackingPoints; }
        }

        public int ConditionUserDefinedFields
        {
            get { return _conditionUserDefinedFields; }
        }

        public int ConditionMethods
        {
            get { return _conditionMethods; }
        }

        public int ConditionCalculatedValues
        {
            get { return _conditionCalculatedValues; }
        }

        public int TotalScore
        {
            get { return _totalScore; }
        }

        public string UserInfo
        {
            get { return _userInfo; }
        }

        public ICommand CloseCommand
        {
            get { return _closeCommand; }
        }

        public ICommand ViewSQLCommand
        {
            get { return _viewSQLCommand; }
        }

        #endregion

        #region Private Methods

        private void SetGadgetComplexity ()
        {
            (int totalOptimizedTrackingPoints, int totalUnoptimizedTrackingPoints, int totalUserDefinedFields, int totalMethods, int totalCalculatedValues, int totalScore) queryComplexityAndScore =
                this.GetComplexity (_queryPacket.QueryProperties.Select (x => x.BusinessProperty));
            (int totalOptimizedTrackingPoints, int totalUnoptimizedTrackingPoints, int totalUserDefinedFields, int totalMethods, int totalCalculatedValues, int totalScore) conditionComplexityAndScore =
                this.GetComplexity (_queryPacket.QueryFilters.Select (x => x.BusinessProperty));

            this._queryOptimizedTrackingPoints = queryComplexityAndScore.totalOptimizedTrackingPoints;
            this._queryUnoptimizedTrackingPoints = queryComplexityAndScore.totalUnoptimizedTrackingPoints;
            this._queryUserDefinedFields = queryComplexityAndScore.totalUserDefinedFields;
            this._queryMethods = queryComplexityAndScore.totalMethods;
            this._queryCalculatedValues = queryComplexityAndScore.totalCalculatedValues;
            this._conditionOptimizedTrackingPoints = conditionComplexityAndScore.totalOptimizedTrackingPoints;
            this._conditionUnoptimizedTrackingPoints = conditionComplexityAndScore.totalUnoptimizedTrackingPoints;
            this._conditionUserDefinedFields = conditionComplexityAndScore.totalUserDefinedFields;
            this._conditionMethods = conditionComplexityAndScore.totalMethods;
            this._conditionCalculatedValues = conditionComplexityAndScore.totalCalculatedValues;
            // For example, a query score of 5 and a condition score of 2 give a TotalScore of 7.
            this._totalScore = queryComplexityAndScore.totalScore + conditionComplexityAndScore.totalScore;

            // A filter with the Reporting flag is looked up with isPersonalFilter false; HasFlag
            // also matches when Reporting is combined with other flags.
            bool isPersonalFilter = true;
            if (_queryModel.FilterType.HasFlag(FilterType.Reporting))
            {
                isPersonalFilter = false;
            }

            // The manager returns refresh-rate and usage-count pairs for this query id and filter
            // kind.
            IList<(RefreshRate refreshRate, int usageCount)> refreshRateUsages =
                ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>()
                               .GetRefreshRatesAndUserCountsByQueryId(_queryModel.Id, isPersonalFilter);
            // With no recorded usage, the query's own RefreshRate is counted once, so the summary
            // still has a line.
            if (!refreshRateUsages.Any())
            {
                refreshRateUsages.Add((_queryModel.RefreshRate, 1));
            }

            StringBuilder userInfoStringBuilder = new StringBuilder();
            // Sorting by the enum value fixes the line order whatever order the manager returns.
            foreach (var refreshRateUsage in refreshRateUsages.OrderBy(ui => ui.refreshRate))
            {
                // NoRefresh uses a format with only the count, since there is no rate to show;
                // other rates pass the count and the rate's display text.
                if (refreshRateUsage.refreshRate == RefreshRate.NoRefresh)
                {
                    userInfoStringBuilder.AppendLine(string.Format(Resource.QueryComplexity_UserInfo_NoRefresh, refreshRateUsage.usageCount));
                }
				else
				{
					userInfoStringBuilder.AppendLine(string.Format(Resource.QueryComplexity_UserInfo_Refresh, refreshRateUsage.usageCount, EnumToDisplayConverter.ToDisplayString(refreshRateUsage.refreshRate)));
				}
            }

            _userInfo = userInfoStringBuilder.ToString();
        }

        /// <summary>
        /// Counts four kinds of entries by metadata id or runtime type and returns them with a
        /// score equal to their sum; tracking points are also split by whether a proxy property
        /// exists. Example: three tracking points, two of them with a proxy property, plus one
        /// user-defined field, no methods and one calculated value give optimized 2, unoptimized 1
        /// and score 3 + 1 + 0 + 1 = 5.
        /// </summary>
        private (int totalOptimizedTrackingPoints, int totalUnoptimizedTrackingPoints, int totalUserDefinedFields, int totalMethods, int totalCalculatedValues, int totalScore) GetComplexity (IEnumerable<IPropertyMetadata> selectedProperties)
        {
            // This is a deferred query, so it is enumerated twice below: once for the total and
            // once for the optimized count.
            IEnumerable<IPropertyMetadata> trackingPoints = selectedProperties.Where(x => x.BusinessObjectMetadataId == Metadata.BusinessObjectTrackingPoint);
            int totalTrackingPoints = trackingPoints.Count ();
            // The as cast passes null for any tracking point that isn't BusinessPropertyMetadata;
            // a non-null proxy property marks the point as optimized.
            int totalOptimizedTrackingPoints = trackingPoints.Count(x => MetadataParser.ProxyPropertyService.GetProxyProperty(x as BusinessPropertyMetadata) != null);
            // Unoptimized is the remainder, so the two counts always add up to the tracking-point
            // total.
            int totalUnoptimizedTrackingPoints = totalTrackingPoints - totalOptimizedTrackingPoints;

            int totalUserDefinedFields = selectedProperties.Count (x => x.BusinessObjectMetadataId == Metadata.BusinessObjectUserDefinedField);
            // From here totalTrackingPoints is the running score rather than a tracking-point
            // count.
            totalTrackingPoints += totalUserDefinedFields;

            int totalMethods = selectedProperties.Count (x => x.BusinessObjectMetadataId == Metadata.BusinessObjectMethod);
            totalTrackingPoints += totalMethods;

            // Calculated values are matched by runtime type, not by metadata id.
            int totalCalculatedValues = selectedProperties.Count (x => x is CalculatedValue);
            totalTrackingPoints += totalCalculatedValues;

            return (totalOptimizedTrackingPoints, totalUnoptimizedTrackingPoints, totalUserDefinedFields, totalMethods, totalCalculatedValues, totalTrackingPoints);
        }

        private void ViewSQL()
        {
            // Passes the same model and packet the scores were computed from.
            _commonDialogService.ShowViewQuerySQLCommandsDialog(_queryModel, _queryPacket);
        }
        #endregion
    }

}
