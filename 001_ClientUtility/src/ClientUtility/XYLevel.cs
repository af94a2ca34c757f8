/*
 * Holds one pad sample: X and y coordinates and its level.
 */
namespace ClientUtility
{
    public class XYLevel
    {
        public int X { get; set; }
        public int y { get; set; }
        public int Level { get; set; }
    }
}
