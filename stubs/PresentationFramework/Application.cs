// Stand-in for WPF's PresentationFramework, which Mono lacks: the Visual Studio SDK asks for the
// current WPF application, and here there is none.
namespace System.Windows
{
    public class Application
    {
        public static Application Current
        {
            get { return null; }
        }
    }
}
