/*
 * Plain data for a button: bounds, text, four colours, text size, state flags and click action.
 */
using System;
using System.Drawing;

internal class FancyButton
{
    public Rectangle Bounds;
    public string Text;
    public Color Top, Bottom, Outline, Ink;
    public float Size = 15f;
    public bool Enabled = true;
    public bool Visible = true;
    public bool Hover, Down;
    public Action Click;
}
