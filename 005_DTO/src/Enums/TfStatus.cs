/*
 * Declares 22 task framework statuses as an int-backed enum, numbered 0 to 21 by declaration
 * order.
 */
namespace DTO.Enums
{
    /// <summary>
    /// Defines all available task framework status.
    /// </summary>
    public enum TfStatus
    {
        /// <summary>
        /// An unset TfStatus field reads as Idle (0); Done is 21, and the numbers follow list
        /// position only.
        /// </summary>
        Idle
        , WaitingToStart
        , Running
        , Ready
        , TimedOut
        , EndedExceptionally
        , Repaired
        , Canceled
        , Invalid
        , Unknown
        , Skipped
        , ReadyWithIssues
        , FatalException
        , Blocked
        , Error
        , Warning
        , Checking
        , Modified
        , Waiting
        , Transforming
        , CheckSource
        , Done
        
    }
}
