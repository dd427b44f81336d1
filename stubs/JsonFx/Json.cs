// Stand-in for the JsonFx library: the game names its namespace in using lines only.
namespace JsonFx.Json { class Namespace {} }
