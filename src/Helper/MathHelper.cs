using System;

namespace KinectArtillery.Main.Helper
{
    /// <summary>
    /// A math helper holding angle constants.
    /// </summary>
    public class MathHelper
    {
        /// <summary>
        /// Defines the radians amount in a full angle.
        /// </summary>
        public const float FULL_ANGLE_RAD = (float) Math.PI * 2;

        /// <summary>
        /// Defines the radians amount in a half angle.
        /// </summary>
        public const float HALF_ANGLE_RAD = (float)Math.PI;

        /// <summary>
        /// Defines the radians amount in a quarter angle.
        /// </summary>
        public const float QUARTER_ANGLE_RAD = (float)Math.PI / 2;
    }
}
