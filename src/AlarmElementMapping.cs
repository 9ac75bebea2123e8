using System;
using System.Collections.Generic;

namespace ZalmeNia
{
    /// <summary>
    /// Default mapping between alarm and elements.
    /// </summary>
    public class AlarmElementMapping : IAlarmElementMapping
    {
        private static IList<IElement> EMPTY_LIST = new IElement[0];
        private ElementBox elementBox;
        private AlarmBox alarmBox;
        private QuickFinder<IAlarm> alarmsFinder;
        /// <summary>
        /// Construct an AlarmElementMapping. In order to acceleration the speed of searching the corresponding alarm or element, this mapping uses QuickFinder.
        /// </summary>
        /// <param name="alarmBox">the alarm box that contains alarms.</param>
        /// <param name="elementBox">the element box that contains elements.</param>
        public AlarmElementMapping(AlarmBox alarmBox, ElementBox elementBox)
        {
            if (elementBox == null)
            {
                throw new ArgumentNullException("ElementBox");
            }
            if (alarmBox == null)
            {
                throw new ArgumentNullException("AlarmBox");
            }
            this.elementBox = elementBox;
            this.alarmBox = alarmBox;
            // Indexes alarms by ElementID, so looking up alarms for an element does not scan the
            // whole box.
            this.alarmsFinder = new QuickFinder<IAlarm>(alarmBox, "ElementID");
        }

        ///<inheritDoc/>
        public IList<IAlarm> GetCorrespondingAlarms(IElement element)
        {
            return this.alarmsFinder.Find(element.ID);
        }

        ///<inheritDoc/>
        public IList<IElement> GetCorrespondingElements(IAlarm alarm)
        {
            // An alarm maps to at most one element: the one whose ID matches its ElementID, if
            // that element is in the box.
            IElement correspondingElement = this.elementBox.GetDataByID(alarm.ElementID);
            if (correspondingElement != null)
            {
                return new IElement[] {correspondingElement};
            }
            return EMPTY_LIST;
        }

        /// <summary>
        /// Dispose resource
        /// </summary>
        public void Dispose()
        {
            // Unsubscribes the finder so it stops tracking the alarm box.
            this.alarmsFinder.Dispose();
            this.elementBox = null;
            this.alarmBox = null;
            this.alarmsFinder = null;
        }
    }
}
