/*
 * Declares a generic HTTP client: building request strings from an action and arguments, typed GET
 * and POST calls, JSON-body posts and raw byte downloads.
 */
using System;
using System.Collections.Generic;

namespace Telerik.Reporting.Interfaces.Internal
{
    interface IGenericHttpClient
    {
        string FormatApiRequest(string action, params string[] args);

        /// <summary>
        /// These overloads differ in whether getDefaultValue takes no argument or
        /// JsonExceptionData, and in the ignoreSerializableAttribute flag.
        /// </summary>
        TResult Get<TResult>(string request, Func<TResult> getDefaultValue);
        TResult Get<TResult>(string request, Func<TResult> getDefaultValue, bool ignoreSerializableAttribute);
        TResult Get<TResult>(string request, Func<JsonExceptionData, TResult> getDefaultValue, bool ignoreSerializableAttribute);

        TResult Post<TResult>(string action, params KeyValuePair<string, string>[] args);

        TResult PostJson<TResult>(string action, object value);
        TResult PostJson<TResult>(string action, object value, bool ignoreSerializableAttribute);
        TResult PostJson<TResult>(string action, object value, Func<JsonExceptionData, TResult> getDefaultValue, bool ignoreSerializableAttribute);
        byte[] GetBytes(string request);
    }
}
