/*
 * A Button subclass that lets the base class paint first and then whites out two areas: the part
 * outside a large quarter-ellipse and the part inside a smaller one. It outlines the band between
 * them in black, so the button shows as a curved quarter-ring. Only the drawing changes, and the
 * clickable area stays the full rectangle.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace CommonClassLib
{
    /// <summary>
    /// 自定义按键
    /// </summary>
    public class tButton : Button
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            // Doubling the size centres arc1's ellipse on the control's bottom-right corner, with
            // radii equal to the control's width and height; its quarter from 180 to 270 degrees
            // runs from the bottom-left corner to the top-right corner.
            int width = this.Size.Width * 2;
            int height = this.Size.Height * 2;
            Rectangle arc1 = new Rectangle(0, 0, width, height);
            // arc2 shares that centre with half the radii, e.g. a 100×40 button gives an inner
            // quarter from (50, 40) to (100, 20).
            Rectangle arc2 = new Rectangle(width / 4, height / 4, width / 2, height / 2);
            Point upLine1 = new Point(width / 2, 0);
            Point upLine2 = new Point(width / 2, height / 4);
            Point downLine1 = new Point(width / 4, height / 2);
            Point downLine2 = new Point(0, height / 2);
            base.OnPaint(e);
            GraphicsPath path1 = new GraphicsPath();
            GraphicsPath path2 = new GraphicsPath();
            //为了使button左上角变成弧线，必须在弧线的外部填充矩形部分，否则button将是直角矩形
            path1.AddArc(arc1, 180, 90);
            path1.AddLine(0, 0, width / 2, 0);
            path1.AddLine(0, 0, 0, height / 2);
            Region region1 = new Region(path1);//外，第一个填充区域
            e.Graphics.FillRegion(new SolidBrush(Color.White), region1);
            // The inner path closes along the bottom and right edges, so the filled region is the
            // sector between the inner arc and the bottom-right corner.
            path2.AddArc(arc2, 180, 90);
            path2.AddLine(width / 4, height / 2, width / 2, height / 2);
            path2.AddLine(width / 2, height / 2, width / 2, height / 4);
            Region region2 = new Region(path2);//内，第二个填充区域
            e.Graphics.FillRegion(new SolidBrush(Color.White), region2);
            //填充用于勾勒菱角形button的边缘
            e.Graphics.DrawArc(new Pen(new SolidBrush(Color.Black)), arc1, 180, 90);
            // The two straight lines close the outline of the band: one runs down the right edge
            // from the top to the inner arc, the other runs along the bottom edge from the inner
            // arc to the left edge.
            e.Graphics.DrawLine(new Pen(new SolidBrush(Color.Black)), upLine1, upLine2);
            e.Graphics.DrawArc(new Pen(new SolidBrush(Color.Black)), arc2, 180, 90);
            e.Graphics.DrawLine(new Pen(new SolidBrush(Color.Black)), downLine1, downLine2);
            e.Dispose();
        }
    }
}
