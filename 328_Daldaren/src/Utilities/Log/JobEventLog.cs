///@cond INTERNAL
using Daldaren.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Daldaren.Utilities.Log
{
    /// <summary>
    /// Keeps log events in the order they were added; while the log is paused, added events are
    /// dropped rather than held back, so they never show up later.
    /// </summary>
    [Serializable]
    public class JobEventLog : Daldaren.Interfaces.IPersist, ISerializable, IEnumerable<ILogEvent>
    {
        private List<ILogEvent> _logEvents;
        private bool _paused;

        public JobEventLog()
        {
            _logEvents = new List<ILogEvent>();
            _paused = false;
        }

        public int Count
        {
            get { return _logEvents.Count; }
        }

        public void AddEvent(ILogEvent item)
        {
            if (_paused)return;
            
            _logEvents.Add(item);
        }

        public void Clear()
        {
            _logEvents.Clear();
        }

        public bool Paused { get { return _paused; } set { _paused = value; } }

        /// <summary>
        /// Returns true only when this call did the pausing; on an already paused log it returns
        /// false and the log stays paused.
        /// </summary>
        public bool Pause()
        {
            var value = true;
            if (_paused) value = false;
            _paused = true;
            return value;
        }

        /// <summary>
        /// Mirrors Pause: returns true only if the log was paused before this call, and the log is
        /// always unpaused afterwards.
        /// </summary>
        public bool Resume()
        {
            var value = true;
            if (!_paused) value = false;
            _paused = false;
            return value;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Both enumerators run over the live list, so adding or clearing events while a loop
            // is in progress makes List throw InvalidOperationException.
            foreach (var item in _logEvents)
            {
                yield return item;
            }
        }

        IEnumerator<ILogEvent> IEnumerable<ILogEvent>.GetEnumerator()
        {
            foreach (var item in _logEvents)
            {
                yield return item;
            }
        }

        private IEnumerator<ILogEvent> Find(LogEventType eventType)
        {
            foreach (var opexItem in _logEvents)
            {
                 if (opexItem.EventType == eventType)
                {
                    yield return opexItem;
                }
            }            
        }

        /// <summary>
        /// Only events that implement ILogEventCommand and match both eventType and commandType
        /// count; for example, with text "Load" an event named "LoadData" matches but "load" does
        /// not, since Contains is case-sensitive.
        /// </summary>
        public bool ContainsEvent(CommandTimeType commandType, LogEventType eventType = LogEventType.CommandTimes, string text = null)
        {
            bool foundIt = false;
            foreach (ILogEventCommand iEvent in _logEvents.Where(a =>
            {
                var opexEventItem = a as ILogEventCommand;
                return opexEventItem != null && a.EventType == eventType && opexEventItem.CommandType == commandType;
            }))
            {
                // Null, empty or whitespace text skips the name test, so the first matching event
                // is enough.
                if (!string.IsNullOrWhiteSpace(text))
                {
                    if (!iEvent.CommandName.Contains(text)) continue;
                    foundIt = true;
                    break;
                }
                foundIt = true;
                break;
            }

            return foundIt;
        }

        #region Serialization

        /// <summary>
        /// Deserialization goes through this private constructor, which passes the work to
        /// SerializeHelper.DataIn; GetObjectData is its DataOut counterpart.
        /// </summary>
        private JobEventLog(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }

        #endregion Serialization
    }
}
///@endcond INTERNAL
