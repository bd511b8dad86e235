// The engine's image reading and writing (PNG read and write, JPEG size and write) and CRC-32, for Texture2D and Animator.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    internal static class ImageCodec
    {
        static readonly uint[] crcTable = MakeCrcTable();

        static uint[] MakeCrcTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                table[n] = c;
            }
            return table;
        }

        internal static uint Crc32(byte[] data, int offset, int count)
        {
            uint c = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
                c = crcTable[(c ^ data[i]) & 0xFF] ^ (c >> 8);
            return c ^ 0xFFFFFFFFu;
        }

        static int BE32(byte[] d, int i)
        {
            return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3];
        }

        static int BE16(byte[] d, int i)
        {
            return (d[i] << 8) | d[i + 1];
        }

        internal static bool IsPng(byte[] d)
        {
            return d != null && d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G';
        }

        // Width and height of PNG or JPEG data; false for anything else.
        internal static bool Size(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (IsPng(d))
            {
                w = BE32(d, 16);
                h = BE32(d, 20);
                return w > 0 && h > 0;
            }
            if (d == null || d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
                return false;
            int i = 2;
            while (i + 9 < d.Length)
            {
                if (d[i] != 0xFF)
                    return false;
                int m = d[i + 1];
                if (m == 0xFF)
                {
                    i++;
                    continue;
                }
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = BE16(d, i + 5);
                    w = BE16(d, i + 7);
                    return w > 0 && h > 0;
                }
                if (m == 0x01 || (m >= 0xD0 && m <= 0xD8))
                    i += 2;
                else
                    i += 2 + BE16(d, i + 2);
            }
            return false;
        }

        // Pixels of a PNG, bottom row first as Unity keeps them; null when the kind of PNG is not read (interlaced).
        internal static Color32[] DecodePng(byte[] d)
        {
            int w = BE32(d, 16), h = BE32(d, 20), depth = d[24], type = d[25];
            // Byte 28 of the header is the interlace method, and only the non-interlaced kind is
            // decoded here, while Unity's Texture2D.LoadImage also reads interlaced PNGs.
            if (d[28] != 0)
                return null;
            byte[] palette = null, paletteAlpha = null;
            var idat = new MemoryStream();
            for (int i = 8; i + 8 <= d.Length;)
            {
                int len = BE32(d, i);
                string kind = Encoding.ASCII.GetString(d, i + 4, 4);
                if (i + 12 + len > d.Length)
                    break;
                if (kind == "PLTE")
                    palette = Slice(d, i + 8, len);
                else if (kind == "tRNS")
                    paletteAlpha = Slice(d, i + 8, len);
                else if (kind == "IDAT")
                    idat.Write(d, i + 8, len);
                else if (kind == "IEND")
                    break;
                i += 12 + len;
            }
            int channels = type == 2 ? 3 : type == 4 ? 2 : type == 6 ? 4 : 1;
            int bitsPerPixel = channels * depth;
            int stride = (w * bitsPerPixel + 7) / 8;
            int step = Math.Max(1, bitsPerPixel / 8);
            var raw = new byte[(stride + 1) * h];
            idat.Position = 0;
            using (var z = new ZLibStream(idat, CompressionMode.Decompress))
            {
                int read = 0, n;
                while (read < raw.Length && (n = z.Read(raw, read, raw.Length - read)) > 0)
                    read += n;
            }
            var pixels = new Color32[w * h];
            var prev = new byte[stride];
            var row = new byte[stride];
            for (int y = 0; y < h; y++)
            {
                int filter = raw[y * (stride + 1)];
                Array.Copy(raw, y * (stride + 1) + 1, row, 0, stride);
                for (int x = 0; x < stride; x++)
                {
                    int a = x >= step ? row[x - step] : 0, b = prev[x], c = x >= step ? prev[x - step] : 0;
                    int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? Paeth(a, b, c) : 0;
                    row[x] = (byte)(row[x] + add);
                }
                for (int x = 0; x < w; x++)
                {
                    Color32 p;
                    if (type == 3)
                    {
                        int k = Sample(row, x, 0, 1, depth);
                        p = palette != null && k * 3 + 2 < palette.Length
                            ? new Color32(palette[k * 3], palette[k * 3 + 1], palette[k * 3 + 2], paletteAlpha != null && k < paletteAlpha.Length ? paletteAlpha[k] : (byte)255)
                            : new Color32(0, 0, 0, 255);
                    }
                    else
                    {
                        int max = (1 << Math.Min(depth, 8)) - 1;
                        byte S(int ch) => (byte)(Sample(row, x, ch, channels, depth) * 255 / max);
                        if (channels >= 3)
                            p = new Color32(S(0), S(1), S(2), channels == 4 ? S(3) : (byte)255);
                        else
                        {
                            byte g = S(0);
                            p = new Color32(g, g, g, channels == 2 ? S(1) : (byte)255);
                        }
                    }
                    pixels[(h - 1 - y) * w + x] = p;
                }
                var t = prev;
                prev = row;
                row = t;
            }
            return pixels;
        }

        static byte[] Slice(byte[] d, int offset, int count)
        {
            var s = new byte[count];
            Array.Copy(d, offset, s, 0, count);
            return s;
        }

        static int Paeth(int a, int b, int c)
        {
            int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
            return pa <= pb && pa <= pc ? a : pb <= pc ? b : c;
        }

        static int Sample(byte[] row, int x, int ch, int channels, int depth)
        {
            int index = x * channels + ch;
            if (depth == 8)
                return row[index];
            if (depth == 16)
                return row[index * 2];
            int bit = index * depth;
            return (row[bit >> 3] >> (8 - depth - (bit & 7))) & ((1 << depth) - 1);
        }

        // An RGBA PNG of the pixels (bottom row first).
        internal static byte[] EncodePng(Color32[] pixels, int w, int h)
        {
            var raw = new byte[(w * 4 + 1) * h];
            for (int y = 0; y < h; y++)
            {
                int o = y * (w * 4 + 1) + 1;
                for (int x = 0; x < w; x++)
                {
                    Color32 p = pixels[(h - 1 - y) * w + x];
                    raw[o++] = p.r;
                    raw[o++] = p.g;
                    raw[o++] = p.b;
                    raw[o++] = p.a;
                }
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
                z.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
            var ihdr = new byte[13];
            PutBE32(ihdr, 0, w);
            PutBE32(ihdr, 4, h);
            ihdr[8] = 8;
            ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void PutBE32(byte[] d, int i, int v)
        {
            d[i] = (byte)(v >> 24);
            d[i + 1] = (byte)(v >> 16);
            d[i + 2] = (byte)(v >> 8);
            d[i + 3] = (byte)v;
        }

        static void Chunk(Stream s, string kind, byte[] data)
        {
            var buf = new byte[data.Length + 12];
            PutBE32(buf, 0, data.Length);
            Encoding.ASCII.GetBytes(kind, 0, 4, buf, 4);
            Array.Copy(data, 0, buf, 8, data.Length);
            PutBE32(buf, data.Length + 8, (int)Crc32(buf, 4, data.Length + 4));
            s.Write(buf, 0, buf.Length);
        }

        // A baseline JPEG (YCbCr, no subsampling) with one flat quantisation table and simple fixed-length Huffman codes.
        internal static byte[] EncodeJpg(Color32[] pixels, int w, int h, int quality)
        {
            int q = Math.Max(1, Math.Min(255, (int)Math.Round(1 + (100 - Math.Max(1, Math.Min(100, quality))) * 0.6)));
            var acSymbols = new List<byte> { 0x00, 0xF0 };
            for (int r = 0; r < 16; r++)
                for (int s = 1; s <= 10; s++)
                    acSymbols.Add((byte)((r << 4) | s));
            var acCode = new int[256];
            for (int i = 0; i < acSymbols.Count; i++)
                acCode[acSymbols[i]] = i;
            var zigzag = new int[64];
            for (int s = 0, k = 0; s < 15; s++)
                for (int i = 0; i <= s; i++)
                {
                    int r = s % 2 == 0 ? s - i : i, c = s - r;
                    if (r < 8 && c < 8)
                        zigzag[k++] = r * 8 + c;
                }
            var cos = new double[8, 8];
            for (int x = 0; x < 8; x++)
                for (int u = 0; u < 8; u++)
                    cos[x, u] = Math.Cos((2 * x + 1) * u * Math.PI / 16) * (u == 0 ? Math.Sqrt(0.5) : 1.0);

            var o = new MemoryStream();
            void Marker(int m, byte[] body)
            {
                o.WriteByte(0xFF);
                o.WriteByte((byte)m);
                o.WriteByte((byte)((body.Length + 2) >> 8));
                o.WriteByte((byte)(body.Length + 2));
                o.Write(body, 0, body.Length);
            }
            o.WriteByte(0xFF);
            o.WriteByte(0xD8);
            Marker(0xE0, new byte[] { (byte)'J', (byte)'F', (byte)'I', (byte)'F', 0, 1, 1, 0, 0, 1, 0, 1, 0, 0 });
            var dqt = new byte[65];
            for (int i = 1; i < 65; i++)
                dqt[i] = (byte)q;
            Marker(0xDB, dqt);
            Marker(0xC0, new byte[] { 8, (byte)(h >> 8), (byte)h, (byte)(w >> 8), (byte)w, 3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0 });
            var dht = new List<byte> { 0x00 };
            for (int l = 1; l <= 16; l++)
                dht.Add((byte)(l == 4 ? 12 : 0));
            for (int s = 0; s < 12; s++)
                dht.Add((byte)s);
            dht.Add(0x10);
            for (int l = 1; l <= 16; l++)
                dht.Add((byte)(l == 8 ? acSymbols.Count : 0));
            dht.AddRange(acSymbols);
            Marker(0xC4, dht.ToArray());
            Marker(0xDA, new byte[] { 3, 1, 0, 2, 0, 3, 0, 0, 63, 0 });

            int bitBuf = 0, bitCount = 0;
            void Bits(int value, int count)
            {
                for (int i = count - 1; i >= 0; i--)
                {
                    bitBuf = (bitBuf << 1) | ((value >> i) & 1);
                    if (++bitCount == 8)
                    {
                        o.WriteByte((byte)bitBuf);
                        if (bitBuf == 0xFF)
                            o.WriteByte(0);
                        bitBuf = bitCount = 0;
                    }
                }
            }
            int Category(int v)
            {
                v = Math.Abs(v);
                int n = 0;
                while (v > 0)
                {
                    n++;
                    v >>= 1;
                }
                return n;
            }
            int Amplitude(int v, int size)
            {
                return v >= 0 ? v : v + (1 << size) - 1;
            }

            var block = new double[3, 64];
            var coef = new int[64];
            var lastDc = new int[3];
            for (int by = 0; by < h; by += 8)
                for (int bx = 0; bx < w; bx += 8)
                {
                    for (int y = 0; y < 8; y++)
                        for (int x = 0; x < 8; x++)
                        {
                            int px = Math.Min(bx + x, w - 1), py = Math.Min(by + y, h - 1);
                            Color32 p = pixels[(h - 1 - py) * w + px];
                            block[0, y * 8 + x] = 0.299 * p.r + 0.587 * p.g + 0.114 * p.b - 128;
                            block[1, y * 8 + x] = -0.168736 * p.r - 0.331264 * p.g + 0.5 * p.b;
                            block[2, y * 8 + x] = 0.5 * p.r - 0.418688 * p.g - 0.081312 * p.b;
                        }
                    for (int comp = 0; comp < 3; comp++)
                    {
                        for (int v = 0; v < 8; v++)
                            for (int u = 0; u < 8; u++)
                            {
                                double sum = 0;
                                for (int y = 0; y < 8; y++)
                                    for (int x = 0; x < 8; x++)
                                        sum += block[comp, y * 8 + x] * cos[x, u] * cos[y, v];
                                int value = (int)Math.Round(sum / 4 / q);
                                coef[v * 8 + u] = Math.Max(-1023, Math.Min(1023, value));
                            }
                        int diff = coef[0] - lastDc[comp];
                        lastDc[comp] = coef[0];
                        int size = Category(diff);
                        Bits(size, 4);
                        Bits(Amplitude(diff, size), size);
                        int run = 0;
                        for (int k = 1; k < 64; k++)
                        {
                            int a = coef[zigzag[k]];
                            if (a == 0)
                            {
                                run++;
                                continue;
                            }
                            while (run > 15)
                            {
                                Bits(acCode[0xF0], 8);
                                run -= 16;
                            }
                            int s = Category(a);
                            Bits(acCode[(run << 4) | s], 8);
                            Bits(Amplitude(a, s), s);
                            run = 0;
                        }
                        if (run > 0)
                            Bits(acCode[0x00], 8);
                    }
                }
            if (bitCount > 0)
                Bits(0x7F, 8 - bitCount);
            o.WriteByte(0xFF);
            o.WriteByte(0xD9);
            return o.ToArray();
        }
    }
}
