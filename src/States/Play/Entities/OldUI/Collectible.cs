/*
 * Pickup entity that falls straight down at a constant speed with a centred, scaled sprite, and
 * plays a sound when it spawns. Only a hit by a projectile counts: that projectile's pawn gains a
 * point and the collectible removes itself from the play state's entities.
 */
using SFML.Graphics;
using SFML.Window;

namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    class Collectible : CollidableEntity
    {
        private const float radius = Constants.COLLECTIBLE_RADIUS;
        private const float speed = Constants.COLLECTIBLE_SPEED;

        private Sprite sprite;

        public Collectible(PlayState playState, Vector2f startPosition) : base(playState, startPosition, radius)
        {
            Drawable = sprite = new Sprite(playState.Game.LoadTexture(Constants.ASSET_COLLECTIBLE));
            // Centres the origin, so the position marks the middle of the sprite.
            sprite.Origin = new Vector2f(sprite.Texture.Size.X / 2, sprite.Texture.Size.Y / 2);
            sprite.Scale = new Vector2f(Constants.ASSET_COLLECTIBLE_SCALE, Constants.ASSET_COLLECTIBLE_SCALE);
            sprite.Position = startPosition;

            SoundManager.Instance.PlaySound(SoundEvent.CollectibleSpawn);
        }

        public override void Update(float elapsedTime)
        {
            // Y grows downward in screen space, so a positive speed makes it fall.
            position.Y += speed * elapsedTime;
            sprite.Position = position;
        }

        protected override void HitBy(CollidableEntity entity)
        {
            // Hits by any other kind of entity are ignored.
            if(entity is Projectile projectile)
            {
                // The shooter's pawn is credited; AddScorePoint may end the game.
                projectile.PlayerPawn.AddScorePoint();

                // destroy
                playState.Entities.Remove(this);
            }
        }
    }
}
