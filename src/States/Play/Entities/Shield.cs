/*
 * Shield entity placed and rotated by Player each frame, with the angle kept in radians and the
 * sprite rotated in degrees. UpdateCollisionPolygon turns the centre and angle into a segment of
 * SHIELD_LENGTH, stored as Point1 and Point2, which PlayerPawn tests projectiles against. It also
 * keeps the previous endpoints so the four-point polygon spans the area swept since the last call.
 * Draw outputs only the debug segment, when the shield is visible and that debug flag is on.
 */
using System;
using SFML.Graphics;
using SFML.Window;

namespace KinectArtillery.Main.States.Play.Entities
{
    public class Shield : CollidableEntity
    {
        /// <summary>
        /// Collision radius handed to the base entity.
        /// </summary>
        private const float radius = 10;
        private const float length = Constants.SHIELD_LENGTH;

        private PlayerPawn playerPawn;

        private Sprite sprite;
        private float angle;

        private Vector2f p1;
        private Vector2f p2;

        private Vector2f prevP1;
        private Vector2f prevP2;

        public bool Visible;

        private ConvexShape debugShape;

        /// <summary>
        /// Ordered p1, p2, prevP2, prevP1, so its points run around the quad between the old and
        /// new segment.
        /// </summary>
        private Vector2f[] collisionPolygon = new Vector2f[4];

        public Vector2f[] CollisionPolygon => collisionPolygon;
        public Vector2f Point1 => p1;
        public Vector2f Point2 => p2;

        public Vector2f Position
        {
            get => sprite.Position;

            set => sprite.Position = value;
        }

        public float Angle
        {
            get => angle;

            set
            {
                angle = value;
                // Converts radians to the degrees the sprite expects, e.g. π/2 becomes 90.
                sprite.Rotation = (float)(180 * value / Math.PI);
            }
        }

        public Direction Direction
        {
            set
            {
                // A negative X scale mirrors the sprite for a shield facing left.
                sprite.Scale = new Vector2f(value == Direction.Right ? Constants.ASSET_SHIELD_SCALE : -Constants.ASSET_SHIELD_SCALE, Constants.ASSET_SHIELD_SCALE);
            }
        }

        public Shield(PlayState playState, PlayerPawn playerPawn) : base(playState, new Vector2f(), radius)
        {
            this.playerPawn = playerPawn;

            Drawable = sprite = new Sprite(playState.Game.LoadTexture(Constants.ASSET_SHIELD));
            sprite.Origin = new Vector2f(sprite.Texture.Size.X / 2, sprite.Texture.Size.Y / 2);
            sprite.Scale = new Vector2f(Constants.ASSET_SHIELD_SCALE, Constants.ASSET_SHIELD_SCALE);
            sprite.Rotation = angle;

            debugShape = new ConvexShape(4);
        }

        public override void Update(float elapsedTime)
        {
            base.Update(elapsedTime);
        }

        public void UpdateCollisionPolygon()
        {
            // The old endpoints must be saved before they are overwritten.
            prevP1 = p1;
            prevP2 = p2;

            // Angle is in radians; its setter turns it into degrees for the sprite.
            Vector2f diff = new Vector2f((float)Math.Cos(angle) * length / 2, (float)Math.Sin(angle) * length / 2);
            // Example: length 100, angle 0 and centre (200,300) give p1 (150,300) and p2
            // (250,300).
            p1 = sprite.Position - diff;
            p2 = sprite.Position + diff;

            collisionPolygon[0] = p1;
            collisionPolygon[1] = p2;
            collisionPolygon[2] = prevP2;
            collisionPolygon[3] = prevP1;
        }

        public override void Draw(RenderTarget renderTarget)
        {
            if (!Visible)
                return;

            if (Constants.DEBUG_SHOW_SHIELD_LINE)
            {
                debugShape.SetPoint(0, Point1);
                debugShape.SetPoint(1, Point1);
                debugShape.SetPoint(2, Point2);
                debugShape.SetPoint(3, Point2);
                debugShape.OutlineColor = Color.White;
                debugShape.OutlineThickness = 12;
                renderTarget.Draw(debugShape);
            }
        }
    }
}
