/*
 * Two-way lookup between alarms and elements, and each direction returns a list.
 */
namespace ZalmeNia {
    using System.Collections.Generic;
    
    public interface IAlarmElementMapping {
        IList<IAlarm> GetCorrespondingAlarms(IElement element);
        IList<IElement> GetCorrespondingElements(IAlarm alarm);
    }
}
