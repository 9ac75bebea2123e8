using System;
using System.Collections.Generic;
using System.Xml;

namespace ZalmeNia
{
    /// <summary>
    /// DataBox holds datas in order, finds them by ID, keeps their selection and tells its listeners
    /// of each data added, removed or cleared (DataBoxChange) and of each property change of a data
    /// it holds (DataPropertyChange). ElementBox, AlarmBox, LayerBox and the boxes of the charts and
    /// the tree are DataBoxes.
    /// </summary>
    /// <typeparam name="TData">The data type of the box.</typeparam>
    public class DataBox<TData> where TData : class, IData
    {
        private readonly List<TData> datas = new List<TData>();
        private readonly Dictionary<object, TData> dataMap = new Dictionary<object, TData>();
        private readonly SelectionModel<TData> selectionModel;
        private string name;

        /// <summary>
        /// Raised before DataBoxChange, so indexes built on the box (QuickFinder) are up to date when
        /// the ordinary listeners run.
        /// </summary>
        public event EventListener<DataBoxChangeEvent<TData>> PriorDataBoxChange;

        /// <summary>Raised when a data is added or removed, or the box is cleared.</summary>
        public event EventListener<DataBoxChangeEvent<TData>> DataBoxChange;

        /// <summary>Raised when a property of a data in the box changes.</summary>
        public event EventListener<PropertyChangeEvent<TData>> DataPropertyChange;

        /// <summary>Raised when a property of the box itself changes.</summary>
        public event EventListener<PropertyChangeEvent<DataBox<TData>>> PropertyChange;

        public DataBox()
            : this("DataBox")
        {
        }

        public DataBox(string name)
        {
            this.name = name;
            this.selectionModel = new SelectionModel<TData>(this);
        }

        /// <summary>The name of the box, written as the Name of the box element in XML.</summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                string oldValue = name;
                name = value;
                DispatchPropertyChangeEvent("Name", oldValue, value);
            }
        }

        /// <summary>
        /// The datas of the box in their order. This is the box's own list: the ElementBox reorders
        /// it in place to set the z-order.
        /// </summary>
        public IList<TData> Datas
        {
            get
            {
                return datas;
            }
        }

        public int Count
        {
            get
            {
                return datas.Count;
            }
        }

        public SelectionModel<TData> SelectionModel
        {
            get
            {
                return selectionModel;
            }
        }

        /// <summary>Adds the data at the end of the box, with its children.</summary>
        public void Add(TData data)
        {
            Add(data, -1);
        }

        /// <summary>
        /// Inserts the data at the index (at the end when the index is out of range), then adds its
        /// children that are not yet in the box. An ID already in the box is refused.
        /// </summary>
        public virtual void Add(TData data, int index)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (dataMap.ContainsKey(data.ID))
            {
                throw new ArgumentException("Data with ID '" + data.ID + "' already exists in the box");
            }
            if (index < 0 || index > datas.Count)
            {
                index = datas.Count;
            }
            datas.Insert(index, data);
            dataMap[data.ID] = data;
            data.PropertyChange += HandleDataPropertyChange;
            DispatchDataBoxChangeEvent(new DataBoxChangeEvent<TData>(this, "add", data, null));
            foreach (TData child in data.ToChildren<TData>())
            {
                if (!Contains(child))
                {
                    Add(child);
                }
            }
        }

        /// <summary>
        /// Removes the data and its descendants from the box. A data whose parent stays in the box is
        /// taken off that parent first.
        /// </summary>
        public virtual void Remove(TData data)
        {
            if (!Contains(data))
            {
                return;
            }
            if (data.Parent is TData && Contains((TData)data.Parent))
            {
                data.Parent = null;
            }
            RemoveWithChildren(data);
        }

        /// <summary>Removes the children first, so they keep their parent.</summary>
        private void RemoveWithChildren(TData data)
        {
            foreach (TData child in data.ToChildren<TData>())
            {
                if (Contains(child))
                {
                    RemoveWithChildren(child);
                }
            }
            data.PropertyChange -= HandleDataPropertyChange;
            datas.Remove(data);
            dataMap.Remove(data.ID);
            selectionModel.RemoveSelection(data);
            DispatchDataBoxChangeEvent(new DataBoxChangeEvent<TData>(this, "remove", data, null));
        }

        /// <summary>Removes every data at once; the "clear" event carries them all.</summary>
        public virtual void Clear()
        {
            if (datas.Count == 0)
            {
                return;
            }
            IList<TData> oldDatas = ToDatas();
            foreach (TData data in oldDatas)
            {
                data.PropertyChange -= HandleDataPropertyChange;
            }
            selectionModel.ClearSelection();
            datas.Clear();
            dataMap.Clear();
            DispatchDataBoxChangeEvent(new DataBoxChangeEvent<TData>(this, "clear", null, oldDatas));
        }

        public bool Contains(TData data)
        {
            return data != null && dataMap.TryGetValue(data.ID, out TData found) && found == data;
        }

        /// <summary>Returns the data with the ID, or null.</summary>
        public TData GetDataByID(object id)
        {
            if (id == null)
            {
                return null;
            }
            TData data;
            dataMap.TryGetValue(id, out data);
            return data;
        }

        /// <summary>
        /// Visits the datas in box order. It walks a copy, so the callback may reorder or change
        /// the box.
        /// </summary>
        public void ForEach(Action<TData> callbackFunction)
        {
            foreach (TData data in ToDatas())
            {
                callbackFunction(data);
            }
        }

        /// <summary>Visits each root in box order, and under it its children, depth-first.</summary>
        public void ForEachByDepthFirst(Action<TData> callbackFunction)
        {
            foreach (TData root in ToRoots())
            {
                VisitDepthFirst(root, callbackFunction);
            }
        }

        private void VisitDepthFirst(TData data, Action<TData> callbackFunction)
        {
            callbackFunction(data);
            foreach (TData child in data.ToChildren<TData>())
            {
                if (Contains(child))
                {
                    VisitDepthFirst(child, callbackFunction);
                }
            }
        }

        /// <summary>Visits the roots in box order, then their children, level by level.</summary>
        public void ForEachByBreadthFirst(Action<TData> callbackFunction)
        {
            Queue<TData> queue = new Queue<TData>(ToRoots());
            while (queue.Count > 0)
            {
                TData data = queue.Dequeue();
                callbackFunction(data);
                foreach (TData child in data.ToChildren<TData>())
                {
                    if (Contains(child))
                    {
                        queue.Enqueue(child);
                    }
                }
            }
        }

        /// <summary>The datas whose parent is not in the box, in box order.</summary>
        public IList<TData> ToRoots()
        {
            return ToDatas(data => !(data.Parent is TData) || !Contains((TData)data.Parent));
        }

        /// <summary>A copy of the datas in box order.</summary>
        public IList<TData> ToDatas()
        {
            return new List<TData>(datas);
        }

        /// <summary>A copy of the datas that match, in box order.</summary>
        public IList<TData> ToDatas(Predicate<TData> match)
        {
            return datas.FindAll(match);
        }

        /// <summary>
        /// Raises the box's own PropertyChange; returns true once raised.
        /// </summary>
        public bool DispatchPropertyChangeEvent(string propertyName, object oldValue, object newValue)
        {
            EventListener<PropertyChangeEvent<DataBox<TData>>> handler = PropertyChange;
            if (handler != null)
            {
                handler(new PropertyChangeEvent<DataBox<TData>>(this, propertyName, oldValue, newValue));
            }
            return true;
        }

        protected void DispatchDataBoxChangeEvent(DataBoxChangeEvent<TData> dataBoxChangeEvent)
        {
            if (PriorDataBoxChange != null)
            {
                PriorDataBoxChange(dataBoxChangeEvent);
            }
            if (DataBoxChange != null)
            {
                DataBoxChange(dataBoxChangeEvent);
            }
        }

        private void HandleDataPropertyChange(PropertyChangeEvent<IData> propertyChangeEvent)
        {
            OnDataPropertyChange(new PropertyChangeEvent<TData>((TData)propertyChangeEvent.Source,
                propertyChangeEvent.PropertyName, propertyChangeEvent.OldValue, propertyChangeEvent.NewValue));
        }

        /// <summary>Passes the property change of a data on to DataPropertyChange.</summary>
        protected virtual void OnDataPropertyChange(PropertyChangeEvent<TData> propertyChangeEvent)
        {
            if (DataPropertyChange != null)
            {
                DataPropertyChange(propertyChangeEvent);
            }
        }

        /// <summary>Writes the datas of the box, in box order.</summary>
        public virtual void SerializeXML(XMLSerializer<TData> serializer, XmlWriter writer, DataBox<TData> newInstance)
        {
            foreach (TData data in datas)
            {
                serializer.SerializeData(writer, data);
            }
        }

        /// <summary>
        /// Reads the box element the reader is on, to its end tag: each Data element becomes a data
        /// of the box, every other element goes to DeserializeBoxElement.
        /// </summary>
        public virtual void DeserializeXML(XMLSerializer<TData> serializer, XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                return;
            }
            int depth = reader.Depth;
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element && reader.Depth == depth + 1)
                {
                    if (reader.Name == "Data")
                    {
                        serializer.DeserializeData(reader);
                    }
                    else
                    {
                        DeserializeBoxElement(serializer, reader);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reads an element of the box other than a data (layers, styles...); the reader is left on
        /// its last node.
        /// </summary>
        protected virtual void DeserializeBoxElement(XMLSerializer<TData> serializer, XmlReader reader)
        {
            if (reader.IsEmptyElement)
            {
                return;
            }
            int depth = reader.Depth;
            while (reader.Read() && !(reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth))
            {
            }
        }
    }
}
