/*
 * Owner-drawn list box whose rows can show an image from an ImageList beside their text, and can
 * carry a TreeNode. GListBoxItem holds the text, image index and node. GListBox draws each row in
 * OnDrawItem and raises ItemSelected with the selected row's node when Enter is pressed.
 */
namespace StripchartOPC.Cntls {
using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// An ImageIndex of -1 means the row is drawn as text only.
/// </summary>
public class GListBoxItem {
  private string _Text;
  private int _ImageIndex;
  private TreeNode _node;

  public string Text {get {return _Text;} set{_Text = value;}}
  public int ImageIndex {get {return _ImageIndex;} set{_ImageIndex = value;}}
  public TreeNode Node {get {return _node;} set {_node = value;}}

  /// <summary>
  /// The text is copied from the node here, so a later change to node.Text does not change the row.
  /// </summary>
  public GListBoxItem(TreeNode node, int index) {
    _node = node;
    _Text = node.Text;
    _ImageIndex = index;
  }

  public GListBoxItem(string text, int index) {
    _Text = text;
    _ImageIndex = index;
  }

  public GListBoxItem(string text) : this(text, -1) {
  }

  public GListBoxItem() : this("") {
  }

  /// <summary>
  /// Returning the text lets the plain ListBox display and the fallback drawing show it.
  /// </summary>
  public override string ToString( ) {
    return _Text;
  }
}

public class GListBox : System.Windows.Forms.ListBox {
  public delegate void ItemSelectedEventHandler(TreeNode Node);

  private ImageList _ImageList;
  private ItemSelectedEventHandler _ItemSelected;
  private bool _leftimage;

  public ImageList ImageList {get{return _ImageList;} set {_ImageList = value;}}
  public bool LeftImage {get{return _leftimage;} set {_leftimage = value;}}


  public GListBox() : base() {
    // Owner drawing is what makes OnDrawItem run for each row.
    DrawMode = DrawMode.OwnerDrawFixed;
    LeftImage = true;
  }

  protected override void OnDrawItem(System.Windows.Forms.DrawItemEventArgs e) {

        // Any exception while drawing, such as reading ImageSize with no ImageList set, is
        // swallowed by the outer catch, leaving only the background and focus rectangle drawn.
        SolidBrush brush = new SolidBrush(e.ForeColor);
        try {
          e.DrawBackground();
          e.DrawFocusRectangle();
          GListBoxItem item;
          Rectangle rect = e.Bounds;
          Size size = _ImageList.ImageSize;

          try {
            // Items that are not GListBoxItem fail this cast and are drawn from ToString in the
            // catch.
            item = (GListBoxItem) this.Items[e.Index];

            if (item.ImageIndex != -1) {
              if (LeftImage) {
                // With LeftImage, the image is drawn 25 pixels in and the text starts at the left
                // edge.
                ImageList.Draw(e.Graphics, rect.Left + 25, rect.Top, item.ImageIndex);
                e.Graphics.DrawString(item.Text, e.Font, brush, rect.Left, rect.Top);
              } else {
                ImageList.Draw(e.Graphics, rect.Left, rect.Top, item.ImageIndex);
                // Without LeftImage the text starts after the image: with a 16-pixel-wide image
                // and rect.Left at 0, it is drawn at x = 16.
                e.Graphics.DrawString(item.Text, e.Font, brush, rect.Left + size.Width, rect.Top);
              }
            } else {
              e.Graphics.DrawString(item.Text, e.Font, brush, rect.Left, rect.Top);
            }
          } catch {
            if (e.Index != -1) {
              e.Graphics.DrawString(this.Items[e.Index].ToString(), e.Font, brush, rect.Left, rect.Top);
            } else {
              // An index of -1, as in an empty list, makes Items[e.Index] throw in the try, so the
              // control's own Text is drawn instead.
              e.Graphics.DrawString(this.Text, e.Font, brush, rect.Left, rect.Top);
            }
          }

      } catch {
        }
          

      brush.Dispose();
      base.OnDrawItem(e);
    }

  protected override void OnKeyPress(KeyPressEventArgs e) {

    // Enter raises ItemSelected only for an item that carries a tree node.
    if (e.KeyChar  == ((char)13)) {
      GListBoxItem t = (GListBoxItem) this.SelectedItem;
      if (t != null) {
        if (t.Node != null) {
          if (_ItemSelected != null) {
             _ItemSelected(t.Node);
          }
        }
      }

    } 
    base.OnKeyPress(e);
  }

  /// <summary>
  /// Handlers are kept in _ItemSelected and are called only from OnKeyPress.
  /// </summary>
  public event StripchartOPC.Cntls.GListBox.ItemSelectedEventHandler ItemSelected {
    add {
      _ItemSelected += value;

    } remove {
      _ItemSelected -= value;
    }
  }
}
}
