using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

internal sealed class WinterProgress : Control
{
 int value;
 /// <summary>
 /// Clamped to 0–100, so the fill never runs past the track.
 /// </summary>
 internal int Value { get { return value; } set { this.value=Math.Max(0,Math.Min(100,value)); Invalidate(); } }
 internal WinterProgress() { SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true); BackColor=ClassicUi.Card; }
 protected override void OnPaint(PaintEventArgs e)
 {
  Graphics g = e.Graphics;
  // Clearing to the parent colour makes the corners outside the rounded track match the
  // surroundings.
  g.Clear(Parent==null?ClassicUi.Paper:Parent.BackColor);
  g.SmoothingMode=SmoothingMode.AntiAlias;
  using (var track=ClassicUi.Round(new Rectangle(0,0,Width-1,Height-1),Height/2)) using(Brush b=new SolidBrush(ClassicUi.Card)) g.FillPath(b,track);
  // The fill uses the track width minus 4 px: a 204 px control at 50 gives w=100. Widths under 2
  // px leave only the empty track.
  int w=Math.Max(0,(Width-4)*value/100); if(w<2) return;
  using (var fill=ClassicUi.Round(new Rectangle(2,2,w,Height-4),(Height-4)/2))
   using(LinearGradientBrush b=new LinearGradientBrush(new Rectangle(2,2,w,Height-4),ClassicUi.Blue,ClassicUi.Ice,0f)) g.FillPath(b,fill);
 }
}
