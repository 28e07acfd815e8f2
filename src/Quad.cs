using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Ballochet
{
    /// <summary>
    /// A textured rectangle in 3D: width by height, centred on its origin, facing its normal, with
    /// its top along the up vector. Texture (0,0) is the upper left corner.
    /// </summary>
    public class Quad
    {
        public VertexPositionNormalTexture[] Vertices;
        public int[] Indexes;

        public Quad(Vector3 origin, Vector3 normal, Vector3 up, float width, float height)
        {
            // Left as seen from the side the normal points to.
            Vector3 left = Vector3.Cross(normal, up);
            Vector3 upperCenter = (up * height / 2) + origin;
            Vector3 upperLeft = upperCenter + (left * width / 2);
            Vector3 upperRight = upperCenter - (left * width / 2);
            Vector3 lowerLeft = upperLeft - (up * height);
            Vector3 lowerRight = upperRight - (up * height);

            Vertices = new VertexPositionNormalTexture[4];
            Vertices[0] = new VertexPositionNormalTexture(lowerLeft, normal, new Vector2(0, 1));
            Vertices[1] = new VertexPositionNormalTexture(upperLeft, normal, new Vector2(0, 0));
            Vertices[2] = new VertexPositionNormalTexture(lowerRight, normal, new Vector2(1, 1));
            Vertices[3] = new VertexPositionNormalTexture(upperRight, normal, new Vector2(1, 0));

            // Clockwise as seen from the front, the winding that counter-clockwise culling keeps.
            Indexes = new int[] { 0, 1, 2, 2, 1, 3 };
        }
    }
}
