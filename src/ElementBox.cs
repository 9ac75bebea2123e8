using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using ZalmeNia.Core;
using System.Xml.Schema;

namespace ZalmeNia
{

/**
 * ElementBox is one of the basic components of the ZalmeNia model. The ElementBox holds all elements of a network model.  
 * The order of the elements in an ElementBox will stay in sync with setting the z-index of the element visual component.
 */
    public class ElementBox : DataBox<IElement>, IStyle
    {

        /// <summary>
        /// Alarm, layer and propagator helpers are created once per box and hold this box, so they
        /// share its lifetime.
        /// </summary>
        private readonly AlarmBox alarmBox;
        private readonly LayerBox layerBox;
        private readonly AlarmStatePropagator alarmStatePropagator;
        private Dictionary<string, object> styleMap;

        /** Raised when the index of an element in the box changes. */
        public event EventListener<IndexChangeEvent> IndexChange;

        /** Construct a new ElementBox with the default name. */
        public ElementBox()
            : this("ElementBox")
        {
        }

        /**
         * Construct a new ElementBox with the specified name.
         * @param name the name of the box(will be used for serialization).
         */
        public ElementBox(string name) : base(name)
        {
            this.alarmBox = new AlarmBox(this);
            this.layerBox = new LayerBox(this);
            this.alarmStatePropagator = new AlarmStatePropagator(this);
            // Propagation is switched on for every new box; callers turn it off through
            // AlarmStatePropagator.IsEnable.
            this.alarmStatePropagator.IsEnable = true;
        }

        /**
         * Add an element(node, link, group, subnetwork, follower) into the element box at the specified index of the box.
         * 
         * Please invoke this method to add a new element to element box, which will adjust element z-index automatically.
         * 
         * @param element  the element to be added to the element box.
         * @param index the optional position in the box at which to insert the element.
         */
        public override void Add(IElement element, int index)
        {
            // The base insert comes first because AdjustElementIndex returns early for an element
            // that is not yet in the box.
            base.Add(element, index);
            AdjustElementIndex(element);
        }

        /**
         * Return the AlarmBox. All alarms will be added to the alarm box.
         * @return the AlarmBox.
         */
        public AlarmBox AlarmBox
        {
            get
            {
                return this.alarmBox;
            }
        }

        /** Return the LayerBox. All elements should be added to one of the layers. By default, a layer called "Default Layer"
         * will be added to the layer box and all elements are added to the layer by default.
         * @return the LayerBox of the element box.
         */
        public LayerBox LayerBox
        {
            get
            {
                return this.layerBox;
            }
        }

        /** Return the alarm state propagator of this element box. */
        public AlarmStatePropagator AlarmStatePropagator
        {
            get { return alarmStatePropagator; }

        }
        /// <summary>
        /// A change to any of these properties can move an element above or below its relatives, so
        /// the stacking is fixed before base listeners are told of the change.
        /// </summary>
        protected override void OnDataPropertyChange(PropertyChangeEvent<IElement> propertyChangeEvent)
        {
            if (propertyChangeEvent.Source is Link)
            {
                // Either agent change can bring a different node into play, and the link has to be
                // restacked against it.
                if (propertyChangeEvent.PropertyName == "FromAgent")
                {
                    AdjustElementIndex(propertyChangeEvent.Source);
                }
                else if (propertyChangeEvent.PropertyName == "ToAgent")
                {
                    AdjustElementIndex(propertyChangeEvent.Source);
                }
            }

            if (propertyChangeEvent.Source is Group && propertyChangeEvent.PropertyName == "IsExpanded")
            {
                AdjustElementIndex(propertyChangeEvent.Source);
            }
            if (propertyChangeEvent.Source is Follower && propertyChangeEvent.PropertyName == "Host")
            {
                AdjustElementIndex(propertyChangeEvent.Source);
            }
            if (propertyChangeEvent.Source is Node && propertyChangeEvent.PropertyName == "Parent")
            {
                AdjustElementIndex(propertyChangeEvent.Source);
            }
            base.OnDataPropertyChange(propertyChangeEvent);
        }

        /// <summary>
        /// Restores the stacking for one element. Bottom-adjusted elements go below their parent
        /// chain, and each child is adjusted the same way. Every other element is moved on top,
        /// with its relatives after it. Elements not in the box are ignored.
        /// </summary>
        internal void AdjustElementIndex(IElement element)
        {
            if (!Contains(element))
            {
                return;
            }
            if (element.IsAdjustedToBottom())
            {
                SendToBottom(element);
                // SendToBottom moves only the element and its parents, so the children must be
                // stacked again or they would stay below it.
                foreach (IData child in element.Children)
                {
                    AdjustElementIndex((IElement)child);
                }
            }
            else
            {
                SendToTop(element);
            }
        }

        /// <summary>
        /// Moves the element to the end of Datas, which is the top of the z-order. It then lifts
        /// the link's agents, the node's followers and the visible children above it, in that
        /// order, so they stay drawn over it.
        /// </summary>
        internal void SendToTop(IElement element)
        {
            if (!Contains(element))
            {
                return;
            }
            int index = this.Datas.IndexOf(element);
            // No event fires when the element is already last, so an unchanged order gives no
            // notifications.
            if (index != this.Datas.Count - 1)
            {
                this.Datas.RemoveAt(index);
                this.Datas.Add(element);
                if (IndexChange != null)
                {
                    // The event carries the index from before removal and the new last index. For
                    // example, element 2 of 6 reports 2 -> 5.
                    IndexChange(new IndexChangeEvent(element, index, this.Datas.Count - 1));
                }
            }
            if (element is Link)
            {
                Link link = element as Link;
                // Agents that belong at the bottom are left in place so that raising a link does
                // not pull a container group over its contents.
                if (link.FromAgent != null && !link.FromAgent.IsAdjustedToBottom())
                {
                    SendToTop(link.FromAgent);
                }
                if (link.ToAgent != null && !link.ToAgent.IsAdjustedToBottom())
                {
                    SendToTop(link.ToAgent);
                }
            }
            if (element is Node)
            {
                IList<Follower> followers = (element as Node).Followers;
                if (followers != null)
                {
                    foreach (Follower follower in followers)
                    {
                        // Related and looped-host followers are skipped so that a follower chain
                        // that leads back to this element cannot recurse forever.
                        if (!follower.IsRelatedTo(element))
                        {
                            if (!(element is Follower && follower.IsLoopedHostOn(element as Follower)))
                            {
                                SendToTop(follower);
                            }
                        }
                    }
                }
            }
            // Children of a subnetwork are drawn in another view, so they are not restacked here.
            if (element is ISubNetwork)
            {
                return;
            }
            // The children of a collapsed group are hidden, so their order does not matter until
            // the group expands. Expanding the group triggers AdjustElementIndex.
            if (element is Group && !(element as Group).IsExpanded)
            {
                return;
            }
            foreach (IData child in element.Children)
            {
                // Child links are skipped here. A link rises only when one of its agents is raised
                // after it or when it is restacked itself.
                if (!(child is Link))
                {
                    SendToTop((IElement)child);
                }
            }
        }

        internal void SendToBottom(IElement element)
        {
            SendToBottom(element, null);
        }

        internal void DispatchIndexChangeEvent(IndexChangeEvent indexChangeEvent)
        {
            if (IndexChange != null)
            {
                IndexChange(indexChangeEvent);
            }
        }

        /// <summary>
        /// Inserts the element just below refElement, or at index 0 when refElement is null. It
        /// then pushes the parent below the element, so a chain of parents ends up under its
        /// deepest child. Subnetwork and link parents stop the chain.
        /// </summary>
        internal void SendToBottom(IElement element, IElement refElement)
        {
            if (element == refElement)
            {
                return;
            }
            if (!Contains(element))
            {
                return;
            }
            if (refElement != null && !Contains(refElement))
            {
                return;
            }
            int bottomIndex;

            // oldIndex is read before removal, while refElement's index is read after it. With the
            // element at 1 and refElement at 4, refElement shifts to 3, the element goes in at 3,
            // and refElement ends at 4.
            int oldIndex = Datas.IndexOf(element);
            Datas.RemoveAt(oldIndex);
            bottomIndex = 0;
            if (refElement != null)
            {
                bottomIndex = Datas.IndexOf(refElement);
            }
            Datas.Insert(bottomIndex, element);
            if (oldIndex != bottomIndex)
            {
                if (IndexChange != null)
                {
                    IndexChange(new IndexChangeEvent(element, oldIndex, bottomIndex));
                }
            }
            // The parent goes below the element even when the element did not move, since it may
            // still be stacked above it.
            IData parent = element.Parent;
            if (parent != null && !(parent is ISubNetwork) && !(parent is Link))
            {
                SendToBottom((IElement)parent, element);
            }
        }

        /** Iterate all elements of this elementBox order by layer. This method will iterate all layers first, in each layer,
          * it will pass every element to the callbackFunction one by one. The elements are ordered by z-index.
          * @param callbackFunction the delegate to handle the element visit.The element will be passed as a parameter.
          */
        public void ForEachByLayer(Action<IElement> callbackFunction)
        {
            ForEachByLayer(callbackFunction, null);
        }

        /** Iterate all elements of one of the specified layer. It will pass every element to the callbackFunction 
         * one by one. The elements are ordered by z-index.
         * @param callbackFunction the delegate to handle the element visit.The element will be passed as a parameter.
         * @param layer all elements in the specified layer will be iterated.
         */
        public void ForEachByLayer(Action<IElement> callbackFunction, ILayer layer)
        {
            if (callbackFunction == null)
            {
                throw new Exception("Callback function can not be null");
            }
            // With no layer given, every layer is visited breadth-first through the layer box.
            // Each visit scans all of Datas, so the cost is layers × elements.
            if (layer == null)
            {
                layerBox.ForEachByBreadthFirst(currentLayer => {
                    foreach (IElement element in Datas)
                    {
                        if (layerBox.GetLayerByElement(element) == currentLayer)
                        {
                            callbackFunction(element);
                        }
                    }
                });
                return;
            }
            foreach (IElement element in Datas)
            {
                if (layerBox.GetLayerByElement(element) == layer)
                {
                    callbackFunction(element);
                }
            }
        }

        /** Iterate all elements of this elementBox order by layer. This method will iterate all layers first, in each layer,
         * it will pass every element to the callbackFunction one by one. The elements are ordered by z-index.
         * The iteration of a layer stops when the callbackFunction returns false.
         * @param callbackFunction the delegate to handle the element visit.The element will be passed as a parameter.
         */
        public void ForEachPredicateByLayer(Predicate<IElement> callbackFunction)
        {
            ForEachPredicateByLayer(callbackFunction, null);
        }

        /** Iterate all elements of one of the specified layer. It will pass every element to the callbackFunction 
         * one by one. The elements are ordered by z-index. The iteration stops when the callbackFunction returns false.
         * @param callbackFunction the delegate to handle the element visit.The element will be passed as a parameter.
         * @param layer all elements in the specified layer will be iterated.
         */
        public void ForEachPredicateByLayer(Predicate<IElement> callbackFunction, ILayer layer)
        {
            if (callbackFunction == null)
            {
                throw new Exception("Callback function can not be null");
            }
            if (layer == null)
            {
                // Layers are walked depth-first here. The break ends only the scan of the current
                // layer; the remaining layers are still visited.
                layerBox.ForEachByDepthFirst(currentLayer =>
                {
                    foreach (IElement element in Datas)
                    {
                        if (layerBox.GetLayerByElement(element) == currentLayer)
                        {
                            if (!callbackFunction(element))
                            {
                                break;
                            }
                        }
                    }
                });
                return;
            }
            foreach (IElement element in Datas)
            {
                if (layerBox.GetLayerByElement(element) == layer)
                {
                    if (!callbackFunction(element))
                    {
                        break;
                    }
                }
            }
        }

        /** Iterate all elements of this elementBox order by layer and by reverse z-index.This method will iterate all layers first, in each layer,
        * it will pass every element to the callbackFunction one by one. The elements are ordered by z-index and by reverse z-index.
        * @param callbackFunction the delegate to handle the element visit.The element will be passed as a parameter.
        */
        public void ForEachByLayerReverse(Action<IElement> callbackFunction)
        {
            ForEachByLayerReverse(callbackFunction, null);
        }

        /** Iterate all elements of one of the specified layer. It will pass every element to the callbackFunction 
         * one by one. The elements are ordered by z-index and by reverse z-index.
         * @param callbackFunction the delegate to handle the element visit.The element will be passed as a parameter.
         * @param layer all elements in the specified layer will be iterated.
         */
        public void ForEachByLayerReverse(Action<IElement> callbackFunction, ILayer layer)
        {
            if (callbackFunction == null)
            {
                throw new Exception("Callback function can not be null");
            }

            // Inserting at 0 reverses the layered order: the last element of the last layer is
            // visited first.
            IList<IElement> list = new List<IElement>();
            ForEachByLayer(element =>
            {
                list.Insert(0, element);
            }, layer);
            foreach (IElement element in list)
            {
                callbackFunction(element);
            }
        }

        /** Iterate all elements of this elementBox order by layer and by reverse z-index.This method will iterate all layers first, in each layer,
         * it will pass every element to the callbackFunction one by one. The elements are ordered by z-index and by reverse z-index.
         * @param callbackFunction the delegate to handle the element visit.The element will be passed as a parameter.
         */
        public void ForEachPredicateByLayerReverse(Predicate<IElement> callbackFunction)
        {
            ForEachPredicateByLayerReverse(callbackFunction, null);
        }


        /** Iterate all elements of one of the specified layer. It will pass every element to the callbackFunction 
          * one by one. The elements are ordered by z-index and by reverse z-index.
          * @param callbackFunction the delegate to handle the element visit.The element will be passed as a parameter.
          * @param layer all elements in the specified layer will be iterated.
          */
        public void ForEachPredicateByLayerReverse(Predicate<IElement> callbackFunction, ILayer layer)
        {
            if (callbackFunction == null)
            {
                throw new Exception("Callback function can not be null");
            }

            IList<IElement> list = new List<IElement>();
            // The reversed list is built from ForEachByLayer, so a false result stops the whole
            // walk, not just one layer.
            ForEachByLayer(element =>
            {
                list.Insert(0, element);
            }, layer);
            foreach (IElement element in list)
            {
                if (!callbackFunction(element))
                {
                    break;
                }
            }
        }


        #region IStyle implemention

        /**
         * @see IStyle#SetStyle()
         */
        public virtual IStyle SetStyle(string styleProp, object newValue)
        {
            if (styleProp == null)
            {
                throw new ArgumentNullException("styleProp");
            }
            if (styleMap == null)
            {
                styleMap = new Dictionary<string, object>();
            }
            object oldValue;
            styleMap.TryGetValue(styleProp, out oldValue);
            // A null value removes the key, so styleMap never stores null, and reads fall back to
            // the defaults in Styles.
            if (newValue == null)
            {
                styleMap.Remove(styleProp);
            }
            else
            {
                styleMap[styleProp] = newValue;
            }
            // Style changes go out as property changes named "S:" plus the style name.
            // OnStyleChanged runs only when DispatchPropertyChangeEvent returns true.
            if (DispatchPropertyChangeEvent("S:" + styleProp, oldValue, newValue))
            {
                OnStyleChanged(styleProp, oldValue, newValue);
            }
            return this;
        }

        /** Called when style changes, can be overrided by sub class.
          * @param styleProp the style's name
          * @param oldValue the old style's value
          * @param newValue the style's new value
          */
        protected virtual void OnStyleChanged(string styleProp, object oldValue, object newValue)
        {
        }

        /**
         * @see IStyle#StyleProperties
         */
        public IList<string> StyleProperties
        {
            get
            {
                IList<string> array = new List<string>();
                if (styleMap != null)
                {
                    foreach (string styleProp in styleMap.Keys)
                    {
                        array.Add(styleProp);
                    }
                }
                return array;
            }
        }

        /**
         * @see IStyle#GetStyle()
         */
        public virtual TValue GetStyle<TValue>(string styleProp)
        {
            Type type = typeof(TValue);
            object value = GetStyle(styleProp);
            // A boxed int cannot be unboxed as a double, so an int style read as double is
            // converted first. For example, 2 becomes 2.0. The overload that takes
            // returnDefaultIfNull does no such conversion.
            if (type == typeof(double) && value != null && value.GetType() == typeof(int))
            {
                value = (double)(int)value;
            }
            return (TValue)value;
        }
        /**
         * @see IStyle#GetStyle()
         */
        public virtual object GetStyle(string styleProp)
        {
            return GetStyle(styleProp, true);
        }

        /**
         * @see IStyle#GetStyle()
         */
        public virtual TValue GetStyle<TValue>(string styleProp, bool returnDefaultIfNull)
        {
            return (TValue)GetStyle(styleProp, returnDefaultIfNull);
        }

        /**
         * @see IStyle#GetStyle()
         */
        public virtual object GetStyle(string styleProp, bool returnDefaultIfNull)
        {
            object value = null;
            if (styleMap != null)
            {
                styleMap.TryGetValue(styleProp, out value);
            }
            // Passing false for returnDefaultIfNull gives null for an unset style, which tells it
            // apart from a style set to the default value.
            if (value == null)
            {
                if (returnDefaultIfNull)
                {
                    return Styles.GetStyle(styleProp);
                }
            }
            return value;
        }
        #endregion
        /** Reset bundled links to non-bundled links.
      */
        public void ResetBundleLinks()
        {
            ForEach(element =>
            {
                if (element is Link)
                {
                    (element as Link).ResetBundleLinks();
                }
            });
        }

        public override void SerializeXML(XMLSerializer<IElement> serializer, XmlWriter writer, DataBox<IElement> newInstance)
        {
            if (serializer.SerializationSettings.IsLayerBoxSerializable)
            {
                writer.WriteStartElement("LayerBox");
                layerBox.ForEachByDepthFirst(layer =>
                {
                    writer.WriteStartElement("Layer");
                    // The default layer is written without an ID, so only layers that were added
                    // get an identity in the output.
                    if (layerBox.DefaultLayer != layer)
                    {
                        serializer.WriteID(writer, layer.ID);
                    }
                    if (layer.Name != null)
                    {
                        writer.WriteAttributeString("Name", layer.Name);
                    }
                    writer.WriteAttributeString("IsVisible", layer.IsVisible.ToString());
                    writer.WriteAttributeString("IsEditable", layer.IsEditable.ToString());
                    writer.WriteAttributeString("IsMovable", layer.IsMovable.ToString());
                    writer.WriteEndElement();
                });
                writer.WriteEndElement();
            }

            if (serializer.SerializationSettings.IsStyleSerializable)
            {
                if (styleMap != null)
                {
                    foreach (string styleProp in styleMap.Keys)
                    {
                        SerializeStyle(serializer, writer, styleProp, newInstance);
                    }
                }
            }
            // Layers and styles are written before the base content, so a reader meets them before
            // any element.
            base.SerializeXML(serializer, writer, newInstance);
        }

        protected virtual void SerializeStyle(XMLSerializer<IElement> serializer, XmlWriter writer, string styleProp, DataBox<IElement> newInstance)
        {
            serializer.SerializeStyle(writer, this, styleProp, (IStyle)newInstance);
        }

        /// <summary>
        /// Reads back what SerializeXML writes before the elements: the layers (a Layer without ID
        /// is the default layer) and the styles of the box.
        /// </summary>
        protected override void DeserializeBoxElement(XMLSerializer<IElement> serializer, XmlReader reader)
        {
            if (reader.Name == "LayerBox" && !reader.IsEmptyElement)
            {
                int depth = reader.Depth;
                while (reader.Read() && !(reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth))
                {
                    if (reader.NodeType == XmlNodeType.Element && reader.Name == "Layer")
                    {
                        object id = serializer.ReadID(reader);
                        ILayer layer = id == null ? layerBox.DefaultLayer : layerBox.GetDataByID(id);
                        if (layer == null)
                        {
                            layer = new Layer(id);
                            layerBox.Add(layer);
                        }
                        layer.Name = reader.GetAttribute("Name");
                        layer.IsVisible = bool.Parse(reader.GetAttribute("IsVisible"));
                        layer.IsEditable = bool.Parse(reader.GetAttribute("IsEditable"));
                        layer.IsMovable = bool.Parse(reader.GetAttribute("IsMovable"));
                    }
                }
            }
            else if (reader.Name == "S")
            {
                serializer.DeserializeStyle(reader, this, reader.GetAttribute("N"));
            }
            else
            {
                base.DeserializeBoxElement(serializer, reader);
            }
        }

    }
}
