/*
 * Subclasses a WinForms control's native window so that a callback can watch its window messages
 * after the control's own processing. The instance follows the control's handle lifetime: it
 * attaches at construction if a handle already exists, reattaches on HandleCreated and detaches on
 * HandleDestroyed. An optional array of message codes limits which messages reach the callback.
 * Dispose removes the event subscriptions, drops the callback and releases the handle.
 */
using System;

using System.Windows.Forms;
using System.Security.Permissions;

namespace RalriVo.Internal
{
    public class MessageInterceptor : NativeWindow, IDisposable
    {
        private bool isDisposed = false;
        Control targetControl;
        /// <summary>
        /// Null means every message goes to the callback, as HandlesMessage shows.
        /// </summary>
        int[] targetMessages;
        MessageHandler messageHandlerCallback;

        internal MessageInterceptor(Control target, 
            MessageHandler messageCallback)
        {
            this.targetControl = target;
			this.messageHandlerCallback = messageCallback;

            this.targetControl.HandleCreated += new EventHandler(this.targetControl_HandleCreated);
            this.targetControl.HandleDestroyed += new EventHandler(this.targetControl_HandleDestroyed);
            // Attach at once when the handle already exists, because HandleCreated will not be
            // raised for that handle.
            if (targetControl.IsHandleCreated)
            {
                this.AssignHandle(this.targetControl.Handle);
            }
        }

		internal MessageInterceptor(Control target,
			MessageHandler messageCallback, int[] targetMessages)
		{
			this.targetControl = target;
			this.targetMessages = targetMessages;
			this.messageHandlerCallback = messageCallback;

			this.targetControl.HandleCreated += new EventHandler(this.targetControl_HandleCreated);
			this.targetControl.HandleDestroyed += new EventHandler(this.targetControl_HandleDestroyed);
			if (targetControl.IsHandleCreated)
			{
				this.AssignHandle(this.targetControl.Handle);
			}
		}

        public Control Target
        {
            get
            {
                return this.targetControl;
            }
        }

        /// <summary>
        /// Reads only the target's handle state, not whether this instance is still attached to it.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return targetControl.IsHandleCreated;
            }
        }

		/// <summary>
		/// Linear scan: with targetMessages {5, 7}, code 7 returns true and 6 returns false. A null
		/// array accepts any code, while an empty array accepts none.
		/// </summary>
		private bool HandlesMessage(int messageCode)
		{
			if (this.targetMessages != null)
			{
				for (int i = 0; i < this.targetMessages.Length; i++)
				{
					if (messageCode == this.targetMessages[i])
						return true;
				}

				return false;
			}

			return true;
		}

		public void SetMessageReceivedCallback(MessageHandler callback)
		{
			this.messageHandlerCallback = callback;
		}

		protected override void WndProc(ref Message m)
		{
			// Default processing runs first, so the callback sees the message after the control
			// has handled it, and any change the callback makes to m comes after that processing.
			base.WndProc(ref m);

			if (this.messageHandlerCallback != null && this.HandlesMessage(m.Msg))
				this.messageHandlerCallback.Invoke(ref m);
		}

        private void targetControl_HandleCreated(object sender, EventArgs e)
        {
            // Reattaches when the control creates a new handle, so interception continues after
            // the handle is recreated.
            this.AssignHandle(this.targetControl.Handle);
        }

        private void targetControl_HandleDestroyed(object sender, EventArgs e)
        {
            ReleaseHandle();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.isDisposed)
            {
                if (disposing && this.targetControl != null)
                {
                    this.targetControl.HandleCreated -=
                        new System.EventHandler(this.targetControl_HandleCreated);
                    this.targetControl.HandleDestroyed -=
                        new System.EventHandler(this.targetControl_HandleDestroyed);

                    this.messageHandlerCallback = null;
                }

                // Runs whether or not disposing is true; only the event and callback cleanup
                // depends on it.
                ReleaseHandle();
            }

            this.isDisposed = true;
        }
    }
}
