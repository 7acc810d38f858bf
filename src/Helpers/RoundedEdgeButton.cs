/*
 * A flat button that draws a rounded outline over its normal painting and clips itself to that
 * outline on every paint. The constructor sets the hover and pressed colors. The outer outline is
 * drawn with a thin BorderColor pen, and an inner outline uses BorderSize as its pen width.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AlnoRel.Helpers
{
    internal sealed class RoundedEdgeButton : Button
    {
        /// <summary>
        /// BorderSize is still 0 when the constructor copies it into FlatAppearance.BorderSize, so
        /// later changes affect only the inner outline's pen width.
        /// </summary>
        public int BorderSize;
        public Color BorderColor = Color.FromArgb(255, Color.FromArgb(2062547));
        /// <summary>
        /// These edge positions are recalculated on each paint from the current size.
        /// </summary>
        private int _top;//start position of border
        private int _left;
        private int _right;
        private int _bottom;
        public RoundedEdgeButton()
        {
            this.FlatStyle = FlatStyle.Flat;
            this.BackColor = Color.White;
            this.FlatAppearance.BorderSize = BorderSize;
            this.ForeColor = Color.White;
            this.FlatAppearance.MouseDownBackColor = Color.FromArgb(179, 62, 00);
            this.FlatAppearance.MouseOverBackColor = Color.FromArgb(217, 76, 00);
        }
        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            //outer edge
            using Pen edgePen = new Pen(BorderColor);
            using GraphicsPath edgePath = new GraphicsPath();
            _top = 1;//width of outline
            _left = 1;
            _right = this.Width - 1;
            _bottom = this.Height - 1;

            // Each corner is a 10 by 10 arc. For a 100 by 40 button, _right is 99 and _bottom is
            // 39, so the top-right arc starts at x 89 and the bottom arcs start at y 29.
            edgePath.AddArc(_left, _top, 10, 10, 180, 90);
            edgePath.AddArc(_right - 10, _top, 10, 10, 270, 90);
            edgePath.AddArc(_right - 10, _bottom - 10, 10, 10, 0, 90);
            edgePath.AddArc(_left, _bottom - 10, 10, 10, 90, 90);
            edgePath.CloseAllFigures();

            pevent.Graphics.DrawPath(edgePen, edgePath);

            //inner edge
            using Pen innerEdgePen = new Pen(BorderColor, BorderSize);
            using GraphicsPath innerEdgePath = new GraphicsPath();

            innerEdgePath.AddArc(_left + 1 + 1, _top + 1, 10, 10, 180, 100);
            innerEdgePath.AddArc(_right - 10 - 1 - 2, _top + 1, 10, 10, 270, 90);
            innerEdgePath.AddArc(_right - 10 - 1 - 2, _bottom - 10 - 1 - 1, 10, 10, 0, 90);
            innerEdgePath.AddArc(_left + 1 + 1, _bottom - 10 - 1, 10, 10, 95, 95);

            pevent.Graphics.DrawPath(innerEdgePen, innerEdgePath);
            // The outer path becomes the button's region on every paint, so drawing and clicks
            // outside the rounded corners are cut off.
            this.Region = new Region(edgePath);
        }
    }
}
