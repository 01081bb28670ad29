using System;
using System.Windows;
using System.Windows.Media;

namespace Dravenex.Windows
{
    /// <summary>
    /// View transformations between a model extent and the display area.
    /// </summary>
    public static class Scaling
    {
        /// <summary>
        /// The same scale on both axes, the largest that fits the client extent into the display;
        /// centered in the display when asked. An empty extent or display gives the identity.
        /// </summary>
        public static Transform GetIsotropicViewTransformation(Size client, Size display, bool center)
        {
            if (client.IsEmpty || display.IsEmpty || client.Width <= 0 || client.Height <= 0 || display.Width <= 0 || display.Height <= 0)
                return Transform.Identity;

            double scale = Math.Min(display.Width / client.Width, display.Height / client.Height);
            double offsetX = 0, offsetY = 0;
            if (center)
            {
                offsetX = (display.Width - client.Width * scale) / 2;
                offsetY = (display.Height - client.Height * scale) / 2;
            }
            return new MatrixTransform(scale, 0, 0, scale, offsetX, offsetY);
        }
    }
}
