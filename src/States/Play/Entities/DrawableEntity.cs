/*
 * An entity that draws one SFML Drawable each frame and does nothing on Update. Subclasses or
 * callers assign Drawable.
 */
using SFML.Graphics;
using SFML.Window;

namespace KinectArtillery.Main.States.Play.Entities
{
    public class DrawableEntity : Entity
    {
        public Drawable Drawable;
        public DrawableEntity(PlayState playState, Drawable drawable) : base(playState.Game)
        {
            this.Drawable = drawable;
        }

        public override void Update(float elapsedTime)
        {
        }

        public override void Draw(RenderTarget renderTarget)
        {
            renderTarget.Draw(this.Drawable);
        }
    }
}
