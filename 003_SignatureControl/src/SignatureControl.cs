using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace SignatureControl {

/// <summary>
/// UserControl that implements all code functionality of Signature Control
/// </summary>
public class SignatureControl : System.Windows.Forms.UserControl
{
	private System.ComponentModel.IContainer components = null;

	//Signature surface and signature bitmap
	private Graphics	_signatureSurface;
	private Bitmap		_bitmap;

	// signature and PEN  attributes
	public Color		signColor = Color.Black;
	public int			signWidth = 1;

	//stylus captured or not flag
	private bool		_stylusCaptured;

	// Old X and Y coordinates
	private int			_oldX;
	private int			_oldY;

	public SignatureControl()
	{
		InitializeComponent();
		InitializeGraphics();
	}
	// initialize signature surface and bitmap by clearing them with white color
	private void InitializeGraphics() {
		_stylusCaptured = false;
		// Recreating the bitmap on every resize discards any signature drawn so far; a zero width
		// or height makes the Bitmap constructor throw.
		if (_signatureSurface != null) _signatureSurface.Dispose();
		if (_bitmap != null) _bitmap.Dispose();
		_bitmap = new Bitmap(this.Size.Width, this.Size.Height);
		if (_bitmap != null) {
			_signatureSurface =Graphics.FromImage(_bitmap);
			if (_signatureSurface != null) {
				_signatureSurface.FillRectangle(Brushes.White, 0, 0, this.Size.Width, this.Size.Height);
			}
		}
	}

	// when the user control resizing, call the InitialGraphics
	protected override void OnResize(System.EventArgs e)
	{
		InitializeGraphics();
		base.OnResize(e);
	}

	// when the user control paints, draw the bitmap and then call the base OnPaint
	protected override void OnPaint(PaintEventArgs e)
	{
		if (_bitmap != null) {
			// The bitmap is drawn unscaled at the origin, so it must match the control size, which
			// OnResize keeps.
			e.Graphics.DrawImage(_bitmap, 0, 0);
		}
		base.OnPaint(e);
	}

	// when mouse down, set the _stylusCaptured true, to  start recording the line position
	protected override void OnMouseDown(MouseEventArgs e)
	{
		_stylusCaptured = true;
		// Seeding the start point here makes the first move segment begin where the button went
		// down, not at the last stroke's end.
		_oldX = e.X;
		_oldY = e.Y;
		base.OnMouseDown(e);
	}

	// when mouse up, set the _stylusCaptured false, to stop recording the line position
	protected override void OnMouseUp(MouseEventArgs e)
	{
		_stylusCaptured = false;
		base.OnMouseUp(e);
	}

	// most important code where we will rendering the signature lines on the surface and bitmap
	protected override void OnMouseMove(MouseEventArgs e)
	{
		if (_stylusCaptured) {
			int x = e.X;
			int y = e.Y;
			if (_signatureSurface != null) {
				Pen signPen = new Pen(signColor, signWidth);
				_signatureSurface.DrawLine(signPen, _oldX, _oldY, x, y);
				signPen.Dispose();
			}
			//set the render Rectangle invalid state
			Invalidate(new Rectangle(Math.Min(x, _oldX),
					Math.Min(y, _oldY),
					Math.Abs(_oldX - x) + 1,
					Math.Abs(_oldY - y) + 1));
			// Each move draws from the previous point, so strokes are chained segments; the point
			// is only advanced while captured.
			_oldX = x;
			_oldY = y;
		}
		base.OnMouseMove(e);
	}

	// Clear surface and bitmap with white color, only reset the surface
	public void Clear() {
		if (_signatureSurface != null) {
			// Only the surface is filled; the bitmap behind it is the same object, so the saved
			// image is wiped too.
			_signatureSurface.FillRectangle(Brushes.White, 0, 0, this.Size.Width, this.Size.Height);
			this.Invalidate();
		}
	}

	// save signature bitmap to a file in the given image format
	public void Save(string path, ImageFormat pic) {
		if (_bitmap != null && path != null && path != "") {
			// An empty or null path is silently ignored and nothing is written.
			_bitmap.Save(path, pic);
		}
	}

	protected override void Dispose(bool disposing) {
		if( disposing && components != null) {
			components.Dispose();
		}
		if (disposing && _signatureSurface != null) {
			_signatureSurface.Dispose();
			_bitmap.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent() {
		this.SuspendLayout();
		this.AutoScaleDimensions = new System.Drawing.SizeF(96f, 96f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		this.Name = "SignatureControl";
		this.ResumeLayout(false);
	}

}


}
