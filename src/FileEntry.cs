/*
 * Describes one file in a patch: its expected size and SHA-256 before and after, the operations
 * that rebuild it, and the literal bytes they use.
 */
using System.Collections.Generic;

internal class FileEntry
{
    public string Name;
    public long OrigSize;
    public byte[] OrigSha;
    public long NewSize;
    public byte[] NewSha;
    public List<long[]> Ops = new List<long[]>();   // {0, origPos, runLength} et {1, literalPos}
    public byte[] Lit;
}
