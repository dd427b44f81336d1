// 다른 파일들이 using 으로만 부르는 프레임워크 네임스페이스 (쓰이는 클래스는 없다)
namespace solvoLix.AGS {}
namespace solvoLix.AssetManager {}
namespace solvoLix.Buffalo {}
namespace solvoLix.Component {}
namespace solvoLix.Core {}
namespace solvoLix.DataBind {}
namespace solvoLix.Definition.Delegate {}
namespace solvoLix.Flow {}
namespace solvoLix.Language {}
namespace solvoLix.Object {}
namespace solvoLix.StateMachine {}
namespace solvoLix.Timer {}
namespace solvoLix.Tools.Extensions {}
namespace solvoLix.Util {}
namespace solvoLix.Utility {}
namespace Packet.Inventory.ItemChange {}
