/*
 * Tiles a pattern texture over the whole render target, in window pixels, whatever camera view the
 * target currently uses.
 */
using KinectTetris;
using SFML.Graphics;
using SFML.Window;

namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    public class BackgroundDisplay : Entity
    {
        private Sprite bgPattern;
        private View fullscreenView;
        private View oldView;
        int backgroundPatternSize;



        public BackgroundDisplay(Game game, Texture pattern)
            : base(game)
        {
            bgPattern = new Sprite(pattern);
            backgroundPatternSize = (int)bgPattern.ScaledWidth();
        }

        public override void Update(float elapsedTime)
        {
            
        }

        public override void Draw(RenderTarget renderTarget)
        {
            // The current view is copied so it can be restored after drawing.
            if (oldView == null || oldView.GetHashCode() != renderTarget.GetView().GetHashCode())
            {
                oldView = new View(renderTarget.GetView());
            }
            
            // The default view makes the loops below cover the target's width and height starting
            // at (0,0).
            renderTarget.SetView(renderTarget.DefaultView);

            uint fullscreenWidth = renderTarget.Width();
            uint fullscreenHeight = renderTarget.Height();
            int offsetX = 0;
            int offsetY = 0;

            // Tiles step by the pattern width in both directions; a 64-pixel pattern on 800x600
            // gives 13 columns and 10 rows, the last ones running past the edge. A width of zero
            // would never advance.
            for(int z = 0; z < fullscreenHeight; z += backgroundPatternSize)
            {
                for(int x = 0; x < fullscreenWidth; x += backgroundPatternSize)
                {
                    bgPattern.Position = new Vector2f(offsetX + x, offsetY + z);
                    renderTarget.Draw(bgPattern);
                }
            }

            renderTarget.SetView(oldView);
        }
    }
}
