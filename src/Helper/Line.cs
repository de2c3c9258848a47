/*
 * Holds two public endpoints that callers change directly; the parameterless constructor puts both
 * points at the origin.
 */
using SFML.Window;

namespace KinectArtillery.Main.Helper
{
     public class Line
    {
        public Vector2f point1;

        public Vector2f point2;

         public Line()
        {
             this.point1 = new Vector2f(0.0f, 0.0f);
             this.point2 = new Vector2f(0.0f, 0.0f);
        }

         public Line(Vector2f point1, Vector2f point2)
        {
            this.point1 = point1;
            this.point2 = point2;
        }
    }
}
