using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace ZalmeNia
{
    /// <summary>
    /// AlarmBox is a collection of alarms. Just like ElementBox, AlarmBox is used to manange the alarm data of the application.<br/>
    /// It is the AlarmBox that alarms the element of ZalmeNia where the alarm is happened.<br/>
    /// The diagram or tree is much better for operator to monitor the alarm for the topology of the data, thus we should alarm the element by adopting some visual effect.<br/>
    /// With ZalmeNia, we could create alarm status for the element by using below methods:<br/>
    /// <ul>
    /// <li>
    /// Fist, we should create the alarm.
    /// <pre>
    ///Alarm alarm = new Alarm(Utils.CreateUID());
    ///alarm.AlarmSeverity = AlarmSeverity.MAJOR; // setup the alarm severity
    ///alarm.ElementID = node1.ID; // declare which element is associated with the alarm
    ///alarm.Title = "alarm title 1";
    ///alarm.Description = "alarm description 1";
    /// </pre>
    /// </li>
    /// <li>
    /// Second, we should create the alarm box and add alarm to it. Note that the alarm box is different with the element box.<br/>
    /// Alarm box is a type of algorithm model implementing the IDataBox interface.
    /// <pre>
    ///ElementBox elementBox = new ElementBox();
    ///AlarmBox alarmBox = new AlarmBox(elementBox);
    ///alarmBox.Add(alarm);
    /// </pre>
    /// </li>
    /// <li>
    /// Finally, we create a AlarmStatePropagator instance for doing the alarm propagation.<br/>
    /// The alarm propagator’s main responsibility is that propagate the alarm state to the top-level of the element tree, including the parent elements and group<br/>
    /// Normally we create the AlarmStatePropagator after creating the alarm and element.
    /// <pre>
    ///AlarmStatePropagator propagator = new AlarmStatePropagator(elementBox); // propagator or watcher will propagate parent alarm from node1 node.
    /// </pre>
    /// </li>
    /// </ul>
    /// </summary>
    public sealed class AlarmBox : DataBox<IAlarm>
    {
        /// <summary>
        /// Alarms refer to elements by ID only; this box is used to resolve those IDs and to watch
        /// for elements being added or removed.
        /// </summary>
        private readonly ElementBox elementBox;
        private IAlarmElementMapping alarmElementMapping;
        private bool isRemoveAlarmWhenElementIsRemoved = true;
        private bool isRemoveAlarmWhenAlarmIsCleared = false;

        /// <summary>
        /// Internal, so an AlarmBox can only be created inside the library, tied to one ElementBox.
        /// </summary>
        internal AlarmBox(ElementBox elementBox) : base("AlarmBox")
        {
            if (elementBox == null)
            {
                throw new ArgumentNullException("ElementBox");
            }
            this.elementBox = elementBox;
            // The default mapping's QuickFinder subscribes to PriorDataBoxChange, so its index is
            // already current when HandleAlarmBoxChange runs.
            this.alarmElementMapping = new AlarmElementMapping(this, elementBox);
            this.elementBox.DataBoxChange += new EventListener<DataBoxChangeEvent<IElement>>(HandleElementBoxChange);
            this.DataBoxChange += new EventListener<DataBoxChangeEvent<IAlarm>>(HandleAlarmBoxChange);
            this.DataPropertyChange += new EventListener<PropertyChangeEvent<IAlarm>>(HandleAlarmPropertyChange);
        }

        private void HandleElementBoxChange(DataBoxChangeEvent<IElement> dataBoxChangeEvent)
        {
            if (dataBoxChangeEvent.Kind == "add")
            {
                HandleElementAdded(dataBoxChangeEvent.Data);
            }
            else if (dataBoxChangeEvent.Kind == "remove")
            {
                // The element's counters are decreased before its alarms are removed. When those
                // alarms are removed afterwards, the element is gone from the box and cannot be
                // found by ID, so nothing is counted twice.
                HandleElementRemoved(dataBoxChangeEvent.Data);
                if (isRemoveAlarmWhenElementIsRemoved)
                {
                    this.RemoveAlarmsByElement(dataBoxChangeEvent.Data);
                }
            }
            else if (dataBoxChangeEvent.Kind == "clear")
            {
                foreach (IElement element in dataBoxChangeEvent.Datas)
                {
                    HandleElementRemoved(element);
                }
                if (isRemoveAlarmWhenElementIsRemoved)
                {
                    // Clears every alarm, not only those linked to the cleared elements.
                    this.Clear();
                }
            }
        }

        private void HandleAlarmBoxChange(DataBoxChangeEvent<IAlarm> dataBoxChangeEvent)
        {
            if (dataBoxChangeEvent.Kind == "add")
            {
                this.IncreaseAlarmState(dataBoxChangeEvent.Data);
            }
            else if (dataBoxChangeEvent.Kind == "remove")
            {
                this.DecreaseAlarmState(dataBoxChangeEvent.Data);
            }
            else if (dataBoxChangeEvent.Kind == "clear")
            {
                foreach (IAlarm alarm in dataBoxChangeEvent.Datas)
                {
                    DecreaseAlarmState(alarm);
                }
            }
        }

        private void HandleAlarmPropertyChange(PropertyChangeEvent<IAlarm> propertyChangeEvent)
        {
            // Severity and ack changes on a cleared alarm are ignored, because a cleared alarm is
            // not counted in element state.
            IAlarm alarm = propertyChangeEvent.Source;
            if (!alarm.IsCleared)
            {
                if (propertyChangeEvent.PropertyName == "AlarmSeverity")
                {
                    this.HandleAlarmSeverityChange(alarm, propertyChangeEvent);
                }
                else if (propertyChangeEvent.PropertyName == "IsAcked")
                {
                    this.HandleAckedChange(alarm, propertyChangeEvent);
                }
                else if (propertyChangeEvent.PropertyName == "ElementID")
                {
                    this.HandleElementIDChange(alarm, propertyChangeEvent);
                }
            }

            if (propertyChangeEvent.PropertyName == "IsCleared")
            {
                if (alarm.IsCleared)
                {
                    // Forced, because the alarm now reports IsCleared. Without forcing, the
                    // decrease would be skipped and the count would stay raised.
                    this.DecreaseAlarmState(alarm, true);
                    if (isRemoveAlarmWhenAlarmIsCleared)
                    {
                        // remove alarm if alarm.isClear().
                        this.Remove(alarm);
                    }
                }
                else
                {
                    // Forced for the same reason when an alarm is un-cleared.
                    this.IncreaseAlarmState(alarm, true);
                }
            }
        }

        /// <summary>
        /// Moves one count from the bucket for the old ack state to the bucket for the new one,
        /// keeping the severity the same.
        /// </summary>
        private void HandleAckedChange(IAlarm alarm, PropertyChangeEvent<IAlarm> propertyChangeEvent)
        {
            // Alarms without a severity were never counted, so there is nothing to move.
            if (alarm.AlarmSeverity == null)
            {
                return;
            }
            IList<IElement> correspondingElements = this.GetCorrespondingElements(alarm);
            if (correspondingElements != null)
            {
                foreach (IElement element in correspondingElements)
                {
                    // Relies on the event carrying bool values for IsAcked; a null would throw
                    // here.
                    if ((bool) propertyChangeEvent.OldValue)
                    {
                        element.AlarmState.DecreaseAcknowledgedAlarm(alarm.AlarmSeverity);
                    }
                    else
                    {
                        element.AlarmState.DecreaseNewAlarm(alarm.AlarmSeverity);
                    }

                    if ((bool) propertyChangeEvent.NewValue)
                    {
                        element.AlarmState.IncreaseAcknowledgedAlarm(alarm.AlarmSeverity);
                    }
                    else
                    {
                        element.AlarmState.IncreaseNewAlarm(alarm.AlarmSeverity);
                    }
                }
            }
        }

        /// <summary>
        /// Moves the alarm's count from the element of the old ID to the elements it now maps to.
        /// </summary>
        private void HandleElementIDChange(IAlarm alarm, PropertyChangeEvent<IAlarm> propertyChangeEvent)
        {
            IElement oldElement = this.elementBox.GetDataByID(propertyChangeEvent.OldValue);
            if (oldElement != null && alarm.AlarmSeverity != null)
            {
                if (alarm.IsAcked)
                {
                    oldElement.AlarmState.DecreaseAcknowledgedAlarm(alarm.AlarmSeverity);
                }
                else
                {
                    oldElement.AlarmState.DecreaseNewAlarm(alarm.AlarmSeverity);
                }
            }
            this.IncreaseAlarmState(alarm);
        }

        /// <summary>
        /// Either severity may be null, meaning no count on that side. For example, going from null
        /// to MAJOR only adds a count.
        /// </summary>
        private void HandleAlarmSeverityChange(IAlarm alarm, PropertyChangeEvent<IAlarm> propertyChangeEvent)
        {
            AlarmSeverity oldSeverity = (AlarmSeverity) propertyChangeEvent.OldValue;
            AlarmSeverity newSeverity = (AlarmSeverity) propertyChangeEvent.NewValue;
            IList<IElement> correspondingElements = this.GetCorrespondingElements(alarm);
            if (correspondingElements != null)
            {
                foreach (IElement element in correspondingElements)
                {
                    if (oldSeverity != null)
                    {
                        if (alarm.IsAcked)
                        {
                            element.AlarmState.DecreaseAcknowledgedAlarm(oldSeverity);
                        }
                        else
                        {
                            element.AlarmState.DecreaseNewAlarm(oldSeverity);
                        }
                    }

                    if (newSeverity != null)
                    {
                        if (alarm.IsAcked)
                        {
                            element.AlarmState.IncreaseAcknowledgedAlarm(newSeverity);
                        }
                        else
                        {
                            element.AlarmState.IncreaseNewAlarm(newSeverity);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Return the corresponding alarms for the given element.
        /// </summary>
        /// <returns>the corresponding data of DataBox  </returns>
        /// <param name="element">the given element</param>
        public IList<IAlarm> GetCorrespondingAlarms(IElement element)
        {
            return this.alarmElementMapping.GetCorrespondingAlarms(element);
        }

        /// <summary>
        /// Return the corresponding data for the given alarm.
        /// </summary>
        /// <returns>the corresponding data of DataBox  </returns>
        /// <param name="alarm">the given alarm</param>
        public IList<IElement> GetCorrespondingElements(IAlarm alarm)
        {
            return this.alarmElementMapping.GetCorrespondingElements(alarm);
        }

        /// <summary>
        /// Return the associated ElementBox  .
        /// </summary>
        /// <value>the ElementBox  </value>
        public ElementBox ElementBox
        {
            get
            {
                return elementBox;
            }
        }

        /// <summary>
        /// Return the IAlarmElementMapping  between alarm and element, default value is instance of AlarmElementMapping.
        /// </summary>
        /// <value>the IAlarmElementMapping  </value>
        public IAlarmElementMapping AlarmElementMapping
        {
            get
            {
                return this.alarmElementMapping;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("AlarmElementMapping");
                }
                if (this.alarmElementMapping == value)
                {
                    return;
                }
                // Takes every alarm's contribution out under the old mapping, then adds it back
                // under the new one. If this order were reversed, counts would be lost or doubled.
                IAlarmElementMapping oldProperty = this.alarmElementMapping;
                this.ForEach(
                    alarm =>
                    {
                        this.DecreaseAlarmState(alarm);
                    });
                this.alarmElementMapping = value;
                this.ForEach(
                    alarm =>
                    {
                        this.IncreaseAlarmState(alarm);
                    });
                DispatchPropertyChangeEvent("AlarmElementMapping", oldProperty, value);
            }
        }

        /// <summary>
        /// Return whether or not the corresponding alarm will be removed automatically when element is removed, default true.
        /// </summary>
        /// <value>true if the corresponding alarm will be removed automatically when element is removed, false otherwise.  </value>
        public bool IsRemoveAlarmWhenElementIsRemoved
        {
            get
            {
                return isRemoveAlarmWhenElementIsRemoved;
            }
            set
            {
                bool oldProperty = this.isRemoveAlarmWhenElementIsRemoved;
                this.isRemoveAlarmWhenElementIsRemoved = value;
                DispatchPropertyChangeEvent("IsRemoveAlarmWhenElementIsRemoved", oldProperty, value);
            }
        }

        /// <summary>
        /// Return whether or not the alarm will be removed automatically when alarm.isClear() is true, default false.
        /// If it is true, AlarmBox.isRemoveAlarmWhenAlarmIsCleared() will be automatically invoked when alarm.isClear() is true.
        /// </summary>
        /// <value>true if the alarm will be removed automatically when alarm.isClear() is true, false otherwise.  </value>
        public bool IsRemoveAlarmWhenAlarmIsCleared
        {
            get
            {
                return isRemoveAlarmWhenAlarmIsCleared;
            }
            set
            {
                bool oldProperty = this.isRemoveAlarmWhenAlarmIsCleared;
                this.isRemoveAlarmWhenAlarmIsCleared = value;
                DispatchPropertyChangeEvent("IsRemoveAlarmWhenAlarmIsCleared", oldProperty, value);
                // Turning this on also removes alarms that are already cleared, not only ones
                // cleared later.
                if (isRemoveAlarmWhenAlarmIsCleared)
                {
                    // remove alarm  because alarm.isClear() == true. 
                    IList<IAlarm> clearedAlarms = this.ToDatas(alarm => alarm.IsCleared);
                    foreach (IAlarm clearedAlarm in clearedAlarms)
                    {
                        this.Remove(clearedAlarm);
                    }
                }
            }
        }

        private void DecreaseAlarmState(IAlarm alarm)
        {
            this.DecreaseAlarmState(alarm, false);
        }

        /// <summary>
        /// Must mirror IncreaseAlarmState exactly: same severity, same ack bucket, same elements.
        /// Any difference leaves element counters out of step.
        /// </summary>
        private void DecreaseAlarmState(IAlarm alarm, bool forced)
        {
            if (alarm.IsCleared && !forced)
            {
                return;
            }
            AlarmSeverity alarmSeverity = alarm.AlarmSeverity;
            if (alarmSeverity == null)
            {
                return;
            }
            IList<IElement> correspondingElements = this.GetCorrespondingElements(alarm);
            if (correspondingElements != null)
            {
                foreach (IElement element in correspondingElements)
                {
                    if (alarm.IsAcked)
                    {
                        element.AlarmState.DecreaseAcknowledgedAlarm(alarmSeverity);
                    }
                    else
                    {
                        element.AlarmState.DecreaseNewAlarm(alarmSeverity);
                    }
                }
            }
        }

        /// <summary>
        /// Applies counts for alarms that arrived before their element existed. Those alarms were
        /// indexed by ElementID but had no element to update at that time.
        /// </summary>
        private void HandleElementAdded(IElement element)
        {
            IList<IAlarm> correspondingAlarms = this.GetCorrespondingAlarms(element);
            if (correspondingAlarms != null)
            {
                foreach (IAlarm alarm in correspondingAlarms)
                {
                    if (!alarm.IsCleared)
                    {
                        AlarmSeverity alarmSeverity = alarm.AlarmSeverity;
                        if (alarmSeverity != null)
                        {
                            if (alarm.IsAcked)
                            {
                                element.AlarmState.IncreaseAcknowledgedAlarm(alarmSeverity);
                            }
                            else
                            {
                                element.AlarmState.IncreaseNewAlarm(alarmSeverity);
                            }
                        }
                    }
                }
            }
        }

        private void IncreaseAlarmState(IAlarm alarm)
        {
            this.IncreaseAlarmState(alarm, false);
        }

        private void IncreaseAlarmState(IAlarm alarm, bool forced)
        {
            if (alarm.IsCleared && !forced)
            {
                return;
            }
            AlarmSeverity alarmSeverity = alarm.AlarmSeverity;
            if (alarmSeverity == null)
            {
                return;
            }
            IList<IElement> correspondingElements = this.GetCorrespondingElements(alarm);
            if (correspondingElements != null)
            {
                foreach (IElement element in correspondingElements)
                {
                    if (alarm.IsAcked)
                    {
                        element.AlarmState.IncreaseAcknowledgedAlarm(alarmSeverity);
                    }
                    else
                    {
                        element.AlarmState.IncreaseNewAlarm(alarmSeverity);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the element's own counts back out, even though the element is leaving the box.
        /// </summary>
        private void HandleElementRemoved(IElement element)
        {
            IList<IAlarm> correspondingAlarms = this.GetCorrespondingAlarms(element);
            if (correspondingAlarms != null)
            {
                foreach (IAlarm alarm in correspondingAlarms)
                {
                    if (!alarm.IsCleared)
                    {
                        if (alarm.AlarmSeverity != null)
                        {
                            if (alarm.IsAcked)
                            {
                                element.AlarmState.DecreaseAcknowledgedAlarm(alarm.AlarmSeverity);
                            }
                            else
                            {
                                element.AlarmState.DecreaseNewAlarm(alarm.AlarmSeverity);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remove all alarms for the given element.
        /// </summary>
        /// <param name="element">the given element</param>
        public void RemoveAlarmsByElement(IElement element)
        {
            // Find returns a copy, so removing alarms inside this loop does not change the list
            // being iterated.
            IList<IAlarm> correspondingAlarms = this.GetCorrespondingAlarms(element);
            if (correspondingAlarms != null)
            {
                foreach (IAlarm alarm in correspondingAlarms)
                {
                    Remove(alarm);
                }
            }
        }

        public override void Add(IAlarm alarm, int index)
        {
            // While auto-removal is on, cleared alarms are turned away on arrival, so the box
            // never holds one.
            if (isRemoveAlarmWhenAlarmIsCleared && alarm.IsCleared)
            {
                return;
            }
            base.Add(alarm, index);
        }
    }
}
