// ZZKeyValueObserver 등이 using 으로만 부르는 이름공간
namespace solvoLix.Util
{
}
