/*
 * Stores the same five progress values as LocalPref, but in a binary file under the persistent
 * data path instead of PlayerPrefs. Save converts each int to a float and adds an offset that
 * grows with its slot. It inverts every byte (255 minus the byte), then writes the whole 20-byte
 * buffer in reverse order. Load undoes each step in the opposite order.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class LocalEncryption : LocalPref
{
    public override void Save()
    {
        FetchData();

        // OpenOrCreate does not truncate, but every save writes the same 20 bytes.
        FileStream filestream = new FileStream(Application.persistentDataPath + "/prefs.bin", FileMode.OpenOrCreate);
        var writer = new BinaryWriter(filestream);
        List<byte> temp = new List<byte>();
        int idx = 0;
        WriteByteInt(this.curLevel, writer, temp, ref idx);
        WriteByteInt(this.maxLevel, writer, temp, ref idx);
        WriteByteInt(this.curGoal, writer, temp, ref idx);
        WriteByteInt(this.curStar, writer, temp, ref idx);
        WriteByteInt(this.curFellow, writer, temp, ref idx);

        Write(writer, temp);

        writer.Close();
        filestream.Close();
    }

    void WriteByteInt(int v, BinaryWriter w, List<byte> temp, ref int idx)
    {
        byte END = 0xff;
        // Slot n adds 17 + 31n. For example, maxLevel 30 in slot 1 is stored as 78.0f; idx counts
        // values here, not bytes.
        byte[] bytes = BitConverter.GetBytes((float)v+(17+31*(idx++)));
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (byte)(END - bytes[i]);
            temp.Add(bytes[i]);
        }
    }

    void Write(BinaryWriter w, List<byte> temp)
    {
        byte[] bytes = temp.ToArray();
        for (int i = 0; i < bytes.Length; i++)
        {
            // Reverses the buffer. The last byte of the last value is written first.
            bytes[i] = temp[bytes.Length - i - 1];
        }
        w.Write(bytes);
    }

    public override void Load()
    {
        if(!loaded)
        {
            FileStream filestream = new FileStream(Application.persistentDataPath + "/prefs.bin", FileMode.OpenOrCreate, FileAccess.Read);
            // A file that was just created is empty, so the fields keep their current values and
            // loaded is still set.
            if(filestream.Length!=0)
            {
                var reader = new BinaryReader(filestream);
                byte[] bytes2 = reader.ReadBytes((int)filestream.Length);
                byte[] bytes = new byte[bytes2.Length];
                byte END = 0xff;
                for (int i = 0; i < bytes2.Length; i++)
                {
                    bytes[i] = (byte)(END - bytes2[bytes2.Length - i - 1]);
                }
                int idx = 0;
                this.curLevel = ReadByteInt(bytes, ref idx);
                this.maxLevel = ReadByteInt(bytes, ref idx);
                this.curGoal = ReadByteInt(bytes, ref idx);
                this.curStar = ReadByteInt(bytes, ref idx);
                this.curFellow = ReadByteInt(bytes, ref idx);

                reader.Close();
            }
            
            filestream.Close();
            loaded = true;
        }
    }

    int ReadByteInt(byte[] r, ref int idx)
    {
        // idx is a byte offset here, so idx/4 recovers the slot. At idx 4 the offset is 17 +
        // 31*4/4 = 48, and 78 - 48 gives back 30. The cast truncates toward zero.
        int v = (int)(BitConverter.ToSingle(r, idx) - (17 + 31 * idx/4));
        // Negative results are clamped to 0.
        if (v < 0) v = 0;
        idx += 4;
        return v;
    }
}
