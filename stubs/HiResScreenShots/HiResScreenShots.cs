// Stand-in for the HiResScreenShots script (screenshot to a PNG file): renderers are plain, so
// the shot is a blank image of the screen's size, written under the data folder.
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;

public class HiResScreenShots : MonoBehaviour
{
    private bool m_takeShot;

    // Host-facing: the file of the last shot.
    public string LastShotPath { get; private set; }

    public void TakeHiResShot()
    {
        m_takeShot = true;
    }

    private void LateUpdate()
    {
        // Unlike the widely shared script, only TakeHiResShot raises this flag: that script also
        // takes a shot when the K key is pressed. It renders its camera into a texture at its own
        // resolution fields, whereas this writes the screen's size.
        if (m_takeShot)
        {
            m_takeShot = false;
            LastShotPath = string.Format("{0}/screenshots/screen_{1}x{2}_{3}.png",
                Application.dataPath, Screen.width, Screen.height, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
            Directory.CreateDirectory(Path.GetDirectoryName(LastShotPath));
            File.WriteAllBytes(LastShotPath, BlankPng(Screen.width, Screen.height));
            Debug.Log("Took screenshot to: " + LastShotPath);
        }
    }

    // A black RGB PNG: signature, header, zlib-compressed rows (filter byte 0 each), end.
    private static byte[] BlankPng(int width, int height)
    {
        MemoryStream rows = new MemoryStream();
        using (ZLibStream zlib = new ZLibStream(rows, CompressionLevel.Fastest, true))
        {
            byte[] row = new byte[1 + width * 3];
            for (int y = 0; y < height; y++)
            {
                zlib.Write(row, 0, row.Length);
            }
        }
        MemoryStream png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
        byte[] header = new byte[13];
        BigEndian(header, 0, (uint)width);
        BigEndian(header, 4, (uint)height);
        header[8] = 8;
        header[9] = 2;
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", rows.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    private static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] bytes = new byte[12 + data.Length];
        BigEndian(bytes, 0, (uint)data.Length);
        for (int i = 0; i < 4; i++)
        {
            bytes[4 + i] = (byte)type[i];
        }
        Array.Copy(data, 0, bytes, 8, data.Length);
        uint crc = 0xFFFFFFFF;
        for (int i = 4; i < 8 + data.Length; i++)
        {
            crc ^= bytes[i];
            for (int k = 0; k < 8; k++)
            {
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
        }
        BigEndian(bytes, 8 + data.Length, ~crc);
        png.Write(bytes, 0, bytes.Length);
    }

    private static void BigEndian(byte[] bytes, int at, uint value)
    {
        bytes[at] = (byte)(value >> 24);
        bytes[at + 1] = (byte)(value >> 16);
        bytes[at + 2] = (byte)(value >> 8);
        bytes[at + 3] = (byte)value;
    }
}
