namespace Dungeons
{
    /// <summary>
    /// A rectangle with float coordinates, used for collisions between objects and tiles.
    /// </summary>
    public struct RectangleF
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }

        public RectangleF(float x, float y, float width, float height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        /// <summary>
        /// Rectangles that only share an edge do not intersect.
        /// </summary>
        public bool Intersects(RectangleF other)
        {
            return other.X < X + Width && X < other.X + other.Width && other.Y < Y + Height && Y < other.Y + other.Height;
        }
    }
}
