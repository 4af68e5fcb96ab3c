using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

/// <summary>
/// A rounded button in BackColor. A SideItem is a sidebar row on Navy, left-aligned, and a
/// Selected one is highlighted; a disabled button is drawn dimmed.
/// </summary>
internal sealed class ClassicButton : Button
{
 internal bool SideItem, Selected;

 internal ClassicButton() { SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true); FlatStyle=FlatStyle.Flat; ForeColor=Color.White; Cursor=Cursors.Hand; }

 protected override void OnPaint(PaintEventArgs e)
 {
  Graphics g = e.Graphics;
  g.Clear(Parent==null?ClassicUi.Paper:Parent.BackColor);
  g.SmoothingMode=SmoothingMode.AntiAlias;
  Color fill=SideItem?(Selected?Color.FromArgb(50,74,144):BackColor):(Enabled?BackColor:ClassicUi.Card);
  using (var path=ClassicUi.Round(new Rectangle(0,0,Width-1,Height-1),SideItem?11:9))
  {
   using(Brush b=new SolidBrush(fill)) g.FillPath(b,path);
   if(Selected||!SideItem) using(Pen p=new Pen(Selected?Color.FromArgb(87,132,194):Color.FromArgb(52,74,111))) g.DrawPath(p,path);
  }
  Color ink=!Enabled?ClassicUi.Muted:(SideItem&&!Selected?Color.FromArgb(203,213,225):ForeColor);
  TextFormatFlags flags=TextFormatFlags.VerticalCenter|TextFormatFlags.EndEllipsis|(SideItem?TextFormatFlags.Left:TextFormatFlags.HorizontalCenter);
  TextRenderer.DrawText(g,Text,Font,SideItem?new Rectangle(13,0,Width-18,Height):ClientRectangle,ink,flags);
 }
}
