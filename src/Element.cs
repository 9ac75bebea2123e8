/*
 * Holds the model state shared by links and nodes: a layer id, an alarm state bound to this
 * element, and a sparse map of style values that falls back to the global Styles defaults for
 * unset keys. Style and layer changes are reported through DispatchPropertyChangeEvent, with style
 * names prefixed "S:" so they stand apart from plain properties. XML output writes the set styles,
 * then base data and the layer id. When alarms exist and the settings ask for the "alarmstate"
 * format, it also writes a P element of per-severity counts, which DeserializeProperty reads back
 * until the closing P.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ZalmeNia.Core;

namespace ZalmeNia
{
    /// <summary>
    /// The element is the core model data of ZalmeNia. There are two sub classes: link and node. 
    /// </summary>
    public class Element : Data, IElement
    {
        /// <summary>
        /// Created once in the constructor with a back-reference to this element and never
        /// replaced, so the getter always hands out the same instance.
        /// </summary>
        private AlarmState alarmState;
        /// <summary>
        /// Holds only explicitly set styles. It stays null until the first SetStyle call, so every
        /// reader checks for null first.
        /// </summary>
        private Dictionary<String, Object> styleMap;
        /// <summary>
        /// Starts at the library default layer rather than null.
        /// </summary>
        private Object layerID = Defaults.LAYER_DEFAULT_ID;

        /// <summary>
        /// Initializes a new instance of the <see cref="Element"/> class.
        /// </summary>
        public Element()
            : this(null)
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Element"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        public Element(Object id) : base(id)
        {
            this.alarmState = new AlarmState(this);
        }
        /// <summary>
        ///  Gets alarm status information.
        /// </summary>
        public AlarmState AlarmState
        {
            get
            {
                return this.alarmState;
            }
        }
        /// <summary>
        /// Gets or sets the layer id.
        /// </summary>
        public Object LayerID
        {
            get
            {
                return this.layerID;
            }
            set
            {
                Object oldValue = this.layerID;
                this.layerID = value;
                // The event fires on every assignment, even when the new value equals the old one.
                this.DispatchPropertyChangeEvent("LayerID", oldValue, value);
            }
        }
        /// <summary>
        /// Gets UI class type for this element.
        /// </summary>
        public virtual Type ElementUIClass
        {
            get
            {
                // Virtual so a derived element can name its UI type; the base element has none.
                return null;
            }
        }
        /// <summary>
        /// Determines whether the current element is adjusted into the lowest level.
        /// </summary>
        public virtual Boolean IsAdjustedToBottom()
        {
            return false;
        }
        /// <summary>
        /// Sets the specific style value. This method will call the set method to set the value if the style property is defined using class property.
        /// </summary>
        public virtual IStyle SetStyle(String styleProp, Object newValue)
        {
            // A null key is rejected up front, before the map is touched or an event name is built
            // from it.
            if (styleProp == null)
            {
                throw new ArgumentNullException("styleProp");
            }
            if (this.styleMap == null)
            {
                this.styleMap = new Dictionary<String, Object>();
            }
            Object oldValue;
            // TryGetValue leaves oldValue null when the key is absent, so a first set reports null
            // as the old value.
            this.styleMap.TryGetValue(styleProp, out oldValue);
            // Null means unset. Removing the key makes GetStyle fall back to the global default
            // instead of returning a stored null.
            if (newValue == null)
            {
                this.styleMap.Remove(styleProp);
            }
            else
            {
                this.styleMap[styleProp] = newValue;
            }
            // The key "color", for example, is reported as property "S:color". OnStyleChanged runs
            // only when the dispatch call returns true.
            if (this.DispatchPropertyChangeEvent("S:" + styleProp, oldValue, newValue))
            {
                this.OnStyleChanged(styleProp, oldValue, newValue);
            }
            return this;
        }
        /// <summary>
        ///  Gets specific style values.
        /// </summary>
        public IList<String> StyleProperties
        {
            get
            {
                // A fresh list is built on each read, so callers can change it without touching
                // the map. It is empty when no style was ever set.
                IList<String> list = new List<String>();
                if (this.styleMap != null)
                {
                    foreach (String key in this.styleMap.Keys)
                    {
                        list.Add(key);
                    }
                }
                return list;
            }
        }
        /// <summary>
        /// Gets the specific style value.
        /// </summary>
        public virtual TValue GetStyle<TValue>(String styleProp)
        {
            Type type = typeof(TValue);
            Object obj = this.GetStyle(styleProp);
            // Unboxing needs the exact stored type, so an Int32 5 read as Double would fail the
            // cast. It is widened to 5.0 first. Any other type mismatch still fails at the cast
            // below.
            if (type == typeof(Double) && obj != null && obj.GetType() == typeof(Int32))
            {
                obj = (Double)((Int32)obj);
            }
            return (TValue)obj;
        }
        /// <summary>
        /// Gets the specific style value.
        /// </summary>
        public virtual Object GetStyle(String styleProp)
        {
            return this.GetStyle(styleProp, true);
        }
        /// <summary>
        /// Gets the specific style value.
        /// </summary>
        public virtual TValue GetStyle<TValue>(String styleProp, Boolean returnDefaultIfNull)
        {
            // This overload casts directly with no Int32-to-Double widening, so the stored or
            // default value must already be of type TValue.
            return (TValue)this.GetStyle(styleProp, returnDefaultIfNull);
        }
        /// <summary>
        /// Gets the specific style value.
        /// </summary>
        public virtual Object GetStyle(String styleProp, Boolean returnDefaultIfNull)
        {
            Object obj = null;
            if (this.styleMap != null)
            {
                this.styleMap.TryGetValue(styleProp, out obj);
            }
            // The fallback applies both when the key is missing and when the map was never
            // created. With returnDefaultIfNull false, unset styles come back as null.
            if (obj == null && returnDefaultIfNull)
            {
                return Styles.GetStyle(styleProp);
            }
            return obj;
        }
        /// <summary>
        /// Called when the style value has changed.
        /// </summary>
        protected virtual void OnStyleChanged(String styleProp, Object oldValue, Object newValue)
        {
        }
        /// <summary>
        /// Serializes to XML document.
        /// </summary>
        public override void SerializeXML<TData>(XMLSerializer<TData> serializer, XmlWriter writer, TData newInstance)
        {
            // Styles are written only when the settings allow it, and only the keys set on this
            // element, never the global defaults.
            if (serializer.SerializationSettings.IsStyleSerializable)
            {
                if (this.styleMap != null)
                {
                    foreach (String key in this.styleMap.Keys)
                    {
                        this.SerializeStyle(serializer, writer, key, newInstance);
                    }
                }
            }
            base.SerializeXML(serializer, writer, newInstance);
            this.SerializeProperty(serializer, writer, "LayerID", newInstance);
            // Nothing is written for alarms when HighestNativeAlarmSeverity is null, or when the
            // settings give AlarmState any type other than "alarmstate".
            if (this.alarmState.HighestNativeAlarmSeverity != null)
            {
                if (serializer.SerializationSettings.GetPropertyType("AlarmState") == "alarmstate")
                {
                    // The block is a P element with N="AlarmState" holding N children for new
                    // counts, then A children for acknowledged counts. Each child carries N as the
                    // severity name and C as the count.
                    writer.WriteStartElement("P");
                    writer.WriteAttributeString("N", "AlarmState");
                    AlarmSeverity.ForEach((x) => 
                    {
                        UInt32 newAlarmCount = alarmState.GetNewAlarmCount(x);
                        // Zero counts are skipped, so on reading back the setter is never called
                        // for that severity.
                        if (newAlarmCount > 0)
                        {
                            writer.WriteStartElement("N");
                            writer.WriteAttributeString("N", x.Name);
                            writer.WriteAttributeString("C", newAlarmCount.ToString());
                            writer.WriteEndElement();
                        }
                    });
                    // A second pass over the severities writes acknowledged counts, so all N
                    // children come before all A children.
                    AlarmSeverity.ForEach((x) =>
                    {
                        UInt32 acknowledgedAlarmCount = alarmState.GetAcknowledgedAlarmCount(x);
                        if (acknowledgedAlarmCount > 0)
                        {
                            writer.WriteStartElement("A");
                            writer.WriteAttributeString("N", x.Name);
                            writer.WriteAttributeString("C", acknowledgedAlarmCount.ToString());
                            writer.WriteEndElement();
                        }
                    });
                    // Closes the P element; DeserializeProperty treats this closing P as its stop
                    // marker.
                    writer.WriteEndElement();
                }
            }
        }
        #region magic-done
        /// <summary>
        /// Serializes data style value.
        /// </summary>
        protected virtual void SerializeStyle<TData>(XMLSerializer<TData> serializer, XmlWriter writer, String styleProp, TData newInstance) where TData : class, IData
        {
            // Passes newInstance as IStyle; the cast throws if TData does not implement IStyle.
            serializer.SerializeStyle(writer, this, styleProp, (IStyle)newInstance);
        } 
        #endregion
        #region magic-done
        /// <summary>
        /// Deserializes property by the specific serializer and xml reader.
        /// </summary>
        protected override void DeserializeProperty<TData>(XMLSerializer<TData> serializer, XmlReader reader, String property)
        {
            // Only AlarmState is read specially; every other property name goes to the base
            // implementation.
            if (property == "AlarmState")
            {
                if (serializer.SerializationSettings.GetPropertyType("AlarmState") == "alarmstate")
                {
                    // Reads forward through the children of P and takes every element node as a
                    // count entry. The loop stops at the closing P or at the end of input.
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            String attribute = reader.GetAttribute("N");
                            AlarmSeverity byName = AlarmSeverity.GetByName(attribute);
                            // A missing or non-numeric C attribute makes UInt32.Parse throw out of
                            // this method.
                            UInt32 cnt = UInt32.Parse(reader.GetAttribute("C"));
                            // The element name picks the counter: A for acknowledged, N for new.
                            // Elements with other names are ignored, but their N and C attributes
                            // are still parsed first.
                            if (reader.Name == "A")
                            {
                                this.alarmState.SetAcknowledgedAlarmCount(byName, cnt);
                            }
                            else if (reader.Name == "N")
                            {
                                this.alarmState.SetNewAlarmCount(byName, cnt);
                            }
                        }
                        else if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "P")
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                base.DeserializeProperty<TData>(serializer, reader, property);
            }
        }
        #endregion
    }
}
