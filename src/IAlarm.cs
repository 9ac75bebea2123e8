/*
 * Alarm data item linked to an element by ElementID, with writable ack, clear and severity state.
 */
namespace ZalmeNia {
    public interface IAlarm : IData {
        object ElementID { get; }
        bool IsAcked { get; set; }
        bool IsCleared { get; set; }
        AlarmSeverity AlarmSeverity { get; set; }
    }
}
