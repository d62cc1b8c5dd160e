/*
 * Tests subclasses the form so it can call the protected mouse handlers directly, with no window
 * shown. Press sends a move, a down and an up at a point 5 pixels inside the button, which runs
 * Patch. Main runs its three checks in order, and each check depends on the files the step before
 * it left behind.
 */
using System;
using System.IO;
using System.Windows.Forms;

// The checks of make test, in a new folder holding tests/patch.glfr; the last line counts them.
internal class Tests : PatcherForm
{
    static int passed, failed;

    static void Check(string name, bool ok)
    {
        Console.WriteLine((ok ? "ok: " : "FAILED: ") + name);
        passed += ok ? 1 : 0;
        failed += ok ? 0 : 1;
    }

    void Press()
    {
        MouseEventArgs m = new MouseEventArgs(MouseButtons.Left, 1, Button.Bounds.X + 5, Button.Bounds.Y + 5, 0);
        OnMouseMove(m);
        OnMouseDown(m);
        OnMouseUp(m);
    }

    static int Main()
    {
        // The fixture path is resolved before the working directory changes, because it is
        // relative.
        string fixture = Path.GetFullPath("tests/patch.glfr");
        // GetTempFileName creates a file, so ".d" gives a free name for the new folder.
        Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.GetTempFileName() + ".d").FullName);
        File.WriteAllText("a.txt", "hello");
        File.WriteAllBytes("patch.glfr", new byte[9]);
        Tests t = new Tests();
        t.Press();
        Check("a bad magic", t.Status == "Fichier de patch invalide.");
        File.Copy(fixture, "patch.glfr", true);
        t.Press();
        Check("a wrong original", File.ReadAllText("a.txt") == "hello" && t.Status == "Fichier non reconnu : a.txt");
        File.WriteAllText("a.txt", "hello world");
        t.Press();
        // After the first press the button is disabled, so this second press must change neither
        // the file nor Status.
        t.Press();
        Check("the patch button", File.ReadAllText("a.txt") == "hello, world" && t.Status == "Patch appliqué." && !t.Button.Enabled);
        Console.WriteLine(passed + " passed, " + failed + " failed");
        // The exit code is the number of failed checks, so it is 0 only when every check passes.
        return failed;
    }
}
