/*
 * Abstract base for positioned UI entities: the position is fixed at construction, and subclasses
 * set Width and Height.
 */
namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    public abstract class Display : Entity
    {
        protected int posX;
        protected int posY;
        public int Width { get; protected set; }
        public int Height { get; protected set; }

        public Display(Game game, int posX, int posY)
            : base(game)
        {
            this.posX = posX;
            this.posY = posY;
        }
    }
}
