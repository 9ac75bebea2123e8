/*
 * Keyed client-property store; SetClient returns an IClient so calls can be chained, and GetClient
 * reads values raw or typed.
 */
namespace ZalmeNia {
    using System.Collections.Generic;
    
    public interface IClient {
        IList<string> ClientProperties { get; }
        IClient SetClient(string clientProp, object newValue);
        object GetClient(string clientProp);
        TValue GetClient<TValue>(string clientProp);
    }
}
