using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace JalteDor
{
	/// <summary>
	/// Picture steps of the media filters and the media preview: load, cut, scale, rotate, save.
	/// Each step returns a new image.
	/// </summary>
	public class ImageUtils
	{
		/// <summary>
		/// Reads the file into memory first, so the file is not kept locked by the image.
		/// </summary>
		public static Image LoadImageFromFile(string fileName)
		{
			using (var stream = new MemoryStream(File.ReadAllBytes(fileName)))
			using (var image = Image.FromStream(stream))
			{
				return new Bitmap(image);
			}
		}

		/// <summary>
		/// Returns the part of the image inside rectangle (left, top, width, height); a rectangle
		/// reaching past the image is cut at its edges.
		/// </summary>
		public static Image CutImage(Image image, Rectangle rectangle)
		{
			rectangle.Intersect(new Rectangle(0, 0, image.Width, image.Height));
			var result = new Bitmap(rectangle.Width, rectangle.Height);
			using (var graphics = Graphics.FromImage(result))
			{
				graphics.DrawImage(image, new Rectangle(0, 0, rectangle.Width, rectangle.Height), rectangle, GraphicsUnit.Pixel);
			}
			return result;
		}

		/// <summary>
		/// Stretches the image to width x height; with keepAspectRatio the image is scaled to the
		/// largest size within width x height that keeps its proportions.
		/// </summary>
		public static Image ScaleImage(Image image, int width, int height, bool keepAspectRatio)
		{
			if (keepAspectRatio)
			{
				double ratio = Math.Min((double)width / image.Width, (double)height / image.Height);
				width = Math.Max(1, (int)Math.Round(image.Width * ratio));
				height = Math.Max(1, (int)Math.Round(image.Height * ratio));
			}
			var result = new Bitmap(width, height);
			using (var graphics = Graphics.FromImage(result))
			using (var attributes = new ImageAttributes())
			{
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				// Sampling stays inside the picture, so its edges keep their opacity: mirrored beyond the
				// border (GDI+), and taken from half a pixel in (libgdiplus enlarging).
				attributes.SetWrapMode(WrapMode.TileFlipXY);
				float inX = image.Width > 1 ? 0.5f : 0, inY = image.Height > 1 ? 0.5f : 0;
				graphics.DrawImage(image, new Rectangle(0, 0, width, height), inX, inY, image.Width - 2 * inX, image.Height - 2 * inY, GraphicsUnit.Pixel, attributes);
			}
			return result;
		}

		/// <summary>
		/// Rotates clockwise by angle degrees (negative: anti clockwise) around the centre. With
		/// mode "Resize canvas" the canvas grows to hold the whole rotated image; otherwise ("Crop
		/// image") it keeps the original size and the corners are cut off. Uncovered parts are
		/// filled with backgroundColor (Color.Empty leaves them transparent).
		/// </summary>
		public static Image RotateImage(Image image, int angle, string mode, Color backgroundColor)
		{
			int width = image.Width;
			int height = image.Height;
			if (string.Equals(mode, "Resize canvas", StringComparison.OrdinalIgnoreCase))
			{
				double radians = angle * Math.PI / 180;
				double cos = Math.Abs(Math.Cos(radians));
				double sin = Math.Abs(Math.Sin(radians));
				width = (int)Math.Round(image.Width * cos + image.Height * sin);
				height = (int)Math.Round(image.Width * sin + image.Height * cos);
			}
			var result = new Bitmap(width, height);
			using (var graphics = Graphics.FromImage(result))
			{
				graphics.Clear(backgroundColor == Color.Empty ? Color.Transparent : backgroundColor);
				graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
				graphics.TranslateTransform(width / 2f, height / 2f);
				graphics.RotateTransform(angle);
				graphics.DrawImage(image, -image.Width / 2f, -image.Height / 2f, image.Width, image.Height);
			}
			return result;
		}

		/// <summary>
		/// Saves in the format that the file's extension names (CUtils.Extension2ImageFormat).
		/// </summary>
		public static void SaveImage(Image image, string fileName)
		{
			image.Save(fileName, CUtils.Extension2ImageFormat(fileName));
		}
	}
}
