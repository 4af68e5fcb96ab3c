using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// A panel drawn as a rounded card in Fill, Card by default; the corners take the parent's colour.
/// Fill is the panel's BackColor, so the labels on it take the card's colour.
/// </summary>
internal sealed class WinterCard : Panel
{
 internal Color Fill { get { return BackColor; } set { BackColor=value; } }

 internal WinterCard() { DoubleBuffered = true; BackColor = ClassicUi.Card; }

 protected override void OnPaint(PaintEventArgs e)
 {
  Graphics g = e.Graphics;
  g.Clear(Parent==null?ClassicUi.Paper:Parent.BackColor);
  g.SmoothingMode=SmoothingMode.AntiAlias;
  using (var path=ClassicUi.Round(new Rectangle(0,0,Width-1,Height-1),12)) using(Brush b=new SolidBrush(BackColor)) using(Pen p=new Pen(Color.FromArgb(40,60,96))) { g.FillPath(b,path); g.DrawPath(p,path); }
 }
}
