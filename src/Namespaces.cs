// 뷰 파일들이 using으로만 부르고 아무것도 쓰지 않는 이름공간.
// 형식이 없는 이름공간은 다른 어셈블리(stubs)에서 보이지 않으므로 외부 라이브러리의 것(tk2dRuntime, JsonFx.Json, SPipe)도 여기에 둔다.
namespace solvoLix.Core {}
namespace solvoLix.Utility {}
namespace solvoLix.Util {}
namespace solvoLix.Component {}
namespace solvoLix.Tools.Extensions {}
namespace solvoLix.Definition.Delegate {}
namespace Packet.Inventory.ItemChange {}
namespace tk2dRuntime {}
namespace JsonFx.Json {}
namespace SPipe {}
