// Stand-in for System.Web.RegularExpressions.SimpleDirectiveRegex: Mono's assembly of that name is
// empty. It matches page directives such as <%@ Register TagPrefix="a" Assembly='b' %>: in each
// match the first "attrname" capture is the directive's name (with an empty "attrval" capture), and
// the attributes follow, each name paired by index with its value.
namespace System.Web.RegularExpressions
{
    using System.Text.RegularExpressions;

    public class SimpleDirectiveRegex : Regex
    {
        const string Pattern =
            @"<%\s*@(\s*(?<attrname>[\w:.]+)(\s*=\s*(""(?<attrval>[^""]*)""|'(?<attrval>[^']*)'|(?<attrval>[^\s""'%>]*))|(?<attrval>)))*\s*%>";

        public SimpleDirectiveRegex()
            : base(Pattern, RegexOptions.Multiline)
        {
        }
    }
}
