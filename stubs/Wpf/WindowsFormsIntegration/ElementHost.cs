/*
 * Stand-in for WindowsFormsIntegration (WPF inside Windows Forms), which Mono does not have. WPF
 * is not rebuilt: only the ElementHost type that class UMP names in a field is declared, so that
 * Mono can load UMP. The WMP mode that would host WPF content does not run on this machine.
 * Copied beside the exe on non-Windows builds only.
 */
namespace System.Windows.Forms.Integration
{
    public class ElementHost : System.Windows.Forms.Control
    {
    }
}
