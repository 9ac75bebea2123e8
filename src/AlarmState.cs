using System;
using System.Collections.Generic;

namespace ZalmeNia
{
    /// <summary>
    /// The alarm state of an element: how many new and acknowledged alarms of each severity it has,
    /// and the severity propagated to it from its children.<br/>
    /// Each change is told to the element as a change of its "AlarmState" property, which the
    /// AlarmStatePropagator watches.
    /// </summary>
    public class AlarmState
    {
        private readonly IElement element;
        private readonly Dictionary<AlarmSeverity, UInt32> newAlarmCounts = new Dictionary<AlarmSeverity, UInt32>();
        private readonly Dictionary<AlarmSeverity, UInt32> acknowledgedAlarmCounts = new Dictionary<AlarmSeverity, UInt32>();
        private AlarmSeverity propagateSeverity;
        private bool isEnablePropagation = true;

        /// <summary>
        /// Construct the alarm state of the given element.
        /// </summary>
        public AlarmState(IElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Return the number of new (not acknowledged) alarms of the given severity.
        /// </summary>
        public UInt32 GetNewAlarmCount(AlarmSeverity severity)
        {
            return GetCount(this.newAlarmCounts, severity);
        }

        /// <summary>
        /// Return the number of acknowledged alarms of the given severity.
        /// </summary>
        public UInt32 GetAcknowledgedAlarmCount(AlarmSeverity severity)
        {
            return GetCount(this.acknowledgedAlarmCounts, severity);
        }

        public void SetNewAlarmCount(AlarmSeverity severity, UInt32 count)
        {
            SetCount(this.newAlarmCounts, severity, count);
        }

        public void SetAcknowledgedAlarmCount(AlarmSeverity severity, UInt32 count)
        {
            SetCount(this.acknowledgedAlarmCounts, severity, count);
        }

        public void IncreaseNewAlarm(AlarmSeverity severity)
        {
            SetCount(this.newAlarmCounts, severity, GetCount(this.newAlarmCounts, severity) + 1);
        }

        public void DecreaseNewAlarm(AlarmSeverity severity)
        {
            UInt32 count = GetCount(this.newAlarmCounts, severity);
            if (count > 0)
            {
                SetCount(this.newAlarmCounts, severity, count - 1);
            }
        }

        public void IncreaseAcknowledgedAlarm(AlarmSeverity severity)
        {
            SetCount(this.acknowledgedAlarmCounts, severity, GetCount(this.acknowledgedAlarmCounts, severity) + 1);
        }

        public void DecreaseAcknowledgedAlarm(AlarmSeverity severity)
        {
            UInt32 count = GetCount(this.acknowledgedAlarmCounts, severity);
            if (count > 0)
            {
                SetCount(this.acknowledgedAlarmCounts, severity, count - 1);
            }
        }

        /// <summary>
        /// Return the highest severity of the element's own alarms, new or acknowledged, or null if it has none.
        /// </summary>
        public AlarmSeverity HighestNativeAlarmSeverity
        {
            get
            {
                AlarmSeverity highest = null;
                foreach (AlarmSeverity severity in this.newAlarmCounts.Keys)
                {
                    if (AlarmSeverity.Compare(severity, highest) > 0)
                    {
                        highest = severity;
                    }
                }
                foreach (AlarmSeverity severity in this.acknowledgedAlarmCounts.Keys)
                {
                    if (AlarmSeverity.Compare(severity, highest) > 0)
                    {
                        highest = severity;
                    }
                }
                return highest;
            }
        }

        /// <summary>
        /// The highest severity among the element's children, set by the AlarmStatePropagator.
        /// </summary>
        public AlarmSeverity PropagateSeverity
        {
            get
            {
                return this.propagateSeverity;
            }
            set
            {
                if (this.propagateSeverity == value)
                {
                    return;
                }
                this.propagateSeverity = value;
                FireAlarmStateChange();
            }
        }

        /// <summary>
        /// Whether the severity propagated from the children counts in HighestOverallAlarmSeverity, default true.
        /// </summary>
        public bool IsEnablePropagation
        {
            get
            {
                return this.isEnablePropagation;
            }
            set
            {
                bool oldValue = this.isEnablePropagation;
                this.isEnablePropagation = value;
                this.element.DispatchPropertyChangeEvent("IsEnablePropagation", oldValue, value);
            }
        }

        /// <summary>
        /// Return the higher of HighestNativeAlarmSeverity and, while propagation is enabled, PropagateSeverity.
        /// </summary>
        public AlarmSeverity HighestOverallAlarmSeverity
        {
            get
            {
                AlarmSeverity highest = this.HighestNativeAlarmSeverity;
                if (this.isEnablePropagation && AlarmSeverity.Compare(this.propagateSeverity, highest) > 0)
                {
                    highest = this.propagateSeverity;
                }
                return highest;
            }
        }

        private static UInt32 GetCount(Dictionary<AlarmSeverity, UInt32> counts, AlarmSeverity severity)
        {
            UInt32 count;
            counts.TryGetValue(severity, out count);
            return count;
        }

        /// <summary>
        /// Severities with no alarms are kept out of the map, so its keys are the severities present.
        /// </summary>
        private void SetCount(Dictionary<AlarmSeverity, UInt32> counts, AlarmSeverity severity, UInt32 count)
        {
            if (count == GetCount(counts, severity))
            {
                return;
            }
            if (count == 0)
            {
                counts.Remove(severity);
            }
            else
            {
                counts[severity] = count;
            }
            FireAlarmStateChange();
        }

        private void FireAlarmStateChange()
        {
            this.element.DispatchPropertyChangeEvent("AlarmState", this, this);
        }
    }
}
