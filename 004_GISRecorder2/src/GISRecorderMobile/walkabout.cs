/*
 * Lets the user trace a polygon by walking it: the arrow buttons set a heading, walk asks for a
 * distance on a numeric keypad and appends a vertex that far from the last one, and dontwalk
 * removes the last vertex. Vertices are world coordinates in coords, and simpletransform st maps
 * them to pixels. Each redraw goes into the off-screen bitmap screen, which Paint copies to the
 * form shifted by any drag in progress. After complete succeeds, taps on the form pick anchor
 * vertices. Once both anchors are set, ok stores anchors and vertices in global.wdata and closes
 * with OK, while cancel closes with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GISRecorder2;

namespace GISRecorderMobile
{
    public partial class walkabout : Form
    {
        /// <summary>
        /// Root image names: get_image_file adds the image directory, a slash and png. Each hi
        /// variant is shown while its button is pressed.
        /// </summary>
        string png = ".png";
        string cancel = "cancel";
        string cancelhi = "cancelhilite";
        string ok = "ok";
        string okhi = "okhilite";
        string complete = "complete";
        string completehi = "completehilite";
        string dontwalk = "dontwalk";
        string dontwalkhi = "dontwalkhilite";
        string down = "smalldownarrow";
        string downhi = "smalldownarrowhilite";
        string left = "smallleftarrow";
        string lefthi = "smallleftarrowhilite";
        string right = "smallrightarrow";
        string righthi = "smallrightarrowhilite";
        string up = "smalluparrow";
        string uphi = "smalluparrowhilite";
        string walk = "walk";
        string walkhi = "walkhilite";
        string anchor1 = "anchor1";
        string anchor1hi = "anchor1hilite";
        string anchor2 = "anchor2";
        string anchor2hi = "anchor2hilite";

        /// <summary>
        /// Arrows drawn on the plot at the current point to show the heading, as opposed to the
        /// small button images.
        /// </summary>
        string fielddown = "fieldsmalldownarrow";
        string fieldup = "fieldsmalluparrow";
        string fieldleft = "fieldsmallleftarrow";
        string fieldright = "fieldsmallrightarrow";

        /// <summary>
        /// Markers for the two anchor vertices; reset_controls reloads them on every button press.
        /// </summary>
        string circle1 = "circle1";
        string circle2 = "circle2";
        System.Drawing.Bitmap bmpcircle1 = null;
        System.Drawing.Bitmap bmpcircle2 = null;
        System.Drawing.Bitmap underneath = null;
        /// <summary>
        /// World position where the heading arrow is drawn; it normally tracks the last vertex in
        /// coords.
        /// </summary>
        coord spot = new coord(0.0,0.0,0.0);
        coord startcoord = new coord();
        /// <summary>
        /// Set only after global.completepolygon accepts the outline; it makes
        /// draw_existing_polygon fill the shape.
        /// </summary>
        bool completed = false;
        /// <summary>
        /// Vertices in the order walked; setup_area seeds the first one, so the list starts with
        /// one entry.
        /// </summary>
        List<coord> coords = new List<coord>();
        enum direction {up,down,left,right};
        simpletransform st = new simpletransform();
        System.Drawing.Bitmap screen = null;
        System.Drawing.Rectangle drawable_area = new Rectangle();
        System.Drawing.Size bitmap_size = new System.Drawing.Size(46, 38);//small arrow size
        /// <summary>
        /// Indexes into coords, with -1 meaning not chosen. While either one is chosen, the heading
        /// arrow is no longer drawn.
        /// </summary>
        int anchor1_index = -1;
        int anchor2_index = -1;
        direction curdir = direction.up;
        /// <summary>
        /// Drag displacement in pixels since the pen went down. Paint shifts the bitmap by it until
        /// MouseUp folds it into st.scentre.
        /// </summary>
        System.Drawing.Point mouseoffset = new Point(0,0);
        System.Drawing.Point mousestart = new Point(0, 0);
        bool pendown = false;
        /// <summary>
        /// Armed by the anchor buttons; they decide which anchor the next tap on the form assigns.
        /// </summary>
        bool search_for_anchor1 = false;
        bool search_for_anchor2 = false;

        /// <summary>
        /// The order matters: screen must exist before setup_area reads its size, and setup_area
        /// must run before the first turn_to_direction, because it sets spot and seeds coords.
        /// </summary>
        public walkabout()
        {
            InitializeComponent();
            screen=new System.Drawing.Bitmap(this.ClientRectangle.Width,this.ClientRectangle.Height);
            reset_controls();
            show_workingbitmaps();
            setup_area();
            clearscreenbitmap();
            reset_controls();
            change_picture(pictureuparrow,uphi);
            turn_to_direction(direction.up);
            // Cleared so that a caller finds a non-null value only after this form has closed
            // through ok.
            global.wdata = null;
        }
        /// <summary>
        /// Walking mode: movement and edit buttons visible; ok and the anchor buttons hidden.
        /// </summary>
        private void show_workingbitmaps()
        {

            picturedownarrow.Show();
            pictureuparrow.Show();
            pictureleftarrow.Show();
            picturerightarrow.Show();
            picturecomplete.Show();
            picturedontwalk.Show();
            picturewalk.Show();
            picturecancel.Show();
                pictureok.Hide();
                pictureanchor1.Hide();
                pictureanchor2.Hide();
        }
        /// <summary>
        /// Shows only cancel and ok and hides every other button.
        /// </summary>
        private void show_only_accept_or_cancel()
        {
            picturedownarrow.Hide();
            pictureuparrow.Hide();
            pictureleftarrow.Hide();
            picturerightarrow.Hide();
            picturecomplete.Hide();
            picturedontwalk.Hide();
            picturewalk.Hide();

            picturecancel.Show();
            pictureok.Show();
            pictureanchor1.Hide();
            pictureanchor2.Hide();
        }
        /// <summary>
        /// Shown after complete, while no anchor or only one anchor is chosen.
        /// </summary>
        private void show_only_anchor_or_cancel()
        {
            picturedownarrow.Hide();
            pictureuparrow.Hide();
            pictureleftarrow.Hide();
            picturerightarrow.Hide();
            picturecomplete.Hide();
            picturedontwalk.Hide();
            picturewalk.Hide();

            picturecancel.Show();
            pictureok.Hide();
            pictureanchor1.Show();
            pictureanchor2.Show();
        }
        /// <summary>
        /// Shown once both anchors are chosen, adding ok so the result can be accepted.
        /// </summary>
        private void show_only_anchor_or_ok_and_cancel()
        {
            picturedownarrow.Hide();
            pictureuparrow.Hide();
            pictureleftarrow.Hide();
            picturerightarrow.Hide();
            picturecomplete.Hide();
            picturedontwalk.Hide();
            picturewalk.Hide();

            picturecancel.Show();
            pictureok.Show();
            pictureanchor1.Show();
            pictureanchor2.Show();
        }
        /// <summary>
        /// Repaints the whole off-screen bitmap white and redraws the polygon; callers add the
        /// heading arrow on top afterwards.
        /// </summary>
        private void clearscreenbitmap()
        {
            Rectangle r = this.ClientRectangle;
            Brush bwhite = new SolidBrush(Color.White);
            Graphics g = System.Drawing.Graphics.FromImage(screen);
            g.FillRectangle(bwhite, r);
            draw_existing_polygon(g);
        }
        private string get_image_file(string name)
        {
            // For example, the name walk becomes ImageDir() + "/walk.png".
            string image_file=global.ImageDir()+"/"+name+png;
            return image_file;
        }
        /// <summary>
        /// Stores the new heading and redraws. The arrow appears only while no anchor is chosen.
        /// </summary>
        private void turn_to_direction(direction dir)
        {
            clearscreenbitmap();
            curdir=dir;
            if (anchor1_index<0 && anchor2_index<0) 
            {
                Point arrowpos = new Point();
                Bitmap pic = hotspot(dir, ref arrowpos);
                if (pic != null)
                {
                    Graphics g = Graphics.FromImage(screen);
                    g.DrawImage(pic, arrowpos.X, arrowpos.Y);
                }
            }
            this.Invalidate();
        }
        /// <summary>
        /// Keeps the current heading and moves the arrow to pos. spot is updated only while no
        /// anchor is chosen.
        /// </summary>
        private void turn_to_direction(coord pos)
        {
            clearscreenbitmap();
            if (anchor1_index<0 && anchor2_index<0) 
            {
                spot = pos;
                Point arrowpos = new Point();
                Bitmap pic = hotspot(curdir, ref arrowpos);
                if (pic != null)
                {
                    Graphics g = Graphics.FromImage(screen);
                    g.DrawImage(pic, arrowpos.X, arrowpos.Y);
                }
            }
            this.Invalidate();
        }
                /// <summary>
                /// Loads the field arrow for the heading and returns it, with hotspot set to the
                /// top-left corner that puts the arrow's base on spot. For example, with spot at
                /// pixel (100,200) and a 20x30 up arrow, the corner is (90,170), so the arrow sits
                /// above the point and is centred on it. The method returns null only for a value
                /// outside the four headings.
                /// </summary>
                Bitmap hotspot(direction dir, ref Point hotspot)
        {
            System.Drawing.Point screenpoint=st.ToScreen(spot);
            Bitmap pic = null;
            hotspot = new Point(0, 0);
            switch(dir)
            {
                case direction.down:
                    pic=new System.Drawing.Bitmap(get_image_file(fielddown)); 
                    hotspot=new Point(-pic.Width/2+screenpoint.X,screenpoint.Y);
                    return pic;
                case direction.up:
                    pic=new System.Drawing.Bitmap(get_image_file(fieldup)); 
                    hotspot=new Point(-pic.Width/2+screenpoint.X,screenpoint.Y-pic.Height);
                    return pic;
                case direction.left:
                    pic=new System.Drawing.Bitmap(get_image_file(fieldleft));
                    hotspot=new Point(screenpoint.X-pic.Width,screenpoint.Y-pic.Height/2);
                    return pic;
                case direction.right:
                    pic=new System.Drawing.Bitmap(get_image_file(fieldright));
                    hotspot=new Point(screenpoint.X,screenpoint.Y-pic.Height/2);
                    return pic;
            }
            return null;
        }
        /// <summary>
        /// World up is +y and right is +x. For example, with last vertex (10,5,0), heading left and
        /// length 3, the method appends (7,5,0). If coords is empty, nothing is added and nothing
        /// is redrawn.
        /// </summary>
        private void move_to_new_position(double length)
        {
            coord addition = new coord();
            switch(curdir)
            {
                case direction.up:
                    addition=new coord(0.0,length,0.0);
                    break;
                case direction.right:
                    addition=new coord(length,0.0,0.0);
                    break;
                case direction.down:
                    addition=new coord(0.0,-length,0.0);
                    break;
                case direction.left:
                    addition=new coord(-length,0.0,0.0);
                    break;
            }
            if(coords.Count==0) return;
            coord candidate=coords[coords.Count-1];
            coord newcoord = new coord(candidate.x+addition.x,candidate.y+addition.y,candidate.z+addition.z);
            coords.Add(newcoord);
            spot = newcoord;
            turn_to_direction(spot);
          this.Invalidate();
        }
        private void draw_existing_polygon(Graphics g) // screen bitmap
        {
            // With fewer than two vertices there is no line to draw, so even the start point is
            // not shown.
            if (coords.Count < 2) return;
            Pen p = new Pen(Color.Blue, 2);
            // Screen points line up with coords by index. This matches the slot the constructor,
            // ok and the anchor indexes refer to.
            Point[] screenpoints = new Point[coords.Count];
            foreach (coord coord in coords)
            {
                Point screenpoint=st.ToScreen(coord);
                screenpoints[coords.IndexOf(coord)]=screenpoint;
            }
            // The shape is filled before the outline is drawn, so the outline stays visible on
            // top.
            if (completed == true)
            {
                Brush brush = new SolidBrush(Color.LightCyan);
                g.FillPolygon(brush, screenpoints);
                brush.Dispose();
            }
            // DrawLines draws an open path; whether it closes depends on the vertex list itself.
            g.DrawLines(p,screenpoints);
            // plot dimensions
            for (int i = 1; i < coords.Count; i++)
            {
                // One label per consecutive pair, so n vertices give n-1 labels.
                global.draw_dimension_text(g,st,coords[i-1],coords[i]);
            }
            // plot anchor points if relevant
            if (anchor1_index >= 0)
            {
                coord c1=coords[anchor1_index];
                Point screencoord1=st.ToScreen(c1);
                draw_bitmap_from_centre(g,bmpcircle1,screencoord1);
            }
            if (anchor2_index >= 0)
            {
                coord c2=coords[anchor2_index];
                Point screencoord2=st.ToScreen(c2);
                draw_bitmap_from_centre(g,bmpcircle2,screencoord2);
            }
        }
        /// <summary>
        /// The point passed in is the centre of the image. For example, a 16x16 bitmap at (50,50)
        /// is drawn from (42,42).
        /// </summary>
        private void draw_bitmap_from_centre(Graphics g,Bitmap bmp, Point topleft)
        {
            Point newtopleft = new Point(topleft.X-bmp.Width/2,topleft.Y-bmp.Height/2);
            g.DrawImage(bmp, newtopleft.X, newtopleft.Y);
        }
        private void setup_area()
        {
 	        // Keeps a strip one button high at the top and one button wide at the right free of
 	        // plotting. With a 240x268 client area, this gives the rectangle (0,38,194,230).
 	        drawable_area= new Rectangle(0,bitmap_size.Height,screen.Width-bitmap_size.Width, screen.Height-bitmap_size.Height);
	        Rectangle screen_area = new Rectangle(0,0,screen.Width, screen.Height);
	        int marginpixels = 20;

            // The longer side of the drawable area sets the scale, so that global.plot_maxlength
            // world units span it.
            double scaleneeded = drawable_area.Height > drawable_area.Width ? drawable_area.Height / global.plot_maxlength : drawable_area.Width / global.plot_maxlength;
            rboxrec area = new rboxrec(0.0, 0.0, (drawable_area.Height)/scaleneeded, (drawable_area.Width)/scaleneeded);

	        st.setup(drawable_area, area);

            // The walk starts 20 pixels in from the bottom-left corner; with a 268-pixel-high
            // bitmap, that is pixel (20,248).
            Point bottomleft = new Point(marginpixels,(screen.Height-marginpixels));
            spot = st.ToWorld(bottomleft);
            coords.Add(spot);
        }

        /// <summary>
        /// Puts the normal image back on every button, so that only the button pressed next shows
        /// its highlight. It also reloads the anchor circles and disposes the previous ones.
        /// </summary>
        private void reset_controls()
        {
            Bitmap b = null;
            b=new System.Drawing.Bitmap(get_image_file(down)); replace_image(picturedownarrow,b);
            b=new System.Drawing.Bitmap(get_image_file(up)); replace_image(pictureuparrow,b);
            b=new System.Drawing.Bitmap(get_image_file(left)); replace_image(pictureleftarrow,b);
            b=new System.Drawing.Bitmap(get_image_file(right)); replace_image(picturerightarrow,b);
            b=new System.Drawing.Bitmap(get_image_file(complete)); replace_image(picturecomplete,b);
            b=new System.Drawing.Bitmap(get_image_file(dontwalk)); replace_image(picturedontwalk,b);
            b=new System.Drawing.Bitmap(get_image_file(walk)); replace_image(picturewalk,b);
            b=new System.Drawing.Bitmap(get_image_file(cancel)); replace_image(picturecancel,b);
            b=new System.Drawing.Bitmap(get_image_file(ok)); replace_image(pictureok,b);
            b=new System.Drawing.Bitmap(get_image_file(anchor1)); replace_image(pictureanchor1,b);
            b=new System.Drawing.Bitmap(get_image_file(anchor2)); replace_image(pictureanchor2,b);

            if (bmpcircle1 != null) bmpcircle1.Dispose();
            bmpcircle1=new System.Drawing.Bitmap(get_image_file(circle1));
            if (bmpcircle2 != null) bmpcircle2.Dispose();
            bmpcircle2=new System.Drawing.Bitmap(get_image_file(circle2));
        }

        /// <summary>
        /// The old image is disposed only when it is a different object from the new one, so a
        /// button never ends up showing a disposed bitmap.
        /// </summary>
        private void replace_image(PictureBox box, Bitmap b)
        {
            Image old = box.Image;
            box.Image = b;
            if (old != null && old != b) old.Dispose();
        }

        /// <summary>
        /// Loads the named image onto the button and plays the click sound. The highlight and
        /// restore steps all go through here.
        /// </summary>
        private void change_picture(PictureBox box, string rootname)
        {
            System.Drawing.Bitmap b = null;
            b=new System.Drawing.Bitmap(get_image_file(rootname));
            box.Image=b;
            Sounds.PlayBeep(oursounds.click);
        }

        private void picturedownarrow_Click(object sender, EventArgs e)
        {
        }

        private void pictureuparrow_Click(object sender, EventArgs e)
        {
        }

        private void pictureleftarrow_Click(object sender, EventArgs e)
        {
        }

        private void picturerightarrow_Click(object sender, EventArgs e)
        {
        }

        private void picturecomplete_Click(object sender, EventArgs e)
        {
        }

        private void picturewalk_Click(object sender, EventArgs e)
        {
        }

        private void picturedontwalk_Click(object sender, EventArgs e)
        {
        }

        private void picturecancel_Click(object sender, EventArgs e)
        {
        }

        private void pictureok_Click(object sender, EventArgs e)
        {
        }

        private void pictureanchor1_Click(object sender, EventArgs e)
        {

        }

        private void pictureanchor2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each arrow press highlights its button and turns the heading at once; the matching
        /// MouseUp handlers do nothing.
        /// </summary>
        private void picturedownarrow_MouseDown(object sender, MouseEventArgs e)
        {
            reset_controls();
            change_picture(picturedownarrow, downhi);
            turn_to_direction(direction.down);
        }

        private void pictureuparrow_MouseDown(object sender, MouseEventArgs e)
        { 
            reset_controls();
            change_picture(pictureuparrow,uphi);
            turn_to_direction(direction.up);
        }

        private void pictureleftarrow_MouseDown(object sender, MouseEventArgs e)
        {
            reset_controls();
            change_picture(pictureleftarrow,lefthi);
            turn_to_direction(direction.left);
        }

        private void picturerightarrow_MouseDown(object sender, MouseEventArgs e)
        {
            reset_controls();
            change_picture(picturerightarrow,righthi);
            turn_to_direction(direction.right);
        }

        /// <summary>
        /// complete, walk and dontwalk only highlight on press; their work happens on MouseUp.
        /// </summary>
        private void picturecomplete_MouseDown(object sender, MouseEventArgs e)
        {
            reset_controls();
            change_picture(picturecomplete,completehi);
        }

        private void picturewalk_MouseDown(object sender, MouseEventArgs e)
        {
            reset_controls();
            change_picture(picturewalk,walkhi);
        }

        private void picturedontwalk_MouseDown(object sender, MouseEventArgs e)
        {
            reset_controls();
            change_picture(picturedontwalk,dontwalkhi);
        }

        /// <summary>
        /// cancel and ok skip reset_controls on press, so any other highlighted button stays lit
        /// until they are released.
        /// </summary>
        private void picturecancel_MouseDown(object sender, MouseEventArgs e)
        {
            change_picture(picturecancel,cancelhi);
        }

        private void pictureok_MouseDown(object sender, MouseEventArgs e)
        {
            change_picture(pictureok,okhi);
        }

        /// <summary>
        /// Arms the search for anchor 2. The vertex itself is picked by the next tap in
        /// walkabout_MouseDown.
        /// </summary>
        private void pictureanchor2_MouseDown(object sender, MouseEventArgs e)
        {
            reset_controls();
            change_picture(pictureanchor2,anchor2hi);
            search_for_anchor1 = false;
            search_for_anchor2 = true;
        }

        /// <summary>
        /// Arms the search for anchor 1, clearing the anchor 2 search so a tap assigns only one
        /// anchor.
        /// </summary>
        private void pictureanchor1_MouseDown(object sender, MouseEventArgs e)
        {
            reset_controls();
            change_picture(pictureanchor1,anchor1hi);
            search_for_anchor1 = true;
            search_for_anchor2 = false;
        }

        private void picturedownarrow_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void pictureuparrow_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void pictureleftarrow_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void picturerightarrow_MouseUp(object sender, MouseEventArgs e)
        {

        }


        private void picturecomplete_MouseUp(object sender, MouseEventArgs e)
        {
            // An empty result means the outline was not accepted; the plop sound plays and the
            // list, the buttons and the drawing stay as they were.
            List<coord> cs=global.completepolygon(coords);
            if(cs.Count==0)
            {
                Sounds.PlayBeep(oursounds.plop);
            }
            else
            {
                // On success, the completed list replaces coords. Walking buttons are hidden from
                // here on, so the outline can no longer be edited.
                coords.Clear();
                coords = cs;
                completed = true;
                change_picture(picturecomplete,completehi);
                Sounds.PlayBeep(oursounds.whoosh);
                show_only_anchor_or_cancel();
                clearscreenbitmap();
                this.Invalidate();
            }
        }

        private void picturewalk_MouseUp(object sender, MouseEventArgs e)
        {
            double lastlength = 0.0;
            keypad length = new keypad(keypadtype.numeric);
            length.Text="Walk distance";
            length.ShowDialog();
            // Only a positive distance confirmed with OK walks. Zero, a negative value or a
            // cancelled keypad plays plop and adds nothing.
            if(length.DialogResult==DialogResult.OK && length.doubleval>0.0)
            {
                Sounds.PlayBeep(oursounds.chink);
                lastlength=length.doubleval;
                move_to_new_position(lastlength);
            }
            else
            {
                Sounds.PlayBeep(oursounds.plop);
            }
        }

        private void picturedontwalk_MouseUp(object sender, MouseEventArgs e)
        {
            // The seeded start vertex can never be removed. With one vertex the press is refused;
            // with three, one is removed and spot moves to the new last vertex.
            if(coords.Count<2)
            {
                Sounds.PlayBeep(oursounds.plop);
                return;
            }
            else
            {
                Sounds.PlayBeep(oursounds.chink);
                coords.RemoveAt(coords.Count-1);
                spot = coords[coords.Count-1];
                turn_to_direction(spot);
            }
        }

        private void picturecancel_MouseUp(object sender, MouseEventArgs e)
        {
            reset_controls();
            change_picture(picturecancel,cancel);
            Sounds.PlayBeep(oursounds.click);
            // global.wdata keeps the null set in the constructor, so the caller gets no walk data.
            this.DialogResult=DialogResult.Cancel;
            this.Close();
        }

        private void pictureok_MouseUp(object sender, MouseEventArgs e)
        {
            // Hands over the current anchor indexes and the vertex list for the caller to read
            // after the dialog returns.
            global.wdata = new walkdata(anchor1_index, anchor2_index, coords);
            change_picture(pictureok,ok);
            reset_controls();
            this.DialogResult=DialogResult.OK;
            this.Close();
        }

        private void pictureanchor2_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void pictureanchor1_MouseUp(object sender, MouseEventArgs e)
        {

        }

        private void draw_field_arrow(direction dir)
        {
        }

        private void walkabout_Paint(object sender, PaintEventArgs e)
        {
            // While dragging, the existing image is only shifted; world content is redrawn after
            // the pen lifts.
            e.Graphics.DrawImage(screen,mouseoffset.X,mouseoffset.Y);
        }

        private void walkabout_MouseDown(object sender, MouseEventArgs e)
        {
            if (search_for_anchor1 || search_for_anchor2)
            {
                // find nearest coordinate
                int nearest = -1;
                // The tap is converted to world units and matched to the nearest vertex. It counts
                // only if it lies within global.searchradius pixels, converted to world distance.
                coord worldcoord = st.ToWorld(new Point(e.X, e.Y));
                double dist = global.get_nearest_coordinate(worldcoord, coords, ref nearest);
                // A tap farther away changes nothing. The search flags stay armed, so later taps
                // can move the same anchor to another vertex.
                if (dist < st.Scale_to_world(global.searchradius))
                {
                    if (search_for_anchor1) anchor1_index = nearest;
                    if (search_for_anchor2) anchor2_index = nearest;
                    if (anchor1_index >= 0 && anchor2_index >= 0)
                    {
                        show_only_anchor_or_ok_and_cancel();
                    }
                    else
                    {
                        show_only_anchor_or_cancel();
                    }
                }
            }
            // Every tap also starts a pan, including one that picks an anchor.
            pendown = true;
            mouseoffset = new Point(0, 0);
            mousestart = new Point(e.X, e.Y);
        }

        private void walkabout_MouseMove(object sender, MouseEventArgs e)
        {
            if (pendown)
            {
                // For example, a start at (100,100) and the pen now at (130,90) give an offset of
                // (30,-10).
                mouseoffset = new Point(e.X - mousestart.X, e.Y - mousestart.Y);
                this.Invalidate();
                // Processes the pending repaint right away, so the image follows the pen during
                // the move.
                Application.DoEvents();
            }
        }

        private void walkabout_MouseUp(object sender, MouseEventArgs e)
        {
            if (pendown)
            {
                pendown = false;
                // Moving the transform's screen centre by the drag distance pans the world view by
                // the same number of pixels. The offset is then zeroed so Paint does not shift the
                // image twice.
                st.scentre.X += mouseoffset.X;
                st.scentre.Y += mouseoffset.Y;
                mouseoffset = new Point(0, 0);
                if (coords.Count > 0) 
                {
                    // The arrow goes back to the last vertex after the bitmap is rebuilt at the
                    // new pan position.
                    spot = coords[coords.Count - 1];
                    turn_to_direction(spot);
                }
                this.Invalidate();
                Application.DoEvents();
            }
        }
    }
}
