/*
 * Network element that combines IData and IStyle, with an alarm state, a writable layer ID and a
 * UI class type.
 */
namespace ZalmeNia {
    using System;
    
    public interface IElement : IData, IStyle {

        AlarmState AlarmState { get; }
        object LayerID { get; set; }
        bool IsAdjustedToBottom();
        Type ElementUIClass { get; }
        
    }
}
