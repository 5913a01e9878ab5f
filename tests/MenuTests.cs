/*
 * Checks that system menu commands sent through the form's window procedure open their dialogs:
 * command 6003 opens the squawk lookup dialog and 6016 the about box. Each wait pumps messages
 * until the dialog's handler has run.
 */
using System.Windows.Forms;
using Xunit;

namespace SquawkBox.Tests
{
    /// The system menu's commands, delivered as the Windows stand-in's menu delivers them
    public class MenuTests
    {
        [Fact]
        public void MenuCommandReachesWndProcAndOpensItsDialog()
        {
            using (SquawkForm form = Harness.Start())
            {
                form.Show();
                bool lookupShown = false, aboutShown = false;
                // Each handler is registered before its command is sent, so that the dialog is
                // caught as it opens.
                Harness.WhenShown<SquawkLookupDialog>(d => lookupShown = true);
                Harness.SendSysCommand(form, 6003);
                Harness.PumpUntil(() => lookupShown);

                Harness.WhenShown<AboutBox>(d => aboutShown = true);
                Harness.SendSysCommand(form, 6016);
                Harness.PumpUntil(() => aboutShown);
            }
        }
    }
}
