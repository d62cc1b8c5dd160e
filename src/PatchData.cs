/*
 * Parses a binary patch into per-file entries and applies it to files on disk. Apply rebuilds each
 * file in memory by replaying copy and literal operations over its current bytes, and writes it
 * back only after both size and hash checks pass. Files are processed in sequence, so a failure on
 * one leaves earlier files already rewritten.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

internal class PatchData
{
    public List<FileEntry> Files = new List<FileEntry>();

    public static PatchData Load(Stream s)
    {
        BinaryReader r = new BinaryReader(s);
        string magic = Encoding.ASCII.GetString(r.ReadBytes(5));
        if (magic != "GLFR1")
        {
            throw new Exception("Fichier de patch invalide.");
        }
        PatchData data = new PatchData();
        // After the magic comes a UInt32 file count, then per file: a UInt16-length UTF-8 name,
        // sizes and 32-byte hashes, a UInt32 op count, the ops, and an Int64-length literal block.
        uint count = r.ReadUInt32();
        for (uint i = 0; i < count; i++)
        {
            FileEntry fe = new FileEntry();
            int nameLen = r.ReadUInt16();
            fe.Name = Encoding.UTF8.GetString(r.ReadBytes(nameLen));
            fe.OrigSize = r.ReadInt64();
            fe.OrigSha = r.ReadBytes(32);
            fe.NewSize = r.ReadInt64();
            fe.NewSha = r.ReadBytes(32);
            uint nops = r.ReadUInt32();
            for (uint j = 0; j < nops; j++)
            {
                byte kind = r.ReadByte();
                // Any kind byte other than 0 is read as a literal op that holds only a position.
                if (kind == 0)
                {
                    long p = r.ReadInt64();
                    long l = r.ReadInt64();
                    fe.Ops.Add(new long[] { 0, p, l });
                }
                else
                {
                    long p = r.ReadInt64();
                    fe.Ops.Add(new long[] { 1, p });
                }
            }
            long litLen = r.ReadInt64();
            fe.Lit = r.ReadBytes((int)litLen);
            data.Files.Add(fe);
        }
        return data;
    }

    // Rebuilds each file in order, checking its size and SHA-256 before and after.
    public void Apply()
    {
        SHA256 sha = SHA256.Create();
        foreach (FileEntry fe in Files)
        {
            byte[] orig = File.ReadAllBytes(fe.Name);
            if (orig.Length != fe.OrigSize || !sha.ComputeHash(orig).SequenceEqual(fe.OrigSha))
            {
                throw new Exception("Fichier non reconnu : " + fe.Name);
            }
            MemoryStream res = new MemoryStream();
            foreach (long[] op in fe.Ops)
            {
                if (op[0] == 0)
                {
                    // Copy op: for example {0, 100, 8} appends bytes 100 to 107 of the original
                    // file.
                    res.Write(orig, (int)op[1], (int)op[2]);
                }
                else
                {
                    // A literal op appends a single byte from Lit, so each literal byte needs its
                    // own op.
                    res.WriteByte(fe.Lit[op[1]]);
                }
            }
            byte[] result = res.ToArray();
            if (result.Length != fe.NewSize || !sha.ComputeHash(result).SequenceEqual(fe.NewSha))
            {
                throw new Exception("Échec du patch : " + fe.Name);
            }
            File.WriteAllBytes(fe.Name, result);
        }
    }
}
