/*
 * Measures and draws text with GDI DrawText rather than GDI+. Each routine gets a DC (the
 * measuring ones use the screen DC when graphics is null), selects an HFONT made from the Font,
 * calls DrawText, then selects the old font back, deletes the HFONT and releases the DC, in that
 * order. DrawReverseString instead draws upside down with GDI+.
 */
using System;
using System.Drawing;
using SeldaVio.MEX.Utils.Win32;

namespace SeldaVio.MEX.Utils.Text
{
	internal class TextUtil
	{
		private TextUtil()
		{
		}

		public static System.Drawing.Size GetTextSize
			(System.Drawing.Graphics graphics, string text, System.Drawing.Font font)
		{
			IntPtr hdc = IntPtr.Zero;

			if (graphics != null)
				hdc = graphics.GetHdc();
			else
				hdc = WindowsAPI.GetDC(IntPtr.Zero);

			IntPtr hFont = font.ToHfont();
			IntPtr old = WindowsAPI.SelectObject(hdc, hFont);

			RECT rc = new RECT();
			rc.left = rc.right = rc.top = rc.bottom = 0;

			WindowsAPI.DrawText(hdc, text, text.Length, 
				ref rc, DrawTextFormatFlags.DT_SINGLELINE | DrawTextFormatFlags.DT_CALCRECT);

			WindowsAPI.SelectObject(hdc, old);
			WindowsAPI.DeleteObject(hFont);

			if (graphics != null)
				graphics.ReleaseHdc(hdc);
			else
				WindowsAPI.ReleaseDC(IntPtr.Zero, hdc);
			
			return new System.Drawing.Size(rc.right - rc.left, rc.bottom - rc.top);
		}

		/// <summary>
		/// Starts from the caller's rectangle and flags, so for example a DT_WORDBREAK measure
		/// keeps the given width; the result is returned, and rc is left unchanged.
		/// </summary>
		public static System.Drawing.Size GetTextSize
			(System.Drawing.Graphics graphics, string text, System.Drawing.Font font, 
			ref System.Drawing.Rectangle rc, DrawTextFormatFlags drawFlags)
		{
			IntPtr hdc = IntPtr.Zero;

			if (graphics != null)
				hdc = graphics.GetHdc();
			else
				hdc = WindowsAPI.GetDC(IntPtr.Zero);

			IntPtr hFont = font.ToHfont();
			IntPtr old = WindowsAPI.SelectObject(hdc, hFont);

			RECT rc1 = new RECT();
			rc1.left = rc.Left;
			rc1.right = rc.Right;
			rc1.top = rc.Top;
			rc1.bottom = rc.Bottom;

			WindowsAPI.DrawText(hdc, text, text.Length, ref rc1, drawFlags);

			WindowsAPI.SelectObject(hdc, old);
			WindowsAPI.DeleteObject(hFont);

			if (graphics != null)
				graphics.ReleaseHdc(hdc);
			else
				WindowsAPI.ReleaseDC(IntPtr.Zero, hdc);
			
			return new System.Drawing.Size(rc1.right - rc1.left, rc1.bottom - rc1.top);
		}

		public static void DrawText(Graphics graphics, string text, Font font,
			System.Drawing.Rectangle rect)
		{
			IntPtr hdc = graphics.GetHdc();
			IntPtr hFont = font.ToHfont();
			IntPtr old = WindowsAPI.SelectObject(hdc, hFont);

			WindowsAPI.SetBkMode(hdc, BackgroundMode.TRANSPARENT);

			RECT rc = new RECT();
			rc.left = rect.Left;
			rc.top = rect.Top;
			rc.right = rc.left + rect.Width;
			rc.bottom = rc.top + rect.Height;

			// DT_WORD_ELLIPSIS cuts the text at a word and adds an ellipsis when it is wider than
			// rect.
			WindowsAPI.DrawText(hdc, text, text.Length, ref rc, 
				DrawTextFormatFlags.DT_SINGLELINE | DrawTextFormatFlags.DT_LEFT
				| DrawTextFormatFlags.DT_WORD_ELLIPSIS);

			WindowsAPI.SelectObject(hdc, old);
			WindowsAPI.DeleteObject(hFont);
			graphics.ReleaseHdc(hdc);
		}

		public static void DrawReverseString(System.Drawing.Graphics g, string drawText, 
			System.Drawing.Font drawFont, System.Drawing.Rectangle drawRect, 
			System.Drawing.Brush drawBrush, System.Drawing.StringFormat drawFormat)
		{
			// The container confines the transform, so EndContainer restores g's earlier state.
			System.Drawing.Drawing2D.GraphicsContainer c = g.BeginContainer();
			
			// Translating by (2L+W, 2T+H) then rotating 180 degrees maps (x,y) to (2L+W-x,
			// 2T+H-y), so drawRect lands on itself upside down; with L=10, W=20, x=10 goes to 30.
			g.TranslateTransform(drawRect.Left * 2 + drawRect.Width, 
				drawRect.Top * 2 + drawRect.Height);
			g.RotateTransform(180);
			g.DrawString(drawText, drawFont, drawBrush, drawRect, drawFormat);
			
			g.EndContainer(c);
		}

	}
}
