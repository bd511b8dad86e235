// Stand-in for the Unity build of ZXing's BarcodeWriter: ZXing.Net encodes the code and a renderer turns its matrix into Unity Color32 pixels (row 0 at the bottom, as Texture2D.SetPixels32 takes them).
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }
}

namespace ZXing.Rendering
{
    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32 Foreground = new Color32(0, 0, 0, 255);
        public Color32 Background = new Color32(255, 255, 255, 255);

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            int width = matrix.Width, height = matrix.Height;
            var pixels = new Color32[width * height];
            for (int y = 0; y < height; y++)
            {
                int row = (height - 1 - y) * width;
                for (int x = 0; x < width; x++)
                {
                    pixels[row + x] = matrix[x, y] ? Foreground : Background;
                }
            }
            return pixels;
        }
    }
}
