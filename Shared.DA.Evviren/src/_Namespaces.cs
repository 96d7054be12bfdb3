// Namespaces that files of this part import without using anything from them.
namespace Shared.Common { }
namespace Shared.BOHandler { }
namespace Shared.DA.Common.DAWinEvviren { }
namespace Shared.BL.Common { }
