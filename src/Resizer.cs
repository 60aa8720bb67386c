/*
 * Computes the display size of an image, capped at 200 pixels on its longer side with the aspect
 * ratio kept.
 */
using System.Web;

namespace ImageField
{
    public struct Dimension
    {
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public static class Resizer
    {
        public static Dimension GetMiniature(int width, int height)
        {
            var img = new Dimension();
            img.Width = width;
            img.Height = height;

            // Example: 300 wide by 600 high gives ratio 2, so height becomes 200 and width 100;
            // 150 by 120 stays unchanged.
            float division = (float)img.Height / (float)img.Width;
            if (img.Height > 200 || img.Width > 200)
            {
                if (img.Height > img.Width)
                {
                    img.Height = 200;
                    img.Width = (int)(200 / division);
                }
                else
                {
                    img.Width = 200;
                    img.Height = (int)(200 * division);
                }
            }

            return img;
        }
    }
}
