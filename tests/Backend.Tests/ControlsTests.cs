/*
 * Tests shared WinForms controls directly, without a database: the button-type list behind each
 * btnSingle's caption and image, the Exit button closing its form, the date box's error flag on
 * leaving its input, and the text box with button forwarding properties and events to its inner
 * controls.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Shared.GUI.Controls;
using Xunit;

namespace Backend.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void ButtonTypeTakesImageAndCaptionFromItsListEntry()
        {
            xrbBtnTypeList list = new xrbBtnTypeList();
            // Every enum value except Default must have exactly one list entry whose ID equals the
            // value's name.
            foreach (xrbBtnTypeList.ButtonTypes t in Enum.GetValues(typeof(xrbBtnTypeList.ButtonTypes)))
                if (t != xrbBtnTypeList.ButtonTypes.Default)
                    Assert.Single(list.BtnTypeList, b => b.ID == t.ToString());

            xrbBtnTypeList.BtnType ok = list.BtnTypeList.First(b => b.ID == "Ok");
            btnSingle button = new btnSingle { ButtonType = xrbBtnTypeList.ButtonTypes.Ok };
            Assert.Equal(ok.Text, button.Beschriftung);
            Assert.Equal(ok.ImgKey, button.ImageKey);
            // The image key must be present in the button's own ImageList, or no image would show.
            Assert.True(button.Button.ImageList.Images.ContainsKey(ok.ImgKey));

            // A caption set before ButtonType survives the type change instead of being replaced
            // by the list's text.
            btnSingle save = new btnSingle { Beschriftung = "Sichern" };
            save.ButtonType = xrbBtnTypeList.ButtonTypes.Speichern;
            Assert.Equal("Sichern", save.Beschriftung);
        }

        [Fact]
        public void ExitButtonClosesItsForm()
        {
            using (Form form = new Form())
            {
                btnSingle exit = new btnSingle { ButtonType = xrbBtnTypeList.ButtonTypes.Exit };
                object sender = null;
                // ButtonClicked reports the btnSingle itself as sender, not its inner Button.
                exit.ButtonClicked += (s, e) => sender = s;
                form.Controls.Add(exit);
                bool closed = false;
                form.FormClosed += (s, e) => closed = true;
                form.Show();
                exit.Button.PerformClick();
                Assert.Same(exit, sender);
                Assert.True(closed);
            }
        }

        [Fact]
        public void DateBoxFlagsTextItCannotReadWhenLeft()
        {
            SOLLETORDateTimePicker box = new SOLLETORDateTimePicker();
            box.Input.Text = "abc";
            AdminSetup.Call(box, "Input_Leave", box.Input, EventArgs.Empty);
            Assert.True(box.HasError);
            // Leaving again with "+3" clears the flag that "abc" set.
            box.Input.Text = "+3";
            AdminSetup.Call(box, "Input_Leave", box.Input, EventArgs.Empty);
            Assert.False(box.HasError);
        }

        [Fact]
        public void TextBoxesForwardToTheirInput()
        {
            SOLLETORTextBoxWithButton box = new SOLLETORTextBoxWithButton { MaxLength = 5, PasswordChar = '*', ReadOnly = true };
            TextBox input = box.Controls.OfType<TextBox>().Single();
            Assert.Equal(5, input.MaxLength);
            Assert.Equal('*', input.PasswordChar);
            Assert.True(input.ReadOnly);
            object changed = null;
            box.TextChanged += (s, e) => changed = s;
            box.Text = "abc";
            Assert.Equal("abc", input.Text);
            // TextChanged is passed on with the inner TextBox as sender, while ActionButtonClicked
            // below reports the composite box.
            Assert.Same(input, changed);
            object clicked = null;
            box.ActionButtonClicked += (s, e) => clicked = s;
            box.Controls.OfType<Button>().Single().PerformClick();
            Assert.Same(box, clicked);
        }
    }
}
