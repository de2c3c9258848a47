using System;
using SFML.Graphics;
using SFML.Window;

namespace KinectArtillery.Main.States.Play.Entities
{
    /// <summary>
    /// A shot on a fixed arc worked out from the time since launch, not by stepping velocity.
    /// </summary>
    class Projectile : CollidableEntity
    {
        public const float radius = 26;

        public PlayerPawn PlayerPawn;

        public Vector2f Position => position;
        public PlayerPawn ShotByPlayer => PlayerPawn; 

        private Vector2f startPosition;
        private float angleRadians;

        private float time;
        private Sprite sprite;

        public Projectile(PlayState playState, PlayerPawn playerPawn, Vector2f startPosition, float angleRadians) : base(playState, startPosition, radius)
        {
            PlayerPawn = playerPawn;

            this.startPosition = startPosition;
            this.angleRadians = angleRadians;

            Drawable = sprite = new Sprite(playState.Game.LoadTexture("bullet04.png"));
            sprite.Origin = new Vector2f(sprite.Texture.Size.X / 2, sprite.Texture.Size.Y / 2);
            sprite.Scale = new Vector2f(1.5f, 1.5f);
            sprite.Position = startPosition;
            sprite.Color = playerPawn.Color;
        }

        public override void Update(float elapsedTime)
        {
            time += elapsedTime;
            // Launch speed 500 px/s; 130*t^2 equals a downward gravity of 260 px/s^2, since screen
            // Y grows downward.
            position.X = (float)(startPosition.X + 500 * Math.Cos(angleRadians) * time);
            // Example: at angle 0 and t = 1 s, the shot has moved 500 px across and fallen 130 px.
            position.Y = (float)(startPosition.Y + 500 * Math.Sin(angleRadians) * time + 130 * time*time);
            sprite.Position = position;

            CheckCollisions();

            // Shots are only removed after falling below the 768-pixel bottom edge; going off the
            // sides does not remove them.
            if(position.Y > 768)
            {
                // delete
                playState.Entities.Remove(this);
            }
        }
    }
}
