// Namespaces that files of this part import without using anything from them.
namespace ExchangeSync.DA { }
namespace Shared.DA.Common.BrataVel { }
