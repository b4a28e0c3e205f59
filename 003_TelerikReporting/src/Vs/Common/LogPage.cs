/*
 * Builds a result page from an HTML template by filling its placeholders from the log model. It
 * writes the page into the project's folder and opens it through the Visual Studio web browsing
 * service in a new window.
 */
using System.IO;
using Microsoft.VisualStudio.Shell.Interop;


namespace Telerik.Reporting.Vs.Common
{
    internal class LogPage
    {
        private readonly IVsWebBrowsingService browsingService;

        private readonly LogModel model;
        private readonly string projectBasePath;

        public LogPage(
            IVsWebBrowsingService browsingService,
            string projectBasePath,
            LogModel model)
        {
            this.browsingService = browsingService;
            this.projectBasePath = projectBasePath;
            this.model = model;
        }

        public void Show(string template)
        {
            IVsWindowFrame windowFrame;
            var htmlPage = this.PrepareHtmlPage(template);

            this.browsingService.Navigate(htmlPage, (uint)__VSWBNAVIGATEFLAGS.VSNWB_ForceNew, out windowFrame);
        }

        private string PrepareHtmlPage(string template)
        {
            // $result$ gets either a red error prefix or a success text; both end mid-sentence, so
            // the template supplies the rest of the sentence.
            var result = template
                .Replace("$log$", this.model.Summary)
                .Replace("$full_log$", this.model.Details)
                .Replace("$result$",
                    this.model.HasErrors
                        ? "<span style=\"color: red;\">ERROR!</span> An error occurred while adding"
                        : "Congratulations! You've successfully added");

            // Overwrites any earlier log file of the same name in the project folder; the returned
            // path is what the browser navigates to.
            var itemPath = Path.Combine(this.projectBasePath, "ReportViewer_Item_Log.html");
            File.WriteAllText(itemPath, result);

            return itemPath;
        }
    }
}
