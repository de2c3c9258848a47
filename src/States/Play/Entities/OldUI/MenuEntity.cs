/*
 * Abstract base for menu widgets: mouse handlers that report whether an event hit the widget, an
 * Execute action, and drawing at a given position.
 */
using SFML.Window;
using SFML.Graphics;
using KinectArtillery.Main;


namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    public abstract class MenuEntity : Entity
    {
        /// <summary>
        /// Widgets start hidden, and the Checkbox handlers do nothing while this is false.
        /// </summary>
        public bool isVisible = false;
        public abstract bool OnMousePressed(int posX, int posY);
        public abstract bool OnMouseReleased(int posX, int posY);
        public abstract bool OnMouseMoved(int posX, int posY);
        public abstract void Execute();
        public abstract void DrawAt(RenderTarget renderTarget, int posX, int posY);

        protected MenuEntity() : base(null)
        {
        }
    }
}
