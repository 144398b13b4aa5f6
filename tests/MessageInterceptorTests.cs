/*
 * Exercises MessageInterceptor on a live control. Each test hosts a RecreatableControl in a shown
 * form, attaches interceptors and pushes paint and resize messages through the message loop. It
 * then checks what the callbacks recorded, how SetMessageReceivedCallback swaps them, and how
 * Handle tracks a recreated window until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RalriVo.Internal;
using Xunit;

namespace RalriVo.Tests
{
    // Every Windows Forms test lives in this one class, so none of them runs beside another.
    public class MessageInterceptorTests
    {
        private const int WM_PAINT = 0x000F;

        /// <summary>
        /// Exposes the protected RecreateHandle so a test can force a new window handle.
        /// </summary>
        private class RecreatableControl : Control
        {
            public void Recreate()
            {
                this.RecreateHandle();
            }
        }

        /// <summary>
        /// Invalidate plus Update makes the control paint at once, and DoEvents pumps the rest of
        /// the queue so the callbacks have run by the time this returns.
        /// </summary>
        private static void Paint(Control control)
        {
            control.Invalidate();
            control.Update();
            Application.DoEvents();
        }

        /// <summary>
        /// Showing the form and pumping its messages gives the control a window handle before the
        /// test runs; the using block disposes the form even when an assertion throws.
        /// </summary>
        private static void InForm(Action<RecreatableControl> test)
        {
            using (Form form = new Form())
            {
                RecreatableControl control = new RecreatableControl();
                form.Controls.Add(control);
                form.Show();
                Application.DoEvents();
                test(control);
                form.Close();
            }
        }

        [Fact]
        public void TheMessageListFiltersWhatReachesTheCallback()
        {
            InForm(control =>
            {
                List<int> listed = new List<int>(), all = new List<int>(), none = new List<int>();
                MessageInterceptor paintOnly = new MessageInterceptor(control, (ref Message m) => listed.Add(m.Msg), new[] { WM_PAINT });
                MessageInterceptor everything = new MessageInterceptor(control, (ref Message m) => all.Add(m.Msg), null);
                // Per the assertions, a null list lets every message through, while an empty array
                // lets none through.
                MessageInterceptor nothing = new MessageInterceptor(control, (ref Message m) => none.Add(m.Msg), new int[0]);

                Paint(control);
                // Resizing adds messages other than WM_PAINT, which the null-list interceptor has
                // to record.
                control.Size = new System.Drawing.Size(40, 40);
                Paint(control);

                Assert.Contains(WM_PAINT, listed);
                Assert.All(listed, msg => Assert.Equal(WM_PAINT, msg));
                Assert.Contains(WM_PAINT, all);
                Assert.Contains(all, msg => msg != WM_PAINT);
                Assert.Empty(none);
                paintOnly.Dispose();
                everything.Dispose();
                nothing.Dispose();
            });
        }

        [Fact]
        public void SetMessageReceivedCallbackSwitchesTheCallback()
        {
            InForm(control =>
            {
                int first = 0, second = 0;
                MessageInterceptor interceptor = new MessageInterceptor(control, (ref Message m) => first++, new[] { WM_PAINT });

                // The callback is replaced before any paint, so the first one never runs.
                interceptor.SetMessageReceivedCallback((ref Message m) => second++);
                Paint(control);

                Assert.Equal(0, first);
                Assert.NotEqual(0, second);
                interceptor.Dispose();
            });
        }

        [Fact]
        public void TheInterceptorFollowsARecreatedHandleUntilDisposed()
        {
            InForm(control =>
            {
                int painted = 0;
                MessageInterceptor interceptor = new MessageInterceptor(control, (ref Message m) => painted++, new[] { WM_PAINT });
                IntPtr oldHandle = control.Handle;

                control.Recreate();
                Application.DoEvents();
                Assert.NotEqual(oldHandle, control.Handle);
                Assert.Equal(control.Handle, interceptor.Handle);
                Paint(control);
                Assert.NotEqual(0, painted);

                // After Dispose the Handle reads zero and stays zero through a further recreation,
                // so the interceptor no longer follows the control.
                interceptor.Dispose();
                Assert.Equal(IntPtr.Zero, interceptor.Handle);
                control.Recreate();
                Application.DoEvents();
                Assert.Equal(IntPtr.Zero, interceptor.Handle);
            });
        }
    }
}
