// Replacement for DevExpress, written from this project's calls: ImageCollection (a component
// holding a Windows Forms ImageList, filled from a streamer read out of a .resx) and
// ImageCollectionStreamer (the serializable list of images a .resx stores).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public class ImageCollection : Component, ISupportInitialize
    {
        private readonly ImageList imageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

        public ImageCollection()
        {
        }

        public ImageCollection(IContainer container)
        {
            container.Add(this);
        }

        public ImageList.ImageCollection Images
        {
            get { return imageList.Images; }
        }

        /// <summary>Replaces the images with the streamer's; the image size is the first image's.</summary>
        public ImageCollectionStreamer ImageStream
        {
            get { return new ImageCollectionStreamer(imageList); }
            set
            {
                imageList.Images.Clear();
                if (value == null)
                    return;
                Image[] images = value.GetImages();
                if (images.Length > 0)
                    imageList.ImageSize = images[0].Size;
                imageList.Images.AddRange(images);
            }
        }

        public Color TransparentColor
        {
            get { return imageList.TransparentColor; }
            set { imageList.TransparentColor = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                imageList.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The images of an ImageCollection in a form a .resx can hold: each image as PNG bytes,
    /// serialized with the binary formatter.
    /// </summary>
    [Serializable]
    public sealed class ImageCollectionStreamer
    {
        private readonly byte[][] images;

        public ImageCollectionStreamer(ImageList imageList)
            : this(imageList.Images.Cast<Image>())
        {
        }

        public ImageCollectionStreamer(IEnumerable<Image> images)
        {
            this.images = images.Select(ToPng).ToArray();
        }

        /// <summary>New copies of the stored images, in order.</summary>
        internal Image[] GetImages()
        {
            return images.Select(FromPng).ToArray();
        }

        private static byte[] ToPng(Image image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static Image FromPng(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            using (Bitmap bitmap = new Bitmap(stream))
            {
                return new Bitmap(bitmap);
            }
        }
    }
}
