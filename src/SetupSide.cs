using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// Navy sidebar. When ServicePanel is false it draws the four wizard steps; in both modes it draws
/// the divider, the greeting badge and the avatar.
/// </summary>
internal sealed class SetupSide : Panel
{
 int step;
 internal bool ServicePanel;

 /// <summary>
 /// Setting Step repaints, so the highlight follows it. Values outside 0–3 highlight no row.
 /// </summary>
 internal int Step { get { return step; } set { step = value; Invalidate(); } }

 readonly Bitmap avatar = ClassicUi.Art("developer-avatar");

 public SetupSide()
 {
  DoubleBuffered = true;
  BackColor = ClassicUi.Navy;
 }

 protected override void OnPaint(PaintEventArgs e)
 {
  base.OnPaint(e);
  Graphics g = e.Graphics;
  g.SmoothingMode = SmoothingMode.AntiAlias;
  using (var b = new LinearGradientBrush(ClientRectangle, Color.FromArgb(19,40,110), Color.FromArgb(15,33,92), 90f)) g.FillRectangle(b, ClientRectangle);
  if (!ServicePanel)
  {
   string[] labels = {"Hoş geldin", "Otel bilgileri", "Yönetici hesabı", "Kurulum"};
   for (int i=0;i<4;i++)
   {
    // Rows are 43 px tall on a 53 px pitch, so the fourth row spans y=185 to 228.
    int y=26+i*53;
    var r=new Rectangle(18,y,Width-36,43);
    if(i==step) using(var path=ClassicUi.Round(r,11))
    {
     using(Brush sb=new SolidBrush(Color.FromArgb(50,74,144))) using(Pen p=new Pen(Color.FromArgb(87,132,194)))
     {
      g.FillPath(sb,path);
      g.DrawPath(p,path);
     }
    }
    TextRenderer.DrawText(g,(i+1).ToString("00"),ClassicUi.Font(8.5f,true),new Rectangle(31,y,25,43),i==step?ClassicUi.Ice:ClassicUi.Muted,TextFormatFlags.VerticalCenter|TextFormatFlags.NoPadding);
    TextRenderer.DrawText(g,labels[i],ClassicUi.Font(8.2f,i==step),new Rectangle(65,y,Width-78,43),i==step?Color.White:Color.FromArgb(203,213,225),TextFormatFlags.VerticalCenter|TextFormatFlags.NoPadding);
   }
  }
  // The divider, badge and avatar are placed from the bottom edge, so they move with the panel
  // height.
  using(Pen p=new Pen(Color.FromArgb(51,77,139))) g.DrawLine(p,24,Height-192,Width-24,Height-192);
  var badge=new Rectangle(23,Height-173,Width-46,28);
  using(var path=ClassicUi.Round(badge,8)) {
   using(Brush b=new SolidBrush(Color.FromArgb(29,48,71))) using(Pen p=new Pen(Color.FromArgb(52,74,111)))
   {
    g.FillPath(b,path);
    g.DrawPath(p,path);
   }
  }
  TextRenderer.DrawText(g,ServicePanel?"Her şey kontrolünde.":"Hey, hoş geldin!",ClassicUi.Font(8f,true),badge,ClassicUi.Ice,TextFormatFlags.HorizontalCenter|TextFormatFlags.VerticalCenter|TextFormatFlags.NoPadding);
  if (avatar != null)
  {
   // Nearest-neighbour sampling with a half-pixel offset keeps the avatar's pixels sharp and
   // aligned.
   g.InterpolationMode = InterpolationMode.NearestNeighbor;
   g.PixelOffsetMode = PixelOffsetMode.Half;
   // The scale only shrinks: a 264 px tall avatar draws at 0.5, and a 100 px one stays at 100.
   float scale = Math.Min(1f, 132f / avatar.Height);
   int w = (int)(avatar.Width * scale), h = (int)(avatar.Height * scale);
   g.DrawImage(avatar, new Rectangle((Width - w) / 2, Height - h - 5, w, h));
  }
  using(Pen p=new Pen(Color.FromArgb(40,72,126))) g.DrawLine(p,Width-1,0,Width-1,Height);
 }
 /// <summary>
 /// The avatar bitmap belongs to this panel and is released with it.
 /// </summary>
 protected override void Dispose(bool disposing) { if(disposing && avatar!=null)avatar.Dispose(); base.Dispose(disposing); }
}
