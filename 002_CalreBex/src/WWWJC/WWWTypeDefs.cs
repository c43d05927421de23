using System;

namespace WWWJC
{
    /// <summary>
    /// Enumerator of the HTTP request Type
    /// Only common get and post types are added here...
    /// </summary>
    public enum JcHTTPRequestType
    {
        /// <summary>
        /// Members carry implicit values in declaration order, POST = 0 and GET = 1; reordering
        /// changes any stored or cast values.
        /// </summary>
        POST,
        GET
    }
    /// <summary>
    /// Enumerator of the HTTP data Type
    /// Only common data types are added here...
    /// </summary>
    public enum JcHTTPDataType
    {
        /// <summary>
        /// Text and TextPlain are separate members, and so are ApplicationXML and TextXML.
        /// </summary>
        Text,
        TextPlain,
        ApplicationJson,
        ApplicationJavascript,
        ApplicationXML,
        TextXML,
        TextHTML
    }
}
