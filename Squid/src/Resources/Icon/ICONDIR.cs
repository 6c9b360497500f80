/*
 * Reads and writes an icon directory header: three 16-bit fields, then one ICONDIRENTRY per entry,
 * each reading or writing itself in turn.
 */
using System;

using System.Drawing;
using System.IO;

namespace SolvoZo.Squid.Resources.Icon {
    public struct ICONDIR {
        public UInt16 Reserved;
        public UInt16 ResourceType;
        public UInt16 EntryCount;
        public ICONDIRENTRY[] Entries;

        public void Save(BinaryWriter bw) {
            bw.Write(this.Reserved);
            bw.Write(this.ResourceType);
            bw.Write(this.EntryCount);
            // Save writes as many entries as the array holds, but EntryCount is written as stored,
            // so the two must be kept equal.
            for (int i = 0; i < Entries.Length; i++) {
                this.Entries[i].Save(bw);
            }
        }

        public void Populate(BinaryReader br) {
            // BinaryReader reads these as little-endian 16-bit values.
            Reserved = br.ReadUInt16();
            ResourceType = br.ReadUInt16();
            EntryCount = br.ReadUInt16();
            Entries = new ICONDIRENTRY[this.EntryCount];
            for (int i = 0; i < Entries.Length; i++) {
                Entries[i].Populate(br);
            }
        }
    }
}
