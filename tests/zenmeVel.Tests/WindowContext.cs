using System;
using System.Threading;
using System.Windows.Forms;

namespace zenmeVel.Tests
{
    /// <summary>
    /// Posts to the thread of a window. Mono's WindowsFormsSynchronizationContext hands every post to the first UI
    /// thread of the process, which may be an earlier test's finished one, so a copy process or a module would
    /// report its end to nobody. While installed, new controls leave it in place (each control otherwise installs
    /// a WindowsFormsSynchronizationContext).
    /// </summary>
    internal sealed class WindowContext : SynchronizationContext, IDisposable
    {
        private readonly Control window;
        private readonly SynchronizationContext previous = Current;

        public WindowContext(Control window)
        {
            this.window = window;
        }

        /// <summary>Makes the context the calling thread's until disposed.</summary>
        public static WindowContext Install(Control window)
        {
            WindowContext context = new WindowContext(window);
            WindowsFormsSynchronizationContext.AutoInstall = false;
            SetSynchronizationContext(context);
            return context;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            window.BeginInvoke(d, state);
        }

        public void Dispose()
        {
            SetSynchronizationContext(previous);
            WindowsFormsSynchronizationContext.AutoInstall = true;
        }
    }
}
