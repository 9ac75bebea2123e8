using System.Collections.Generic;

namespace ZalmeNia
{
    /// <summary>
    /// What an XMLSerializer writes: the layers of an ElementBox, styles and client properties, and
    /// the type under which a property is written ("alarmstate" writes an element's alarm counts).
    /// </summary>
    public class SerializationSettings
    {
        private readonly Dictionary<string, string> propertyTypes = new Dictionary<string, string>();

        public SerializationSettings()
        {
            IsLayerBoxSerializable = true;
            IsStyleSerializable = true;
            IsClientSerializable = true;
            propertyTypes["AlarmState"] = "alarmstate";
        }

        public bool IsLayerBoxSerializable { get; set; }

        public bool IsStyleSerializable { get; set; }

        public bool IsClientSerializable { get; set; }

        /// <summary>The type the property is written under, or null.</summary>
        public string GetPropertyType(string property)
        {
            string type;
            propertyTypes.TryGetValue(property, out type);
            return type;
        }
    }
}
