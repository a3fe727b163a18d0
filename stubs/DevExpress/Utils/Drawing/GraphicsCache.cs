// Replacement for DevExpress, written from this project's calls: GraphicsCache (a wrapper of a
// Graphics that disposes it) and ObjectInfoArgs (the bounds handed to a painter).
using System;
using System.Drawing;

namespace DevExpress.Utils.Drawing
{
    public class GraphicsCache : IDisposable
    {
        public GraphicsCache(Graphics graphics)
        {
            Graphics = graphics;
        }

        public Graphics Graphics { get; private set; }

        /// <summary>Disposes the wrapped Graphics.</summary>
        public void Dispose()
        {
            if (Graphics != null)
            {
                Graphics.Dispose();
                Graphics = null;
            }
        }
    }

    public class ObjectInfoArgs
    {
        public Rectangle Bounds { get; set; }
    }
}
