/*
 * Base contract for named data items arranged as a tree. Each item has an ID, Name, Icon and
 * ToolTip, a Parent, and an ordered Children list that can be added to, removed from, cleared,
 * indexed and filtered. Items can be related by ancestry. Each item raises PropertyChange events
 * through DispatchPropertyChangeEvent and reads and writes itself through an XMLSerializer.
 */
namespace ZalmeNia
{
    using ZalmeNia.Controls;
    using System;
    using System.Collections.Generic;
    
    public interface IData : IClient
    {
        object ID
        {
            get;
        }

        string ToString();

        string Name
        {
            get;
            set;
        }

        string Icon
        {
            get;
            set;
        }

        string ToolTip
        {
            get;
            set;
        }

        bool AddChild(IData child);

        bool AddChild(IData child, int index);
        
        bool RemoveChild(IData child);

        bool ClearChildren();

        /// <summary>
        /// This indexer is read-only, so membership changes go through AddChild, RemoveChild and
        /// ClearChildren.
        /// </summary>
        IData this[int index]
        {
            get;
        }

        IList<IData> Children { get; }

        IList<IData> ToChildren();

        IList<IData> ToChildren(Predicate<IData> match);

        /// <summary>
        /// The typed overloads narrow the result list to TData, which must be a class that
        /// implements IData.
        /// </summary>
        IList<TData> ToChildren<TData>() where TData : class, IData;

        IList<TData> ToChildren<TData>(Predicate<TData> match) where TData : class, IData;

        IData Parent
        {
            get;
            set;
        }

        int ChildrenCount
        {
            get;
        }

        bool HasChildren
        {
            get;
        }

        bool IsDescendantOf(IData data);

        bool IsParentOf(IData data);

        bool IsRelatedTo(IData data);

        event EventListener<PropertyChangeEvent<IData>> PropertyChange;
        bool DispatchPropertyChangeEvent(string propertyName, object oldValue, object newValue);

        /// <summary>
        /// The same TData binds the serializer and newInstance, so both must work on one item type.
        /// </summary>
        void SerializeXML<TData>(XMLSerializer<TData> serializer, System.Xml.XmlWriter writer, TData newInstance) where TData : class, IData;
        void DeserializeXML<TData>(XMLSerializer<TData> serializer, System.Xml.XmlReader reader) where TData : class, IData;
    }
}
