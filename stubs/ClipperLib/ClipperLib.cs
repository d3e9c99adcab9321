// Stand-in for the ClipperLib polygon library: the game only names its namespace in a using
// directive and calls nothing of it, so the namespace is all there is.
namespace ClipperLib
{
}
