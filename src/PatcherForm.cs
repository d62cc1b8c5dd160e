/*
 * Paints the status line and a hand-drawn button from the FancyButton's fields, and the mouse
 * handlers only update Hover and Down, then call Invalidate so OnPaint redraws. A click counts
 * only when the press began while hovering and the release lands inside Bounds. Patch then reads
 * patch.glfr from the current directory, loads and applies it, and puts either the success text or
 * the exception message into Status.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;

// The patcher window: a status line and the Patcher button, drawn and driven from its fields.
internal class PatcherForm : Form
{
    public FancyButton Button;
    public string Status = "Cliquez sur Patcher.";

    public PatcherForm()
    {
        Text = "Patcher";
        ClientSize = new Size(360, 140);
        Button = new FancyButton { Bounds = new Rectangle(110, 60, 140, 44), Text = "Patcher", Click = Patch,
            Top = Color.LightSkyBlue, Bottom = Color.SteelBlue, Outline = Color.Navy, Ink = Color.White };
    }

    [STAThread]
    static void Main()
    {
        Application.Run(new PatcherForm());
    }

    void Patch()
    {
        try
        {
            PatchData.Load(new MemoryStream(File.ReadAllBytes("patch.glfr"))).Apply();
            Status = "Patch appliqué.";
            // Clearing Enabled keeps OnMouseMove from setting Hover again, so OnMouseDown leaves
            // Down false and the patch cannot be applied a second time.
            Button.Enabled = Button.Hover = false;
        }
        catch (Exception e)
        {
            // The message is shown as it stands, and the tests compare it word for word.
            Status = e.Message;
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        FancyButton b = Button;
        e.Graphics.DrawString(Status, Font, Brushes.Black, 10, 20);
        if (!b.Visible)
        {
            return;
        }
        // The gradient angle flips from 90 to 270 while the button is pressed, so the pressed
        // button looks inverted.
        using (LinearGradientBrush fill = new LinearGradientBrush(b.Bounds, b.Top, b.Bottom, b.Down ? 270f : 90f))
        using (Pen pen = new Pen(b.Outline, b.Hover ? 3f : 1f))
        using (Font font = new Font(Font.FontFamily, b.Size))
        {
            e.Graphics.FillRectangle(fill, b.Bounds);
            e.Graphics.DrawRectangle(pen, b.Bounds);
            TextRenderer.DrawText(e.Graphics, b.Text, font, b.Bounds, b.Enabled ? b.Ink : Color.Gray,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        // Hover is true only when the button is visible, enabled and under the pointer.
        Button.Hover = Button.Visible && Button.Enabled && Button.Bounds.Contains(e.Location);
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        Button.Down = Button.Hover;
        Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (Button.Down && Button.Bounds.Contains(e.Location))
        {
            Button.Click();
        }
        Button.Down = false;
        Invalidate();
    }
}
