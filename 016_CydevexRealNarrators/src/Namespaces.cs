/*
 * Namespaces that files of this program name in a using directive but that hold no type any more;
 * declared here so that those directives compile.
 */
namespace Cydevex.RealNarrators.Core { }
namespace Cydevex.RealNarrators.Core.Voice { }
namespace Cydevex.RealNarrators.Files { }
namespace Cydevex.RealNarrators.PpsxEditors { }
namespace Cydevex.RealNarrators.UI.ViewModels.Main { }
namespace Cydevex.RealNarrators.ViewModels.Dialogs { }
namespace Cydevex.RealNarrators.Voices.Hitachi.Api { }
