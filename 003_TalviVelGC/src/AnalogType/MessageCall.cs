/*
 * Handler type that MessageCallbacker.MessageCall forwards each index and command to, when one is
 * set.
 */
namespace TalviVel.GC.AnalogType
{
    using System;

    public delegate void MessageCall(int nIndex, uint cmd);
}
