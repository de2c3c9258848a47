/*
 * Popup panel made of a BorderDisplay frame around a tiled background pattern. The constructor
 * builds the border from the requested content size, copies its outer size, and computes a pattern
 * area inset by BORDER_OUTER_OFFSET from the outer edge. Draw fills that area with tiles, crops
 * the tiles at the right and bottom edges, then draws the border on top.
 */
using SFML.Graphics;
using SFML.Window;
using KinectTetris;

namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    public class WindowDisplay : Display
    {
        private BorderDisplay border;
        private Sprite pattern;
        public int ContentHeight;
        public int ContentWidth;

        /// <summary>
        /// Reads through to the border; the setter discards any value.
        /// </summary>
        public int ContentPosX {
            get { return border.ContentPosX; }
            private set { }
        }
        public int ContentPosY
        {
            get { return border.ContentPosY; }
            private set { }
        }
        
        private int patternStartX;
        private int patternStartY;
        private int patternWidth;
        private int patternHeight;

        int backgroundPatternSize;

        public WindowDisplay(Game game, int posX, int posY, int contentWidth, int contentHeight, Texture bgPattern)
            : base(game, posX, posY)
        {
            ContentHeight = contentHeight;
            ContentWidth = contentWidth;
            this.border = new BorderDisplay(game, game.LoadTexture(Constants.ASSET_BORDER_POPUP_DISPLAY), posX, posY, contentWidth, contentHeight);
            this.pattern = new Sprite(bgPattern);
            Height = border.Height;
            Width = border.Width;
            // Tile size comes from the texture's width and is used for both axes.
            backgroundPatternSize = (int)bgPattern.Width();

            patternStartX = posX + Constants.BORDER_OUTER_OFFSET;
            patternStartY = posY + Constants.BORDER_OUTER_OFFSET;
            patternWidth = border.Width - 2 * Constants.BORDER_OUTER_OFFSET;
            patternHeight = border.Height - 2 * Constants.BORDER_OUTER_OFFSET;
        }

        public int GetContentPosX()
        {
            return border.ContentPosX;
        }

        public override void Update(float elapsedTime)
        {
            
        }

        public override void Draw(RenderTarget renderTarget)
        {
            for(int y = 0; y < patternHeight; y += backgroundPatternSize)
            {
                for(int x = 0; x < patternWidth; x += backgroundPatternSize)
                {
                    pattern.Position = new Vector2f(patternStartX + x, patternStartY + y);

                    // Edge tiles get a smaller TextureRect so nothing spills past the area;
                    // patternWidth 150 with 64-pixel tiles draws at x 0, 64 and 128, the last
                    // cropped to 22 pixels.
                    if(x + backgroundPatternSize > patternWidth || y + backgroundPatternSize > patternHeight)
                    {
                        int drawWidth = backgroundPatternSize;
                        int drawHeight = backgroundPatternSize;

                        if(x + backgroundPatternSize > patternWidth)
                        {
                            drawWidth = patternWidth - x;
                        }
                        if(y + backgroundPatternSize > patternHeight)
                        {
                            drawHeight = patternHeight - y;
                        }
                        
                        pattern.TextureRect = new IntRect(0, 0, drawWidth, drawHeight);
                    }
                    
                    renderTarget.Draw(pattern);

                    // The full rect is restored because the same sprite is reused for the next
                    // tile.
                    pattern.TextureRect = new IntRect(0, 0, backgroundPatternSize, backgroundPatternSize);
                }
            }

            // Drawn last so the frame covers the pattern's inset edges.
            border.Draw(renderTarget);
        }
    }
}
