/*
 * Business component for Calendar root entities, and also an associate provider for project
 * associates. Inserts and updates share one name-uniqueness check against the CalendarDAC, and a
 * delete is refused when the DAC reports the calendar as used. CreateNewCalendar builds a blank,
 * editable calendar. GetPropertiesOfAssociate reads calendar properties from a data-reader row
 * through the same DAC.
 */
using System;
using System.Collections.Generic;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessLogic;
using LormeNix.Common.ConfigurationBlockComponent.BusinessLogic;
using LormeNix.Foundation.Validation;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Administration.Resources;
using LormeNix.Administration.DataAccess.Scheduling;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.BC;
using ProjectsAssociatesProvider = LormeNix.Common.BusinessLogic.ProjectsAssociatesProvider;

namespace LormeNix.Administration.BusinessLogic.Scheduling
{
    public class CalendarBC : RootEntityBC<Calendar>, ProjectsAssociatesProvider.IAssociatesProviderBC
    {
        #region Private constants

        const string NameUnique = "ConfigureCalendar_CalendarNameUniqueMsg";
        private const string Calendar_CalendarCanNotBeDeletedMsgId = "Calendar_CalendarCanNotBeDeletedMsg";

        #endregion

        #region Overrides

        /// <summary>
        /// Carries out validation for database insert
        /// </summary>
        /// <param name="entity"> The Entity</param>
        /// <returns>A List of BrokenRules</returns>
        public override List<BrokenRule> ValidateForDatabaseInsert(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            Calendar calendar = entity as Calendar;
            CheckForUniquenessOfCalendarName(brokenRules, calendar);
            return brokenRules;
        }

        /// <summary>
        /// Appends to the caller's list instead of returning a new one. A null calendar, which is
        /// what the callers pass when the entity is not a Calendar, adds nothing. The rule carries
        /// only the message id, with no entity or property attached.
        /// </summary>
        private void CheckForUniquenessOfCalendarName(List<BrokenRule> brokenRules, Calendar calendar)
        {
            if (calendar != null && !MyDAC.IsCalendarNameUnique(calendar.CalendarName, calendar.Id))
            {
                brokenRules.Add(new BrokenRule(NameUnique));
            }
        }

        /// <summary>
        /// Carries out validation for database update
        /// </summary>
        /// <param name="entity"> The Entity</param>
        /// <returns>A List of BrokenRules</returns>
        public override List<BrokenRule> ValidateForDatabaseUpdate(BaseEntity entity)
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();

            Calendar calendar = entity as Calendar;
            CheckForUniquenessOfCalendarName(brokenRules, calendar);
            return brokenRules;
        }

        public override List<BrokenRule> ValidateForDatabaseDelete(BaseEntity entity)
        {
            // The base rules are kept and the usage check runs regardless, so a used calendar that
            // also fails base validation reports both.
            List<BrokenRule> brokenRules = base.ValidateForDatabaseDelete(entity);

            if (MyDAC.IsCalendarUsed(entity))
            {
                brokenRules.Add(new BrokenRule(Calendar_CalendarCanNotBeDeletedMsgId));
            }

            return brokenRules;
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Creates the type of the new calendar.
        /// </summary>
        /// <returns>New calendar</returns>
        public static Calendar CreateNewCalendar()
        {

            // Any exception thrown while the defaults are set is replaced by a plain Exception,
            // and callers see only the resource message.
            Calendar calendar = new Calendar();
            try
            {
                calendar.CalendarName = string.Empty;
                calendar.SchedulingLevel = BusinessObjectType.None;
                calendar.SchedulingItem = SchedulingItem.None;
                calendar.WorkOrderTemplate = string.Empty;
                // The new calendar has no conditional formatting, an emptied trigger collection,
                // and is marked editable.
                calendar.ConditionalFormatting = null;
                calendar.TriggerCollection.Clear();
                calendar.CanEdit = true;
            }
            catch (Exception)
            {
                throw new Exception(Resource.Calendar_CreateCalendarErrorMsg);
            }

            return calendar;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// readonly property to get the MyDAC type specific DAC
        /// </summary>
        private CalendarDAC MyDAC
        {
            get
            {
                // Throws InvalidCastException when the inherited DAC is not a CalendarDAC; every
                // DAC call in this class goes through here.
                return (CalendarDAC)DAC;
            }
        }

        #endregion

        #region IAssociatesProviderBC Members

        public override Type[] GetParentTypesForChildrenOfMasterContainer(Type masterContainerType)
        {
            // A calendar is its own parent type under any master container; the argument is not
            // consulted.
            return new[] { typeof(Calendar), };
        }

        public object GetPropertiesOfAssociate(TypedDataReader dataReader, Type ownerType)
        {
            // ownerType is ignored, and the false flag is passed to the DAC unchanged.
            return MyDAC.GetCalendarPropertiesFromDataReader(dataReader, false);
        }

        #endregion
    }
}
