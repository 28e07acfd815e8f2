/*
 * Static helpers that report whether a direction is currently held on the pad of
 * Globals.PlayerInd. A direction counts if the matching D-pad button is pressed or either
 * thumbstick is pushed past 0.4 along that axis. Each call reads the pad state again. They report
 * a held state, not a new press, so callers that want one step per push, such as LevelSelect, keep
 * their own latch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Ballochet
{
    class GamePadUpAndDown
    {
        //**************************************************
        //**************************************************

        public static bool IsItDown()
        {
            // Thumbstick Y is positive upward, so down means below -0.4; a Left.Y of -0.5 counts,
            // -0.3 does not.
            if (GamePad.GetState(Globals.PlayerInd).DPad.Down == ButtonState.Pressed || GamePad.GetState(Globals.PlayerInd).ThumbSticks.Right.Y < -.4f ||
                    (GamePad.GetState(Globals.PlayerInd).ThumbSticks.Left.Y < -.4f))
                return true;
            else
                return false;
        }
        
        //**************************************************
        //**************************************************

        public static bool IsItLeft()
        {
            // Left is X below -0.4 on either stick, or the D-pad left button.
            if (GamePad.GetState(Globals.PlayerInd).DPad.Left == ButtonState.Pressed || GamePad.GetState(Globals.PlayerInd).ThumbSticks.Right.X < -.4f ||
                    (GamePad.GetState(Globals.PlayerInd).ThumbSticks.Left.X < -.4f))
                return true;
            else
                return false;
        }
        
        //**************************************************
        //**************************************************

        public static bool IsItRight()
        {
            // The comparison is strict, so an X of exactly 0.4 does not count as right.
            if (GamePad.GetState(Globals.PlayerInd).DPad.Right == ButtonState.Pressed || GamePad.GetState(Globals.PlayerInd).ThumbSticks.Right.X > .4f ||
                    (GamePad.GetState(Globals.PlayerInd).ThumbSticks.Left.X > .4f))
                return true;
            else
                return false;
        }
        
        //**************************************************
        //**************************************************

        public static bool IsItUp()
        {
            // Up is Y above 0.4 on either stick, or the D-pad up button.
            if (GamePad.GetState(Globals.PlayerInd).DPad.Up == ButtonState.Pressed || GamePad.GetState(Globals.PlayerInd).ThumbSticks.Right.Y > .4f ||
                    (GamePad.GetState(Globals.PlayerInd).ThumbSticks.Left.Y > .4f))
                return true;
            else
                return false;
        }
        
        //**************************************************
        //**************************************************
    }
}
