// Stand-in for the SPipe library: the game names its namespace in using lines only.
namespace SPipe { class Namespace {} }
