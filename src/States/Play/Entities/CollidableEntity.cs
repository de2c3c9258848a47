/*
 * Base for entities that occupy a circle, set by position and radius, and notify each other when
 * the circles overlap. CheckCollisions walks the play state's entity list and calls HitBy on every
 * other collidable entity whose circle overlaps this one. When the debug flag is on, Draw adds an
 * outline of that circle on top of the entity's drawable.
 */
using System;
using SFML.Window;
using SFML.Graphics;

namespace KinectArtillery.Main.States.Play.Entities
{
    public abstract class CollidableEntity : DrawableEntity
    {
        protected Vector2f position;
        protected float radius;
        protected PlayState playState;
        protected CircleShape shape;

        /// <summary>
        /// Passes null as the drawable, so subclasses assign Drawable themselves, as Gun does.
        /// </summary>
        public CollidableEntity(PlayState playState, Vector2f position, float radius) : base(playState, null)
        {
            this.playState = playState;
            this.position = position;
            this.radius = radius;
            
            // With a radius of 0 no circle is made, so shape stays null and Draw skips it.
            if (Constants.DEBUG_SHOW_ENTITY_RADIUS && radius > 0)
            {
                this.shape = new CircleShape(radius);
                this.shape.OutlineColor = Color.White;
                this.shape.OutlineThickness = 4;
                this.shape.FillColor = new Color(0, 0, 0, 0);
                var rect = this.shape.GetLocalBounds();
                // Centring the origin makes Position the circle's centre, the same centre
                // CheckCollisions measures from.
                this.shape.Origin = new Vector2f(rect.Width/2f, rect.Height/2f);
            }
        }

        public void CheckCollisions()
        {
            playState.Entities.ForEach(e =>
            {
                if (e == this) return;
                var entity = e as CollidableEntity;
                if (entity == null) return;
                // Soll irgendeine Art von gegenseitiger Durchdringung verhindern
                Vector2f diff = this.position - entity.position;
                float distance = (float) Math.Sqrt(diff.X*diff.X + diff.Y*diff.Y);
                // The test is strict, so circles that only touch do not hit: positions (0,0) and
                // (3,4) are 5 apart, and radii 2 and 3 sum to 5, so HitBy is not called. Only the
                // other entity is told. This one learns of the contact only when the other entity
                // runs its own CheckCollisions.
                if (distance < this.radius + entity.radius)
                    entity.HitBy(this);
            });
        }

        // Sagt dem anderen Entity, dass es gegen uns gestossen ist.
        protected virtual void HitBy(CollidableEntity entity)
        {
            
        }

        public override void Draw(RenderTarget renderTarget)
        {
            base.Draw(renderTarget);
            if (this.shape != null)
            {
                this.shape.Position = position;
                renderTarget.Draw(this.shape);
            }
        }
    }
}
