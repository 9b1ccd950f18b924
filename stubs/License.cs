// Stand-in for the License classes of Aspose.Cells, Aspose.Words, Aspose.Pdf, Aspose.Note,
// Aspose.Slides and Aspose.Diagram. The real libraries need a paid licence key; these stand-ins
// can check no key, so they refuse every licence.
using System;
using System.IO;

namespace Stubs
{
    /// <summary>
    /// Refuses every licence: FileNotFoundException when no file of that name is found in the
    /// current folder or the program folder, otherwise InvalidOperationException.
    /// </summary>
    public class RefusedLicense
    {
        public void SetLicense(string strLicenseName)
        {
            if (!File.Exists(strLicenseName) && !File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, strLicenseName)))
                throw new FileNotFoundException("Cannot find license '" + strLicenseName + "'.", strLicenseName);

            throw new InvalidOperationException("The license '" + strLicenseName + "' cannot be checked by this stand-in, so it is refused.");
        }
    }
}

namespace Aspose.Cells { public class License : Stubs.RefusedLicense { } }
namespace Aspose.Words { public class License : Stubs.RefusedLicense { } }
namespace Aspose.Pdf { public class License : Stubs.RefusedLicense { } }
namespace Aspose.Note { public class License : Stubs.RefusedLicense { } }
namespace Aspose.Slides { public class License : Stubs.RefusedLicense { } }
namespace Aspose.Diagram { public class License : Stubs.RefusedLicense { } }
