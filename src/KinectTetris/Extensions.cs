/*
 * Extension helpers for SFML types. They give a sprite's size after scaling, shorthand width and
 * height for textures and render targets, and a text's local bounds. They also give the direction
 * angle from one point to another, normalized into the range 0 to MathHelper.FULL_ANGLE_RAD.
 */
using KinectArtillery.Main.Helper;
using SFML.Graphics;
using SFML.Window;
using System;

namespace KinectTetris
{

    /**
     * Simple Extensions to make our programming easier (if necessary)
     */
    public static class Extensions
    {
        public static float ScaledWidth(this Sprite sprite)
        {
            // The texture rectangle's size times the scale. For example, a 64 pixel wide rectangle
            // at Scale.X 0.5 gives 32.
            return sprite.TextureRect.Width * sprite.Scale.X;
        }

        public static float ScaledHeight(this Sprite sprite)
        {
            return sprite.TextureRect.Height * sprite.Scale.Y;
        }

        public static float Width(this Texture texture)
        {
            return texture.Size.X;
        }

        public static float Height(this Texture texture)
        {
            return texture.Size.Y;
        }

        public static uint Width(this RenderTarget renderTarget)
        {
            return renderTarget.Size.X;
        }

        public static uint Height(this RenderTarget renderTarget)
        {
            return renderTarget.Size.Y;
        }

        public static FloatRect GetRect(this Text text)
        {
            return text.GetLocalBounds();
        }

        /// <summary>
        /// Gets the angle of the vector pointing from vector1 to vector2. For example, from (0,0)
        /// to (0,1) Atan2 gives π/2.
        /// </summary>
        public static float GetAngleTo(this Vector2f vector1, Vector2f vector2)
        {
            return GetAngleTo(vector2 - vector1);
        }

        private static float GetAngleTo(Vector2f vector)
        {
            return NormalizeAngle((float) Math.Atan2(vector.Y, vector.X));
        }

        /// <summary>
        /// Atan2 yields values from -π to π, so one addition of FULL_ANGLE_RAD usually lifts a
        /// negative angle into range. An angle exactly equal to FULL_ANGLE_RAD is kept, because the
        /// second loop only runs for values above it.
        /// </summary>
        private static float NormalizeAngle(float angle)
        {
            while (angle < 0)
            {
                angle += MathHelper.FULL_ANGLE_RAD;
            }
            while (angle > MathHelper.FULL_ANGLE_RAD)
            {
                angle -= MathHelper.FULL_ANGLE_RAD;
            }
            return angle;
        }
    }

}
