/*
 * Handler type that PlaybackMessageCallbacker.MessageCall forwards each command to, when one is
 * set.
 */
namespace TalviVel.GC.PlaybackType
{
    using System;

    public delegate void MessageCall(int cmd);
}
