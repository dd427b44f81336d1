// Stand-in for UnityEngine.EventSystems: named in using lines only.
namespace UnityEngine.EventSystems { class Namespace {} }
