using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolvoZo.Squid.Tests {
    /// <summary>
    /// Reaches the controls a form keeps in its private fields, as a user sees them.
    /// </summary>
    static class FormHelper {
        public static T Get<T>(object form, string field) {
            return (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        public static void Click(object form, string button) {
            Get<Button>(form, button).PerformClick();
            Application.DoEvents();
        }
    }
}
