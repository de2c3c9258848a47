/*
 * Draws a rectangular frame from one texture sheet, nine-slice style: four fixed corner pieces
 * plus one-pixel edge strips repeated along the sides. The constructor derives the outer size from
 * the requested inner size, and the position where content should start inside the frame. Draw
 * walks the frame from the top-left corner: top row, then left and right strips row by row, then
 * the bottom row.
 */
using SFML.Graphics;
using SFML.Window;
using KinectTetris;

namespace KinectArtillery.Main.States.Play.Entities.OldUI
{
    class BorderDisplay : Display
    {
        Sprite topLeft;
        Sprite top;
        Sprite topRight;
        Sprite left;
        Sprite right;
        Sprite bottomLeft;
        Sprite bottom;
        Sprite bottomRight;

        public int ContentPosX { get; private set; }
        public int ContentPosY { get; private set; }

        public BorderDisplay(Game game, Texture graphic, int posX, int posY, int innerWidth, int innerHeight)
            : base(game, posX, posY)
        {
            // Outer size adds a border and an inner gap on each side; with BORDER_SIZE 10,
            // BORDER_INNER_OFFSET 5 and innerWidth 100, Width is 100 + 20 + 10 = 130.
            Width = innerWidth + 2 * Constants.BORDER_SIZE + 2 * Constants.BORDER_INNER_OFFSET;
            Height = innerHeight + 2 * Constants.BORDER_SIZE + 2 * Constants.BORDER_INNER_OFFSET;
            // Clamping keeps both corners drawable and keeps the middle span computed in Draw at
            // zero instead of negative.
            if (Width < (2 * Constants.BORDER_SIZE)) Width = 2 * Constants.BORDER_SIZE;
            if (Height < (2 * Constants.BORDER_SIZE)) Height = 2 * Constants.BORDER_SIZE; // we need to be able draw the corners atleast
            ContentPosX = calcContentPosX(posX);
            ContentPosY = calcContentPosY(posY);

            // Corners are BORDER_SIZE squares at sheet offsets 0 and BORDER_SIZE + 2; edge strips
            // are one pixel wide or tall, taken at BORDER_SIZE + 1.
            topLeft = new Sprite(graphic);
            topLeft.TextureRect = new IntRect(0, 0, Constants.BORDER_SIZE, Constants.BORDER_SIZE);
            top = new Sprite(graphic);
            top.TextureRect = new IntRect(Constants.BORDER_SIZE + 1, 0, 1, Constants.BORDER_SIZE);
            topRight = new Sprite(graphic);
            topRight.TextureRect = new IntRect(Constants.BORDER_SIZE + 2, 0, Constants.BORDER_SIZE, Constants.BORDER_SIZE);

            left = new Sprite(graphic);
            left.TextureRect = new IntRect(0, Constants.BORDER_SIZE + 1, Constants.BORDER_SIZE, 1);
            right = new Sprite(graphic);
            right.TextureRect = new IntRect(Constants.BORDER_SIZE + 2, Constants.BORDER_SIZE + 1, Constants.BORDER_SIZE, 1);

            bottomLeft = new Sprite(graphic);
            bottomLeft.TextureRect = new IntRect(0, Constants.BORDER_SIZE + 2, Constants.BORDER_SIZE, Constants.BORDER_SIZE);
            bottom = new Sprite(graphic);
            bottom.TextureRect = new IntRect(Constants.BORDER_SIZE + 1, Constants.BORDER_SIZE + 2, 1, Constants.BORDER_SIZE);
            bottomRight = new Sprite(graphic);
            bottomRight.TextureRect = new IntRect(Constants.BORDER_SIZE + 2, Constants.BORDER_SIZE + 2, Constants.BORDER_SIZE, Constants.BORDER_SIZE);
            
        }

        /// <summary>
        /// Static so callers can find where content goes for a given border position without
        /// building a BorderDisplay.
        /// </summary>
        public static int calcContentPosX(int borderPosX)
        {
            return borderPosX + Constants.BORDER_SIZE + Constants.BORDER_INNER_OFFSET;
        }

        public static int calcContentPosY(int borderPosY)
        {
            return borderPosY + Constants.BORDER_SIZE + Constants.BORDER_INNER_OFFSET;
        }

        public override void Update(float elapsedTime)
        {
            
        }

        public override void Draw(RenderTarget renderTarget)
        {
            int curPosX = posX;
            int curPosY = posY;

            // 56 = 2*28 (2 altern. border pieces)
            int middleWidth = Width - 2 * Constants.BORDER_SIZE;
            // In the example above middleWidth is 130 - 20 = 110, so the top and bottom strips are
            // drawn 110 times each.
            int middleHeight = Height - 2 * Constants.BORDER_SIZE;

            // TOPLEFT
            topLeft.Position = new Vector2f(curPosX, curPosY);
            renderTarget.Draw(topLeft);
            // Later pieces are placed by adding each drawn sprite's ScaledWidth, so positions
            // follow the sprites' actual size.
            curPosX += (int)topLeft.ScaledWidth();

            // TOP
            for(int i=0; i < middleWidth; i++)
            {
                // With an unscaled one-pixel strip, the top-right corner lands at posX +
                // BORDER_SIZE + middleWidth.
                top.Position = new Vector2f(curPosX, curPosY);
                renderTarget.Draw(top);
                curPosX += (int)top.ScaledWidth();
            }

            // TOPRIGHT
            topRight.Position = new Vector2f(curPosX, curPosY);
            renderTarget.Draw(topRight);
            curPosX += (int)topRight.ScaledWidth();

            //--------------------------

            curPosY += (int)topRight.ScaledHeight();

            // MIDDLE
            for(int i=0; i < middleHeight; i++)
            {
                // Each side row restarts at the frame's left edge.
                curPosX = posX;
                
                // LEFT
                left.Position = new Vector2f(curPosX, curPosY);
                renderTarget.Draw(left);
                curPosX += (int)left.ScaledWidth();

                // The right strip's x is reached by skipping middleWidth, so the interior is left
                // undrawn.
                curPosX += middleWidth;

                // RIGHT
                right.Position = new Vector2f(curPosX, curPosY);
                renderTarget.Draw(right);

                // Each row moves down one strip height, so the bottom row starts just below the
                // last side strip.
                curPosY += (int)right.ScaledHeight();
            }

            // --------------------------

            // BOTTOMLEFT
            curPosX = posX;
            bottomLeft.Position = new Vector2f(curPosX, curPosY);
            renderTarget.Draw(bottomLeft);
            curPosX += (int)bottomLeft.ScaledWidth();

            // BOTTOM
            for(int i=0; i < middleWidth; i++)
            {
                bottom.Position = new Vector2f(curPosX, curPosY);
                renderTarget.Draw(bottom);
                curPosX += (int)bottom.ScaledWidth();
            }

            // BOTTOMRIGHT
            bottomRight.Position = new Vector2f(curPosX, curPosY);
            renderTarget.Draw(bottomRight);
        }
    }
}
