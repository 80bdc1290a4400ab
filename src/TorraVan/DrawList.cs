/*
 * Keeps the drawn shapes in list order, which is also paint order, so later items appear on top.
 * Hit tests scan the whole list and keep the last match, which is the topmost shape. Drawing
 * paints the shapes first and the selection marks after them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Windows.Forms;

namespace TorraVan
{
    public class DrawList : List<DrawBase>
    {
        System.Windows.Forms.Control m_Owner;
        public DrawList(System.Windows.Forms.Control owner)
        {
            m_Owner = owner;
        }

        /// <summary>
        /// Returns the last shape whose Near accepts the point and sets ID to its index, or returns
        /// null and sets ID to -1 when none does.
        /// </summary>
        internal DrawBase GetNear(int x, int y, ref int ID)
        {
            int near = -1;
            for (int i = 0; i < this.Count; i++)
            {
                if (!this[i].Near(x, y))
                    continue;

                near = i;
            }

            ID = near;
            if (near == -1)
                return null;
            else
                return this[near];
        }

        internal void SelectedOne()
        {
            foreach (DrawBase d in this)
            {
                d.IsSelected = false;
            }
        }

        /// <summary>
        /// Selects the topmost shape under the point without clearing other selections; a miss
        /// clears every selection.
        /// </summary>
        internal void SelectedOne(int x, int y)
        {
            int near = -1;
            for (int i = 0; i < this.Count; i++)
            {
                if (!this[i].Near(x, y))
                    continue;

                near = i;
            }

            if (near == -1)
            {
                this.SelectedOne();
                return;
            }

            this[near].IsSelected = true;
        }


        internal void Draw(Graphics g)
        {
            foreach (DrawBase d in this)
            {
                d.Draw(g);
            }

        }

        /// <summary>
        /// Only shapes whose bounds meet rect are painted. The second pass puts selection marks
        /// above every shape, not just above those painted before it.
        /// </summary>
        internal void Draw(Graphics g, Rectangle rect)
        {
            foreach (DrawBase d in this)
            {
                if (!rect.IntersectsWith(d.GetBound()))
                    continue;

                d.Draw(g);
            }

            foreach (DrawBase d in this)
            {
                if (!rect.IntersectsWith(d.GetBound()))
                    continue;
                if (!d.IsSelected)
                    continue;

                d.DrawSelected(g);
            }
        }

        internal List<DrawBase> GetObjs(DrawObjType type)
        {
            List<DrawBase> list = new List<DrawBase>();
            foreach (DrawBase d in this)
            {
                // Matches by substring of the full type name, so an enum name contained in several
                // type names selects all of those types.
                if (d.GetType().ToString().Contains(type.ToString()))
                    list.Add(d);
            }
            return list;
        }

        internal void ResizeControls(int w, int h)
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].ResizeControl(w, h);
            }
        }
    }
}
