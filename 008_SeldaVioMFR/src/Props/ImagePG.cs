/*
 * Reads an item's image metadata each time it is set up, and exposes it as read-only values.
 * onInitValues rejects folders, unsupported extensions and missing files. Otherwise it loads the
 * image, stores its size, resolution, format, bit depth and frame count, and disposes it. Any
 * failure is kept in mImageException, and while it is set, every key returns that exception
 * instead of a value. SetValue throws, and Apply and OnPreviewStarted do nothing, since none of
 * these values can be edited.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace SeldaVio.MFR.Props
{
	/// <summary>
	/// Summary description for ImagePG.
	/// </summary>
	public class ImagePG : PropGroup
	{
		/// <summary>
		/// Null means the metadata fields below hold valid values.
		/// </summary>
		private Exception mImageException;

		private int mWid, mHig;
		private float mHorizontalResolution, mVerticalResolution;
		private ImageFormat mImageFormat;
		private int mBitDepth;
		private int mFrameCnt;

		protected override void onInitValues()
		{
			Image I = null;
			this.mImageException = null;

			if (this.mRI.IsFolder) 
			{
				this.mImageException = new Exception("Image data not valid for folders");
				return;
			}

			if (!IsValidExt()) 
			{
				this.mImageException = new Exception("Image format not supported. Supported formats are JPEG, GIF, BMP, PNG, TIF, ICO, WMF, EMF");
				return;
			}

			if (!mRI.Exists) 
			{
				// Uses the base group's not-found exception.
				mImageException = RenameItemNotFoundException;
				return;
			}

			try
			{
				I = Image.FromFile(this.mRI.FullPath);
			}
			catch
			{
				// Any load failure is reported the same way, without the original exception's
				// detail.
				this.mImageException = new Exception("Invalid image file");
				return;
			}

			this.mWid = I.Width;
			this.mHig = I.Height;
			this.mHorizontalResolution = I.HorizontalResolution;
			this.mVerticalResolution = I.VerticalResolution;
			this.mImageFormat = I.RawFormat;
			this.mBitDepth = GetBitDepth(I.PixelFormat);
			// Frames are counted along the first frame dimension, for example the frames of an
			// animated GIF or the pages of a multi-page TIFF.
			System.Drawing.Imaging.FrameDimension FrameDimension = 
				new System.Drawing.Imaging.FrameDimension(I.FrameDimensionsList[0]);
			this.mFrameCnt = I.GetFrameCount(FrameDimension);
			I.Dispose();
		}

		/// <summary>
		/// Maps a pixel format to bits per pixel. Formats not listed, such as 1bpp indexed, give 0.
		/// </summary>
		private static int GetBitDepth(PixelFormat f)
		{
			if (f == PixelFormat.Format16bppArgb1555 ||
				f == PixelFormat.Format16bppGrayScale ||
				f == PixelFormat.Format16bppRgb555 ||
				f == PixelFormat.Format16bppRgb565) return 16;
			if (f == PixelFormat.Format24bppRgb) return 24;
			if (f == PixelFormat.Format32bppArgb ||
				f == PixelFormat.Format32bppPArgb ||
				f == PixelFormat.Format32bppRgb) return 32;
			if (f == PixelFormat.Format48bppRgb) return 48;
			if (f == PixelFormat.Format4bppIndexed) return 4;
			if (f == PixelFormat.Format64bppArgb ||
				f == PixelFormat.Format64bppPArgb) return 64;
			if (f == PixelFormat.Format8bppIndexed) return 8;
			return 0;
		}

		private bool IsValidExt()
		{
			string Ext;

			// The extension is upper-cased, so ".jpg" and ".JPG" both pass.
			Ext = System.IO.Path.GetExtension(mRI.FullPath).ToUpper();

			if (Ext == ".JPG" ||
				Ext == ".BMP" ||
				Ext == ".GIF" ||
				Ext == ".JPEG" ||
				Ext == ".JPE" ||
				Ext == ".WMF" ||
				Ext == ".EMF" ||
				Ext == ".ICO" ||
				Ext == ".ICON" ||
				Ext == ".PNG" ||
				Ext == ".TIFF" ||
				Ext == ".TIF") return true; else return false;
		}

		public override void OnPreviewStarted()
		{

		}

		private bool Valid
		{
			get
			{
				return (mImageException == null);
			}
		}

		public override object GetInitialValue(string PropertyKey)
		{
			if (PropertyKey == null) throw new ArgumentNullException("Value");
			// "Error" returns the stored exception, or null when the data is valid. When the data
			// is invalid, every other key also returns the exception.
			if (PropertyKey == "Error" || !Valid) return mImageException;
			if (PropertyKey == "Format") return GetImageFormatName(mImageFormat);
			if (PropertyKey == "Width") return this.mWid;
			if (PropertyKey == "Height") return this.mHig;
			if (PropertyKey == "HorzRes") return this.mHorizontalResolution;
			if (PropertyKey == "VertRes") return this.mVerticalResolution;
			if (PropertyKey == "BitDepth") return this.mBitDepth;
			if (PropertyKey == "Frames") return this.mFrameCnt;
			throw new NotSupportedException();
		}

		/// <summary>
		/// Compares the Guid values, so any ImageFormat instance with the same Guid matches, not
		/// only the static instances.
		/// </summary>
		private static string GetImageFormatName(ImageFormat format)
		{
			if (format.Guid == ImageFormat.Bmp.Guid) return "Bitmap";
			if (format.Guid == ImageFormat.Emf.Guid) return "EMF";
			if (format.Guid == ImageFormat.Exif.Guid) return "EXIF";
			if (format.Guid == ImageFormat.Gif.Guid) return "GIF";
			if (format.Guid == ImageFormat.Icon.Guid) return "Icon";
			if (format.Guid == ImageFormat.Jpeg.Guid) return "JPEG";
			if (format.Guid == ImageFormat.Png.Guid) return "PNG";
			if (format.Guid == ImageFormat.Tiff.Guid) return "TIFF";
			if (format.Guid == ImageFormat.Wmf.Guid) return "WMF";
			return "Unknown";
		}

		public override object GetValue(string PropertyKey)
		{
			return GetInitialValue(PropertyKey);
		}

		public override void SetValue(string PropertyKey, object Value)
		{
			throw new NotSupportedException();
		}

		public override void Apply()
		{

		}
	}
}
