using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using ZalmeNia.Core;

namespace ZalmeNia
{
    /// <summary>
    /// Writes a DataBox to XML and reads it back. The box element holds the box's own content
    /// (layers and styles of an ElementBox) and one Data element per data, in box order. A data
    /// writes each property as P, style as S and client property as C, named by the attribute N,
    /// only where it differs from a data of the same type just created. The attribute T names the
    /// value's type ("null", "ref" for a data of the box, given by its ID), a string has none.
    /// References (Parent, a link's nodes...) are set once every data has been read.
    /// </summary>
    public class XMLSerializer<TData> where TData : class, IData
    {
        private readonly DataBox<TData> dataBox;
        private readonly SerializationSettings serializationSettings;
        private readonly Dictionary<Type, object> newInstances = new Dictionary<Type, object>();
        private List<Action> references;

        public XMLSerializer(DataBox<TData> dataBox)
            : this(dataBox, new SerializationSettings())
        {
        }

        public XMLSerializer(DataBox<TData> dataBox, SerializationSettings serializationSettings)
        {
            if (dataBox == null)
            {
                throw new ArgumentNullException("dataBox");
            }
            this.dataBox = dataBox;
            this.serializationSettings = serializationSettings;
        }

        public DataBox<TData> DataBox
        {
            get { return dataBox; }
        }

        public SerializationSettings SerializationSettings
        {
            get { return serializationSettings; }
        }

        /// <summary>Returns the box as an XML text.</summary>
        public string Serialize()
        {
            StringBuilder builder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(builder, settings))
            {
                Serialize(writer);
            }
            return builder.ToString();
        }

        public void Serialize(XmlWriter writer)
        {
            writer.WriteStartElement("DataBox");
            if (dataBox.Name != null)
            {
                writer.WriteAttributeString("Name", dataBox.Name);
            }
            writer.WriteAttributeString("Version", Utils.VERSION);
            dataBox.SerializeXML(this, writer, (DataBox<TData>)GetNewInstance(dataBox.GetType()));
            writer.WriteEndElement();
        }

        /// <summary>Reads the datas of an XML text into the box.</summary>
        public void Deserialize(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                Deserialize(reader);
            }
        }

        /// <summary>
        /// Reads the box element into the box. Utils.IsDeserializing is on meanwhile, so datas take
        /// the read values as they are.
        /// </summary>
        public void Deserialize(XmlReader reader)
        {
            bool oldDeserializing = Utils.IsDeserializing;
            Utils.IsDeserializing = true;
            references = new List<Action>();
            try
            {
                reader.MoveToContent();
                dataBox.DeserializeXML(this, reader);
                foreach (Action reference in references)
                {
                    reference();
                }
            }
            finally
            {
                references = null;
                Utils.IsDeserializing = oldDeserializing;
            }
        }

        /// <summary>Writes one data as a Data element with its type and ID.</summary>
        public void SerializeData(XmlWriter writer, TData data)
        {
            writer.WriteStartElement("Data");
            writer.WriteAttributeString("T", data.GetType().FullName);
            WriteID(writer, data.ID);
            data.SerializeXML(this, writer, (TData)GetNewInstance(data.GetType()));
            writer.WriteEndElement();
        }

        /// <summary>Creates the data of the Data element the reader is on, reads it and adds it.</summary>
        public void DeserializeData(XmlReader reader)
        {
            Type type = GetType(reader.GetAttribute("T"));
            TData data = (TData)Activator.CreateInstance(type, new object[] { ReadID(reader) });
            data.DeserializeXML(this, reader);
            dataBox.Add(data);
        }

        /// <summary>Writes the ID attribute, and its type (IT) when it is not a string.</summary>
        internal void WriteID(XmlWriter writer, object id)
        {
            writer.WriteAttributeString("ID", ToText(id));
            if (!(id is string))
            {
                writer.WriteAttributeString("IT", id.GetType().FullName);
            }
        }

        /// <summary>Reads back what WriteID wrote on the element the reader is on, or null.</summary>
        internal object ReadID(XmlReader reader)
        {
            string typeName = reader.GetAttribute("IT");
            return FromText(reader.GetAttribute("ID"), typeName == null ? typeof(string) : GetType(typeName));
        }

        public void SerializeProperty(XmlWriter writer, IData data, string property, IData newInstance)
        {
            object value = PropertyHelper.GetPropertyValue(data, property);
            if (newInstance != null && Equals(value, PropertyHelper.GetPropertyValue(newInstance, property)))
            {
                return;
            }
            WriteValue(writer, "P", property, value);
        }

        public void SerializeStyle(XmlWriter writer, IStyle style, string styleProp, IStyle newInstance)
        {
            object value = style.GetStyle(styleProp, false);
            if (newInstance != null && Equals(value, newInstance.GetStyle(styleProp, false)))
            {
                return;
            }
            WriteValue(writer, "S", styleProp, value);
        }

        public void SerializeClient(XmlWriter writer, IClient client, string clientProp, IClient newInstance)
        {
            object value = client.GetClient(clientProp);
            if (newInstance != null && Equals(value, newInstance.GetClient(clientProp)))
            {
                return;
            }
            WriteValue(writer, "C", clientProp, value);
        }

        /// <summary>Reads the P element the reader is on into the property of the data.</summary>
        public void DeserializeProperty(XmlReader reader, IData data, string property)
        {
            ReadValue(reader, PropertyHelper.GetPropertyType(data, property), value => PropertyHelper.SetPropertyValue(data, property, value));
        }

        /// <summary>Reads the S element the reader is on into the style; without a style it is skipped.</summary>
        public void DeserializeStyle(XmlReader reader, IStyle style, string styleProp)
        {
            ReadValue(reader, null, value =>
            {
                if (style != null)
                {
                    style.SetStyle(styleProp, value);
                }
            });
        }

        /// <summary>Reads the C element the reader is on into the client property.</summary>
        public void DeserializeClient(XmlReader reader, IClient client, string clientProp)
        {
            ReadValue(reader, null, value => client.SetClient(clientProp, value));
        }

        private void WriteValue(XmlWriter writer, string elementName, string name, object value)
        {
            writer.WriteStartElement(elementName);
            writer.WriteAttributeString("N", name);
            if (value == null)
            {
                writer.WriteAttributeString("T", "null");
            }
            else if (value is IData)
            {
                object id = ((IData)value).ID;
                writer.WriteAttributeString("T", "ref");
                if (!(id is string))
                {
                    writer.WriteAttributeString("IT", id.GetType().FullName);
                }
                writer.WriteString(ToText(id));
            }
            else
            {
                if (!(value is string))
                {
                    writer.WriteAttributeString("T", value.GetType().FullName);
                }
                writer.WriteString(ToText(value));
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the value of the element the reader is on and hands it to apply; a reference is
        /// handed on once all datas are read. The reader is left on the element's last node.
        /// </summary>
        private void ReadValue(XmlReader reader, Type declaredType, Action<object> apply)
        {
            string typeName = reader.GetAttribute("T");
            string idTypeName = reader.GetAttribute("IT");
            string text = ReadText(reader);
            if (typeName == "null")
            {
                apply(null);
            }
            else if (typeName == "ref")
            {
                object id = FromText(text, idTypeName == null ? typeof(string) : GetType(idTypeName));
                references.Add(() => apply(dataBox.GetDataByID(id)));
            }
            else
            {
                Type type = typeName == null ? typeof(string) : GetType(typeName);
                if (type == null)
                {
                    type = declaredType;
                }
                apply(FromText(text, type));
            }
        }

        private static string ReadText(XmlReader reader)
        {
            StringBuilder builder = new StringBuilder();
            if (reader.IsEmptyElement)
            {
                return "";
            }
            int depth = reader.Depth;
            while (reader.Read() && !(reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth))
            {
                if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA
                    || reader.NodeType == XmlNodeType.Whitespace || reader.NodeType == XmlNodeType.SignificantWhitespace)
                {
                    builder.Append(reader.Value);
                }
            }
            return builder.ToString();
        }

        private static string ToText(object value)
        {
            if (value is double)
            {
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            }
            if (value is float)
            {
                return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            }
            // An array or a List (the points of a shape) is the texts of its items, a space apart.
            if (GetItemType(value.GetType()) != null)
            {
                return string.Join(" ", ((IList)value).Cast<object>().Select(ToText));
            }
            return TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);
        }

        private static object FromText(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            Type itemType = GetItemType(type);
            if (itemType != null)
            {
                string[] texts = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                Array items = Array.CreateInstance(itemType, texts.Length);
                for (int i = 0; i < texts.Length; i++)
                {
                    items.SetValue(FromText(texts[i], itemType), i);
                }
                return type.IsArray ? items : Activator.CreateInstance(type, new object[] { items });
            }
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
        }

        /// <summary>The item type of an array or a List, else null.</summary>
        private static Type GetItemType(Type type)
        {
            if (type.IsArray)
            {
                return type.GetElementType();
            }
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
        }

        /// <summary>Finds a type by its full name in the loaded assemblies.</summary>
        private static Type GetType(string typeName)
        {
            Type type = Type.GetType(typeName);
            if (type != null)
            {
                return type;
            }
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// A new instance of the type (null without a public constructor without parameters),
        /// made once per serializer: its values are the defaults not worth writing.
        /// </summary>
        private object GetNewInstance(Type type)
        {
            object instance;
            if (!newInstances.TryGetValue(type, out instance))
            {
                instance = type.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(type);
                newInstances[type] = instance;
            }
            return instance;
        }
    }
}
