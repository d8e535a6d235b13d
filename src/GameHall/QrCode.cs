// QR code picture (written anew for Main.Texture2dQrCode, not the original): byte mode, error correction
// level M, versions 1 to 10 (up to 213 bytes), mask 0, drawn black on white with a 4-module margin.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace GameHall
{
    public static class QrCode
    {
        // Per version: EC codewords per block, blocks and data codewords of group 1, then of group 2.
        private static readonly int[,] Blocks =
        {
            { 10, 1, 16, 0, 0 }, { 16, 1, 28, 0, 0 }, { 26, 1, 44, 0, 0 }, { 18, 2, 32, 0, 0 }, { 24, 2, 43, 0, 0 },
            { 16, 4, 27, 0, 0 }, { 18, 4, 31, 0, 0 }, { 22, 2, 38, 2, 39 }, { 22, 3, 36, 2, 37 }, { 26, 4, 43, 1, 44 },
        };
        private static readonly int[][] Align =
        {
            new int[0], new[] { 6, 18 }, new[] { 6, 22 }, new[] { 6, 26 }, new[] { 6, 30 },
            new[] { 6, 34 }, new[] { 6, 22, 38 }, new[] { 6, 24, 42 }, new[] { 6, 26, 46 }, new[] { 6, 28, 50 },
        };

        private static bool[,] _dark;
        private static bool[,] _func;
        private static int _n;

        public static Texture2D Encode(string text)
        {
            const int scale = 4, quiet = 4;
            bool[,] m = Matrix(Encoding.UTF8.GetBytes(text ?? string.Empty));
            int size = (_n + 2 * quiet) * scale;
            Texture2D tex = new Texture2D(size, size);
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    int mx = x / scale - quiet, my = y / scale - quiet;
                    bool dark = mx >= 0 && my >= 0 && mx < _n && my < _n && m[my, mx];
                    tex.SetPixel(x, size - 1 - y, dark ? Color.black : Color.white);
                }
            }
            tex.Apply();
            return tex;
        }

        private static bool[,] Matrix(byte[] data)
        {
            int version = 1;
            while (version <= 10 && 4 + (version < 10 ? 8 : 16) + 8 * data.Length > 8 * DataCodewords(version))
            {
                version++;
            }
            if (version > 10)
            {
                throw new ArgumentException("text too long for a QR code");
            }
            _n = version * 4 + 17;
            _dark = new bool[_n, _n];
            _func = new bool[_n, _n];
            DrawFunctionPatterns(version);
            DrawCodewords(Codewords(version, data));
            for (int y = 0; y < _n; y++)
            {
                for (int x = 0; x < _n; x++)
                {
                    if (!_func[y, x] && (x + y) % 2 == 0)
                    {
                        _dark[y, x] = !_dark[y, x];
                    }
                }
            }
            DrawFormatBits(0);
            return _dark;
        }

        private static int DataCodewords(int version)
        {
            int v = version - 1;
            return Blocks[v, 1] * Blocks[v, 2] + Blocks[v, 3] * Blocks[v, 4];
        }

        private static byte[] Codewords(int version, byte[] data)
        {
            int capacity = DataCodewords(version) * 8;
            List<bool> bits = new List<bool>();
            AppendBits(bits, 4, 4);
            AppendBits(bits, data.Length, version < 10 ? 8 : 16);
            foreach (byte b in data)
            {
                AppendBits(bits, b, 8);
            }
            AppendBits(bits, 0, Math.Min(4, capacity - bits.Count));
            AppendBits(bits, 0, (8 - bits.Count % 8) % 8);
            for (int pad = 0xEC; bits.Count < capacity; pad ^= 0xEC ^ 0x11)
            {
                AppendBits(bits, pad, 8);
            }
            byte[] all = new byte[capacity / 8];
            for (int i = 0; i < bits.Count; i++)
            {
                all[i >> 3] |= (byte)((bits[i] ? 1 : 0) << (7 - (i & 7)));
            }

            int v = version - 1, ecLen = Blocks[v, 0];
            byte[] divisor = Divisor(ecLen);
            List<byte[]> dataBlocks = new List<byte[]>(), ecBlocks = new List<byte[]>();
            int k = 0;
            for (int g = 0; g < 2; g++)
            {
                for (int b = 0; b < Blocks[v, 1 + 2 * g]; b++)
                {
                    byte[] block = new byte[Blocks[v, 2 + 2 * g]];
                    Array.Copy(all, k, block, 0, block.Length);
                    k += block.Length;
                    dataBlocks.Add(block);
                    ecBlocks.Add(Remainder(block, divisor));
                }
            }
            List<byte> result = new List<byte>();
            for (int i = 0; i < Blocks[v, 4] || i < Blocks[v, 2]; i++)
            {
                foreach (byte[] block in dataBlocks)
                {
                    if (i < block.Length)
                    {
                        result.Add(block[i]);
                    }
                }
            }
            for (int i = 0; i < ecLen; i++)
            {
                foreach (byte[] block in ecBlocks)
                {
                    result.Add(block[i]);
                }
            }
            return result.ToArray();
        }

        private static void AppendBits(List<bool> bits, int value, int count)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                bits.Add(((value >> i) & 1) != 0);
            }
        }

        private static void Set(int x, int y, bool dark)
        {
            _dark[y, x] = dark;
            _func[y, x] = true;
        }

        private static void DrawFunctionPatterns(int version)
        {
            for (int i = 0; i < _n; i++)
            {
                Set(6, i, i % 2 == 0);
                Set(i, 6, i % 2 == 0);
            }
            DrawFinder(3, 3);
            DrawFinder(_n - 4, 3);
            DrawFinder(3, _n - 4);
            int[] pos = Align[version - 1];
            for (int i = 0; i < pos.Length; i++)
            {
                for (int j = 0; j < pos.Length; j++)
                {
                    bool corner = (i == 0 && j == 0) || (i == 0 && j == pos.Length - 1) || (i == pos.Length - 1 && j == 0);
                    if (!corner)
                    {
                        for (int dy = -2; dy <= 2; dy++)
                        {
                            for (int dx = -2; dx <= 2; dx++)
                            {
                                Set(pos[i] + dx, pos[j] + dy, Math.Max(Math.Abs(dx), Math.Abs(dy)) != 1);
                            }
                        }
                    }
                }
            }
            DrawFormatBits(0);
            if (version >= 7)
            {
                int rem = version;
                for (int i = 0; i < 12; i++)
                {
                    rem = (rem << 1) ^ ((rem >> 11) * 0x1F25);
                }
                int bits = version << 12 | rem;
                for (int i = 0; i < 18; i++)
                {
                    bool bit = ((bits >> i) & 1) != 0;
                    int a = _n - 11 + i % 3, b = i / 3;
                    Set(a, b, bit);
                    Set(b, a, bit);
                }
            }
        }

        private static void DrawFinder(int cx, int cy)
        {
            for (int dy = -4; dy <= 4; dy++)
            {
                for (int dx = -4; dx <= 4; dx++)
                {
                    int x = cx + dx, y = cy + dy;
                    int dist = Math.Max(Math.Abs(dx), Math.Abs(dy));
                    if (x >= 0 && y >= 0 && x < _n && y < _n)
                    {
                        Set(x, y, dist != 2 && dist != 4);
                    }
                }
            }
        }

        /// <summary>
        /// Level M (bits 00) with the given mask.
        /// </summary>
        private static void DrawFormatBits(int mask)
        {
            int data = mask;
            int rem = data;
            for (int i = 0; i < 10; i++)
            {
                rem = (rem << 1) ^ ((rem >> 9) * 0x537);
            }
            int bits = ((data << 10) | rem) ^ 0x5412;
            for (int i = 0; i <= 5; i++)
            {
                Set(8, i, Bit(bits, i));
            }
            Set(8, 7, Bit(bits, 6));
            Set(8, 8, Bit(bits, 7));
            Set(7, 8, Bit(bits, 8));
            for (int i = 9; i < 15; i++)
            {
                Set(14 - i, 8, Bit(bits, i));
            }
            for (int i = 0; i < 8; i++)
            {
                Set(_n - 1 - i, 8, Bit(bits, i));
            }
            for (int i = 8; i < 15; i++)
            {
                Set(8, _n - 15 + i, Bit(bits, i));
            }
            Set(8, _n - 8, true);
        }

        private static bool Bit(int value, int i)
        {
            return ((value >> i) & 1) != 0;
        }

        private static void DrawCodewords(byte[] codewords)
        {
            int i = 0;
            for (int right = _n - 1; right >= 1; right -= 2)
            {
                if (right == 6)
                {
                    right = 5;
                }
                for (int vert = 0; vert < _n; vert++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        int x = right - j;
                        bool upward = ((right + 1) & 2) == 0;
                        int y = upward ? _n - 1 - vert : vert;
                        if (!_func[y, x])
                        {
                            if (i < codewords.Length * 8)
                            {
                                _dark[y, x] = Bit(codewords[i >> 3], 7 - (i & 7));
                            }
                            i++;
                        }
                    }
                }
            }
        }

        private static byte[] Divisor(int degree)
        {
            byte[] result = new byte[degree];
            result[degree - 1] = 1;
            int root = 1;
            for (int i = 0; i < degree; i++)
            {
                for (int j = 0; j < degree; j++)
                {
                    result[j] = Multiply(result[j], root);
                    if (j + 1 < degree)
                    {
                        result[j] ^= result[j + 1];
                    }
                }
                root = Multiply(root, 0x02);
            }
            return result;
        }

        private static byte[] Remainder(byte[] data, byte[] divisor)
        {
            byte[] result = new byte[divisor.Length];
            foreach (byte b in data)
            {
                int factor = b ^ result[0];
                Array.Copy(result, 1, result, 0, result.Length - 1);
                result[result.Length - 1] = 0;
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] ^= Multiply(divisor[i], factor);
                }
            }
            return result;
        }

        private static byte Multiply(int x, int y)
        {
            int z = 0;
            for (int i = 7; i >= 0; i--)
            {
                z = (z << 1) ^ ((z >> 7) * 0x11D);
                z ^= ((y >> i) & 1) * x;
            }
            return (byte)z;
        }
    }
}
