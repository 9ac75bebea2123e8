using System;
using System.Collections.Generic;

namespace ZalmeNia
{
    /// <summary>
    /// Find the data in DataBox by searching the specified properties of the DataBox.<br/>
    /// As you should have noticed, the find operation by the specified property of the DataBox will be executed by frequently.<br/>
    /// In order to quickly reduce the consumed time of performing the find operation, we could use the QuickFinder to achieve this goal.<br/>
    /// A QuickFinder could be created by specify the data type of storage in a DataBox and specify the searching property of DataBox.
    /// The data structure of QuickFinder is a Dictionary.
    /// </summary>
    /// <typeparam name="TData">The data type of DataBox</typeparam>
    public class QuickFinder<TData> where TData : class,IData
    {
        /// <summary>
        /// Returned by Find when nothing matches, so callers get an empty list rather than null; it
        /// is shared by every caller.
        /// </summary>
        private static IList<TData> EMPTY_LIST = new TData[0];
        /// <summary>
        /// Buckets keyed by the current property value, using the key's Equals and GetHashCode; a
        /// Dictionary cannot hold a null key, so null values go to nullValueDatas instead.
        /// </summary>
        private IDictionary<object, IList<TData>> map = new Dictionary<object, IList<TData>>();
        /// <summary>
        /// Stays null until the first item with a null value is added, and goes back to null on a
        /// "clear" event.
        /// </summary>
        private IList<TData> nullValueDatas;
        private DataBox<TData> dataBox;
        private readonly String propertyName;
        private readonly string propertyType;
        private readonly Func<TData, Object> valueFunction;
        private readonly Predicate<TData> filterFunction;

        /// <summary>
        /// Construct a QuickFinder, the property type is <b>"accessor"</b>, the value function is get property value according to the property type,
        /// the filter function is judge whether the property is contained by DataBox.
        /// </summary>
        /// <param name="dataBox">the DataBox that will be used to find the data</param>
        /// <param name="propertyName">the property name of DataBox that will be used to find the data</param>
        public QuickFinder(DataBox<TData> dataBox, String propertyName) : this(dataBox, propertyName, "accessor", null, null) { }

        /// <summary>
        /// Construct a QuickFinder, the value function is get property value according to the property type, the filter function is judge whether the property is contained by DataBox.
        /// </summary>
        /// <param name="dataBox">the DataBox that will be used to find the data</param>
        /// <param name="propertyName">the property name of DataBox that will be used to find the data</param>
        /// <param name="propertyType">the property type of the property, the value should be "accessor" or "style" or "client".</param>
        public QuickFinder(DataBox<TData> dataBox, String propertyName, string propertyType) : this(dataBox, propertyName, propertyType, null, null) { }

        /// <summary>
        /// Construct a QuickFinder using four arguments
        /// </summary>
        /// <param name="dataBox">the DataBox that will be used to find the data</param>
        /// <param name="propertyName">the property name of DataBox that will be used to find the data</param>
        /// <param name="propertyType">the property type of the property, the value should be "accessor" or "style" or "client".</param>
        /// <param name="valueFunction">
        /// <a href="http://en.wikipedia.org/wiki/Function_object">Function object</a> customized
        /// by yourself for retrieving the required value of the given data object.
        /// </param>
        /// <param name="filterFunction">
        /// <a href="http://en.wikipedia.org/wiki/Predicate_%28mathematical_logic%29">Predicate object</a>
        /// customized by yourself for judging whether the given data should be contained in the DataBox.
        /// </param>
        public QuickFinder(DataBox<TData> dataBox, String propertyName, string propertyType, Func<TData, Object> valueFunction, Predicate<TData> filterFunction)
        {
            if (dataBox == null)
            {
                throw new ArgumentNullException("DataBox");
            }
            if (propertyName == null)
            {
                throw new ArgumentNullException("PropertyName");
            }
            // Any unrecognised type, null included, falls back to "accessor" rather than throwing.
            if (propertyType != "accessor" && propertyType != "client" && propertyType != "style")
            {
                propertyType = "accessor";
            }
            this.dataBox = dataBox;
            this.propertyName = propertyName;
            this.propertyType = propertyType;
            if (valueFunction == null)
            {
                this.valueFunction = new Func<TData, Object>(GetValue);
            }
            else
            {
                this.valueFunction = valueFunction;
            }

            if (filterFunction == null)
            {
                this.filterFunction = new Predicate<TData>(IsInterested);
            }
            else
            {
                this.filterFunction = filterFunction;
            }
            // Indexes the items already in the box before it subscribes, so later change events
            // only have to keep the buckets up to date.
            this.dataBox.ForEach(AddData);
            // Subscribes to the prior change event, so the index is updated before ordinary
            // DataBoxChange listeners run. AlarmBox handlers depend on this when they look up
            // alarms by ElementID.
            this.dataBox.PriorDataBoxChange += new EventListener<DataBoxChangeEvent<TData>>(HandleDataBoxChange);
            this.dataBox.DataPropertyChange += new EventListener<PropertyChangeEvent<TData>>(HandleDataPropertyChange);
        }

        /// <summary>
        /// Moves an item from the bucket of its old value to the bucket of its new value when the
        /// watched property changes.
        /// </summary>
        private void HandleDataPropertyChange(PropertyChangeEvent<TData> propertyChangeEvent)
        {
            if (!filterFunction(propertyChangeEvent.Source))
            {
                return;
            }
            // Style and client properties arrive with "S:" and "C:" prefixes on their names; only
            // the prefix that matches propertyType counts.
            if (propertyType == "accessor" && propertyName == propertyChangeEvent.PropertyName
                    || propertyType == "style" && propertyChangeEvent.Source is IStyle
                    && ("S:" + propertyName == propertyChangeEvent.PropertyName)
                    || propertyType == "client" && ("C:" + propertyName == propertyChangeEvent.PropertyName))
            {
                IList<TData> list;
                // An unset style was indexed under its default, which the event gives as null.
                object oldValue = propertyChangeEvent.OldValue ?? (propertyType == "style" ? Styles.GetStyle(propertyName) : null);
                if (oldValue == null)
                {
                    list = nullValueDatas;
                }
                else
                {
                    // The old value is taken from the event, not read from the item, because the
                    // item already holds the new value. Reading the item would search the wrong
                    // bucket.
                    map.TryGetValue(oldValue, out list);
                }
                if (list != null)
                {
                    // A bucket emptied here is kept in the map; unlike RemoveData, this path does
                    // not prune empty keys.
                    list.Remove(propertyChangeEvent.Source);
                }
                AddData(propertyChangeEvent.Source);
            }
        }

        private void HandleDataBoxChange(DataBoxChangeEvent<TData> dataBoxChangeEvent)
        {
            if (dataBoxChangeEvent.Kind == "add")
            {
                AddData(dataBoxChangeEvent.Data);
            }
            else if (dataBoxChangeEvent.Kind == "remove")
            {
                RemoveData(dataBoxChangeEvent.Data);
            }
            else if (dataBoxChangeEvent.Kind == "clear")
            {
                map.Clear();
                // A clear only drops the index, and the filter is not run again for the removed
                // items.
                nullValueDatas = null;
            }
        }

        /// <summary>
        /// Find the data in associated DataBox according to the member variable propertyName of the QuickFinder<br/>
        /// </summary>
        /// <param name="value">the matchingvalue that will be searched in the associated DataBox</param>
        /// <returns>the matching data</returns>
        public IList<TData> Find(Object value)
        {
            IList<TData> list;
            if (value == null)
            {
                list = nullValueDatas;
            }
            else
            {
                map.TryGetValue(value, out list);
            }
            if (list == null)
            {
                return EMPTY_LIST;
            }
            // Returns a copy, so callers can change the box while they iterate over the result
            // without touching the index.
            return new List<TData>(list);
        }

        /// <summary>
        /// Find the first data in associated DataBox according to the member variable propertyName of the QuickFinder.<br/>
        /// </summary>
        /// <param name="value">the matchingvalue that will be searched in the associated DataBox</param>
        /// <returns>the first matching data</returns>
        public TData FindFirst(Object value)
        {
            IList<TData> result = Find(value);
            if (result.Count == 0) return null;
            return result[0];
        }

        /// <summary>
        /// Return the DataBox that are searched its data.
        /// </summary>
        public DataBox<TData> DataBox
        {
            get
            {
                return dataBox;
            }
        }

        /// <summary>
        /// Return the property type of the property.
        /// </summary>
        public String PropertyType
        {
            get
            {
                return propertyType;
            }
        }

        /// <summary>
        /// Return the property name of DataBox that will be used to find the data
        /// </summary>
        public String PropertyName
        {
            get
            {
                return propertyName;
            }
        }

        /// <summary>
        /// Return the <see href="http://en.wikipedia.org/wiki/Function_object">Function object</see> customized by yourself for retrieving the required value of the given data object.
        /// </summary>
        public Func<TData, Object> ValueFunction
        {
            get
            {
                return this.valueFunction;
            }
        }

        /// <summary>
        /// Return the <see href="http://en.wikipedia.org/wiki/Predicate_%28mathematical_logic%29">Predicate object</see> customized by yourself for judging whether the given data should be contained in the DataBox.
        /// </summary>
        public Predicate<TData> FilterFunction
        {
            get
            {
                return this.filterFunction;
            }
        }

        private bool IsInterested(TData data)
        {
            if (propertyType == "style" && !(data is IStyle))
            {
                return false;
            }
            // For the default accessor only, an item whose runtime type has no property of that
            // name is left out of the index. Delegate equality compares target and method, so a
            // custom valueFunction skips this check.
            if (propertyType == "accessor" && valueFunction.Equals(new Func<TData, Object>(GetValue)) && data.GetType().GetProperty(propertyName) == null)
            {
                return false;
            }
            return true;
        }

        private Object GetValue(TData data)
        {
            if (propertyType == "accessor")
            {
                return Core.PropertyHelper.GetPropertyValue(data, propertyName);
            }
            else if (propertyType == "style" && data is IStyle)
            {
                return ((IStyle) data).GetStyle(propertyName);
            }
            else if (propertyType == "client")
            {
                // Casts without a type check; in client mode every item must implement IClient.
                return ((IClient) data).GetClient(propertyName);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// An item that fails the filter is never indexed, so Find cannot return it.
        /// </summary>
        private void AddData(TData data)
        {
            if (!filterFunction(data))
            {
                return;
            }
            IList<TData> datas;
            // The value is read once here; moving the item later relies on the property change
            // event carrying OldValue.
            Object value = valueFunction(data);
            if (value == null)
            {
                if (nullValueDatas == null)
                {
                    nullValueDatas = new List<TData>();
                }
                datas = nullValueDatas;
            }
            else
            {
                map.TryGetValue(value, out datas);
                if (datas == null)
                {
                    datas = new List<TData>();
                    map[value] = datas;
                }
            }
            datas.Add(data);
        }

        /// <summary>
        /// Looks the item up by its current value, so it assumes the indexed value has not changed
        /// since the last property change event.
        /// </summary>
        private void RemoveData(TData data)
        {
            if (!filterFunction(data))
            {
                return;
            }
            Object value = valueFunction(data);
            IList<TData> datas;
            if (value == null)
            {
                datas = nullValueDatas;
            }
            else
            {
                map.TryGetValue(value, out datas);
            }
            if (datas != null)
            {
                datas.Remove(data);
                // Empty buckets are removed from the map so keys do not build up, while the null
                // bucket is kept.
                if (datas.Count == 0 && value != null)
                {
                    map.Remove(value);
                }
            }
        }

        /// <summary>
        /// Clear the resources of QuickFinder.
        /// </summary>
        public void Dispose()
        {
            // Removes handlers made from a new delegate of the same method; this works because
            // delegate equality compares target and method, not the instance.
            dataBox.PriorDataBoxChange -= new EventListener<DataBoxChangeEvent<TData>>(HandleDataBoxChange);
            dataBox.DataPropertyChange -= new EventListener<PropertyChangeEvent<TData>>(HandleDataPropertyChange);
            dataBox = null;
        }
    }
}
