/*
 * Keyed style-property store shaped like IClient. SetStyle returns an IStyle so calls can be
 * chained, and the GetStyle overloads read values raw or typed, with an optional
 * returnDefaultIfNull flag.
 */
namespace ZalmeNia {
    using System.Collections.Generic;
   
    public interface IStyle {
        IList<string> StyleProperties { get; }
        IStyle SetStyle(string styleProp, object newValue);
        object GetStyle(string styleProp);
        object GetStyle(string styleProp, bool returnDefaultIfNull);
        TValue GetStyle<TValue>(string styleProp);
        TValue GetStyle<TValue>(string styleProp, bool returnDefaultIfNull);
    }
}
