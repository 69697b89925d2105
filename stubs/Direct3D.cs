// Stand-in for Managed DirectX 9 Direct3D (Microsoft.DirectX.Direct3D): a software 2-D renderer
// on System.Drawing. The device owns a back-buffer Bitmap the size of the window client area;
// Clear fills it, DrawPrimitives(TriangleStrip, ..) of a 4-vertex TransformedColoredTextured buffer
// draws the bound texture's cut-out onto it (modulated by the vertex colour), Font.DrawText writes
// text onto it, and Present shows it in the window (kept for repaints) at about 60 frames a second.
// Everything 3-D (other vertex formats, index buffers, states, transforms) is accepted and draws nothing.
// Only the members the game calls are declared.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public class Device : IDisposable
    {
        private const double FrameMilliseconds = 1000.0 / 60;

        private readonly Control window;
        private Bitmap backBuffer;   // drawn on during the frame
        private Bitmap frontBuffer;  // the last presented frame, shown on repaint
        private Graphics backGraphics;
        private readonly Stopwatch frameClock = Stopwatch.StartNew();
        private Texture texture;
        private VertexBuffer streamSource;

        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
        {
            window = renderWindow;
            int width = presentationParameters.BackBufferWidth > 0 ? presentationParameters.BackBufferWidth : renderWindow.ClientSize.Width;
            int height = presentationParameters.BackBufferHeight > 0 ? presentationParameters.BackBufferHeight : renderWindow.ClientSize.Height;
            backBuffer = new Bitmap(Math.Max(width, 1), Math.Max(height, 1), PixelFormat.Format32bppArgb);
            frontBuffer = new Bitmap(backBuffer.Width, backBuffer.Height, PixelFormat.Format32bppArgb);
            backGraphics = Graphics.FromImage(backBuffer);
            Viewport = new Viewport { Width = backBuffer.Width, Height = backBuffer.Height, MinZ = 0, MaxZ = 1 };
            window.Paint += OnWindowPaint;
        }

        public static bool IsUsingEventHandlers { get; set; } = true;

        public Viewport Viewport { get; set; }

        public VertexFormats VertexFormat { get; set; }

        public IndexBuffer Indices { get; set; }

        public Transforms Transform { get; } = new Transforms();

        public RenderStates RenderState { get; } = new RenderStates();

        public TextureStates TextureState { get; } = new TextureStates();

        public Surface DepthStencilSurface => new Surface(null);

        /// <summary>The back buffer as drawn so far (for System.Drawing work on it).</summary>
        internal Graphics BackGraphics => backGraphics;

        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
            // Only the colour target is cleared and the ZBuffer flag is ignored, whereas Direct3D
            // also clears the depth buffer.
            if ((flags & ClearFlags.Target) != 0) backGraphics.Clear(color);
        }

        public void BeginScene() { }

        public void EndScene() { }

        /// <summary>Shows the back buffer in the window, then waits out the rest of the ~16 ms frame.</summary>
        public void Present()
        {
            using (Graphics g = Graphics.FromImage(frontBuffer))
            {
                g.CompositingMode = CompositingMode.SourceCopy;
                g.DrawImageUnscaled(backBuffer, 0, 0);
            }
            if (window.IsHandleCreated && !window.IsDisposed)
            {
                using (Graphics g = window.CreateGraphics()) g.DrawImageUnscaled(frontBuffer, 0, 0);
            }
            double rest = FrameMilliseconds - frameClock.Elapsed.TotalMilliseconds;
            if (rest > 0) Thread.Sleep((int)rest);
            frameClock.Restart();
        }

        public bool CheckCooperativeLevel(out int result)
        {
            // This always reports the device as usable, while Direct3D returns false when the
            // device is lost, so device loss never occurs in this stub.
            result = 0;
            return true;
        }

        /// <summary>
        /// This does nothing; in Direct3D, Reset rebuilds the back buffer from the new parameters,
        /// but here the buffer keeps the size fixed in the constructor.
        /// </summary>
        public void Reset(PresentParameters presentationParameters) { }

        public Surface GetBackBuffer(int swapChain, int backBuffer, BackBufferType type) => new Surface(this.backBuffer);

        public Surface GetRenderTarget(int renderTargetIndex) => new Surface(backBuffer);

        /// <summary>
        /// This is ignored and drawing always goes to the window back buffer, whereas Direct3D
        /// sends later drawing to the given surface.
        /// </summary>
        public void SetRenderTarget(int renderTargetIndex, Surface renderTarget) { }

        public void SetTexture(int stage, Texture texture)
        {
            if (stage == 0) this.texture = texture;
        }

        public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes)
        {
            if (streamNumber == 0) streamSource = streamData;
        }

        /// <summary>
        /// Sampler states are discarded; Direct3D uses them to choose texture filtering, while here
        /// DrawQuad always draws bilinear.
        /// </summary>
        public void SetSamplerState(int sampler, SamplerStageStates state, int value) { }

        /// <summary>
        /// Draws a screen-space textured quad (vertices top-left, top-right, bottom-left, bottom-right)
        /// from a TransformedColoredTextured buffer as a two-triangle strip; anything else draws nothing.
        /// </summary>
        public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
        {
            if (primitiveType != PrimitiveType.TriangleStrip || VertexFormat != CustomVertex.TransformedColoredTextured.Format) return;
            if (primitiveCount != 2 || texture?.Bitmap == null) return;
            if (streamSource?.Data is CustomVertex.TransformedColoredTextured[] verts && startVertex + 4 <= verts.Length)
                DrawQuad(verts, startVertex);
        }

        public void DrawIndexedPrimitives(PrimitiveType primitiveType, int baseVertex, int minVertexIndex, int numVertices, int startIndex, int primCount) { }

        public void Dispose()
        {
            window.Paint -= OnWindowPaint;
            backGraphics?.Dispose();
            backBuffer?.Dispose();
            frontBuffer?.Dispose();
            backGraphics = null;
            backBuffer = frontBuffer = null;
        }

        private void DrawQuad(CustomVertex.TransformedColoredTextured[] v, int first)
        {
            Bitmap bitmap = texture.Bitmap;
            float u0 = v[first].Tu, v0 = v[first].Tv, u1 = v[first + 3].Tu, v1 = v[first + 3].Tv;
            var src = RectangleF.FromLTRB(
                Math.Min(u0, u1) * bitmap.Width, Math.Min(v0, v1) * bitmap.Height,
                Math.Max(u0, u1) * bitmap.Width, Math.Max(v0, v1) * bitmap.Height);
            Color color = Color.FromArgb(v[first].Color);
            if (src.Width <= 0 || src.Height <= 0 || color.A == 0) return;

            // The image corner (smallest U, smallest V) goes to the vertex that carries it; flipped UVs mirror.
            int corner = (u1 < u0 ? 1 : 0) | (v1 < v0 ? 2 : 0);
            PointF At(int i) => new PointF(v[first + i].X, v[first + i].Y);
            PointF topLeft = At(corner), topRight = At(corner ^ 1), bottomLeft = At(corner ^ 2);

            using (var attributes = new ImageAttributes())
            {
                if (color.ToArgb() != Color.White.ToArgb())
                {
                    var modulate = new ColorMatrix();
                    modulate.Matrix00 = color.R / 255f;
                    modulate.Matrix11 = color.G / 255f;
                    modulate.Matrix22 = color.B / 255f;
                    modulate.Matrix33 = color.A / 255f;
                    attributes.SetColorMatrix(modulate);
                    // libgdiplus applies a colour matrix to the whole image: hand it the part drawn only
                    Rectangle part = Rectangle.Intersect(Rectangle.Round(src), new Rectangle(Point.Empty, bitmap.Size));
                    if (part.Width > 0 && part.Height > 0)
                    {
                        bitmap = bitmap.Clone(part, bitmap.PixelFormat);
                        src.Offset(-part.X, -part.Y);
                    }
                }
                Graphics g = backGraphics;
                g.InterpolationMode = InterpolationMode.Bilinear;
                g.PixelOffsetMode = PixelOffsetMode.Half;
                if (corner == 0 && topLeft.Y == topRight.Y && topLeft.X == bottomLeft.X)
                {
                    var dest = RectangleF.FromLTRB(topLeft.X, topLeft.Y, topRight.X, bottomLeft.Y);
                    g.DrawImage(bitmap, Rectangle.Round(dest), src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
                }
                else
                {
                    // Rotated or mirrored: map a src-sized rectangle at the origin onto the parallelogram.
                    GraphicsState saved = g.Save();
                    g.Transform = new System.Drawing.Drawing2D.Matrix(
                        (topRight.X - topLeft.X) / src.Width, (topRight.Y - topLeft.Y) / src.Width,
                        (bottomLeft.X - topLeft.X) / src.Height, (bottomLeft.Y - topLeft.Y) / src.Height,
                        topLeft.X, topLeft.Y);
                    g.DrawImage(bitmap, new Rectangle(0, 0, (int)Math.Round(src.Width), (int)Math.Round(src.Height)),
                        src.X, src.Y, src.Width, src.Height, GraphicsUnit.Pixel, attributes);
                    g.Restore(saved);
                }
                if (bitmap != texture.Bitmap) bitmap.Dispose();
            }
        }

        private void OnWindowPaint(object sender, PaintEventArgs e)
        {
            if (frontBuffer != null) e.Graphics.DrawImageUnscaled(frontBuffer, 0, 0);
        }
    }

    public class Transforms
    {
        public Matrix World { get; set; } = Matrix.Identity;

        public Matrix View { get; set; } = Matrix.Identity;

        public Matrix Projection { get; set; } = Matrix.Identity;

        /// <summary>
        /// This is ignored, unlike Direct3D, which stores the matrix at that index for indexed
        /// vertex blending.
        /// </summary>
        public void SetWorldMatrixByIndex(int index, Matrix matrix) { }
    }

    /// <summary>
    /// These values are only kept, so additive blending (Blend.One) draws here the same as ordinary
    /// alpha blending over the back buffer.
    /// </summary>
    public class RenderStates
    {
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public bool AlphaTestEnable { get; set; }
        public int ReferenceAlpha { get; set; }
        public Compare AlphaFunction { get; set; }
        public ColorWriteEnable ColorWriteEnable { get; set; }
        public Cull CullMode { get; set; }
        public bool ZBufferEnable { get; set; }
        public bool Lighting { get; set; }
        public bool IndexedVertexBlendEnable { get; set; }
        public VertexBlend VertexBlend { get; set; }
        public int TextureFactor { get; set; }
    }

    public class TextureStates
    {
        private readonly TextureStageState[] stages = Enumerable.Range(0, 8).Select(_ => new TextureStageState()).ToArray();

        public TextureStageState this[int stage] => stages[stage];
    }

    public class TextureStageState
    {
        public TextureOperation ColorOperation { get; set; }
        public TextureArgument ColorArgument1 { get; set; }
        public TextureArgument ColorArgument2 { get; set; }
        public TextureOperation AlphaOperation { get; set; }
        public TextureArgument AlphaArgument1 { get; set; }
        public int TextureCoordinateIndex { get; set; }
    }

    public class PresentParameters
    {
        public bool Windowed { get; set; }
        public SwapEffect SwapEffect { get; set; }
        public bool EnableAutoDepthStencil { get; set; }
        public DepthFormat AutoDepthStencilFormat { get; set; }
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public Format BackBufferFormat { get; set; }
        public int FullScreenRefreshRateInHz { get; set; }
    }

    public static class Manager
    {
        /// <summary>One adapter, whose only display mode is the current primary screen at 60 Hz.</summary>
        public static AdapterInformation[] Adapters { get; } = { new AdapterInformation() };
    }

    public class AdapterInformation
    {
        public DisplayMode[] SupportedDisplayModes
        {
            get
            {
                Rectangle screen = Screen.PrimaryScreen.Bounds;
                return new[] { new DisplayMode { Width = screen.Width, Height = screen.Height, RefreshRate = 60, Format = Format.Unknown } };
            }
        }
    }

    public struct DisplayMode
    {
        public int Width, Height, RefreshRate;
        public Format Format;
    }

    public struct Viewport
    {
        public int X, Y, Width, Height;
        public float MinZ, MaxZ;
    }

    public class VertexBuffer : IDisposable
    {
        public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage, VertexFormats vertexFormat, Pool pool) { }

        /// <summary>The vertex array last written through Lock.</summary>
        internal Array Data { get; set; }

        public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags) => new GraphicsStream(this);

        public void Unlock() { }

        /// <summary>
        /// This releases nothing, unlike Direct3D; the vertex array stays until the object is
        /// collected.
        /// </summary>
        public void Dispose() { }
    }

    public class IndexBuffer : IDisposable
    {
        public IndexBuffer(Type typeIndexType, int numberIndices, Device device, Usage usage, Pool pool) { }

        /// <summary>
        /// The index data is dropped, whereas Direct3D copies it into the buffer.
        /// </summary>
        public void SetData(object data, int lockAtOffset, LockFlags flags) { }

        public void Dispose() { }
    }

    public static class CustomVertex
    {
        /// <summary>Screen-space vertex: X, Y in pixels, colour as ARGB, Tu/Tv as fractions of the texture.</summary>
        public struct TransformedColoredTextured
        {
            public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse | VertexFormats.Texture1;
            public float X, Y, Z, Rhw;
            public int Color;
            public float Tu, Tv;
        }

        public struct PositionColored
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse;
            public float X, Y, Z;
            public int Color;
        }

        public struct PositionTextured
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Texture1;
            public float X, Y, Z;
            public float Tu, Tv;
        }

        public struct PositionColoredTextured
        {
            public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse | VertexFormats.Texture1;
            public float X, Y, Z;
            public int Color;
            public float Tu, Tv;
        }
    }

    /// <summary>A picture held as a Bitmap.</summary>
    public class Texture : IDisposable
    {
        internal Texture(Bitmap bitmap) { Bitmap = bitmap; }

        internal Bitmap Bitmap { get; private set; }

        public void Dispose()
        {
            Bitmap?.Dispose();
            Bitmap = null;
        }
    }

    public static class TextureLoader
    {
        /// <summary>Copies the picture in the stream (the caller disposes the stream afterwards).</summary>
        public static Texture FromStream(Device device, Stream stream, int width, int height, int mipLevels, Usage usage,
            Format format, Pool pool, Filter filter, Filter mipFilter, int colorKey)
        {
            // The size, format, filter and colour-key arguments are ignored, so the picture keeps
            // its own size and no colour turns transparent; Direct3D's loader can scale to the
            // given size and makes the colour-key colour transparent.
            using (Image image = Image.FromStream(stream))
            {
                var bitmap = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.CompositingMode = CompositingMode.SourceCopy;
                    g.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height));
                }
                return new Texture(bitmap);
            }
        }
    }

    /// <summary>A view of the back buffer (or nothing, for the depth-stencil surface); Dispose leaves the buffer alone.</summary>
    public class Surface : IDisposable
    {
        internal Surface(Bitmap bitmap) { Bitmap = bitmap; }

        internal Bitmap Bitmap { get; }

        public void Dispose() { }
    }

    public static class SurfaceLoader
    {
        public static void Save(string destFile, ImageFileFormat destFormat, Surface srcSurface)
        {
            srcSurface.Bitmap?.Save(destFile, ImageFormat.Bmp);
        }
    }

    /// <summary>Created and disposed by the game; Font.DrawText accepts null for it.</summary>
    public class Sprite : IDisposable
    {
        public Sprite(Device device) { }

        public void Dispose() { }
    }

    public struct FontDescription
    {
        /// <summary>Pixel height of the characters.</summary>
        public int Height { get; set; }

        /// <summary>Font family; a family missing here falls back to one with Japanese glyphs.</summary>
        public string FaceName { get; set; }

        public FontWeight Weight { get; set; }
    }

    /// <summary>Text drawn onto the device's back buffer with System.Drawing.</summary>
    public class Font : IDisposable
    {
        private static readonly string[] JapaneseFamilies = { "Noto Sans CJK JP", "Noto Sans JP", "IPAGothic", "IPAexGothic", "TakaoGothic", "VL Gothic", "Droid Sans Fallback" };

        private readonly Device device;
        private readonly int lineHeight;
        private System.Drawing.Font font;

        public Font(Device device, FontDescription description)
        {
            this.device = device;
            lineHeight = Math.Max(description.Height, 1);
            string[] installed;
            using (var fonts = new InstalledFontCollection()) installed = fonts.Families.Select(f => f.Name).ToArray();
            string family = new[] { description.FaceName }.Concat(JapaneseFamilies)
                .FirstOrDefault(name => name != null && installed.Contains(name, StringComparer.OrdinalIgnoreCase));
            FontStyle style = description.Weight == FontWeight.Bold ? FontStyle.Bold : FontStyle.Regular;
            font = family != null
                ? new System.Drawing.Font(family, lineHeight, style, GraphicsUnit.Pixel)
                : new System.Drawing.Font(FontFamily.GenericSansSerif, lineHeight, style, GraphicsUnit.Pixel);
        }

        /// <summary>Draws text with its top-left corner at (x, y); "\n" starts a new line one Height lower.</summary>
        public void DrawText(Sprite sprite, string text, int x, int y, Color color)
        {
            Graphics g = device?.BackGraphics;
            if (g == null || font == null || string.IsNullOrEmpty(text)) return;
            g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            using (var brush = new SolidBrush(color))
            using (var format = (StringFormat)StringFormat.GenericTypographic.Clone())
            {
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
                string[] lines = text.Replace("\r\n", "\n").Split('\n');
                for (int i = 0; i < lines.Length; i++)
                    g.DrawString(lines[i], font, brush, x, y + i * lineHeight, format);
            }
        }

        public void Dispose()
        {
            font?.Dispose();
            font = null;
        }
    }

    public static class Geometry
    {
        /// <summary>Whether the ray from rayPosition along rayDirection touches the sphere.</summary>
        public static bool SphereBoundProbe(Vector3 center, float radius, Vector3 rayPosition, Vector3 rayDirection)
        {
            Vector3 toCenter = center - rayPosition;
            float c = Vector3.Dot(toCenter, toCenter) - radius * radius;
            if (c <= 0) return true;
            float a = Vector3.Dot(rayDirection, rayDirection);
            float b = Vector3.Dot(toCenter, rayDirection);
            return a > 0 && b > 0 && b * b - a * c >= 0;
        }
    }

    public class DeviceLostException : Exception { }

    public class InvalidCallException : Exception { }

    public enum FontWeight { Normal, Bold }

    [Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }

    [Flags] public enum VertexFormats
    {
        Position = 1, Transformed = 2, PositionBlend5 = 4, Normal = 8,
        Diffuse = 16, Texture1 = 32, Texture2 = 64, LastBetaUByte4 = 128,
    }

    public enum PrimitiveType { TriangleStrip, TriangleList, LineList }

    public enum Usage { None }

    public enum Pool { Default, Managed }

    public enum LockFlags { None }

    public enum Format { Unknown }

    public enum Filter { Linear }

    public enum TextureFilter { Linear }

    public enum SamplerStageStates { MinFilter, MipFilter }

    public enum Cull { None, Clockwise, CounterClockwise }

    public enum Blend { SourceAlpha, InvSourceAlpha, One }

    public enum Compare { GreaterEqual }

    [Flags] public enum ColorWriteEnable { RedGreenBlueAlpha = 15 }

    public enum TextureOperation { Modulate }

    public enum TextureArgument { TextureColor, Diffuse, TFactor }

    public enum VertexBlend { Disable, ThreeWeights }

    public enum DepthFormat { D16 }

    public enum DeviceType { Hardware }

    [Flags] public enum CreateFlags { SoftwareVertexProcessing = 1 }

    public enum SwapEffect { Discard }

    public enum BackBufferType { Mono }

    public enum ImageFileFormat { Bmp }
}
