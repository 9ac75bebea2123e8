using System;
using System.Collections.Generic;

namespace ZalmeNia
{
    /// <summary>
    /// The severity of an alarm. Every severity has a name and a value; a higher value is more severe.
    /// The predefined severities, from the most severe, are CRITICAL, MAJOR, MINOR, WARNING,
    /// INDETERMINATE and CLEARED.
    /// </summary>
    public sealed class AlarmSeverity
    {
        public static readonly AlarmSeverity CRITICAL = new AlarmSeverity("Critical", 500);
        public static readonly AlarmSeverity MAJOR = new AlarmSeverity("Major", 400);
        public static readonly AlarmSeverity MINOR = new AlarmSeverity("Minor", 300);
        public static readonly AlarmSeverity WARNING = new AlarmSeverity("Warning", 200);
        public static readonly AlarmSeverity INDETERMINATE = new AlarmSeverity("Indeterminate", 100);
        public static readonly AlarmSeverity CLEARED = new AlarmSeverity("Cleared", 0);

        private static readonly IList<AlarmSeverity> severities = new List<AlarmSeverity>
        {
            CRITICAL, MAJOR, MINOR, WARNING, INDETERMINATE, CLEARED
        }.AsReadOnly();

        private readonly string name;
        private readonly int value;

        private AlarmSeverity(string name, int value)
        {
            this.name = name;
            this.value = value;
        }

        /// <summary>
        /// Return the name of the severity.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Return the value of the severity, the higher the more severe.
        /// </summary>
        public int Value
        {
            get
            {
                return this.value;
            }
        }

        /// <summary>
        /// Return all severities, from the most severe to the least.
        /// </summary>
        public static IList<AlarmSeverity> Severities
        {
            get
            {
                return severities;
            }
        }

        /// <summary>
        /// Call the action on every severity, from the most severe to the least.
        /// </summary>
        public static void ForEach(Action<AlarmSeverity> action)
        {
            foreach (AlarmSeverity severity in severities)
            {
                action(severity);
            }
        }

        /// <summary>
        /// Return the severity of the given name, or null if there is none.
        /// </summary>
        public static AlarmSeverity GetByName(string name)
        {
            foreach (AlarmSeverity severity in severities)
            {
                if (severity.name == name)
                {
                    return severity;
                }
            }
            return null;
        }

        /// <summary>
        /// Return whether the given severity is the cleared severity.
        /// </summary>
        public static bool IsClearedAlarmSeverity(AlarmSeverity severity)
        {
            return severity != null && severity.value == CLEARED.value;
        }

        /// <summary>
        /// Compare two severities by value. Null is less severe than any severity.
        /// </summary>
        /// <returns>a positive number if severity1 is more severe than severity2, zero if both are as severe, a negative number otherwise.</returns>
        public static int Compare(AlarmSeverity severity1, AlarmSeverity severity2)
        {
            if (severity1 == severity2)
            {
                return 0;
            }
            if (severity1 == null)
            {
                return -1;
            }
            if (severity2 == null)
            {
                return 1;
            }
            return severity1.value.CompareTo(severity2.value);
        }

        public override string ToString()
        {
            return this.name;
        }
    }
}
