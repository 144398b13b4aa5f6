/*
 * Holds a single process-wide setting, ContinuouslyTick, that starts out true.
 */
namespace Telerik.WinControls
{
    public static class RadTimerController
    {
        static public bool ContinuouslyTick { get; set; }
        static RadTimerController() 
        {
            ContinuouslyTick = true;
        }
    }
}
