// Stand-in for ExpTreeLib's CProcDataObject, which no registry serves: builds the
// "Shell IDList Array" drag format from the items' paths.
using System.Collections;
using System.IO;
using System.Text;

namespace ExpTreeLib
{
    public static class CProcDataObject
    {
        /// <summary>
        /// The shell's ID list array: the item count, one offset per ID list, an empty parent ID
        /// list, then one ID list per item, whose single ID holds its path.
        /// </summary>
        public static MemoryStream MakeShellIDArray(ArrayList items)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            byte[][] ids = new byte[items.Count][];
            writer.Write((uint)items.Count);
            uint offset = (uint)(4 * (items.Count + 2));
            writer.Write(offset);
            offset += 2;
            for (int i = 0; i < items.Count; i++)
            {
                ids[i] = Encoding.Unicode.GetBytes(((CShItem)items[i]).Path + "\0");
                writer.Write(offset);
                offset += (uint)(ids[i].Length + 4);
            }
            writer.Write((ushort)0);
            foreach (byte[] id in ids)
            {
                writer.Write((ushort)(id.Length + 2));
                writer.Write(id);
                writer.Write((ushort)0);
            }
            writer.Flush();
            stream.Position = 0;
            return stream;
        }
    }
}
