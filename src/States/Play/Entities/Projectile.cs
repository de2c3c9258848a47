/*
 * Thrown shot whose position is computed in closed form from the time since launch, speed, angle
 * and gravity, not stepped frame by frame. It takes its sprite colour from the firing pawn, checks
 * collisions after every move and removes itself once below the bottom of the target area.
 */
using System;
using SFML.Graphics;
using SFML.Window;

namespace KinectArtillery.Main.States.Play.Entities
{
    class Projectile : CollidableEntity
    {
        /// <summary>
        /// Public because PlayerPawn uses it as the hit distance for bones and shield.
        /// </summary>
        public const float radius = Constants.PROJECTILE_RADIUS;

        public PlayerPawn PlayerPawn;

        public Vector2f Position => position;
        public PlayerPawn ShotByPlayer => PlayerPawn; 

        private Vector2f startPosition;
        private float angleRadians;

        /// <summary>
        /// Seconds since launch; the position is derived from it each update.
        /// </summary>
        private float time;
        private Sprite sprite;

        public Projectile(PlayState playState, PlayerPawn playerPawn, Vector2f startPosition, float angleRadians) : base(playState, startPosition, radius)
        {
            PlayerPawn = playerPawn;

            this.startPosition = startPosition;
            this.angleRadians = angleRadians;

            Drawable = sprite = new Sprite(playState.Game.LoadTexture(Constants.ASSET_PROJECTILE));
            sprite.Origin = new Vector2f(sprite.Texture.Size.X / 2, sprite.Texture.Size.Y / 2);
            sprite.Scale = new Vector2f(Constants.ASSET_PROJECTILE_SCALE, Constants.ASSET_PROJECTILE_SCALE);
            sprite.Position = startPosition;
            sprite.Color = playerPawn.Color;
        }

        public override void Update(float elapsedTime)
        {
            time += elapsedTime;
            position.X = (float)(startPosition.X + Constants.PROJECTILE_SPEED * Math.Cos(angleRadians) * time);
            // y = y0 + v·sin(a)·t + g/2·t². If v were 100, a 0 and g 200, then after one second x
            // and y would both have grown by 100; Y points downward on screen.
            position.Y = (float)(startPosition.Y + Constants.PROJECTILE_SPEED * Math.Sin(angleRadians) * time + Constants.GRAVITY / 2 * time*time);
            sprite.Position = position;

            // Collisions are checked at the new position before the out-of-bounds test.
            CheckCollisions();

            // Only falling past the bottom removes the shot; leaving the sides or top does not.
            if(position.Y > Constants.TARGET_HEIGHT)
            {
                // delete
                playState.Entities.Remove(this);
            }
        }
    }
}
