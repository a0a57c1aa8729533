/*
 * Reads basic facts about a picture (size, resolution, format, bit depth and frame count) from the
 * image file once during init, and serves them as read-only properties. onInit either fills the
 * fields or stores an exception saying why it could not. Every later read checks that exception
 * first, and SetValue always throws.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SeldaVio.MFR.Filters.PropertyGroups.Image
{
  public class ImagePG : SeldaVio.MFR.Props.PropertyGroup
  {
    /// <summary>
    /// Null after a successful load; otherwise this is the reason returned in place of every
    /// property value.
    /// </summary>
    private System.Exception mImageException;
    private int mWid;
    private int mHig;
    private float mHorizontalResolution;
    private float mVerticalResolution;
    private ImageFormat mImageFormat;
    private int mBitDepth;
    private int mFrameCnt;

    protected override void onInit()
    {
      System.Drawing.Image image = null;
      mImageException = null;
      // The checks run in this order, so a folder reports the folder error even if its name has an
      // image extension, and a missing file is reported only after the extension check passes.
      if(mRenameItem.IsFolder)
      {
        mImageException = new Exception("Image data not valid for folders");
        return;
      }

      if(!IsValidExt())
      {
        mImageException = new Exception("Image format not supported. Supported formats are JPEG, GIF, BMP, PNG, TIF, ICO, WMF, EMF");
        return;
      }

      if(!mRenameItem.Exists)
      {
        mImageException = SeldaVio.MFR.Props.PropertyGroup.RenameItemNotFoundException;
        return;
      }

      // Any load failure, whatever its cause, is reported as the same "Invalid image file" error.
      try
      {
        image = System.Drawing.Image.FromFile(mRenameItem.FullPath);
      }
      catch
      {
        mImageException = new Exception("Invalid image file");
        return;
      }

      mWid = image.Width;
      mHig = image.Height;
      mHorizontalResolution = image.HorizontalResolution;
      mVerticalResolution = image.VerticalResolution;
      mImageFormat = image.RawFormat;

      mBitDepth = GetBitDepth(image.PixelFormat);
      // The frame count uses the image's first frame dimension, which gives the animation frames
      // of a GIF or the pages of a multi-page TIFF.
      FrameDimension dimension = new FrameDimension(image.FrameDimensionsList[0]);
      mFrameCnt = image.GetFrameCount(dimension);

      // All values are copied into fields before disposal, so the image file is not kept locked
      // after init.
      image.Dispose();
    }

    private static int GetBitDepth(PixelFormat f)
    {
      if(f == PixelFormat.Format16bppArgb1555 || f == PixelFormat.Format16bppGrayScale || f == PixelFormat.Format16bppRgb555 || f == PixelFormat.Format16bppRgb565)
        return 16;

      if(f == PixelFormat.Format24bppRgb)
        return 24;

      if(f == PixelFormat.Format32bppArgb || f == PixelFormat.Format32bppPArgb || f == PixelFormat.Format32bppRgb)
        return 32;

      if(f == PixelFormat.Format48bppRgb)
        return 48;

      if(f == PixelFormat.Format4bppIndexed)
        return 4;

      if(f == PixelFormat.Format64bppArgb || f == PixelFormat.Format64bppPArgb)
        return 64;

      if(f == PixelFormat.Format8bppIndexed)
        return 8;

      // Pixel formats not listed here, for example 1 bpp indexed, report 0.
      return 0; // unknown
    }

    private bool IsValidExt()
    {
      // Upper-casing makes the comparison case-insensitive; a path with no extension gives an
      // empty string and is rejected.
      string fileExt = Path.GetExtension(mRenameItem.FullPath).ToUpper();
      if(fileExt == ".JPG" || fileExt == ".BMP" || fileExt == ".GIF" || fileExt == ".JPEG" || fileExt == ".JPE" || fileExt == ".WMF" || fileExt == ".EMF" || fileExt == ".ICO" || fileExt == ".ICON" || fileExt == ".PNG" || fileExt == ".TIFF" || fileExt == ".TIF")
        return true;
      return false;
    }

    public override void OnPreviewStarted()
    {
       
    }

    private bool Valid
    {
      get { return mImageException == null ? true : false; }
    }

    public override object GetInitialValue(string pPropertyKey)
    {
      if(pPropertyKey == null)
        throw new ArgumentNullException("Value");

      // "Error" returns the stored exception, which is null when the image is valid. Any key on an
      // invalid image also returns the exception instead of throwing, while an unknown key on a
      // valid image throws NotSupportedException.
      if(pPropertyKey == "Error" || !Valid)
        return mImageException;

      if(pPropertyKey == "Format")
      {
        return  GetImageFormatName(mImageFormat);
      }

      if(pPropertyKey == "Width")
        return mWid;

      if(pPropertyKey == "Height")
        return mHig;

      if(pPropertyKey == "HorzRes")
        return mHorizontalResolution;

      if(pPropertyKey == "VertRes")
        return mVerticalResolution;

      if(pPropertyKey == "BitDepth")
        return mBitDepth;

      if(pPropertyKey == "Frames")
        return mFrameCnt;

      throw new NotSupportedException();
    }

    private static string GetImageFormatName(ImageFormat format)
    {
      // Formats are matched by Guid, so the RawFormat read from the file need not be the same
      // object as the static ImageFormat values.
      if(format.Guid == ImageFormat.Bmp.Guid)
        return "Bitmap";
      if(format.Guid == ImageFormat.Emf.Guid)
        return "EMF";
      if(format.Guid == ImageFormat.Exif.Guid)
        return "EXIF";
      if(format.Guid == ImageFormat.Gif.Guid)
        return "GIF";
      if(format.Guid == ImageFormat.Icon.Guid)
        return "Icon";
      if(format.Guid == ImageFormat.Jpeg.Guid)
        return "JPEG";
      if(format.Guid == ImageFormat.Png.Guid )
        return "PNG";
      if(format.Guid == ImageFormat.Tiff.Guid)
        return "TIFF";
      if(format.Guid == ImageFormat.Wmf.Guid)
        return "WMF";
      return "Unknown";
    }

    public override object GetValue(string PropertyKey)
    {
      // Values never change after init, so the preview value always equals the initial one.
      return GetInitialValue(PropertyKey);
    }

    public override void SetValue(string PropertyKey,object Value)
    {
      throw new NotSupportedException();
    }

    public override void Apply() { }
  }
}
