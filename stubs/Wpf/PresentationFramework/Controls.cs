/*
 * Stand-in for WPF's PresentationFramework, which Mono does not have. WPF is not rebuilt: this
 * declares only the types that class UMP (through WpfMediaElement.MediaElm) needs so that Mono can
 * load UMP, and with it WPlayer, whose field holds a UMP array. Nothing here draws or plays; the
 * WMP mode that would use them does not run on this machine. Copied beside the exe on non-Windows
 * builds only; the code compiles against the real reference assemblies.
 */
namespace System.Windows.Controls
{
    public class UserControl
    {
    }

    public class MediaElement
    {
    }

    public class StackPanel
    {
    }
}
