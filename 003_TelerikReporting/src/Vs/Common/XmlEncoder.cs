/*
 * Escapes &, < and > for XML text.
 */
using System;

namespace Telerik.Reporting.Vs.Common
{
    class XmlEncoder
    {
        public static string Encode(string msg) 
        { 
            // The ampersand goes first so entities produced later are not escaped again.
            return msg.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;"); 
        }
    }
}
