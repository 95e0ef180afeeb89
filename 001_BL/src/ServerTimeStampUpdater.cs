/*
 * Calls Common.UpdateTimestamp once at once and then every minute on a thread-pool timer until
 * Dispose is called.
 */
using System;

namespace BL
{
    public class ServerTimeStampUpdater
    {
        private readonly System.Threading.Timer _timer;

        public ServerTimeStampUpdater()
        {
            try
            {
                _timer = new System.Threading.Timer(UpdateTimestamp, null, TimeSpan.FromSeconds(0), TimeSpan.FromMinutes(1));
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        // This methode will be called from TimerCallback
        public void UpdateTimestamp(Object state)
        {
            // Exceptions are only traced, so a failing update does not stop the timer and the next
            // tick tries again.
            try
            {
                Common.UpdateTimestamp();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
