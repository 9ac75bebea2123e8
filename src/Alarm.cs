using System;

namespace ZalmeNia
{
    /// <summary>
    /// The default alarm. It refers to the element it concerns by ElementID; add it to the AlarmBox
    /// of the element box to show it on that element.
    /// </summary>
    public class Alarm : Data, IAlarm
    {
        private object elementID;
        private bool isAcked;
        private bool isCleared;
        private AlarmSeverity alarmSeverity;
        private string title;
        private string description;

        public Alarm()
            : this(null)
        {
        }

        public Alarm(object id) : base(id)
        {
        }

        /// <summary>
        /// Gets or sets the ID of the element the alarm concerns.
        /// </summary>
        public object ElementID
        {
            get
            {
                return this.elementID;
            }
            set
            {
                object oldValue = this.elementID;
                this.elementID = value;
                this.DispatchPropertyChangeEvent("ElementID", oldValue, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the alarm is acknowledged.
        /// </summary>
        public bool IsAcked
        {
            get
            {
                return this.isAcked;
            }
            set
            {
                bool oldValue = this.isAcked;
                this.isAcked = value;
                this.DispatchPropertyChangeEvent("IsAcked", oldValue, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the alarm is cleared. A cleared alarm is not counted in the element's alarm state.
        /// </summary>
        public bool IsCleared
        {
            get
            {
                return this.isCleared;
            }
            set
            {
                bool oldValue = this.isCleared;
                this.isCleared = value;
                this.DispatchPropertyChangeEvent("IsCleared", oldValue, value);
            }
        }

        /// <summary>
        /// Gets or sets the severity of the alarm.
        /// </summary>
        public AlarmSeverity AlarmSeverity
        {
            get
            {
                return this.alarmSeverity;
            }
            set
            {
                AlarmSeverity oldValue = this.alarmSeverity;
                this.alarmSeverity = value;
                this.DispatchPropertyChangeEvent("AlarmSeverity", oldValue, value);
            }
        }

        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                string oldValue = this.title;
                this.title = value;
                this.DispatchPropertyChangeEvent("Title", oldValue, value);
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                string oldValue = this.description;
                this.description = value;
                this.DispatchPropertyChangeEvent("Description", oldValue, value);
            }
        }
    }
}
