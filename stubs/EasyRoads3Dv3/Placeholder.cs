// Stand-in for the EasyRoads3D v3 package: CarScript names its namespace and uses nothing in it, and a
// namespace exists only through a type in it.
namespace EasyRoads3Dv3
{
    internal class Placeholder
    {
    }
}
