// Stand-in for tk2d's runtime namespace: the game names it in using lines only.
namespace tk2dRuntime { class Namespace {} }
