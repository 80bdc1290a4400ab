/*
 * Holds a point in 3D space as three public, mutable double coordinates: x, y and z.
 */
namespace Plot3D
{
    public struct Point3D
    {
        public Point3D(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        public double x;
        public double y;
        public double z;

    }
}
