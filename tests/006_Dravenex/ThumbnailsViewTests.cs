/*
 * Tests keyboard, mouse and context-menu handling in ThumbnailsView for three thumbnails laid out
 * in a grid. A subclass forwards keys and clicks to the protected handlers. The view sits on a
 * shown form and messages are pumped once, so the layout exists before input arrives. Selection
 * moves raise SelectedThumbnailChanged, and Return or a double click raises
 * SelectedThumbnailExecute.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using FormViewer;
using Xunit;

namespace Tests.Dravenex
{
    public class ThumbnailsViewTests
    {
        // Gives the test the key and mouse input the control receives from the window.
        class InputThumbnailsView : ThumbnailsView
        {
            public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
            public void Click(int x, int y, int clicks) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0)); }
        }

        [Fact]
        public void KeysMouseAndMenuActOnTheShownThumbnails()
        {
            ThumbnailCollection list = new ThumbnailCollection();
            for (int i = 0; i < 3; i++)
                list.Add(new Thumbnail { FileName = "form" + i + ".xmf", Descriptions = new string[] { "line 1", "line 2" }, Preview = new Bitmap(40, 40) });

            using (Form form = new Form())
            {
                // Two columns: (300 - 10) / (100 + 20).
                InputThumbnailsView view = new InputThumbnailsView();
                view.ThumbnailList = list;
                view.Size = new Size(300, 400);
                view.ThumbnailSize = new Size(100, 120);
                view.Margin = new Size(10, 60);
                view.MarginBetweenThumbs = new Size(20, 30);
                view.FolderName = "Forms";
                form.ClientSize = new Size(320, 420);
                form.Controls.Add(view);
                form.Show();
                // Pumps pending messages so the shown view is laid out before the first key.
                Application.DoEvents();

                int changed = 0, executed = 0;
                view.SelectedIndex = 0;
                // The handlers are attached after index 0 is set, so only later moves are counted.
                view.SelectedThumbnailChanged += delegate { changed++; };
                view.SelectedThumbnailExecute += delegate { executed++; };

                view.Key(Keys.Right);
                Assert.Equal(1, view.SelectedIndex);
                Assert.True(changed > 0);
                // With two columns, 0 and 1 are on the first row and 2 is below 0. Right stops at
                // the last thumbnail, Up and Down move within a column (2 to 0 and back), and Left
                // goes from 2 to 1.
                view.Key(Keys.Right);
                Assert.Equal(2, view.SelectedIndex);
                view.Key(Keys.Right);
                Assert.Equal(2, view.SelectedIndex);
                view.Key(Keys.Up);
                Assert.Equal(0, view.SelectedIndex);
                view.Key(Keys.Down);
                Assert.Equal(2, view.SelectedIndex);
                view.Key(Keys.Left);
                Assert.Equal(1, view.SelectedIndex);
                view.Key(Keys.Home);
                Assert.Equal(0, view.SelectedIndex);
                view.Key(Keys.End);
                Assert.Equal(2, view.SelectedIndex);

                // Moving the selection never executes. Only Return does here.
                Assert.Equal(0, executed);
                view.Key(Keys.Return);
                Assert.Equal(1, executed);

                // Double click on the second thumbnail selects and executes it.
                view.Click(10 + 120 + 50, 60 + 50, 2);
                // x = 180 is 50 pixels into the second column, which starts at 10 + 120 = 130. y =
                // 110 is inside the first row, which starts at 60.
                Assert.Equal(1, view.SelectedIndex);
                Assert.Equal(2, executed);

                // A click beside the columns selects nothing.
                view.Click(295, 110, 1);
                // The second column ends at 130 + 100 = 230, so x = 295 lies in no column.
                Assert.Equal(-1, view.SelectedIndex);

                MenuItem edit = view.ContextMenu.MenuItems[0];
                // OnPopup is protected, so reflection calls it. Each call sets the first menu
                // item's Enabled from CanEditForm.
                MethodInfo onPopup = typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic);
                view.CanEditForm = false;
                onPopup.Invoke(view.ContextMenu, new object[] { EventArgs.Empty });
                Assert.False(edit.Enabled);
                view.CanEditForm = true;
                onPopup.Invoke(view.ContextMenu, new object[] { EventArgs.Empty });
                Assert.True(edit.Enabled);
            }
        }
    }
}
