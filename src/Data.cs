using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml;

namespace ZalmeNia
{
    /// <summary>
    /// Data is the base of every data of ZalmeNia: an ID, a name, an icon and a tooltip, a parent
    /// with ordered children, client properties, a PropertyChange event for each change, and XML
    /// serialization. Element, Alarm and Layer extend it.
    /// </summary>
    public class Data : IData
    {
        /// <summary>Source of the IDs of datas created without one.</summary>
        private static long idSeed;

        private readonly object id;
        private string name;
        private string icon;
        private string toolTip;
        private IData parent;
        private List<IData> children;
        private Dictionary<string, object> clientMap;

        public event EventListener<PropertyChangeEvent<IData>> PropertyChange;

        public Data()
            : this(null)
        {
        }

        /// <summary>
        /// Creates a data with the ID; a null ID gets a new one, unique in the process.
        /// </summary>
        public Data(object id)
        {
            this.id = id ?? Interlocked.Increment(ref idSeed);
            this.icon = Defaults.ICON_DATA;
        }

        public object ID
        {
            get
            {
                return id;
            }
        }

        public virtual string Name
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

        public virtual string Icon
        {
            get
            {
                return icon;
            }
            set
            {
                string oldValue = icon;
                icon = value;
                DispatchPropertyChangeEvent("Icon", oldValue, value);
            }
        }

        public virtual string ToolTip
        {
            get
            {
                return toolTip;
            }
            set
            {
                string oldValue = toolTip;
                toolTip = value;
                DispatchPropertyChangeEvent("ToolTip", oldValue, value);
            }
        }

        /// <summary>The name, or the ID when the data has no name.</summary>
        public override string ToString()
        {
            return name ?? (id == null ? base.ToString() : id.ToString());
        }

        #region parent and children

        /// <summary>
        /// Setting the parent takes the data off its old parent's children and puts it at the end
        /// of the new parent's; a parent inside the data's own subtree is refused.
        /// </summary>
        public virtual IData Parent
        {
            get
            {
                return parent;
            }
            set
            {
                if (parent == value)
                {
                    return;
                }
                if (value != null && (value == this || value.IsDescendantOf(this)))
                {
                    throw new ArgumentException("A data can not be a descendant of itself");
                }
                IData oldValue = parent;
                parent = value;
                if (oldValue != null)
                {
                    oldValue.RemoveChild(this);
                }
                if (value != null)
                {
                    value.AddChild(this);
                }
                DispatchPropertyChangeEvent("Parent", oldValue, value);
            }
        }

        public bool AddChild(IData child)
        {
            return AddChild(child, -1);
        }

        /// <summary>
        /// Inserts the child at the index (at the end when the index is out of range) and makes this
        /// data its parent. Returns false when the child is already here or would make a loop.
        /// </summary>
        public virtual bool AddChild(IData child, int index)
        {
            if (child == null || child == this || IsDescendantOf(child))
            {
                return false;
            }
            if (children != null && children.Contains(child))
            {
                return false;
            }
            if (children == null)
            {
                children = new List<IData>();
            }
            if (index < 0 || index > children.Count)
            {
                index = children.Count;
            }
            children.Insert(index, child);
            child.Parent = this;
            OnChildAdded(child, index);
            return true;
        }

        public virtual bool RemoveChild(IData child)
        {
            if (children == null)
            {
                return false;
            }
            int index = children.IndexOf(child);
            if (index < 0)
            {
                return false;
            }
            children.RemoveAt(index);
            if (child.Parent == this)
            {
                child.Parent = null;
            }
            OnChildRemoved(child, index);
            return true;
        }

        /// <summary>Removes every child; returns false when there was none.</summary>
        public bool ClearChildren()
        {
            if (!HasChildren)
            {
                return false;
            }
            foreach (IData child in ToChildren())
            {
                RemoveChild(child);
            }
            return true;
        }

        /// <summary>Called after a child has been inserted at the index.</summary>
        protected virtual void OnChildAdded(IData child, int index)
        {
        }

        /// <summary>Called after the child at the index has been removed.</summary>
        protected virtual void OnChildRemoved(IData child, int index)
        {
        }

        public IData this[int index]
        {
            get
            {
                return children[index];
            }
        }

        /// <summary>The children in order (a read-only view).</summary>
        public IList<IData> Children
        {
            get
            {
                if (children == null)
                {
                    return new IData[0];
                }
                return children.AsReadOnly();
            }
        }

        public IList<IData> ToChildren()
        {
            return ToChildren((Predicate<IData>)null);
        }

        public IList<IData> ToChildren(Predicate<IData> match)
        {
            List<IData> list = new List<IData>();
            if (children != null)
            {
                foreach (IData child in children)
                {
                    if (match == null || match(child))
                    {
                        list.Add(child);
                    }
                }
            }
            return list;
        }

        public IList<TData> ToChildren<TData>() where TData : class, IData
        {
            return ToChildren<TData>(null);
        }

        /// <summary>The children of type TData that match, in order.</summary>
        public IList<TData> ToChildren<TData>(Predicate<TData> match) where TData : class, IData
        {
            List<TData> list = new List<TData>();
            if (children != null)
            {
                foreach (IData child in children)
                {
                    TData data = child as TData;
                    if (data != null && (match == null || match(data)))
                    {
                        list.Add(data);
                    }
                }
            }
            return list;
        }

        public int ChildrenCount
        {
            get
            {
                return children == null ? 0 : children.Count;
            }
        }

        public bool HasChildren
        {
            get
            {
                return ChildrenCount > 0;
            }
        }

        /// <summary>Whether the data is an ancestor of this one.</summary>
        public bool IsDescendantOf(IData data)
        {
            if (data == null)
            {
                return false;
            }
            for (IData ancestor = parent; ancestor != null; ancestor = ancestor.Parent)
            {
                if (ancestor == data)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsParentOf(IData data)
        {
            return data != null && data.Parent == this;
        }

        /// <summary>Whether one of the two datas is an ancestor of the other.</summary>
        public bool IsRelatedTo(IData data)
        {
            return data != null && (IsDescendantOf(data) || data.IsDescendantOf(this));
        }

        #endregion

        #region client properties

        public IList<string> ClientProperties
        {
            get
            {
                return clientMap == null ? new List<string>() : new List<string>(clientMap.Keys);
            }
        }

        /// <summary>
        /// Sets a client property; null removes it. The change goes out as the property "C:" plus
        /// the client name.
        /// </summary>
        public IClient SetClient(string clientProp, object newValue)
        {
            if (clientProp == null)
            {
                throw new ArgumentNullException("clientProp");
            }
            if (clientMap == null)
            {
                clientMap = new Dictionary<string, object>();
            }
            object oldValue;
            clientMap.TryGetValue(clientProp, out oldValue);
            if (newValue == null)
            {
                clientMap.Remove(clientProp);
            }
            else
            {
                clientMap[clientProp] = newValue;
            }
            DispatchPropertyChangeEvent("C:" + clientProp, oldValue, newValue);
            return this;
        }

        public object GetClient(string clientProp)
        {
            object value = null;
            if (clientMap != null)
            {
                clientMap.TryGetValue(clientProp, out value);
            }
            return value;
        }

        /// <summary>The client property as TValue; an unset property gives default(TValue).</summary>
        public TValue GetClient<TValue>(string clientProp)
        {
            object value = GetClient(clientProp);
            return value == null ? default(TValue) : (TValue)value;
        }

        #endregion

        /// <summary>
        /// Raises PropertyChange for the property, even when the old and new values are equal.
        /// Returns true once raised.
        /// </summary>
        public virtual bool DispatchPropertyChangeEvent(string propertyName, object oldValue, object newValue)
        {
            EventListener<PropertyChangeEvent<IData>> handler = PropertyChange;
            if (handler != null)
            {
                handler(new PropertyChangeEvent<IData>(this, propertyName, oldValue, newValue));
            }
            return true;
        }

        #region XML serialization

        /// <summary>
        /// Writes the properties of the data that differ from those of newInstance, a data of the
        /// same type just created; subclasses add theirs after calling this.
        /// </summary>
        public virtual void SerializeXML<TData>(XMLSerializer<TData> serializer, XmlWriter writer, TData newInstance) where TData : class, IData
        {
            SerializeProperty(serializer, writer, "Name", newInstance);
            SerializeProperty(serializer, writer, "Icon", newInstance);
            SerializeProperty(serializer, writer, "ToolTip", newInstance);
            SerializeProperty(serializer, writer, "Parent", newInstance);
            if (serializer.SerializationSettings.IsClientSerializable && clientMap != null)
            {
                foreach (string clientProp in clientMap.Keys)
                {
                    serializer.SerializeClient(writer, this, clientProp, newInstance);
                }
            }
        }

        /// <summary>Writes the named property when it differs from that of newInstance.</summary>
        protected virtual void SerializeProperty<TData>(XMLSerializer<TData> serializer, XmlWriter writer, string property, TData newInstance) where TData : class, IData
        {
            serializer.SerializeProperty(writer, this, property, newInstance);
        }

        /// <summary>
        /// Reads the data element the reader is on, to its end tag: P elements are properties, S
        /// styles and C client properties.
        /// </summary>
        public virtual void DeserializeXML<TData>(XMLSerializer<TData> serializer, XmlReader reader) where TData : class, IData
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
                    string property = reader.GetAttribute("N");
                    if (reader.Name == "P")
                    {
                        DeserializeProperty(serializer, reader, property);
                    }
                    else if (reader.Name == "S")
                    {
                        serializer.DeserializeStyle(reader, this as IStyle, property);
                    }
                    else if (reader.Name == "C")
                    {
                        serializer.DeserializeClient(reader, this, property);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Reads the P element of the property the reader is on and sets it; the reader is left on
        /// the element's last node.
        /// </summary>
        protected virtual void DeserializeProperty<TData>(XMLSerializer<TData> serializer, XmlReader reader, string property) where TData : class, IData
        {
            serializer.DeserializeProperty(reader, this, property);
        }

        #endregion
    }
}
