/*
 * A panel that fills its client area with a two-colour linear gradient before its normal painting.
 * Setting a colour or the direction to a new value repaints the control; resize redraw is switched
 * on at creation, so the gradient stretches with the panel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ALTATEC.Common
{
	[ToolboxBitmap(typeof(GradientPanel), "GradientPanel.gif")]
	public class GradientPanel : Panel
	{
		private Color initialColor    = SystemColors.ControlLight;
		private Color finalColor      = SystemColors.ControlDark;
		private LinearGradientMode gradientMode = LinearGradientMode.ForwardDiagonal;

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// ResizeRedraw repaints the whole area on each resize, so the gradient spans the new
			// size rather than redrawing only the newly exposed strips.
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint,true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// LinearGradientBrush throws for an empty rectangle, such as a zero-height panel, so
			// painting stops here.
			if(ClientRectangle.Width <= 0 || ClientRectangle.Height <= 0)
				return;

			LinearGradientBrush brush = new LinearGradientBrush(
				ClientRectangle,InitialColor,FinalColor,GradientMode);

			e.Graphics.FillRectangle(brush,ClientRectangle);
			brush.Dispose();
			// Base painting runs after the fill, so Paint handlers draw on top of the gradient.
			base.OnPaint(e);
		}

		private void ForceChange()
		{
			this.Invalidate();
		}

		[DefaultValue(typeof(Color),"ControlLight")]
		[Description("The initial colour of the gradient.")]
		public Color InitialColor
		{
			get
			{
				return initialColor;
			}
			set
			{
				if(initialColor != value)
				{
					initialColor = value;
					ForceChange();
				}
			}
		}

		[DefaultValue(typeof(Color),"ControlDark")]
		[Description("The final colour of the gradient.")]
		public Color FinalColor
		{
			get
			{
				return finalColor;
			}
			set
			{
				if(finalColor != value)
				{
					finalColor = value;
					ForceChange();
				}
			}
		}

		[Description("The direction of the gradient.")]
		[DefaultValue(typeof(LinearGradientMode),"ForwardDiagonal")]
		public LinearGradientMode GradientMode
		{
			get
			{
				return gradientMode;
			}
			set
			{
				if(gradientMode != value)
				{
					gradientMode = value;
					ForceChange();
				}
			}
		}
	}
}
