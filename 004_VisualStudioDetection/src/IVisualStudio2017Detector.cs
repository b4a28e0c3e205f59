/*
 * Contract for listing detected installations and finding the one hosting this process.
 */
namespace VisualStudioDetection {
    using System.Collections.Generic;

    public interface IVisualStudio2017Detector {
        IList<VisualStudioInfo> GetVisualStudioInfos();
        VisualStudioInfo GetVisualStudioInfoForCurrentProcess();
    }
}
