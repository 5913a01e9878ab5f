/*
 * Shows the started form and checks that it is visible, has an icon 16 pixels wide and has a title
 * that begins with "SquawkBox".
 */
using System.Windows.Forms;
using Xunit;

namespace SquawkBox.Tests
{
    public class StartTests
    {
        [Fact]
        public void ProgramStartsWithItsIcon()
        {
            using (SquawkForm form = Harness.Start())
            {
                form.Show();
                // Lets the queued show messages run before the form's state is checked.
                Application.DoEvents();
                Assert.True(form.Visible);
                Assert.NotNull(form.Icon);
                Assert.Equal(16, form.Icon.Width);
                Assert.StartsWith("SquawkBox", form.Text);
            }
        }
    }
}
