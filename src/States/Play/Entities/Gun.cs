/*
 * A gun sprite owned by a player pawn. While ActiveAndVisible is set, it fires a Projectile into
 * the play state at a fixed interval. AngleRadians and Direction only change the sprite's rotation
 * and mirroring, and Update reads Position and AngleRadians to spawn each shot.
 */
using System;
using SFML.Window;
using SFML.Graphics;
using KinectArtillery.Main;

namespace KinectArtillery.Main.States.Play.Entities
{
    public class Gun : CollidableEntity
    {
        PlayerPawn playerPawn;
        Sprite sprite;
        float angle=0;

        public bool ActiveAndVisible = false;

        public Vector2f Position
        {
            get { return sprite.Position; }
            set { sprite.Position = value; }
        }

        float _angleRadians;
        public float AngleRadians
        {
            get { return _angleRadians; }
            set
            {
                _angleRadians = value;
                // SFML rotation is in degrees, so π/2 radians becomes 90.
                sprite.Rotation = (float)(180*_angleRadians / Math.PI);
            }
        }

        public Direction Direction
        {
            set
            {
                // A negative X scale mirrors the sprite horizontally; Left keeps the texture's own
                // orientation.
                sprite.Scale = new Vector2f(value==Direction.Left ? Constants.ASSET_GUN_SCALE : -Constants.ASSET_GUN_SCALE, Constants.ASSET_GUN_SCALE);
            }
        }

        public Gun(PlayState playState, PlayerPawn playerPawn) : base(playState, new Vector2f(), 0)
        {
            this.playerPawn = playerPawn;
            Drawable = sprite = new Sprite(playState.Game.LoadTexture(game.Random(Constants.ASSETS_GUN)));
            // Rotation and Position both refer to this origin, so the gun turns around this point
            // of its texture.
            sprite.Origin = new Vector2f(60, sprite.Texture.Size.Y/2+4);
            sprite.Scale = new Vector2f(Constants.ASSET_GUN_SCALE, Constants.ASSET_GUN_SCALE);
        }

        float timeSinceLastShot = 0;
        public override void Update(float elapsedTime)
        {
            // While the gun is inactive the timer does not advance, so time spent hidden does not
            // count toward the next shot.
            if (!ActiveAndVisible) return;
            timeSinceLastShot += elapsedTime;

            if (timeSinceLastShot > Constants.SHOT_DELAY)
            {
                SoundManager.Instance.PlaySound(SoundEvent.Shoot);
                // Entities.Update iterates the list, so EntityList queues the projectile until the
                // next walk.
                playState.Entities.Add(new Projectile(playState, playerPawn, this.Position, this.AngleRadians));
                // The timer resets to 0 instead of subtracting SHOT_DELAY, so any time past the
                // delay is dropped. Shots therefore come slightly further apart than SHOT_DELAY.
                timeSinceLastShot = 0;
            }
        }

        public override void Draw(RenderTarget renderTarget)
        {
            if (!ActiveAndVisible) return;
            base.Draw(renderTarget);
        }
    }
}
